/*
 * Static forwarding helpers for the junction geometry MDI form. Almost every method takes its
 * operands typed as object, casts each one to a concrete WinForms, XML or domain type, and
 * performs a single member access, call, conversion or event subscription, then returns the result
 * untyped or as a simple value. The helpers keep no state of their own: the only shared state they
 * touch is the static SharedInstance read by HasNoInstance4 and GetInstance8, and the static
 * constructor runs InitializeSharedState before any helper can execute. They cover toolbar
 * construction, painting with JunctionDrawSettings colours, mouse and cursor handling, lane and
 * crossing editing, trackbar-driven opacity and XML point persistence. A wrong runtime type fails
 * at the cast with InvalidCastException, while a null target object passes the cast and then fails
 * on the member access with NullReferenceException. The missing-XML-comment warning CS1591 is
 * silenced for the file and restored at its end.
 */
#pragma warning disable CS1591

namespace App.JunctionGeometry
{
    using System;
    using MdiPinning;
    using Bootstrap;

    public partial class JunctionGeometryForm : PinnableMdiForm
    {
        /// <summary>
        /// The runtime runs a static constructor once, before the first static member access or
        /// instance creation, so InitializeSharedState has finished before any helper here runs. If
        /// it throws, the type stays unusable and every later access raises
        /// TypeInitializationException.
        /// </summary>
        static JunctionGeometryForm()
        {
            InitializeSharedState();
        }

        /// <summary>
        /// This method keeps no flag of its own. Repeated calls do whatever
        /// InitGuard.EnsureInitialized does on each call.
        /// </summary>
        internal static void InitializeCore()
        {
            InitGuard.EnsureInitialized();
        }

        /// <summary>
        /// ClientRectangle is in client coordinates, so its location is always (0, 0) and it
        /// excludes borders and scroll bars. A 300 by 200 client area yields {X=0, Y=0, Width=300,
        /// Height=200}.
        /// </summary>
        internal static System.Drawing.Rectangle GetClientRectangle(object control)
        {
            return ((System.Windows.Forms.Control)control).ClientRectangle;
        }

        /// <summary>
        /// Application.Idle is a static event raised each time the message queue empties, so it can
        /// fire many times a second. It holds the handler, and the handler's target object, until
        /// RemoveIdleHandler takes it off. The object must be exactly an EventHandler; a different
        /// delegate type with the same signature fails the cast.
        /// </summary>
        internal static void AddIdleHandler(object handler)
        {
            System.Windows.Forms.Application.Idle += (EventHandler)handler;
        }

        /// <summary>
        /// This reads the static SharedInstance without any locking. It pairs with GetInstance8,
        /// which returns null in exactly the case where this method returns true.
        /// </summary>
        internal static bool HasNoInstance4()
        {
            return SharedInstance == null;
        }

        /// <summary>
        /// A cast of null yields null, so with no stored instance this returns null instead of
        /// throwing. A stored object of any other type throws InvalidCastException.
        /// </summary>
        internal static JunctionGeometryForm GetInstance8()
        {
            return (JunctionGeometryForm)SharedInstance;
        }

        /// <summary>
        /// Setting TrackBar.Maximum below the current Minimum also lowers Minimum to that value,
        /// and Value is pulled into the new range. For example, a 10..50 bar given Maximum 5
        /// becomes 5..5.
        /// </summary>
        internal static void SetTrackBarMaximum(object trackBar, int value)
        {
            ((System.Windows.Forms.TrackBar)trackBar).Maximum = value;
        }

        /// <summary>
        /// This returns the TrackBar wrapped by the TrackBarHost, so the SetTrackBar helpers can
        /// configure the inner control directly while value reads and writes go through the host.
        /// </summary>
        internal static object ReadAagState(object host)
        {
            return ((ToolStripHosts.TrackBarHost)host).TrackBar;
        }

        /// <summary>
        /// Raising Minimum above Maximum lifts Maximum with it. A 0..10 bar given Minimum 20 ends
        /// as 20..20. When a range moves upward, setting Maximum before Minimum keeps both ends as
        /// intended.
        /// </summary>
        internal static void SetTrackBarMinimum(object trackBar, int value)
        {
            ((System.Windows.Forms.TrackBar)trackBar).Minimum = value;
        }

        /// <summary>
        /// TickFrequency is the spacing between tick marks in value units. On a 0..100 bar a
        /// frequency of 25 places ticks at 0, 25, 50, 75 and 100.
        /// </summary>
        internal static void SetTrackBarTickFrequency(object trackBar, int value)
        {
            ((System.Windows.Forms.TrackBar)trackBar).TickFrequency = value;
        }

        /// <summary>
        /// SmallChange is the step for the arrow keys. WinForms rejects a negative value with
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static void SetTrackBarSmallChange(object trackBar, int value)
        {
            ((System.Windows.Forms.TrackBar)trackBar).SmallChange = value;
        }

        /// <summary>
        /// LargeChange is the step for Page Up, Page Down and clicks beside the thumb. A negative
        /// value throws ArgumentOutOfRangeException.
        /// </summary>
        internal static void SetTrackBarLargeChange(object trackBar, int value)
        {
            ((System.Windows.Forms.TrackBar)trackBar).LargeChange = value;
        }

        /// <summary>
        /// This is read from ProfessionalColors on each call, so it follows the current system
        /// colour scheme rather than a fixed value.
        /// </summary>
        internal static System.Drawing.Color GetToolStripGradientBeginColor()
        {
            return System.Windows.Forms.ProfessionalColors.ToolStripGradientBegin;
        }

        internal static void SetControlBackColor(object control, System.Drawing.Color colour)
        {
            ((System.Windows.Forms.Control)control).BackColor = colour;
        }

        internal static void SetToolStripItemBackColor(object item, System.Drawing.Color colour)
        {
            ((System.Windows.Forms.ToolStripItem)item).BackColor = colour;
        }

        /// <summary>
        /// Convert.ToInt32(double) rounds to the nearest integer and breaks ties to even, so 2.5
        /// gives 2, 3.5 gives 4 and -1.5 gives -2. NaN or a value outside the Int32 range throws
        /// OverflowException.
        /// </summary>
        internal static int ConvertToInt(double value)
        {
            return Convert.ToInt32(value);
        }

        internal static double ConvertDouble(double value)
        {
            // No type conversion happens here. The value goes through ClampZoomFactor and that
            // method's result is returned as is.
            return ClampZoomFactor(value);
        }

        internal static object GetDataRoot8()
        {
            return Host.AppSettingsStore.DataRoot;
        }

        internal static object GetItemById(int id)
        {
            // This looks up a string in ResourceStrings by numeric id and returns it as object.
            return Resources3.ResourceStrings.GetString(id);
        }

        /// <summary>
        /// This is one of five helpers that each cast the event args to App.Events2.FlagEventArgs
        /// and ask a single flag query. Here the query is HasFlagOne. Args of any other type throw
        /// InvalidCastException.
        /// </summary>
        internal static bool IsFirstFlagSet(object args)
        {
            return ((App.Events2.FlagEventArgs)args).HasFlagOne();
        }

        internal static bool IsSelectable(object args)
        {
            // Same cast as IsFirstFlagSet, but the query is HasFlagTwo.
            return ((App.Events2.FlagEventArgs)args).HasFlagTwo();
        }

        internal static bool IsLocked(object args)
        {
            // Same cast as IsFirstFlagSet, but the query is HasFlagEight.
            return ((App.Events2.FlagEventArgs)args).HasFlagEight();
        }

        internal static bool IsVisibleFlag(object args)
        {
            // Same cast as IsFirstFlagSet, but the query is HasFlagFour.
            return ((App.Events2.FlagEventArgs)args).HasFlagFour();
        }

        internal static bool IsReadOnly(object args)
        {
            // Same cast as IsFirstFlagSet, but the query is HasFlagSixtyFour.
            return ((App.Events2.FlagEventArgs)args).HasFlagSixtyFour();
        }

        internal static object GetActiveProject()
        {
            // Returns the warning settings object from CategoryAppender untyped.
            // GetActiveWorkspace is the matching call for the error settings.
            return jr.CategoryAppender.GetWarningSettings();
        }

        internal static App.Events2.FlagEventArgs.ChangeFlags GetRoadState(object args)
        {
            // Returns the whole ChangeFlags value at once. It has the same type as the values from
            // GetDefaultRoadState, GetDefaultRoadSetting, GetRoadStateDefaults and
            // GetRoadSettingsDefault, so the caller can compare or combine them without repeated
            // single-flag queries.
            return ((App.Events2.FlagEventArgs)args).GetFlags();
        }

        internal static bool IsSelectionEmpty(object analyzer)
        {
            // Returns true exactly when ConflictAnalyzer.ResultsAvailable returns true.
            return ((TrafficSignals.Conflicts.ConflictAnalyzer)analyzer).ResultsAvailable();
        }

        internal static object FormatText(object format, object arg0, object arg1)
        {
            // The format must be a string or null. A null format throws ArgumentNullException, and
            // any placeholder above {1} throws FormatException. For example, "{0} of {1}" with 3
            // and 7 gives "3 of 7".
            return string.Format((string)format, arg0, arg1);
        }

        /// <summary>
        /// Invalidate only marks the control for repainting. The Paint handler runs later from the
        /// message loop, so any state changed before that message is processed is what gets drawn.
        /// </summary>
        internal static void InvalidateControl5(object control)
        {
            ((System.Windows.Forms.Control)control).Invalidate();
        }

        internal static System.Windows.Forms.Keys GetModifierKeys2()
        {
            // Control.ModifierKeys reads the keyboard state at the moment of the call, not when
            // the event being handled was raised. With Shift held down it returns Keys.Shift.
            return System.Windows.Forms.Control.ModifierKeys;
        }

        internal static object CreatePoint(double scale, Geometry5.PointD origin)
        {
            // Forwards the scale and origin point to BuildCalibrationOverlay and returns its
            // result untyped.
            return BuildCalibrationOverlay(scale, origin);
        }

        internal static object GetPaintGraphics(object args)
        {
            // The Graphics object belongs to the Paint event and is disposed after the event ends.
            // It must be used only while that event's handler is running.
            return ((System.Windows.Forms.PaintEventArgs)args).Graphics;
        }

        internal static System.Drawing.Color GetWhiteColor()
        {
            return System.Drawing.Color.White;
        }

        /// <summary>
        /// The transforms must be a Drawing.Transforms.TransformStack for BindHost.
        /// ApplyItemUpdateFor is the variant that calls RebindHost instead.
        /// </summary>
        internal static void ApplyItemUpdate(object renderer, object transforms)
        {
            ((Rendering3.RendererBase)renderer).BindHost((global::Drawing.Transforms.TransformStack)transforms);
        }

        /// <summary>
        /// Calls EndDrawDevice on the renderer. ClearItemSelection, RefreshItem, CommitItem and
        /// RevertItem likewise each forward to one renderer call (BeginFrame, EndFrame,
        /// ResetTransform and Flush), so the frame sequence follows the order in which callers
        /// invoke them.
        /// </summary>
        internal static void ResetItemState(object renderer)
        {
            ((Rendering3.RendererBase)renderer).EndDrawDevice();
        }

        internal static object GetSelectionSnapshot(object analyzer)
        {
            return ((TrafficSignals.Conflicts.ConflictAnalyzer)analyzer).GetDiagram();
        }

        internal static void PaintWithWidth(object painter, object renderer, float width)
        {
            // GridPainter.DrawGrid takes a float width. A double width, such as the value
            // GetGraphicalLineWidth returns, needs an explicit narrowing cast before it can be
            // passed here.
            global::Layout.GridPainter.DrawGrid(painter, renderer, width);
        }

        internal static object GetSelectedItems(object analyzer)
        {
            return ((TrafficSignals.Conflicts.ConflictAnalyzer)analyzer).SelectedItems;
        }

        internal static object GetCurrentDocument()
        {
            return Host.AppSettingsStore.GetGraphicalSettings();
        }

        internal static void AddOverlayItem(object image, object renderer, System.Drawing.Color colour)
        {
            ((App.Drawing2.ImageElement)image).DrawOutline((Rendering3.RendererBase)renderer, colour);
        }

        /// <summary>
        /// Reads ShowJunctionGeometryViewGrid. SetShowJunctionGrid writes the same setting back.
        /// </summary>
        internal static bool GetShowJunctionGrid(object settings)
        {
            return ((Junction.Drawing.JunctionDrawSettings)settings).ShowJunctionGeometryViewGrid;
        }

        /// <summary>
        /// The grid size is a double, matching the spacing parameter of DrawTurnOutline.
        /// </summary>
        internal static double GetJunctionGridSize(object settings)
        {
            return ((Junction.Drawing.JunctionDrawSettings)settings).JunctionGeometryViewGridSize;
        }

        internal static void DrawTurnOutline(object painter, Geometry11.DoubleRectangle bounds, double spacing, System.Drawing.Color colour)
        {
            // Forwards to GridPainter.DrawGridLines with the area as a DoubleRectangle and the
            // spacing in the same double units. For example, a 100 by 50 area with spacing 10
            // spans ten grid intervals across and five down.
            global::Layout.GridPainter.DrawGridLines(painter, bounds, spacing, colour);
        }

        internal static System.Drawing.Color GetTransparentColor2()
        {
            // Color.Transparent has alpha 0, so a fill in this colour leaves the existing pixels
            // unchanged.
            return System.Drawing.Color.Transparent;
        }

        internal static object GetNodeList(object turnPath)
        {
            return ((TurnPaths.TurnPath)turnPath).GetLaneDisplay();
        }

        internal static double GetGraphicalLineWidth(object settings)
        {
            return ((Junction.Drawing.JunctionDrawSettings)settings).GraphicalLineWidth;
        }

        /// <summary>
        /// The width arrives here as a double and goes to DrawArrow. DrawArrowWithCount, by
        /// contrast, passes an int width to DrawWidth.
        /// </summary>
        internal static void DrawDirectionalArrow(object item, object renderer, System.Drawing.Color colour, double width)
        {
            ((TurningMovements.TurningMovementItem)item).DrawArrow((Rendering3.RendererBase)renderer, colour, width);
        }

        /// <summary>
        /// The argument must implement IDisposable, and a null argument throws
        /// NullReferenceException. Dispose is called once per call of this helper, so a second call
        /// on the same object depends on that object tolerating repeated disposal.
        /// </summary>
        internal static void DisposeObject8(object disposable)
        {
            ((IDisposable)disposable).Dispose();
        }

        internal static object GetJunctionGeometry(object analyzer)
        {
            return ((TrafficSignals.Conflicts.ConflictAnalyzer)analyzer).JunctionGeometry;
        }

        /// <summary>
        /// Returns the controller's Lanes collection untyped. GetPedCrossings is the equivalent
        /// call for its PedCrossings.
        /// </summary>
        internal static object GetLanes(object controller)
        {
            return ((Geometry9.SignalController)controller).Lanes;
        }

        /// <summary>
        /// Returns SignalLane.GetApproach() for the lane.
        /// </summary>
        internal static object GetLaneConnections(object lane)
        {
            return ((TrafficSignals.SignalLane)lane).GetApproach();
        }

        internal static System.Drawing.Color GetLaneAndTurnBackgroundColour(object settings)
        {
            return ((Junction.Drawing.JunctionDrawSettings)settings).LaneAndTurnBackgroundColour;
        }

        /// <summary>
        /// All three colour parameters are Color, so swapped arguments still compile. They are
        /// passed to DrawAdvancedStopLine in the order fill, line, border.
        /// </summary>
        internal static void DrawRightOfWayMarking(object layer, object renderer, System.Drawing.Color fillColour, System.Drawing.Color lineColour, System.Drawing.Color borderColour)
        {
            ((AdvancedStopLine.AdvancedStopLineLayer)layer).DrawAdvancedStopLine((Rendering3.RendererBase)renderer, fillColour, lineColour, borderColour);
        }

        /// <summary>
        /// Works on a non-generic IEnumerator. MoveNext must return true before Current is valid,
        /// and it returns false once it has passed the last element. Framework collections throw
        /// InvalidOperationException if they are modified during the enumeration.
        /// </summary>
        internal static bool MoveNextItem(object enumerator)
        {
            return ((System.Collections.IEnumerator)enumerator).MoveNext();
        }

        internal static System.Drawing.Color GetRedColor()
        {
            return System.Drawing.Color.Red;
        }

        internal static object GetCrossingData(object crossing)
        {
            return ((PedestrianCrossings.PedCrossing)crossing).GetHitTester();
        }

        internal static System.Drawing.Color GetLightGrayColor()
        {
            return System.Drawing.Color.LightGray;
        }

        /// <summary>
        /// Passes the fore colour first and the back colour second to SignalPainter.DrawPhaseLabel.
        /// </summary>
        internal static void DrawConflictLine(object painter, object renderer, System.Drawing.Color foreColour, System.Drawing.Color backColour)
        {
            ((App.Signals2.SignalPainter)painter).DrawPhaseLabel((Rendering3.RendererBase)renderer, foreColour, backColour);
        }

        /// <summary>
        /// Calls DrawStopLineOutline on the layer. DrawHighlight calls DrawStopLineBorder on the
        /// same kind of layer.
        /// </summary>
        internal static void DrawLabel(object layer, object renderer, System.Drawing.Color colour)
        {
            ((AdvancedStopLine.AdvancedStopLineLayer)layer).DrawStopLineOutline((Rendering3.RendererBase)renderer, colour);
        }

        internal static System.Drawing.Color GetSelectionColour(object settings)
        {
            return ((Junction.Drawing.JunctionDrawSettings)settings).SelectionColour;
        }

        internal static void DrawHighlight(object layer, object renderer, System.Drawing.Color colour)
        {
            ((AdvancedStopLine.AdvancedStopLineLayer)layer).DrawStopLineBorder((Rendering3.RendererBase)renderer, colour);
        }

        /// <summary>
        /// Reads the controller's Lane property. GetSecondEntry reads HoverState from the same
        /// controller.
        /// </summary>
        internal static object GetFirstEntry(object controller)
        {
            return ((Routing3.MouseInteractionController)controller).Lane;
        }

        internal static object GetSecondEntry(object controller)
        {
            return ((Routing3.MouseInteractionController)controller).HoverState;
        }

        /// <summary>
        /// Forwards the colour to SignalPainter.DrawSignalHeads.
        /// </summary>
        internal static void DrawHighlightLine(object painter, object renderer, System.Drawing.Color colour)
        {
            ((App.Signals2.SignalPainter)painter).DrawSignalHeads((Rendering3.RendererBase)renderer, colour);
        }

        internal static object GetConflictList(object analyzer)
        {
            return ((TrafficSignals.Conflicts.ConflictAnalyzer)analyzer).GetResultsView();
        }

        /// <summary>
        /// Returns PhaseConflictManager.GetConflictModel(). GetPhaseConflictOverrides reads the
        /// manager's PhaseConflictOverrides property instead.
        /// </summary>
        internal static object GetPhaseConflicts(object manager)
        {
            return ((global::Conflicts.Manager.PhaseConflictManager)manager).GetConflictModel();
        }

        internal static System.Drawing.Color GetLosingRightOfWayHighlightColour(object settings)
        {
            return ((Junction.Drawing.JunctionDrawSettings)settings).LosingRightOfWayHighlightColour;
        }

        /// <summary>
        /// Returns the result of JobRunner.ThirdStage(). GetRoadMarkingsList returns SecondStage()
        /// from the same runner.
        /// </summary>
        internal static object GetRoadMarkings(object runner)
        {
            return ((Jobs.JobRunner)runner).ThirdStage();
        }

        /// <summary>
        /// The crossing must be a PedCrossing, and it is passed to PedConflictFinder.HasCrossing.
        /// </summary>
        internal static bool ContainsCrossing(object finder, object crossing)
        {
            return ((Traffic.PedestrianConflicts.PedConflictFinder)finder).HasCrossing((PedestrianCrossings.PedCrossing)crossing);
        }

        internal static System.Drawing.Color GetGainingRightOfWayHighlightColour(object settings)
        {
            return ((Junction.Drawing.JunctionDrawSettings)settings).GainingRightOfWayHighlightColour;
        }

        internal static object GetConflictGroups(object analyzer)
        {
            return ((TrafficSignals.Conflicts.ConflictAnalyzer)analyzer).GetJunctionResults();
        }

        internal static object GetRoadObjects(object sequence)
        {
            return ((App.Signals.PhaseSequence)sequence).CurrentLink();
        }

        internal static object GetPhaseConflictOverrides(object manager)
        {
            return ((global::Conflicts.Manager.PhaseConflictManager)manager).PhaseConflictOverrides;
        }

        internal static bool IsCrossingEnabled(object phase)
        {
            return ((Signals3.SignalPhase)phase).IsPedestrian();
        }

        /// <summary>
        /// Returns IntergreenReport.Position() as a PointD. GetRoadPositionStart returns the
        /// report's StoppingStream() untyped.
        /// </summary>
        internal static Geometry5.PointD GetRoadPosition(object report)
        {
            return ((Intergreen.IntergreenReport)report).Position();
        }

        internal static System.Drawing.Color GetConflictMarkerColour(object settings)
        {
            return ((Junction.Drawing.JunctionDrawSettings)settings).ConflictMarkerColour;
        }

        internal static object GetRoadPositionStart(object report)
        {
            return ((Intergreen.IntergreenReport)report).StoppingStream();
        }

        internal static object GetRoadMarkingsList(object runner)
        {
            return ((Jobs.JobRunner)runner).SecondStage();
        }

        /// <summary>
        /// The lanes are passed to LaneGroupIndex.FindGroup in from, to order. GetStartingLane and
        /// GetLaneConnectionList then read the group's StartingLane and FindNextPath().
        /// </summary>
        internal static object ResolveConflictPoint(object index, object fromLane, object toLane)
        {
            return ((LaneGroupIndexes.LaneGroupIndex)index).FindGroup((TrafficSignals.SignalLane)fromLane, (TrafficSignals.SignalLane)toLane);
        }

        internal static object GetStartingLane(object group)
        {
            return ((LaneGroups.LaneGroup)group).StartingLane;
        }

        internal static object GetLaneConnectionList(object group)
        {
            return ((LaneGroups.LaneGroup)group).FindNextPath();
        }

        /// <summary>
        /// Returns PathSegment.ControlType(), which is typed as a PointD.
        /// </summary>
        internal static Geometry5.PointD GetEndPosition(object segment)
        {
            return ((PathSegments.PathSegment)segment).ControlType();
        }

        internal static object GetEndItem(object segment)
        {
            return ((PathSegments.PathSegment)segment).FromTurn();
        }

        /// <summary>
        /// The lane comes first and the crossing second in CrossingIndex.GetGroup. The resulting
        /// LaneCrossingGroup exposes StartingPedCrossing and StoppingLane through the next two
        /// helpers.
        /// </summary>
        internal static object FindCrossingConflicts(object index, object lane, object crossing)
        {
            return ((CrossingIndexes.CrossingIndex)index).GetGroup((TrafficSignals.SignalLane)lane, (PedestrianCrossings.PedCrossing)crossing);
        }

        internal static object GetStartingPedCrossing(object group)
        {
            return ((LaneCrossingGroups.LaneCrossingGroup)group).StartingPedCrossing;
        }

        internal static object GetStoppingLane(object group)
        {
            return ((LaneCrossingGroups.LaneCrossingGroup)group).StoppingLane;
        }

        internal static System.Drawing.Color GetYellowColor()
        {
            return System.Drawing.Color.Yellow;
        }

        /// <summary>
        /// Returns ConflictResult.IntersectionPoint() as a PointD. GetSignalItem returns the same
        /// result's GetTurnPath().
        /// </summary>
        internal static Geometry5.PointD GetSignalPosition(object result)
        {
            return ((Traffic.ConflictResults.ConflictResult)result).IntersectionPoint();
        }

        internal static object GetSignalItem(object result)
        {
            return ((Traffic.ConflictResults.ConflictResult)result).GetTurnPath();
        }

        internal static object GetArrowData(object item)
        {
            return ((TurningMovements.TurningMovementItem)item).GetTurningMovement();
        }

        internal static object GetMarkingCollection(object gesture)
        {
            return ((App.Input.Turns.TurnGesture)gesture).GetTurnValue();
        }

        internal static System.Drawing.Color GetXonColour(object settings)
        {
            return ((Junction.Drawing.JunctionDrawSettings)settings).LaneHandleAndTurnControlPointColour;
        }

        internal static void DrawArrowHead(object item, object renderer, System.Drawing.Color colour)
        {
            ((TurningMovements.TurningMovementItem)item).DrawOutline((Rendering3.RendererBase)renderer, colour);
        }

        internal static object GetMarkingList(object gesture)
        {
            return ((App.Input.Turns.TurnGesture)gesture).GetTurnTarget();
        }

        /// <summary>
        /// Returns TurnTarget.GetTargetIndex() as an int.
        /// </summary>
        internal static int GetMarkingCount(object target)
        {
            return ((App.Input.TurnTargets.TurnTarget)target).GetTargetIndex();
        }

        /// <summary>
        /// The width is an int here, unlike the double width taken by DrawDirectionalArrow.
        /// </summary>
        internal static void DrawArrowWithCount(object item, object renderer, System.Drawing.Color colour, int width)
        {
            ((TurningMovements.TurningMovementItem)item).DrawWidth((Rendering3.RendererBase)renderer, colour, width);
        }

        internal static void ClearItemSelection(object renderer)
        {
            ((Rendering3.RendererBase)renderer).BeginFrame();
        }

        internal static object GetOverlayItems(object image)
        {
            return ((App.Drawing2.ImageElement)image).GetTransformGroup();
        }

        internal static void ApplyItemUpdateFor(object renderer, object transforms)
        {
            ((Rendering3.RendererBase)renderer).RebindHost((global::Drawing.Transforms.TransformStack)transforms);
        }

        /// <summary>
        /// Reads ShowBackgroundLayoutImageCalibrationLine. SetShowBackgroundCalibrationLine writes
        /// the same setting back.
        /// </summary>
        internal static bool GetShowBackgroundCalibrationLine(object settings)
        {
            return ((Junction.Drawing.JunctionDrawSettings)settings).ShowBackgroundLayoutImageCalibrationLine;
        }

        internal static object GetOverlayRegion(object image)
        {
            return ((App.Drawing2.ImageElement)image).GetCalibrator();
        }

        internal static void RefreshItem(object renderer)
        {
            ((Rendering3.RendererBase)renderer).EndFrame();
        }

        internal static bool IsProjectLoaded()
        {
            return App.Startup.AppLauncher.IsInfoFlagClear();
        }

        internal static void DrawOutline(object painter, Geometry11.DoubleRectangle bounds)
        {
            global::Layout.GridPainter.DrawLabels(painter, bounds);
        }

        internal static void CommitItem(object renderer)
        {
            ((Rendering3.RendererBase)renderer).ResetTransform();
        }

        internal static void RevertItem(object renderer)
        {
            ((Rendering3.RendererBase)renderer).Flush();
        }

        /// <summary>
        /// Reads the analyzer's GeometryOpacity as a double. SetGeometryOpacity writes it back.
        /// </summary>
        internal static double GetGeometryOpacity(object analyzer)
        {
            return ((TrafficSignals.Conflicts.ConflictAnalyzer)analyzer).GeometryOpacity;
        }

        internal static Geometry5.PointD GetLaneGeometry(object lane)
        {
            return ((TrafficSignals.SignalLane)lane).GetStart();
        }

        internal static object GetPedCrossings(object controller)
        {
            return ((Geometry9.SignalController)controller).PedCrossings;
        }

        internal static object GetPedCrossingList(object controller)
        {
            return ((Geometry9.SignalController)controller).GetApproaches();
        }

        /// <summary>
        /// Form.MdiParent is null when the form is not an MDI child.
        /// </summary>
        internal static object GetMdiParent3(object form)
        {
            return ((System.Windows.Forms.Form)form).MdiParent;
        }

        /// <summary>
        /// Returns the ChangeFlags value produced by FlagEventArgs.GetFlagTwo(), in the same type
        /// that GetRoadState reads from event args.
        /// </summary>
        internal static App.Events2.FlagEventArgs.ChangeFlags GetDefaultRoadState()
        {
            return App.Events2.FlagEventArgs.GetFlagTwo();
        }

        internal static void ApplyPendingChanges(object editor)
        {
            ((App.Editor2.EditorForm)editor).ShowPreview();
        }

        /// <summary>
        /// The data is passed through untyped, and only the args are cast to
        /// App.Events2.FlagEventArgs for ConflictAnalyzer.UpdateData.
        /// </summary>
        internal static void UpdateSelectionData(object analyzer, object data, object args)
        {
            ((TrafficSignals.Conflicts.ConflictAnalyzer)analyzer).UpdateData(data, (App.Events2.FlagEventArgs)args);
        }

        internal static object GetItemAt(object operation)
        {
            return ((App.Rotation.RotateOperation)operation).GetView();
        }

        /// <summary>
        /// Replaces the analyzer's SelectedItems with the given SelectionSet. A null selection
        /// passes the cast and is assigned as null.
        /// </summary>
        internal static void SetSelectedItems(object analyzer, object selection)
        {
            ((TrafficSignals.Conflicts.ConflictAnalyzer)analyzer).SelectedItems = (Selection.SelectionSet)selection;
        }

        /// <summary>
        /// The item must implement Spatial.ISpatialItem for SelectionSet.Add.
        /// </summary>
        internal static void AddSelectedItem(object selection, object item)
        {
            ((Selection.SelectionSet)selection).Add((Spatial.ISpatialItem)item);
        }

        /// <summary>
        /// During MouseMove this reports the buttons currently held, and MouseButtons.None when no
        /// button is down.
        /// </summary>
        internal static System.Windows.Forms.MouseButtons GetMouseButton(object args)
        {
            return ((System.Windows.Forms.MouseEventArgs)args).Button;
        }

        internal static object GetGroupItems(object gesture)
        {
            return ((App.Input.Selection.SelectionGesture)gesture).GetModeSetting();
        }

        internal static object GetLabelPositions(object layer)
        {
            return ((AdvancedStopLine.AdvancedStopLineLayer)layer).GetLane();
        }

        internal static object GetGroupContents(object gesture)
        {
            return ((App.Input.Selection.SelectionGesture)gesture).GetOffsetValue();
        }

        internal static object GetNodeItems(object turnPath)
        {
            return ((TurnPaths.TurnPath)turnPath).GetTurnGeometry();
        }

        internal static object GetPanelContent(object gesture)
        {
            return ((App.Input.Pointer.PointerGesture)gesture).GetGesture();
        }

        internal static object GetToolbarItems(object tool)
        {
            return ((App.Editor.SelectionTools.SelectionTool)tool).Selection;
        }

        /// <summary>
        /// ToolStripDropDown.Show(Control, Point) treats the point as client coordinates of that
        /// control. This is the same space as MouseEventArgs.Location from GetMouseLocation when
        /// the event came from that control, so a click at (40, 25) opens the drop-down 40 pixels
        /// right of and 25 pixels below the control's client origin.
        /// </summary>
        internal static void ShowDropDownAt(object dropDown, object control, System.Drawing.Point location)
        {
            ((System.Windows.Forms.ToolStripDropDown)dropDown).Show((System.Windows.Forms.Control)control, location);
        }

        internal static void ClearSelectedItems(object selection)
        {
            ((Selection.SelectionSet)selection).Clear();
        }

        /// <summary>
        /// MouseEventArgs.Location is relative to the client area of the control that raised the
        /// event, not to the screen.
        /// </summary>
        internal static System.Drawing.Point GetMouseLocation(object args)
        {
            return ((System.Windows.Forms.MouseEventArgs)args).Location;
        }

        internal static object GetDefaultSettings()
        {
            return App.Layouts.LayoutOptions.GetCompactLayout();
        }

        /// <summary>
        /// Passes all six values straight to Logger.Log. The category and detail must be strings or
        /// null.
        /// </summary>
        internal static void OpenImportDialog(object source, object message, App.Logging.Engine.Logger.LogLevel level, object category, object detail, int code)
        {
            App.Logging.Engine.Logger.Log(source, message, level, (string)category, (string)detail, code);
        }

        internal static void SetToolStripItemText(object item, object text)
        {
            ((System.Windows.Forms.ToolStripItem)item).Text = (string)text;
        }

        /// <summary>
        /// Relies on the explicit conversion operator between System.Drawing.Point and
        /// Geometry5.PointD. No other transform is applied in this method.
        /// </summary>
        internal static Geometry5.PointD ConvertPointToAck(System.Drawing.Point point)
        {
            return (Geometry5.PointD)point;
        }

        /// <summary>
        /// Returns RotateOperation.IsRotating(). CancelRotateOperation and GetItemAt call
        /// OnCancelRotateOperation and GetView on the same kind of operation.
        /// </summary>
        internal static bool IsRotateOperationActive(object operation)
        {
            return ((App.Rotation.RotateOperation)operation).IsRotating();
        }

        internal static object GetRotateState(object tool)
        {
            return ((App.Tools.MouseTool)tool).Target();
        }

        /// <summary>
        /// Control.Cursor is an ambient property, so a control with no cursor of its own reports
        /// its parent's cursor.
        /// </summary>
        internal static object GetControlCursor(object control)
        {
            return ((System.Windows.Forms.Control)control).Cursor;
        }

        internal static object GetCursorIcon(object cursorInfo)
        {
            return ((App.Cursors.CursorInfo)cursorInfo).GetCursor();
        }

        /// <summary>
        /// The Cursor equality operator compares the underlying handles, so two Cursor objects
        /// wrapping the same handle are not reported as different.
        /// </summary>
        internal static bool AreCursorsDifferent(object first, object second)
        {
            return (System.Windows.Forms.Cursor)first != (System.Windows.Forms.Cursor)second;
        }

        internal static void SetControlCursor(object control, object cursor)
        {
            ((System.Windows.Forms.Control)control).Cursor = (System.Windows.Forms.Cursor)cursor;
        }

        internal static object GetCursorFallback(object cursorInfo)
        {
            return ((App.Cursors.CursorInfo)cursorInfo).GetTooltip();
        }

        /// <summary>
        /// Cursors.Default is a shared static instance; disposing it would affect every control
        /// using it.
        /// </summary>
        internal static object GetDefaultCursor()
        {
            return System.Windows.Forms.Cursors.Default;
        }

        internal static object GetConflictCursor(object painter)
        {
            return ((App.Signals2.SignalPainter)painter).GetOwner();
        }

        /// <summary>
        /// Forwards the object and both flags to CursorResolver.GetCursorForMouseHover. The next
        /// three helpers forward to CursorResolver's GetStatusText, GetLabelText and GetHintText in
        /// turn.
        /// </summary>
        internal static object GetHoverCursor(object shpObj, bool isShiftDown, bool isSelected)
        {
            return Editing.CursorResolver.GetCursorForMouseHover(shpObj, isShiftDown, isSelected);
        }

        internal static object GetCursorForOperation(object operation, object target, bool isShiftDown, bool isSelected)
        {
            return Editing.CursorResolver.GetStatusText(operation, target, isShiftDown, isSelected);
        }

        internal static object GetCursorForSelection(object item)
        {
            return Editing.CursorResolver.GetLabelText(item);
        }

        internal static object GetCursorForDrag(object approach)
        {
            return Editing.CursorResolver.GetHintText(approach);
        }

        /// <summary>
        /// Returns SelectionSet.HasMultiple() for the selection.
        /// </summary>
        internal static bool HasSelectedItems(object selection)
        {
            return ((Selection.SelectionSet)selection).HasMultiple();
        }

        internal static object GetPanelLayout(object gesture)
        {
            return ((App.Input.Composite.CompositeGesture)gesture).GetPointerMarker();
        }

        internal static object GetGroupSummary(object gesture)
        {
            return ((App.Input.Selection.SelectionGesture)gesture).GetStartMarker();
        }

        /// <summary>
        /// Reads HasAdvancedCycleStopline. SetHasAdvancedCycleStopline and
        /// SetAdvancedCycleStoplineLength write the flag and the length on the same lane.
        /// </summary>
        internal static bool GetHasAdvancedCycleStopline(object lane)
        {
            return ((TrafficSignals.SignalLane)lane).HasAdvancedCycleStopline;
        }

        internal static object GetToolStripItems(object toolStrip)
        {
            return ((System.Windows.Forms.ToolStrip)toolStrip).Items;
        }

        /// <summary>
        /// ToolStripItemCollection.Contains compares by item reference.
        /// </summary>
        internal static bool ToolStripContainsItem(object items, object item)
        {
            return ((System.Windows.Forms.ToolStripItemCollection)items).Contains((System.Windows.Forms.ToolStripItem)item);
        }

        internal static void RemoveToolStripItem(object items, object item)
        {
            ((System.Windows.Forms.ToolStripItemCollection)items).Remove((System.Windows.Forms.ToolStripItem)item);
        }

        /// <summary>
        /// Add returns the index at which the item was placed. A ToolStripItem has a single owner,
        /// so adding an item that already belongs to another strip moves it here.
        /// </summary>
        internal static int AddToolStripItem(object items, object item)
        {
            return ((System.Windows.Forms.ToolStripItemCollection)items).Add((System.Windows.Forms.ToolStripItem)item);
        }

        /// <summary>
        /// A standard wheel reports 120 per notch: positive when turned away from the user,
        /// negative toward. Two notches toward the user give -240, and high-resolution wheels can
        /// report smaller steps.
        /// </summary>
        internal static int GetMouseWheelDelta(object args)
        {
            return ((System.Windows.Forms.MouseEventArgs)args).Delta;
        }

        /// <summary>
        /// Shows a modal box with an OK button only and blocks the calling thread until it is
        /// closed.
        /// </summary>
        internal static System.Windows.Forms.DialogResult ShowMessageBox(object text, object caption)
        {
            return System.Windows.Forms.MessageBox.Show((string)text, (string)caption);
        }

        /// <summary>
        /// Returns LaneCollection.GetNextLaneNumber() as an int. That value fits the laneNumber
        /// parameter of CreateLane.
        /// </summary>
        internal static int GetTimingValue(object lanes)
        {
            return ((JunctionLanes.LaneCollection)lanes).GetNextLaneNumber();
        }

        internal static object GetJunctionSettings(object analyzer)
        {
            return ((TrafficSignals.Conflicts.ConflictAnalyzer)analyzer).JunctionSettings;
        }

        /// <summary>
        /// DefaultLaneWidthForNewLanes is a double, the same type as the width parameter of
        /// CreateLane.
        /// </summary>
        internal static double GetDefaultLaneWidth(object settings)
        {
            return ((Traffic.Settings2.IntergreenSettings)settings).DefaultLaneWidthForNewLanes;
        }

        /// <summary>
        /// The arguments go to LaneCollection.InsertLane in the order lane number, start point, end
        /// point, width. The two points are PointD values, such as those from GetLaneGeometry.
        /// </summary>
        internal static object CreateLane(object lanes, int laneNumber, Geometry5.PointD start, Geometry5.PointD end, double width)
        {
            return ((JunctionLanes.LaneCollection)lanes).InsertLane(laneNumber, start, end, width);
        }

        internal static object GetRootSettings()
        {
            return Host.AppSettingsStore.GetViewSettings();
        }

        internal static int GetLaneNumber(object lane)
        {
            return ((TrafficSignals.SignalLane)lane).LaneNum;
        }

        /// <summary>
        /// Formats with a single argument, so any placeholder above {0} throws FormatException. For
        /// example, "Lane {0}" with 4 gives "Lane 4".
        /// </summary>
        internal static object FormatWithArg(object format, object arg)
        {
            return string.Format((string)format, arg);
        }

        /// <summary>
        /// The description must be a string or null. It is passed to
        /// UndoManager.CreateUndoCheckpoint.
        /// </summary>
        internal static void CreateUndoPoint(object undoManager, object description)
        {
            ((UndoCheckpoints.UndoManager)undoManager).CreateUndoCheckpoint((string)description);
        }

        internal static void SaveCurrentState(object editor)
        {
            ((App.Editor2.EditorForm)editor).CreateListView();
        }

        internal static void AddLaneToNetwork(object lanes, object lane)
        {
            ((JunctionLanes.LaneCollection)lanes).RemoveLane((TrafficSignals.SignalLane)lane);
        }

        internal static void AddSelectionItem(object selection, object item)
        {
            ((Selection.SelectionSet)selection).RemoveObject((Graph.IGraphNode)item);
        }

        /// <summary>
        /// Returns PedCrossingCollection.GetNextIndex() as an int, which fits the crossingNumber
        /// parameter of CreatePedCrossing.
        /// </summary>
        internal static int GetCrossingCount(object crossings)
        {
            return ((CrossingCollections.PedCrossingCollection)crossings).GetNextIndex();
        }

        /// <summary>
        /// The walk speed is a double, read from DefaultPedCrossingWalkSpeedForNewPedCrossings.
        /// </summary>
        internal static double GetDefaultPedWalkSpeed(object settings)
        {
            return ((Traffic.Settings2.IntergreenSettings)settings).DefaultPedCrossingWalkSpeedForNewPedCrossings;
        }

        /// <summary>
        /// The additional clearance time is an int, read from
        /// DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings.
        /// </summary>
        internal static int GetDefaultPedClearanceTime(object settings)
        {
            return ((Traffic.Settings2.IntergreenSettings)settings).DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings;
        }

        internal static PedestrianCrossings.PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod GetDefaultConflictMethod(object settings)
        {
            return ((Traffic.Settings2.IntergreenSettings)settings).DefaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossings;
        }

        /// <summary>
        /// Both sides must be Geometry10.LineSegment values. The walk speed, clearance time and
        /// measurement method match the types returned by the three default-setting helpers above.
        /// </summary>
        internal static object CreatePedCrossing(object crossings, int crossingNumber, object firstSide, object secondSide, double walkSpeed, int clearanceTime, PedestrianCrossings.PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod method)
        {
            return ((CrossingCollections.PedCrossingCollection)crossings).Create(crossingNumber, (Geometry10.LineSegment)firstSide, (Geometry10.LineSegment)secondSide, walkSpeed, clearanceTime, method);
        }

        internal static int GetPedCrossingNumber(object crossing)
        {
            return ((PedestrianCrossings.PedCrossing)crossing).PedCrossingNum;
        }

        internal static App.Events2.FlagEventArgs.ChangeFlags GetDefaultRoadSetting()
        {
            return App.Events2.FlagEventArgs.GetFlagFour();
        }

        internal static object GetNodeCollection(object turnPath)
        {
            return ((TurnPaths.TurnPath)turnPath).GetFromLane();
        }

        /// <summary>
        /// Passes both lanes, from first and to second, to LaneCollection.UpdateConflicts.
        /// </summary>
        internal static void ConnectLanes(object lanes, object fromLane, object toLane)
        {
            ((JunctionLanes.LaneCollection)lanes).UpdateConflicts((TrafficSignals.SignalLane)fromLane, (TrafficSignals.SignalLane)toLane);
        }

        /// <summary>
        /// Math.Sin works in radians: Sin(π/2) is 1, and 30 degrees must first become π/6 to give
        /// 0.5.
        /// </summary>
        internal static double ComputeSine(double angle)
        {
            return Math.Sin(angle);
        }

        /// <summary>
        /// Math.Cos also works in radians: Cos(0) is 1 and Cos(π) is -1.
        /// </summary>
        internal static double ComputeCosine(double angle)
        {
            return Math.Cos(angle);
        }

        internal static int GetLaneCount(object segment)
        {
            return ((App.Input.TurnSegments.TurnSegment)segment).GetTurnIndex();
        }

        internal static Geometry5.PointD GetLaneItem(object segment)
        {
            return ((App.Input.TurnSegments.TurnSegment)segment).GetAnchorPoint();
        }

        /// <summary>
        /// Forwards the index and point to BezierSpline.InsertAt.
        /// </summary>
        internal static void InsertItemAt(object spline, int index, Geometry5.PointD point)
        {
            ((Splines.BezierSpline)spline).InsertAt(index, point);
        }

        internal static object GetNodeGroup(object turnPath)
        {
            return ((TurnPaths.TurnPath)turnPath).GetToLane();
        }

        internal static bool IsMenuItemChecked(object menuItem)
        {
            return ((System.Windows.Forms.ToolStripMenuItem)menuItem).Checked;
        }

        internal static bool IsButtonChecked(object button)
        {
            return ((System.Windows.Forms.ToolStripButton)button).Checked;
        }

        internal static void SetShowBackgroundCalibrationLine(object settings, bool value)
        {
            ((Junction.Drawing.JunctionDrawSettings)settings).ShowBackgroundLayoutImageCalibrationLine = value;
        }

        internal static void SetAllowBackgroundSelection(object analyzer, bool value)
        {
            ((TrafficSignals.Conflicts.ConflictAnalyzer)analyzer).AllowBackgroundLayoutImageSelection = value;
        }

        internal static void SetHasAdvancedCycleStopline(object lane, bool value)
        {
            ((TrafficSignals.SignalLane)lane).HasAdvancedCycleStopline = value;
        }

        internal static void SetAdvancedCycleStoplineLength(object lane, double value)
        {
            ((TrafficSignals.SignalLane)lane).AdvancedCycleStoplineLength = value;
        }

        internal static void SetLaneVisibility(object lanes, object lane, bool value)
        {
            ((JunctionLanes.LaneCollection)lanes).AddTurningLane((TrafficSignals.SignalLane)lane, value);
        }

        /// <summary>
        /// The buttons decide which DialogResult values can come back; MessageBoxButtons.YesNo
        /// yields Yes or No.
        /// </summary>
        internal static System.Windows.Forms.DialogResult ShowMessageBoxWithButtons(object text, object caption, System.Windows.Forms.MessageBoxButtons buttons)
        {
            return System.Windows.Forms.MessageBox.Show((string)text, (string)caption, buttons);
        }

        internal static App.Events2.FlagEventArgs.ChangeFlags GetRoadStateDefaults()
        {
            return App.Events2.FlagEventArgs.GetFlagEight();
        }

        internal static object GetProjectContext()
        {
            return App.Editor2.EditorForm.GetInstance5();
        }

        /// <summary>
        /// ShowDialog blocks until the form closes. A form shown this way is hidden rather than
        /// disposed on close, so disposing it stays with the caller.
        /// </summary>
        internal static System.Windows.Forms.DialogResult ShowFormDialog(object form, object owner)
        {
            return ((System.Windows.Forms.Form)form).ShowDialog((System.Windows.Forms.IWin32Window)owner);
        }

        internal static App.Events2.FlagEventArgs.ChangeFlags GetRoadSettingsDefault()
        {
            return App.Events2.FlagEventArgs.GetAllFlags();
        }

        /// <summary>
        /// Reads the host's Value as an int. SetAagCounter writes it back, and AddAagHandler
        /// subscribes to the host's ValueChanged event.
        /// </summary>
        internal static int GetAagCounter(object host)
        {
            return ((ToolStripHosts.TrackBarHost)host).Value;
        }

        /// <summary>
        /// ImageElement.Opacity is a double. GetOverlayOpacity reads it back.
        /// </summary>
        internal static void SetOverlayOpacity(object image, double value)
        {
            ((App.Drawing2.ImageElement)image).Opacity = value;
        }

        internal static void SetGeometryOpacity(object analyzer, double value)
        {
            ((TrafficSignals.Conflicts.ConflictAnalyzer)analyzer).GeometryOpacity = value;
        }

        internal static double GetOverlayOpacity(object image)
        {
            return ((App.Drawing2.ImageElement)image).Opacity;
        }

        /// <summary>
        /// TrackBar.Value always lies between Minimum and Maximum, because the range setters pull
        /// it inside.
        /// </summary>
        internal static int GetTrackBarValue(object trackBar)
        {
            return ((System.Windows.Forms.TrackBar)trackBar).Value;
        }

        /// <summary>
        /// Delegates to RectangleExtensions.CenterOf.
        /// </summary>
        internal static System.Drawing.Point GetRectangleCenter(System.Drawing.Rectangle rectangle)
        {
            return App.Geometry.Extensions.RectangleExtensions.CenterOf(rectangle);
        }

        internal static Geometry11.DoubleRectangle GetSelectionBounds(object analyzer)
        {
            return ((TrafficSignals.Conflicts.ConflictAnalyzer)analyzer).GetGeometry();
        }

        internal static void ApplyRotation(object tool)
        {
            ((App.Tools.MouseTool)tool).OnReset();
        }

        internal static void CancelRotateOperation(object operation)
        {
            ((App.Rotation.RotateOperation)operation).OnCancelRotateOperation();
        }

        internal static int GetTrackBarMaximum(object trackBar)
        {
            return ((System.Windows.Forms.TrackBar)trackBar).Maximum;
        }

        internal static int GetTrackBarMinimum(object trackBar)
        {
            return ((System.Windows.Forms.TrackBar)trackBar).Minimum;
        }

        internal static void SetAagCounter(object host, int value)
        {
            ((ToolStripHosts.TrackBarHost)host).Value = value;
        }

        /// <summary>
        /// The operation must be a Drawing.Transforms.Operations.TransformOperation. It is appended
        /// to the TransformStack.
        /// </summary>
        internal static void ApplyRule(object transforms, object operation)
        {
            ((global::Drawing.Transforms.TransformStack)transforms).Append((global::Drawing.Transforms.Operations.TransformOperation)operation);
        }

        internal static object GetRotateValue(object tool)
        {
            return ((App.Tools.MouseTool)tool).CursorInfo();
        }

        /// <summary>
        /// This casts to global::Events.FlagEventArgs, a different type from the
        /// App.Events2.FlagEventArgs used by the flag helpers above. The two kinds of args are only
        /// interchangeable if one derives from the other.
        /// </summary>
        internal static bool IsCommandAvailable(object args)
        {
            return ((global::Events.FlagEventArgs)args).GetValue();
        }

        internal static object GetActiveWorkspace()
        {
            return jr.CategoryAppender.GetErrorSettings();
        }

        /// <summary>
        /// KeyCode excludes modifiers, so Ctrl+S reports Keys.S and the Ctrl state must be read
        /// separately.
        /// </summary>
        internal static System.Windows.Forms.Keys GetKeyCode(object args)
        {
            return ((System.Windows.Forms.KeyEventArgs)args).KeyCode;
        }

        internal static void SetToolStripItemEnabled(object item, bool value)
        {
            ((System.Windows.Forms.ToolStripItem)item).Enabled = value;
        }

        /// <summary>
        /// Returns SignalController.CreateSignalPlan(), which is typed as a DoubleRectangle.
        /// </summary>
        internal static Geometry11.DoubleRectangle GetPedCrossingBounds(object controller)
        {
            return ((Geometry9.SignalController)controller).CreateSignalPlan();
        }

        internal static void SetButtonChecked(object button, bool value)
        {
            ((System.Windows.Forms.ToolStripButton)button).Checked = value;
        }

        internal static void SetMenuItemChecked(object menuItem, bool value)
        {
            ((System.Windows.Forms.ToolStripMenuItem)menuItem).Checked = value;
        }

        /// <summary>
        /// Casting to string first lets XName's implicit conversion from string apply. A name of
        /// the form "{namespace}local" is split into namespace and local name, and a null string
        /// yields a null XName.
        /// </summary>
        internal static object ToXName6(object name)
        {
            return (System.Xml.Linq.XName)(string)name;
        }

        internal static object GetInvariantCulture()
        {
            return System.Globalization.CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// Forwards the point and name to GeometryXmlSerializer.WritePoint. ConvertFromValue is the
        /// reading counterpart, using ReadPointD.
        /// </summary>
        internal static object ConvertValue(Geometry5.PointD point, object name)
        {
            return GeometryXml.GeometryXmlSerializer.WritePoint(point, name);
        }

        /// <summary>
        /// XContainer.Add ignores null content and adds strings as text. A node that already has a
        /// parent is cloned rather than moved.
        /// </summary>
        internal static void AddXmlNode(object container, object content)
        {
            ((System.Xml.Linq.XContainer)container).Add(content);
        }

        /// <summary>
        /// The name must already be an XName, for example from ToXName6. A plain string fails here
        /// because a cast from object does not apply the implicit string conversion. Element
        /// returns the first matching child, or null when there is none.
        /// </summary>
        internal static object GetXmlElement2(object container, object name)
        {
            return ((System.Xml.Linq.XContainer)container).Element((System.Xml.Linq.XName)name);
        }

        /// <summary>
        /// XElement.Value joins the text of all descendants. A null element, as GetXmlElement2
        /// returns for a missing child, throws NullReferenceException here.
        /// </summary>
        internal static object GetXmlElementValue(object element)
        {
            return ((System.Xml.Linq.XElement)element).Value;
        }

        internal static double ConvertToDouble(object text)
        {
            return Convert.ToDouble((string)text);
        }

        internal static Geometry5.PointD ConvertFromValue(object element)
        {
            return GeometryXml.GeometryXmlSerializer.ReadPointD(element);
        }

        /// <summary>
        /// ContainerControl.Validate raises Validating and Validated for the control losing focus.
        /// It returns false when a Validating handler cancels.
        /// </summary>
        internal static bool ValidateContainer(object container)
        {
            return ((System.Windows.Forms.ContainerControl)container).Validate();
        }

        /// <summary>
        /// Setting Cancel to true keeps focus in a Validating handler and keeps the form open in a
        /// FormClosing handler.
        /// </summary>
        internal static void SetCancelFlag(object args, bool value)
        {
            ((System.ComponentModel.CancelEventArgs)args).Cancel = value;
        }

        /// <summary>
        /// Delegate removal matches on target and method, so a fresh delegate for the same method
        /// and object still removes the subscription. Removing a handler that was never added does
        /// nothing.
        /// </summary>
        internal static void RemoveIdleHandler(object handler)
        {
            System.Windows.Forms.Application.Idle -= (EventHandler)handler;
        }

        internal static void SetShowJunctionGrid(object settings, bool value)
        {
            ((Junction.Drawing.JunctionDrawSettings)settings).ShowJunctionGeometryViewGrid = value;
        }

        /// <summary>
        /// Forwards the token to ModuleContext.GetRuntimeTypeHandle. ResolveTypeFromHandle turns
        /// the handle it returns into a Type.
        /// </summary>
        internal static RuntimeTypeHandle GetTypeHandleByToken(int token)
        {
            return Metadata.ModuleContext.GetRuntimeTypeHandle(token);
        }

        /// <summary>
        /// Type.GetTypeFromHandle returns null for a handle whose Value is null.
        /// </summary>
        internal static Type ResolveTypeFromHandle(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        /// <summary>
        /// SuspendLayout calls are counted. Layout logic resumes only after a matching ResumeLayout
        /// has been called on the same control for each suspension.
        /// </summary>
        internal static void SuspendControlLayout4(object control)
        {
            ((System.Windows.Forms.Control)control).SuspendLayout();
        }

        internal static object GetBottomToolStripPanel(object container)
        {
            return ((System.Windows.Forms.ToolStripContainer)container).BottomToolStripPanel;
        }

        internal static object GetTopToolStripPanel(object container)
        {
            return ((System.Windows.Forms.ToolStripContainer)container).TopToolStripPanel;
        }

        /// <summary>
        /// Array covariance lets an array of a derived item type, such as ToolStripButton[], pass
        /// the cast to ToolStripItem[].
        /// </summary>
        internal static void AddToolStripItems(object items, object newItems)
        {
            ((System.Windows.Forms.ToolStripItemCollection)items).AddRange((System.Windows.Forms.ToolStripItem[])newItems);
        }

        internal static void SetControlName9(object control, object name)
        {
            ((System.Windows.Forms.Control)control).Name = (string)name;
        }

        internal static void SetToolStripItemName(object item, object name)
        {
            ((System.Windows.Forms.ToolStripItem)item).Name = (string)name;
        }

        internal static void SetToolStripItemSize(object item, System.Drawing.Size size)
        {
            ((System.Windows.Forms.ToolStripItem)item).Size = size;
        }

        /// <summary>
        /// Changing CheckState raises CheckStateChanged. A handler added through
        /// AddMenuCheckStateHandler therefore fires for values set after it is subscribed, but not
        /// for values set before.
        /// </summary>
        internal static void SetMenuItemCheckState(object menuItem, System.Windows.Forms.CheckState state)
        {
            ((System.Windows.Forms.ToolStripMenuItem)menuItem).CheckState = state;
        }

        internal static void AddMenuCheckStateHandler(object menuItem, object handler)
        {
            ((System.Windows.Forms.ToolStripMenuItem)menuItem).CheckStateChanged += (EventHandler)handler;
        }

        /// <summary>
        /// With CheckOnClick true, each click toggles Checked, which in turn raises
        /// CheckStateChanged.
        /// </summary>
        internal static void SetMenuCheckOnClick(object menuItem, bool value)
        {
            ((System.Windows.Forms.ToolStripMenuItem)menuItem).CheckOnClick = value;
        }

        internal static void AddToolStripClickHandler(object item, object handler)
        {
            ((System.Windows.Forms.ToolStripItem)item).Click += (EventHandler)handler;
        }

        internal static void SetControlSize(object control, System.Drawing.Size size)
        {
            ((System.Windows.Forms.Control)control).Size = size;
        }

        /// <summary>
        /// Returns the same collection as GetChildControls.
        /// </summary>
        internal static object GetControlControls(object control)
        {
            return ((System.Windows.Forms.Control)control).Controls;
        }

        /// <summary>
        /// A control has one parent, so adding it to this collection removes it from its previous
        /// parent's controls.
        /// </summary>
        internal static void AddControlToCollection(object controls, object control)
        {
            ((System.Windows.Forms.Control.ControlCollection)controls).Add((System.Windows.Forms.Control)control);
        }

        internal static object GetContentPanel(object container)
        {
            return ((System.Windows.Forms.ToolStripContainer)container).ContentPanel;
        }

        internal static void SetAutoScroll(object control, bool value)
        {
            ((System.Windows.Forms.ScrollableControl)control).AutoScroll = value;
        }

        internal static void SetControlLocation(object control, System.Drawing.Point location)
        {
            ((System.Windows.Forms.Control)control).Location = location;
        }

        internal static void SetControlTabIndex(object control, int value)
        {
            ((System.Windows.Forms.Control)control).TabIndex = value;
        }

        internal static void SetControlText(object control, object text)
        {
            ((System.Windows.Forms.Control)control).Text = (string)text;
        }

        internal static void SetControlDock(object control, System.Windows.Forms.DockStyle dock)
        {
            ((System.Windows.Forms.Control)control).Dock = dock;
        }

        internal static void SetToolStripItemAutoSize(object item, bool value)
        {
            ((System.Windows.Forms.ToolStripItem)item).AutoSize = value;
        }

        internal static void SetStatusLabelBorderSides(object label, System.Windows.Forms.ToolStripStatusLabelBorderSides sides)
        {
            ((System.Windows.Forms.ToolStripStatusLabel)label).BorderSides = sides;
        }

        internal static object GetXYIcon()
        {
            return quickGreen.Properties.Resources.XY;
        }

        internal static void SetToolStripItemImage(object item, object image)
        {
            ((System.Windows.Forms.ToolStripItem)item).Image = (System.Drawing.Image)image;
        }

        internal static void SetToolStripItemImageAlign(object item, System.Drawing.ContentAlignment alignment)
        {
            ((System.Windows.Forms.ToolStripItem)item).ImageAlign = alignment;
        }

        /// <summary>
        /// Spring takes effect only when the label is hosted on a StatusStrip, where it fills the
        /// remaining width.
        /// </summary>
        internal static void SetStatusLabelSpring(object label, bool value)
        {
            ((System.Windows.Forms.ToolStripStatusLabel)label).Spring = value;
        }

        internal static void SetToolStripItemTextAlign(object item, System.Drawing.ContentAlignment alignment)
        {
            ((System.Windows.Forms.ToolStripItem)item).TextAlign = alignment;
        }

        /// <summary>
        /// The item must be a ToolStripDropDownItem, such as a menu item, drop-down button or split
        /// button, or the cast throws.
        /// </summary>
        internal static object GetDropDownItems(object item)
        {
            return ((System.Windows.Forms.ToolStripDropDownItem)item).DropDownItems;
        }

        internal static System.Drawing.Color GetMagentaColor()
        {
            return System.Drawing.Color.Magenta;
        }

        internal static void SetToolStripItemDisplayStyle(object item, System.Windows.Forms.ToolStripItemDisplayStyle style)
        {
            ((System.Windows.Forms.ToolStripItem)item).DisplayStyle = style;
        }

        internal static void SetToolStripItemToolTip(object item, object text)
        {
            ((System.Windows.Forms.ToolStripItem)item).ToolTipText = (string)text;
        }

        /// <summary>
        /// The handler must be exactly a PaintEventHandler. The mouse-down, mouse-move and mouse-up
        /// helpers below likewise need MouseEventHandler, while the mouse-enter and resize helpers
        /// need EventHandler.
        /// </summary>
        internal static void AddControlPaintHandler(object control, object handler)
        {
            ((System.Windows.Forms.Control)control).Paint += (System.Windows.Forms.PaintEventHandler)handler;
        }

        internal static void AddControlMouseDownHandler(object control, object handler)
        {
            ((System.Windows.Forms.Control)control).MouseDown += (System.Windows.Forms.MouseEventHandler)handler;
        }

        internal static void AddControlMouseEnterHandler(object control, object handler)
        {
            ((System.Windows.Forms.Control)control).MouseEnter += (EventHandler)handler;
        }

        internal static void AddControlMouseMoveHandler(object control, object handler)
        {
            ((System.Windows.Forms.Control)control).MouseMove += (System.Windows.Forms.MouseEventHandler)handler;
        }

        internal static void AddControlMouseUpHandler(object control, object handler)
        {
            ((System.Windows.Forms.Control)control).MouseUp += (System.Windows.Forms.MouseEventHandler)handler;
        }

        internal static void AddControlResizeHandler(object control, object handler)
        {
            ((System.Windows.Forms.Control)control).Resize += (EventHandler)handler;
        }

        internal static object GetZoomFitImage()
        {
            return quickGreen.Properties.Resources.zoomFitBG;
        }

        /// <summary>
        /// Pixels of this colour in the item's image are drawn transparent.
        /// </summary>
        internal static void SetToolStripItemTransparentColor(object item, System.Drawing.Color colour)
        {
            ((System.Windows.Forms.ToolStripItem)item).ImageTransparentColor = colour;
        }

        internal static object GetSetBackgroundFromFileImage()
        {
            return quickGreen.Properties.Resources.setBGFromFile;
        }

        internal static object GetSetBackgroundFromClipboardImage()
        {
            return quickGreen.Properties.Resources.setBGFromClipboard;
        }

        internal static object GetSetBackgroundFromScreenImage()
        {
            return quickGreen.Properties.Resources.setBGFromScreen;
        }

        internal static object GetCalibrateBackgroundImage()
        {
            return quickGreen.Properties.Resources.calibrateBGNew;
        }

        /// <summary>
        /// ResourceManager.GetObject looks the name up for the current UI culture and returns null
        /// when no resource has that name.
        /// </summary>
        internal static object GetResourceObject(object resourceManager, object name)
        {
            return ((System.Resources.ResourceManager)resourceManager).GetObject((string)name);
        }

        internal static void SetButtonCheckOnClick(object button, bool value)
        {
            ((System.Windows.Forms.ToolStripButton)button).CheckOnClick = value;
        }

        internal static void AddButtonCheckStateHandler(object button, object handler)
        {
            ((System.Windows.Forms.ToolStripButton)button).CheckStateChanged += (EventHandler)handler;
        }

        internal static object GetQuickGreenDefaultsResource()
        {
            return quickGreen.Properties.Resources.QuickGreenDefaults;
        }

        internal static object GetNewLaneImage()
        {
            return quickGreen.Properties.Resources.newLane;
        }

        internal static object GetEditLaneImage()
        {
            return quickGreen.Properties.Resources.editLane;
        }

        internal static object GetDeleteLaneImage()
        {
            return quickGreen.Properties.Resources.delLane;
        }

        internal static object GetNewPedImage()
        {
            return quickGreen.Properties.Resources.newPed;
        }

        internal static object GetEditPedImage()
        {
            return quickGreen.Properties.Resources.editPed;
        }

        internal static object GetDeletePedImage()
        {
            return quickGreen.Properties.Resources.delPed;
        }

        internal static object GetEditTurnImage()
        {
            return quickGreen.Properties.Resources.editTurn;
        }

        internal static object GetDeleteTurnImage()
        {
            return quickGreen.Properties.Resources.delTurn;
        }

        internal static System.Drawing.Color GetSystemControlColor()
        {
            return System.Drawing.SystemColors.Control;
        }

        internal static void SetToolStripItemAutoToolTip(object item, bool value)
        {
            ((System.Windows.Forms.ToolStripItem)item).AutoToolTip = value;
        }

        internal static void AddAagHandler(object host, object handler)
        {
            ((ToolStripHosts.TrackBarHost)host).ValueChanged += (EventHandler)handler;
        }

        internal static void RemoveAagHandler(object host, object handler)
        {
            ((ToolStripHosts.TrackBarHost)host).ValueCommitted += (EventHandler)handler;
        }

        /// <summary>
        /// Sets the host's IsDragging flag.
        /// </summary>
        internal static void SetAagFlag(object host, bool value)
        {
            ((ToolStripHosts.TrackBarHost)host).IsDragging = value;
        }

        internal static void SetToolStripItemFont(object item, object font)
        {
            ((System.Windows.Forms.ToolStripItem)item).Font = (System.Drawing.Font)font;
        }

        /// <summary>
        /// The filter consists of description and pattern pairs separated by '|', such as
        /// "Images|*.png;*.jpg|All files|*.*". An odd number of segments throws ArgumentException.
        /// </summary>
        internal static void SetFileDialogFilter(object dialog, object filter)
        {
            ((System.Windows.Forms.FileDialog)dialog).Filter = (string)filter;
        }

        internal static void SetFileDialogTitle(object dialog, object title)
        {
            ((System.Windows.Forms.FileDialog)dialog).Title = (string)title;
        }

        /// <summary>
        /// AutoPopDelay is in milliseconds and sets how long a tooltip stays visible while the
        /// pointer rests on the control.
        /// </summary>
        internal static void SetToolTipAutoPopDelay(object toolTip, int value)
        {
            ((System.Windows.Forms.ToolTip)toolTip).AutoPopDelay = value;
        }

        /// <summary>
        /// ReshowDelay is in milliseconds and sets how long the next tooltip waits when the pointer
        /// moves from one control to another.
        /// </summary>
        internal static void SetToolTipReshowDelay(object toolTip, int value)
        {
            ((System.Windows.Forms.ToolTip)toolTip).ReshowDelay = value;
        }

        /// <summary>
        /// Returns the same collection as GetControlControls.
        /// </summary>
        internal static object GetChildControls(object control)
        {
            return ((System.Windows.Forms.Control)control).Controls;
        }

        internal static void SetFormIcon(object form, object icon)
        {
            ((System.Windows.Forms.Form)form).Icon = (System.Drawing.Icon)icon;
        }

        /// <summary>
        /// With KeyPreview true, the form's key events are raised before those of the focused
        /// control. The KeyEventArgs seen there is what GetKeyCode reads.
        /// </summary>
        internal static void SetFormKeyPreview(object form, bool value)
        {
            ((System.Windows.Forms.Form)form).KeyPreview = value;
        }

        internal static void SetFormMinimizeBox(object form, bool value)
        {
            ((System.Windows.Forms.Form)form).MinimizeBox = value;
        }
    }
}

#pragma warning restore CS1591
