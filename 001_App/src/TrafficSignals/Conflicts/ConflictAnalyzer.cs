/*
 * Holds the working state of one junction view (selection, one active conflict highlight, an
 * optional background diagram, settings and geometry) and runs the conflict calculation on a
 * background task. Change notifications arrive at UpdateData: flags that pass HasFlagFour clear
 * the results, await a recalculation and then raise the static results-changed event, while other
 * flags are forwarded unchanged. RequestConflictRecalculation builds its inputs on the calling
 * thread, runs RecalculateResults through Task.Run and publishes the outcome only if no later
 * request has replaced its cancellation source in the meantime. The constructor subscribes to
 * SignalPhase changes, so Dispose has to be called to remove that subscription.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using App.Drawing2;
using App.Editor.SelectionTools;
using App.Events2;
using App.Logging.Engine;
using App.Toolbars;
using Conflicts.Manager;
using Controllers;
using CrossingLanes;
using Geometry11;
using Geometry9;
using Jobs;
using kv;
using LaneCrossings;
using LaneKeys;
using LayerCollections;
using PhasePairs;
using ProjectInfo;
using Resources3;
using Routing2;
using Selection;
using Signals3;
using Traffic.ConflictSettings;
using Traffic.CrossingLookup;
using Traffic.Settings2;
using Traffic.TurnLookup;

namespace TrafficSignals.Conflicts
{
    public class ConflictAnalyzer : IDisposable
    {
        /// <summary>
        /// Static, so one handler list is shared by every analyzer instance: a handler added here
        /// receives events raised by any instance's UpdateData.
        /// </summary>
        private static EventHandler<FlagEventArgs> _resultsChanged;

        /// <summary>
        /// An empty junction: nothing selected, the geometry drawn fully opaque. The analyzer
        /// listens to phase changes until it is disposed.
        /// </summary>
        public ConflictAnalyzer()
        {
            _selectedItems = new SelectionSet();
            _geometryOpacity = 1.0;
            // Dispose removes this same handler. Until then, any phase change clears this
            // instance's phase-pair highlight.
            SignalPhase.AddChanged(SignalPhase_Changed);
        }

        public static void AddResultsChangedHandler(EventHandler<FlagEventArgs> handler)
        {
            _resultsChanged += handler;
        }

        public static void RemoveResultsChangedHandler(EventHandler<FlagEventArgs> handler)
        {
            _resultsChanged -= handler;
        }

        /// <summary>
        /// Because this is async void, the sender cannot await it. The results-changed event for a
        /// recalculation is raised only after the awaited work has finished.
        /// </summary>
        public async void UpdateData(object sender, FlagEventArgs e)
        {
            var log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Verbose);
            if(log != null)
                log.Value.Write(string.Format(ResourceStrings.GetString(131576), e.GetFlags(), _resultsAvailable));

            if(e.HasFlagFour())
            {
                log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Detail);
                if(log != null)
                    log.Value.Write(string.Format(ResourceStrings.GetString(131648), e.GetFlags(), _resultsAvailable));
                // Cleared before the await, so any reader that calls ResultsAvailable while the
                // calculation runs gets false.
                _resultsAvailable = false;
                await RequestConflictRecalculation();
                log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Detail);
                if(log != null)
                    log.Value.Write(string.Format(ResourceStrings.GetString(131746), e.GetFlags(), _resultsAvailable));
                // Raised whether the calculation succeeded, was cancelled or failed, because
                // RequestConflictRecalculation catches those exceptions inside its try block.
                // Listeners must check ResultsAvailable rather than assume that fresh results
                // exist. SixtyFour is added to the incoming flags, not put in their place.
                _resultsChanged?.Invoke(sender, new FlagEventArgs(e.GetFlags() | FlagEventArgs.ChangeFlags.SixtyFour));
                log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Detail);
                if(log != null)
                    log.Value.Write(string.Format(ResourceStrings.GetString(131876), e.GetFlags(), _resultsAvailable));
            }
            else
            {
                _resultsChanged?.Invoke(sender, e);
            }
        }

        /// <summary>
        /// Unlike UpdateData, this raises no results-changed event when the calculation finishes.
        /// </summary>
        public async Task RequestRecalculation()
        {
            await RequestConflictRecalculation();
        }

        public bool ResultsAvailable()
        {
            return _resultsAvailable;
        }

        private bool _resultsAvailable;

        double _geometryOpacity;
        public double GeometryOpacity {
            get { return _geometryOpacity;}
            // Clamps the value to the range 0 to 1. For example, 1.5 is stored as 1.0 and -0.2 is
            // stored as 0.0.
            set
            {
                _geometryOpacity = value;
                if (_geometryOpacity > 1.0)
                    _geometryOpacity = 1.0;
                if (_geometryOpacity < 0.0)
                    _geometryOpacity = 0.0;
            }
        }

        private readonly ProjectSettings _projectSettings = new ProjectSettings();

        public ProjectSettings GetSignalPlan()
        {
            return _projectSettings;
        }

        public IntergreenSettings JunctionSettings { get; } = new IntergreenSettings();

        public SignalController JunctionGeometry { get; } = new SignalController();

        public PhaseController Controller { get; } = new PhaseController();

        private JobRunner _jobRunner;

        /// <summary>
        /// Null before the first calculation completes, and again from the moment a new request
        /// starts until that request publishes.
        /// </summary>
        public JobRunner GetJunctionResults()
        {
            return _jobRunner;
        }

        private readonly PhaseConflictManager _conflictManager = new PhaseConflictManager();

        /// <summary>
        /// Always the same manager instance. Each recalculation clears its model first and sets a
        /// new one only when the run completes and has not been superseded.
        /// </summary>
        public PhaseConflictManager GetResultsView()
        {
            return _conflictManager;
        }

        private ImageElement _diagram;

        public ImageElement GetDiagram()
        {
            return _diagram;
        }

        public bool AllowBackgroundLayoutImageSelection
        {
            get { return _allowBackgroundLayoutImageSelection; }
            set
            {
                // Turning the option off drops any selection tools already in the selection.
                // Turning it on adds nothing back.
                if (!value)
                {
                    SelectedItems.RemoveOfType<SelectionTool>();
                }
                _allowBackgroundLayoutImageSelection = value;
            }
        }
        private bool _allowBackgroundLayoutImageSelection;

        public SelectionSet SelectedItems
        {
            get { return _selectedItems; }
            set { _selectedItems = value; }
        }
        SelectionSet _selectedItems;

        public PhasePair? HighlightedPhaseConflictDefinition
        {
            get { return _highlightedPhaseConflictDefinition; }
            set
            {
                // Assigning a non-null value clears all four highlight fields before storing this
                // one, so at most one highlight is set at a time. Assigning null clears only this
                // field.
                if(value!=null)
                    ClearHighlights();
                _highlightedPhaseConflictDefinition = value;
            }
        }

        PhasePair? _highlightedPhaseConflictDefinition;

        public LaneKey? HighlightedLaneConflictDefinition
        {
            get { return _highlightedLaneConflictDefinition; }
            set
            {
                if(value!=null)
                    ClearHighlights();
                _highlightedLaneConflictDefinition = value;
            }
        }

        LaneKey? _highlightedLaneConflictDefinition;

        public LaneCrossingKey? HighlightedLaneToPedCrossingConflictDefinition
        {
            get { return _highlightedLaneToPedCrossingConflictDefinition; }
            set
            {
                if(value!=null)
                    ClearHighlights();
                _highlightedLaneToPedCrossingConflictDefinition = value;
            }
        }

        LaneCrossingKey? _highlightedLaneToPedCrossingConflictDefinition;

        public PedCrossingLaneKey? HighlightedPedCrossingToLaneConflictDefinition
        {
            get { return _highlightedPedCrossingToLaneConflictDefinition; }
            set
            {
                if(value!=null)
                    ClearHighlights();
                _highlightedPedCrossingToLaneConflictDefinition = value;
            }
        }

        PedCrossingLaneKey? _highlightedPedCrossingToLaneConflictDefinition;

        public LayerList AuditLogRecords { get; } = new LayerList();

        public ImageElement CreateDiagram(Bitmap backgroundImage)
        {
            // Clears the source of the previous element before it is replaced. CreateDiagram and
            // ClearDiagram both do this.
            _diagram?.ClearSource();
            _diagram = new ImageElement(backgroundImage, GraphicsSystem.GetRenderer());
            return _diagram;
        }

        public void ClearDiagram()
        {
            _diagram?.ClearSource();
            _diagram = null;
        }

        public DoubleRectangle GetGeometry()
        {
            DoubleRectangle bounds = JunctionGeometry.CreateSignalPlan();
            // The diagram widens the bounds only when it has content. Otherwise the bounds come
            // from the signal plan alone.
            if(_diagram != null && _diagram.HasContent())
            {
                DoubleRectangle diagramBounds = _diagram.GetBounds();
                bounds = bounds.Union(in diagramBounds);
            }
            return bounds;
        }

        private CancellationTokenSource _cancellationTokenSource;

        public void CancelResultRecalculation()
        {
            // A null source means no calculation is in flight, or the last one finished and
            // released its source.
            if(_cancellationTokenSource == null)
            {
                var log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Detail);
                if(log != null)
                    log.Value.Write(ResourceStrings.GetString(8682));
                return;
            }
            var log2 = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Detail);
            if(log2 != null)
                log2.Value.Write(ResourceStrings.GetString(8936));
            // This only signals the token. The awaiting RequestConflictRecalculation sees the
            // cancellation as an exception and leaves the results unavailable. The source is
            // neither disposed nor nulled here, so a later request cancels it again and then
            // replaces it.
            _cancellationTokenSource.Cancel();
            log2 = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Detail);
            if(log2 != null)
                log2.Value.Write(ResourceStrings.GetString(9052));
        }

        async Task RequestConflictRecalculation()
        {
            var log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Information);
            if(log != null)
                log.Value.Write(ResourceStrings.GetString(130632));
            // Old results are dropped before the new run starts, so stale results are never
            // reported while the new run is in progress.
            _resultsAvailable = false;
            _jobRunner = null;
            _conflictManager.ClearConflictModel();
            if(_cancellationTokenSource != null)
            {
                log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Detail);
                if(log != null)
                    log.Value.Write(ResourceStrings.GetString(8936));
                // Cancels the run of any earlier request that is still waiting. That request then
                // takes the cancellation path or, if it had already finished, the superseded path
                // at its check.
                _cancellationTokenSource.Cancel();
                log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Detail);
                if(log != null)
                    log.Value.Write(ResourceStrings.GetString(9052));
            }
            else
            {
                log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Detail);
                if(log != null)
                    log.Value.Write(ResourceStrings.GetString(8682));
            }
            _cancellationTokenSource = new CancellationTokenSource();
            // A local copy of the new source. It is used later to tell whether this request is
            // still the latest one.
            var cancellationTokenSource = _cancellationTokenSource;

            // Progress<T> is created here, in the calling context, so its reports are posted back
            // to that context rather than raised on the worker thread.
            var calculationProgress = new Progress<ProgressReport>(
                calculationProgressReport =>
                    {
                        var log2 = Logger.CreateDispatch(ToolbarOptions.GetLargeIcons(), Logger.LogLevel.Verbose);
                        if(log2 != null)
                            log2.Value.Write(string.Format(ResourceStrings.GetString(130510), 100d * calculationProgressReport.Percent));
                    });
            Task<(JobRunner, RouteSet)> calculationTask = null;
            try
            {
                // These inputs are built on the calling thread before Task.Run, so the worker
                // receives objects constructed from the current settings, approaches and
                // crossings.
                var junctionSettingsSnapshot = new ConflictSettings2(JunctionSettings.AdvancedCycleStopLineUsagePolicy, JunctionSettings.MaximumDistanceForBoundaryIntergreenChecking, JunctionSettings.TurningMovementThreshold);
                var turnPathSnapshots = new TurnLookup2(JunctionGeometry.GetApproaches());
                var pedCrossingSnapshots = new CrossingLookup2(JunctionGeometry.PedCrossings);
                log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Information);
                if(log != null)
                    log.Value.Write(ResourceStrings.GetString(130704));
                // The token is also passed to Task.Run. If cancellation is requested before the
                // task starts, the task ends Canceled without running RecalculateResults.
                calculationTask = Task.Run(() => RecalculateResults(junctionSettingsSnapshot, 
                        turnPathSnapshots, 
                        pedCrossingSnapshots, 
                        _cancellationTokenSource.Token, 
                        calculationProgress), 
                    _cancellationTokenSource.Token);
                JobRunner junctionResults;
                RouteSet conflictModel;
                (junctionResults, conflictModel) = await calculationTask;
                // Detects whether this request was superseded. For example, request A starts, then
                // request B cancels A's source and installs its own. When A's await returns, the
                // field no longer equals A's local copy, so A's results are discarded and only B
                // publishes.
                if(_cancellationTokenSource == cancellationTokenSource)
                {
                    log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Information);
                    if(log != null)
                        log.Value.Write(string.Format(ResourceStrings.GetString(130800), calculationTask.Id));
                    _jobRunner = junctionResults;
                    _conflictManager.SetConflictModel(conflictModel);
                    // The source is disposed and the field set to null only on this winning path,
                    // so CancelResultRecalculation then logs that there is nothing to cancel.
                    cancellationTokenSource.Dispose();
                    _cancellationTokenSource = null;
                    _resultsAvailable = true;
                }
                else
                {
                    log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Detail);
                    if(log != null)
                        log.Value.Write(string.Format(ResourceStrings.GetString(130932), calculationTask.Id));
                }
            }
            catch(OperationCanceledException operationCanceledException)
            {
                // Awaiting a cancelled task throws TaskCanceledException, which derives from
                // OperationCanceledException and is handled here. calculationTask is still null if
                // the exception came before Task.Run, so the log falls back to -2.
                log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Information);
                if(log != null)
                    log.Value.Write(string.Concat(ResourceStrings.GetString(131124), operationCanceledException.Message));
                log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Detail);
                if(log != null)
                    log.Value.Write(string.Format(ResourceStrings.GetString(131246), calculationTask?.Id ?? -2, calculationTask?.Status));
                _resultsAvailable = false;
            }
            catch(Exception ex)
            {
                // Any other failure, including one while building the inputs, is logged and not
                // rethrown. The results simply stay unavailable.
                log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Detail);
                if(log != null)
                    log.Value.Write(string.Concat(ResourceStrings.GetString(131352), ex.Message));
                _resultsAvailable = false;
            }
            log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Information);
            if(log != null)
                log.Value.Write(ResourceStrings.GetString(131476));
        }

        (JobRunner, RouteSet) RecalculateResults(ConflictSettings2 junctionSettingsSnapshot,
            TurnLookup2 turnPathSnapshots,
            CrossingLookup2 pedCrossingSnapshots,
            CancellationToken cancellationToken,
            IProgress<ProgressReport> calculationProgress)                               
        {
            // Runs on a thread-pool thread. It checks for cancellation before the JobRunner is
            // built, after it runs and after the RouteSet is built, so a cancel stops the work at
            // the next of these points. The token is also handed to JobRunner.Run. The returned
            // pair is published by the caller only if that request is still the latest one.
            var log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Information);
            if(log != null)
                log.Value.Write(ResourceStrings.GetString(9182));
            if(cancellationToken.IsCancellationRequested)
            {
                log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Detail);
                if(log != null)
                    log.Value.Write(ResourceStrings.GetString(9288));
                cancellationToken.ThrowIfCancellationRequested();
            }
            log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Detail);
            if(log != null)
                log.Value.Write(ResourceStrings.GetString(9434));
            var intergreenResults = new JobRunner(junctionSettingsSnapshot, turnPathSnapshots, pedCrossingSnapshots);
            intergreenResults.Run(cancellationToken);
            log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Detail);
            if(log != null)
                log.Value.Write(ResourceStrings.GetString(9528));
            if(cancellationToken.IsCancellationRequested)
            {
                log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Detail);
                if(log != null)
                    log.Value.Write(string.Format(ResourceStrings.GetString(9614), intergreenResults.FirstStage()?.Count()));
                cancellationToken.ThrowIfCancellationRequested();
            }
            log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Detail);
            if(log != null)
                log.Value.Write(ResourceStrings.GetString(9782));
            // The RouteSet is built from the runner's first-stage and third-stage outputs,
            // together with the same settings snapshot.
            var untimedIntergreenResults = new RouteSet(junctionSettingsSnapshot, intergreenResults.FirstStage(), intergreenResults.ThirdStage());
            log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Detail);
            if(log != null)
                log.Value.Write(ResourceStrings.GetString(9874));
            if(cancellationToken.IsCancellationRequested)
            {
                log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Detail);
                if(log != null)
                    log.Value.Write(ResourceStrings.GetString(9958));
                cancellationToken.ThrowIfCancellationRequested();
            }
            log = Logger.CreateDispatch(ToolbarOptions.GetSmallIcons(), Logger.LogLevel.Information);
            if(log != null)
                log.Value.Write(ResourceStrings.GetString(10102));
            return (intergreenResults, untimedIntergreenResults);
        }

        public void ClearHighlights()
        {
            // Writes the fields directly, bypassing the setters, which would otherwise call this
            // method again.
            _highlightedPhaseConflictDefinition = null;
            _highlightedLaneConflictDefinition = null;
            _highlightedLaneToPedCrossingConflictDefinition = null;
            _highlightedPedCrossingToLaneConflictDefinition = null;
        }

        void SignalPhase_Changed(object sender, SignalPhase e)
        {
            // Any phase change drops only the phase-pair highlight. Lane and crossing highlights
            // stay as they are.
            HighlightedPhaseConflictDefinition = null;
        }

        public void Dispose()
        {
            // Only removes the phase subscription. A calculation that is running is not cancelled,
            // and the diagram is not cleared.
            SignalPhase.RemoveChanged(SignalPhase_Changed);
        }

        public struct ProgressReport
        {
            /// <summary>
            /// A fraction of the work done. It is multiplied by 100 for the log, so 0.25 is written
            /// as 25.
            /// </summary>
            public double Percent;
        }
    }
}
