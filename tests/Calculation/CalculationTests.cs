using System;
using System.Linq;
using System.Threading.Tasks;
using App.Events2;
using App.JunctionLayout;
using App.Signals;
using Conflicts.Manager;
using Conflicts.OverrideModel;
using Geometry5;
using Host;
using Intergreen;
using PhasePairs;
using Signals3;
using Traffic.ConflictSettings;
using TrafficSignals.Conflicts;
using TurnPaths;
using Xunit;
using Policy = quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy;
using StopLines = quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy;

namespace Tests.Calculation
{
	/// <summary>
	/// The program keeps one junction in AppSettingsStore.DataRoot; tests that replace it share this
	/// collection, which runs on its own.
	/// </summary>
	[CollectionDefinition("Data root", DisableParallelization = true)]
	public class DataRootCollection
	{
	}

	/// <summary>
	/// The tests replace the shared data root, so they run in the serial collection defined above.
	/// </summary>
	[Collection("Data root")]
	public class CalculationTests
	{
		/// <summary>An example junction as the program opens it: a fresh data root filled by the builder.</summary>
		static ConflictAnalyzer ExampleJunction()
		{
			// Replaces the shared root before building, so no junction or results from an earlier
			// test carry over.
			AppSettingsStore.CreateDataRoot();
			ConflictAnalyzer analyzer = AppSettingsStore.DataRoot;
			JunctionLayoutBuilder.BuildJunction(analyzer);
			return analyzer;
		}

		static SignalPhase Phase(ConflictAnalyzer analyzer, int number) => analyzer.Controller.Phases.GetStop(number);

		static int Intergreen(ConflictAnalyzer analyzer, int stopping, int starting, out bool conflict)
		{
			// The conflict flag is the return value of TryEvaluatePhaseConflict. When the phases
			// do not conflict, the intergreen comes back as -1.
			conflict = analyzer.GetResultsView().TryEvaluatePhaseConflict(Phase(analyzer, stopping), Phase(analyzer, starting), out int intergreen, out _, out _);
			return intergreen;
		}

		/// <summary>Sends a change to the analyzer and waits for what its listeners hear.</summary>
		static async Task<FlagEventArgs> Update(ConflictAnalyzer analyzer, FlagEventArgs.ChangeFlags flags)
		{
			// The results-changed handler is static and hears every update. A sender of its own
			// lets the listener pick out this call's event.
			var sender = new object();
			// TrySetResult lets a second event for the same sender pass without throwing.
			var heard = new TaskCompletionSource<FlagEventArgs>();
			EventHandler<FlagEventArgs> listener = (s, e) => { if (s == sender) heard.TrySetResult(e); };
			ConflictAnalyzer.AddResultsChangedHandler(listener);
			try
			{
				analyzer.UpdateData(sender, new FlagEventArgs(flags));
				// After 60 s WhenAny returns the delay task, so the assertion fails the test
				// instead of leaving it hanging.
				Assert.Same(heard.Task, await Task.WhenAny(heard.Task, Task.Delay(60000)));
				return heard.Task.Result;
			}
			finally
			{
				// Removing the handler matters because it is static: left attached, it would keep
				// firing during later tests.
				ConflictAnalyzer.RemoveResultsChangedHandler(listener);
			}
		}

		[Fact]
		public async Task RecalculationFillsTheIntergreensByTheCodesRule()
		{
			ConflictAnalyzer analyzer = ExampleJunction();

			await analyzer.RequestRecalculation();

			Assert.NotNull(analyzer.GetJunctionResults().FinalStage());
			PhaseConflictManager manager = analyzer.GetResultsView();
			Assert.NotEmpty(manager.GetConflictModel());
			foreach (PhaseSequence sequence in manager.GetConflictModel())
			{
				Assert.True(manager.TryEvaluatePhaseConflict(sequence.StoppingPhase, sequence.StartingPhase, out int intergreen, out _, out _));
				// With no overrides, each sequence's own report must agree with what the manager
				// evaluates.
				Assert.Equal(sequence.CurrentLink().Intergreen(), intergreen);
			}
			// Traffic 1 to traffic 4: a conflict distance of 41.0 m lies in the 37 to 46 m band, 9 s.
			IntergreenReport traffic = manager.GetConflictModel().GetRoute(Phase(analyzer, 1), Phase(analyzer, 4)).CurrentLink();
			Assert.InRange(traffic.Distance(), 40.99, 41.01);
			Assert.Equal(9, Intergreen(analyzer, 1, 4, out bool conflict));
			Assert.True(conflict);
			// Pedestrians 10 to traffic 1: 14.02 m at 1.2 m/s plus 2 s is 13.7 s, rounded up to 14 s.
			IntergreenReport pedestrians = manager.GetConflictModel().GetRoute(Phase(analyzer, 10), Phase(analyzer, 1)).CurrentLink();
			Assert.Equal(14.02, pedestrians.StoppingPedCrossing.GetConflictDistance(), 2);
			Assert.Equal(14, Intergreen(analyzer, 10, 1, out conflict));
			// Phases 1 and 2 never meet.
			Assert.Equal(-1, Intergreen(analyzer, 1, 2, out conflict));
			Assert.False(conflict);
		}

		[Fact]
		public async Task OverridesChangeTheAnswerAndRemovingThemGivesTheCalculatedValueBack()
		{
			ConflictAnalyzer analyzer = ExampleJunction();
			await analyzer.RequestRecalculation();
			PhaseConflictManager manager = analyzer.GetResultsView();
			var pair = new PhasePair(Phase(analyzer, 1), Phase(analyzer, 4));

			manager.PhaseConflictOverrides.GetOrAddOverride(pair, PhaseConflictOverride.OverrideStatus.CustomIntergreen).CustomIntergreen = 20;
			Assert.Equal(20, Intergreen(analyzer, 1, 4, out bool conflict));
			Assert.True(conflict);

			// The adjustment is added to the calculated 9 s: 9 + (-2) = 7.
			manager.PhaseConflictOverrides.GetOrAddOverride(pair, PhaseConflictOverride.OverrideStatus.AdjustedIntergreen).IntergreenAdjustment = -2;
			Assert.Equal(7, Intergreen(analyzer, 1, 4, out conflict));
			// 9 + (-12) = -3, which is raised to 0 rather than going negative.
			manager.PhaseConflictOverrides.GetOrAddOverride(pair, PhaseConflictOverride.OverrideStatus.AdjustedIntergreen).IntergreenAdjustment = -12;
			Assert.Equal(0, Intergreen(analyzer, 1, 4, out conflict));

			// A later call with another status changes the pair's existing override, which is why
			// AutoCalculated at the end brings 9 back.
			manager.PhaseConflictOverrides.GetOrAddOverride(pair, PhaseConflictOverride.OverrideStatus.OpposeNotConflict);
			Assert.Equal(-1, Intergreen(analyzer, 1, 4, out conflict));
			Assert.False(conflict);
			manager.PhaseConflictOverrides.GetOrAddOverride(pair, PhaseConflictOverride.OverrideStatus.ForceNoConflict);
			Assert.Equal(-1, Intergreen(analyzer, 1, 4, out conflict));
			Assert.False(conflict);

			manager.PhaseConflictNotes.SetNote(pair, "note");
			Assert.Equal("note", manager.PhaseConflictNotes.GetNoteText(pair));
			// This is true because of the stored override and note. Further down it is false while
			// phases 1 and 4 still conflict, so it does not count calculated conflicts.
			Assert.True(manager.HasAnyConflicts());

			manager.PhaseConflictOverrides.GetOrAddOverride(pair, PhaseConflictOverride.OverrideStatus.AutoCalculated);
			// A note of whitespace clears the note, and its text then reads as null.
			manager.PhaseConflictNotes.SetNote(pair, " ");
			Assert.Null(manager.PhaseConflictNotes.GetNoteText(pair));
			Assert.False(manager.HasAnyConflicts());
			Assert.Equal(9, Intergreen(analyzer, 1, 4, out conflict));
			Assert.True(conflict);

			// A custom intergreen also stands where the calculation found no conflict.
			var apart = new PhasePair(Phase(analyzer, 1), Phase(analyzer, 2));
			manager.PhaseConflictOverrides.GetOrAddOverride(apart, PhaseConflictOverride.OverrideStatus.CustomIntergreen).CustomIntergreen = 4;
			Assert.Equal(4, Intergreen(analyzer, 1, 2, out conflict));
			Assert.True(conflict);
		}

		[Fact]
		public async Task ListenersHearOfNewResultsWithTheirFlag()
		{
			ConflictAnalyzer analyzer = ExampleJunction();

			// Flag Two does not start a calculation: no results exist and flag sixty-four is not
			// set.
			FlagEventArgs other = await Update(analyzer, FlagEventArgs.ChangeFlags.Two);
			Assert.False(other.HasFlagSixtyFour());
			Assert.Null(analyzer.GetJunctionResults());

			// Flag Four recalculates, and listeners get sixty-four alongside the four they sent.
			FlagEventArgs recalculated = await Update(analyzer, FlagEventArgs.ChangeFlags.Four);
			Assert.True(recalculated.HasFlagSixtyFour());
			Assert.True(recalculated.HasFlagFour());
			Assert.NotNull(analyzer.GetJunctionResults().FinalStage());
			Assert.NotNull(analyzer.GetResultsView().GetConflictModel());
		}

		[Fact]
		public void DistanceBandsBoundaryFlagsAndTurningAdjustment()
		{
			ConflictAnalyzer analyzer = ExampleJunction();
			TurnPath[] turns = analyzer.JunctionGeometry.GetApproaches().ToArray();
			var settings = new ConflictSettings2(StopLines.UseFrontStopLine, 0.5, 10);
			// Each call builds a new report, so the changes made to turns[0] further down apply to
			// the reports built after them.
			Func<double, IntergreenReport> report = d => new IntergreenReport(Phase(analyzer, 1), Phase(analyzer, 4), turns[0], turns[1], false, false, new PointD(0, 0), d, settings);

			// 8.99 m gives 5 s and 9 m gives 6 s, so a band includes its lower bound.
			Assert.Equal(5, report(8.99).Intergreen());
			Assert.Equal(6, report(9).Intergreen());
			Assert.Equal(12, report(72.99).Intergreen());
			Assert.Equal(14, report(80).Intergreen());
			// 9.2 m, just above the 9 m boundary, carries a warning. 8.8 m, just below it, is
			// capped instead.
			Assert.True(report(9.2).HasWarning());
			Assert.False(report(9.2).IsCapped());
			Assert.True(report(8.8).IsCapped());
			Assert.False(report(8.8).HasWarning());

			turns[0].SetMovementIndex(2);
			turns[0].TurningMovementIntergreenAdjustmentPolicy = Policy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
			// At 10 m the band gives 6 s and the adjustment adds 2, making 8. At 5 m it is skipped
			// (5) under the threshold policy and applied (5 + 2 = 7) under the always policy.
			Assert.Equal(5, report(5).Intergreen());
			Assert.Equal(8, report(10).Intergreen());
			turns[0].TurningMovementIntergreenAdjustmentPolicy = Policy.AlwaysApplyIntergreenAdjustment;
			Assert.Equal(7, report(5).Intergreen());
		}
	}
}
