/*
 * Runs a four-stage conflict analysis and keeps each stage's result for later reading. First, Run
 * builds a conflict calculator from the settings and turn lookup and computes conflicts. It then
 * indexes the calculator's turn paths by lane group. Next it finds pedestrian conflicts from the
 * settings and both lookups, and last it indexes those conflicts by crossing. The four accessors
 * only return the stored results, which stay null until Run reaches that stage.
 */
using System.Threading;
using ConflictAnalysis;
using CrossingIndexes;
using LaneGroupIndexes;
using Traffic.ConflictSettings;
using Traffic.CrossingLookup;
using Traffic.PedestrianConflicts;
using Traffic.TurnLookup;

namespace Jobs
{
	public class JobRunner
	{
        public void Run(CancellationToken cancellationToken)
        {
            // Cancellation is checked before and between stages and throws
            // OperationCanceledException; a cancelled run leaves the fields of stages it had not
            // reached unchanged.
            cancellationToken.ThrowIfCancellationRequested();

            this.conflictCalculator = new ConflictCalculator(this.settings, this.turnLookup);
            this.conflictCalculator.CalculateConflicts(cancellationToken);

            cancellationToken.ThrowIfCancellationRequested();

            // Must follow CalculateConflicts, since the index is built from the turn paths that
            // call produced.
            this.laneGroupIndex = new LaneGroupIndex(this.conflictCalculator.TurnPaths());

            cancellationToken.ThrowIfCancellationRequested();

            this.pedConflictFinder = new PedConflictFinder(this.settings, this.turnLookup, this.crossingLookup);
            this.pedConflictFinder.FindConflicts(cancellationToken);

            cancellationToken.ThrowIfCancellationRequested();

            this.crossingIndex = new CrossingIndex(this.crossingLookup, this.pedConflictFinder.Conflicts);
        }

		public ConflictCalculator FirstStage()
		{
			return this.conflictCalculator;
		}

		public LaneGroupIndex SecondStage()
		{
			return this.laneGroupIndex;
		}

		public PedConflictFinder ThirdStage()
		{
			return this.pedConflictFinder;
		}

		public CrossingIndex FinalStage()
		{
			return this.crossingIndex;
		}

        public JobRunner(ConflictSettings2 settings, TurnLookup2 turnLookup, CrossingLookup2 crossingLookup)
        {
            this.settings = settings;
            this.turnLookup = turnLookup;
            this.crossingLookup = crossingLookup;
        }

        private readonly ConflictSettings2 settings;

        private readonly TurnLookup2 turnLookup;

        private readonly CrossingLookup2 crossingLookup;

        private ConflictCalculator conflictCalculator;

        private LaneGroupIndex laneGroupIndex;

        private PedConflictFinder pedConflictFinder;

        private CrossingIndex crossingIndex;
	}
}
