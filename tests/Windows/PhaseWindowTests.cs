using System;
using System.Linq;
using System.Windows.Forms;
using ConflictEditor;
using Grid;
using Host;
using PhasePairs;
using Signals3;
using Tests.Licensing;
using TrafficSignal.Phases;
using TrafficSignals2;
using Xunit;

namespace Tests.Windows
{
	/// <summary>The phase list (Phases menu: Phases) and its phase dialog.</summary>
	[Collection("Data root")]
	public class PhaseWindowTests
	{
		private static PhaseEditorForm Open(WindowTest.MainWindow main, out ListView list)
		{
			var form = main.Open<PhaseEditorForm>("RedoMenuItem");
			list = WindowTest.Field<ListView>(form, "phaseListView");
			return form;
		}

		[Fact]
		public void AddingAPhaseListsItInEachWindowAndUndoTakesItOut()
		{
			using (var main = new WindowTest.MainWindow())
			{
				var root = main.Root;
				int phases = root.Controller.Phases.GetCount();
				int checkpoints = WindowTest.Checkpoints();
				var form = Open(main, out ListView list);
				Assert.Equal(phases, list.Items.Count);
				// Opened as well, to check that the matrix follows the phase list.
				var matrix = WindowTest.Field<GridControl>(main.Open<PhaseConflictForm>("HelpMenuItem"), "ConflictMatrixUI");

				WindowTest.Call(form, "pedestrianButton_Click", null, EventArgs.Empty);

				Assert.Equal(phases + 1, root.Controller.Phases.GetCount());
				Assert.Equal(SignalPhase.ePhaseType.Pedestrian, root.Controller.Phases.Last().PhaseType);
				Assert.Equal(checkpoints + 1, WindowTest.Checkpoints());
				Assert.Equal(phases + 1, list.Items.Count);
				// The new phase is last and is left selected in the list.
				Assert.Equal(root.Controller.Phases.Last().PhaseLetter, list.SelectedItems[0].Text);
				WindowTest.Pump(() => matrix.LastRowIndex == phases + 1);

				main.Click("ShowStatusBarItem");

				Assert.Equal(phases, AppSettingsStore.DataRoot.Controller.Phases.GetCount());
				WindowTest.Pump(() => list.Items.Count == phases && matrix.LastRowIndex == phases);
			}
		}

		[Fact]
		public void ThePhaseDialogRenumbersAndRetypesThePhase()
		{
			using (var main = new WindowTest.MainWindow())
			{
				var root = main.Root;
				// Created at the next free number, before checkpoints are counted, so only the
				// dialog edit is measured.
				SignalPhase phase = root.Controller.Phases.GetOrCreateStop(root.Controller.Phases.GetNextIndex());
				int checkpoints = WindowTest.Checkpoints();
				var form = Open(main, out ListView list);
				SignalPhaseForm shown = null;
				// A message box is found by its non-public nested form type. The box is closed
				// first; the dialog is then given a number and type and confirmed.
				var dialogs = new ModalDialogs().On(typeof(MessageBox).GetNestedType("MessageBoxForm", System.Reflection.BindingFlags.NonPublic), box =>
				{
					box.Close();
					LoopErrors.Later(shown, () =>
					{
						// None proves that the refused OK kept the dialog open.
						Assert.Equal(DialogResult.None, shown.DialogResult);
						// Index 0 renumbers the phase to stop 1.
						ModalDialogs.Field<ComboBox>(shown, "comboBoxPhase").SelectedIndex = 0;
						ModalDialogs.Field<RadioButton>(shown, "radioButtonFilterArrow").Checked = true;
						WindowTest.Call(shown, "buttonOk_Click", null, EventArgs.Empty);
					});
				});
				using (dialogs.On<SignalPhaseForm>(dialog =>
				{
					// OK without a phase number warns and keeps the dialog open.
					shown = dialog;
					ModalDialogs.Field<ComboBox>(dialog, "comboBoxPhase").SelectedIndex = -1;
					ModalDialogs.Click(dialog, "buttonOk");
				}))
				{
					// The last item is the phase created above.
					list.Items[list.Items.Count - 1].Selected = true;
					WindowTest.Call(form, "editPhaseButton_Click", null, EventArgs.Empty);
				}

				Assert.Same(phase, root.Controller.Phases.GetStop(1));
				Assert.Equal(SignalPhase.ePhaseType.FilterArrow, phase.PhaseType);
				// The refused OK adds no checkpoint; only the accepted edit does.
				Assert.Equal(checkpoints + 1, WindowTest.Checkpoints());
				// The renumbered phase now leads the list.
				Assert.Equal(phase.PhaseLetter, list.Items[0].Text);
			}
		}

		[Fact]
		public void RemovingAPhaseTakesItsOverridesAndNotesWithIt()
		{
			using (var main = new WindowTest.MainWindow())
			{
				var root = main.Root;
				SignalPhase first = root.Controller.Phases.GetStop(1), second = root.Controller.Phases.GetStop(2);
				var results = root.GetResultsView();
				// The override and the note use opposite pair orders, so removal must clear the
				// phase in either position.
				results.PhaseConflictOverrides.GetOrAddOverride(new PhasePair(first, second), Conflicts.OverrideModel.PhaseConflictOverride.OverrideStatus.ForceNoConflict);
				results.PhaseConflictNotes.SetNote(new PhasePair(second, first), "checked");
				int phases = root.Controller.Phases.GetCount();
				int checkpoints = WindowTest.Checkpoints();
				var form = Open(main, out ListView list);

				// Items are 0-based, so item 1 is the second phase.
				list.Items[1].Selected = true;
				WindowTest.Call(form, "removePhaseButton_Click", null, EventArgs.Empty);

				Assert.Equal(phases - 1, root.Controller.Phases.GetCount());
				Assert.DoesNotContain(second, root.Controller.Phases);
				// Both stores end empty, so the added entries were the only ones.
				Assert.Equal(0, results.PhaseConflictOverrides.GetCount());
				Assert.Equal(0, results.PhaseConflictNotes.Count);
				Assert.Equal(checkpoints + 1, WindowTest.Checkpoints());
			}
		}
	}
}
