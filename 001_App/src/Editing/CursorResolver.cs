/*
 * Maps the selection data of a hovered editor element to a mouse cursor and to a tooltip or status
 * string, with one cursor method and one text method for each kind of element. Each method casts
 * the untyped selection data to one gesture type, tests that gesture's parts in a fixed priority
 * order and returns the result of the first test that passes, or null when none does. Cursors come
 * either from the editor's settings store, looked up by CursorKind, or from the standard Windows
 * Forms cursors. The cursor and text methods for each kind largely test the same parts in the same
 * order, so reordering one usually calls for the same change in its partner.
 */
using System.Windows.Forms;
using App.Editor2;
using App.Input.Composite;
using App.Input.Modes;
using App.Input.Pointer;
using App.Input.Selection;
using App.Input.Turns;
using App.Logging.Engine;
using App.RotationTargets;
using App.Signals2;
using gy;
using Jobs;
using jr;
using Loaders;
using Resources3;

namespace Editing
{
    //This class provides a central point for defining cursor behaviour within the GUI.
    public abstract class CursorResolver
    {
        /*
       * Gets the cursor that should be used when the mouse is hovering over the graphical
       * representation of the pedCrossingObject.
       */
        public static Cursor GetCursorForMouseHover(object pedCrossingGraphicsSelectionData,
            bool isShiftDown, bool isSelected)
        {
            // The cast throws InvalidCastException when the data is not a CompositeGesture, and
            // null data fails on the first method call below.
            CompositeGesture pedCrossingGesture = (CompositeGesture)pedCrossingGraphicsSelectionData;

            // Shift together with an existing selection is tested first, so it wins over the stage
            // and viewport tests; without both, a pointer marker only reaches the SizeAll case
            // further down.
            if (pedCrossingGesture.GetPointerMarker() != null && isShiftDown && isSelected)
            {
                return EditorForm.GetSettingsStore().GetCursor(CursorKind.SelectMoreItems_Extend);
            }

            if (pedCrossingGesture.GetStage() != null)
            {
                return EditorForm.GetSettingsStore().GetCursor(CursorKind.ClickToSelect);
            }

            if (pedCrossingGesture.GetViewport() != null)
            {
                return EditorForm.GetSettingsStore().GetCursor(CursorKind.ChangeMarkerPosition);
            }

            if (pedCrossingGesture.GetPointerMarker() != null)
            {
                return System.Windows.Forms.Cursors.SizeAll;
            }

            // Null is returned only when the pointer marker, stage and viewport are all absent.
            return null;
        }

        //This function returns the text that should be shown as a tooltip 
        //when the mouse is hovering over the graphical
        //representation of the pedCrossingObject.
        public static string GetStatusText(
            object pedCrossingGraphicsSelectionData,
            object pedCrossing,
            bool isShiftDown, bool isSelected)
        {
            CompositeGesture pedCrossingGesture = (CompositeGesture)pedCrossingGraphicsSelectionData;

            if (pedCrossingGesture.GetPointerMarker() != null && isShiftDown && isSelected)
            {
                return ResourceStrings.pedCrossingSelectMoreTooltipText;
            }

            if (pedCrossingGesture.GetStage() != null)
            {
                return ResourceStrings.pedCrossingIncomingLinkMarkerTooltipText;
            }

            if (pedCrossingGesture.GetViewport() != null)
            {
                return ResourceStrings.pedCrossingDottedCrossingLineMarkerTooltipText;
            }

            // Reaching this test with no pointer marker means no earlier case matched, so there is
            // no text to show.
            if (pedCrossingGesture.GetPointerMarker() == null)
            {
                return null;
            }

            // When a pointer marker is present and pedCrossing is given, the same selection data
            // is cast again to TargetedRotateOperation<SignalPainter>. The owner of its current
            // node is then checked against the job runner's third stage, and a match gives the
            // conflict text instead of the normal one.
            if (pedCrossing != null
                && ((JobRunner)pedCrossing).ThirdStage().HasCrossing(
                    ((TargetedRotateOperation<SignalPainter>)pedCrossingGraphicsSelectionData).CurrentNode().GetOwner()))
            {
                return ResourceStrings.pedCrossingConflictTooltipText;
            }

            return ResourceStrings.pedCrossingTooltipText;
        }

        /// <summary>
        /// This overload differs from the pedestrian crossing one only in parameter order and
        /// defaults. A call with exactly three arguments (object, bool, bool) binds to the crossing
        /// version, because C# prefers the candidate that needs no omitted optional parameters,
        /// while a two-argument call binds here.
        /// </summary>
        public static Cursor GetCursorForMouseHover(
            object laneGraphicsSelectionData,
            bool isSelected,
            bool isShiftDown = false,
            bool isCtrlDown = false)
        {
            SelectionGesture laneGesture = (SelectionGesture)laneGraphicsSelectionData;

            // When Shift is held, a detail-level log entry is written before any test runs; it has
            // no effect on the cursor that is returned.
            if (isShiftDown)
            {
                Logger.Log(ResourceStrings.ErrorReportingCategoryName,
                    CategoryAppender.GetErrorSettings(),
                    Logger.LogLevel.Detail,
                    ResourceStrings.ErrorReportingSubCategoryName,
                    ResourceStrings.UpdateId,
                    51);
            }

            if ((laneGesture.GetStartMarker() != null) && isShiftDown && isSelected)
            {
                return EditorForm.GetSettingsStore().GetCursor(CursorKind.SelectMoreItems_Extend);
            }

            // Shift with a mode setting takes precedence over the stop-line checks below. For
            // example, a Shift press over a downstream stop line that is not selected gives
            // SelectMoreItems, not IndividualMoveObject.
            if ((laneGesture.GetModeSetting() != null) && isShiftDown)
            {
                return EditorForm.GetSettingsStore().GetCursor(CursorKind.SelectMoreItems);
            }

            // The downstream and upstream stop-line positions both yield IndividualMoveObject; any
            // other mode source falls through to the start-marker test.
            if (laneGesture.GetModeSetting() != null
                && laneGesture.GetModeSetting().GetModeSource() == ModeBinding.DataAccessor.DownstreamStopLinePosition)
            {
                return EditorForm.GetSettingsStore().GetCursor(CursorKind.IndividualMoveObject);
            }

            if (laneGesture.GetModeSetting() != null
                && laneGesture.GetModeSetting().GetModeSource() == ModeBinding.DataAccessor.UpstreamStopLinePosition)
            {
                return EditorForm.GetSettingsStore().GetCursor(CursorKind.IndividualMoveObject);
            }

            if (laneGesture.GetStartMarker() != null)
            {
                return System.Windows.Forms.Cursors.SizeAll;
            }

            return null;
        }

        public static string GetTooltipText(
            object laneGraphicsSelectionData,
            bool isSelected,
            bool isShiftDown = false,
            bool isCtrlDown = false)
        {
            SelectionGesture laneGesture = (SelectionGesture)laneGraphicsSelectionData;

            if (laneGesture.GetStartMarker() != null && isShiftDown && isSelected)
            {
                return ResourceStrings.LaneSetbackTextBoxTooltipText;
            }

            // Unlike the cursor method, any mode setting gives the pedestrian setback text here,
            // whatever its source and whether or not Shift is held.
            if (laneGesture.GetModeSetting() != null)
            {
                return ResourceStrings.LaneSetbackForPedestriansTooltipText;
            }

            if (laneGesture.GetStartMarker() != null)
            {
                return ResourceStrings.LaneStartDirectionTooltipText;
            }

            return null;
        }

        public static Cursor GetCursorForTurnPath(
            object turnPathGraphicsSelectionData,
            bool checkControlPoints,
            bool isShiftDown = false,
            bool isCtrlDown = false)
        {
            TurnGesture turnPathGesture = (TurnGesture)turnPathGraphicsSelectionData;

            if (isShiftDown)
            {
                Logger.Log(ResourceStrings.ErrorReportingCategoryName,
                    CategoryAppender.GetErrorSettings(),
                    Logger.LogLevel.Detail,
                    ResourceStrings.ErrorReportingSubCategoryName,
                    ResourceStrings.UpdateId,
                    81);
            }

            // The turn target only counts when checkControlPoints is true; otherwise a gesture
            // that has both parts gets the Hand cursor from its turn value.
            if (checkControlPoints && (turnPathGesture.GetTurnTarget() != null))
            {
                return EditorForm.GetSettingsStore().GetCursor(CursorKind.ModifyTurningCircle);
            }

            if (turnPathGesture.GetTurnValue() != null)
            {
                return System.Windows.Forms.Cursors.Hand;
            }

            return null;
        }

        public static string GetLabelText(object turnPathGraphicsSelectionData)
        {
            TurnGesture turnPathGesture = (TurnGesture)turnPathGraphicsSelectionData;

            // The label text tests the turn target without any control-point flag, so its text can
            // differ from the cursor chosen for the same gesture.
            if (turnPathGesture.GetTurnTarget() != null)
            {
                return ResourceStrings.TurnPathCircleCadMarkerTooltipText;
            }

            if (turnPathGesture.GetTurnValue() != null)
            {
                return ResourceStrings.TurnPathCircleMarkerTooltipText;
            }

            return null;
        }

        public static Cursor GetCursorForImageResize(
            object backgroundImageCalibratorSelectionData,
            bool isShiftDown = false,
            bool isCtrlDown = false)
        {
            PointerGesture calibratorGesture = (PointerGesture)backgroundImageCalibratorSelectionData;

            // Loader() is called again for each comparison. The scale handle gets a horizontal
            // resize cursor, and either calibration point gets SizeAll.
            if (calibratorGesture.GetGesture().Loader() == LoaderService.PageLoader.ScaleHandle)
            {
                return System.Windows.Forms.Cursors.SizeWE;
            }

            if (calibratorGesture.GetGesture().Loader() == LoaderService.PageLoader.SecondPoint)
            {
                return System.Windows.Forms.Cursors.SizeAll;
            }

            else if (calibratorGesture.GetGesture().Loader() == LoaderService.PageLoader.FirstPoint)
            {
                return System.Windows.Forms.Cursors.SizeAll;
            }

            return null;
        }

        public static string GetHintText(object backgroundImageCalibratorSelectionData)
        {
            PointerGesture calibratorGesture = (PointerGesture)backgroundImageCalibratorSelectionData;

            if (calibratorGesture.GetGesture().Loader() == LoaderService.PageLoader.ScaleHandle)
            {
                return ResourceStrings.BackgroundImageImageTooltipText;
            }

            // The scale handle and the second point share the image tooltip; only the first point
            // gets the calibrator text.
            if (calibratorGesture.GetGesture().Loader() == LoaderService.PageLoader.SecondPoint)
            {
                return ResourceStrings.BackgroundImageImageTooltipText;
            }

            if (calibratorGesture.GetGesture().Loader() == LoaderService.PageLoader.FirstPoint)
            {
                return ResourceStrings.BackgroundImageCalibratorTooltipText;
            }

            return null;
        }
    }
}
