using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using App.Grid;
using App.Input.Composite;
using Grid;
using Host;
using PedestrianCrossings;
using Signals3;
using TrafficEditor;
using TrafficUi;
using Xunit;

namespace Tests.Windows
{
	/// <summary>The crossing list and the crossing properties window.</summary>
	[Collection("Data root")]
	public class CrossingWindowTests
	{
		/// <summary>
		/// Deleting a crossing must remove it from both open windows, and the restored state must
		/// be seen in both again.
		/// </summary>
		[Fact]
		public void TheCrossingListDeletesTheSelectedCrossingFromEachWindowAndUndoBringsItBack()
		{
			using (var main = new WindowTest.MainWindow())
			{
				var root = main.Root;
				var crossings = root.JunctionGeometry.PedCrossings.ToList();
				// Taken before any window opens, so opening the two windows must add no
				// checkpoint, or the +1 after the delete fails.
				int checkpoints = WindowTest.Checkpoints();
				// Crossings menu: Pedestrian crossings; and the lane to crossing conflicts.
				var grid = WindowTest.Field<GridControl>(main.Open<PedCrossingForm>("CopyMenuItem"), "grid");
				var conflicts = WindowTest.Field<GridControl>(main.Open<cj.EditorHost>("UndoMenuItem"), "spreadsheet1");
				var form = main.Form.MdiChildren.OfType<PedCrossingForm>().Single();
				// Pumped because the grid fills after opening. Crossing rows start at 1, so
				// crossings[0] is row 1 and LastRowIndex equals the crossing count.
				WindowTest.Pump(() => grid.LastRowIndex == crossings.Count);
				Assert.Equal((float)crossings[0].PedCrossingWalkSpeed, WindowTest.Value(grid, 1, 1));
				Assert.Equal((float)crossings[0].GetTotalPedClearanceTime(), WindowTest.Value(grid, 1, 5));
				// The conflicts window has one column per crossing.
				Assert.Equal(crossings.Count, conflicts.LastColumnIndex);

				PedCrossing second = crossings[1];
				// Row 2 is crossings[1] because rows start at 1. Selecting the row also selects
				// that crossing in the geometry.
				grid.OnCellSelected(new GridCell(2, 1), true);
				Assert.Same(second, root.SelectedItems.GetSingle<CompositeGesture>().CurrentNode().GetOwner());
				WindowTest.Call(form, "DeleteButton_Click", null, EventArgs.Empty);

				Assert.DoesNotContain(second, root.JunctionGeometry.PedCrossings);
				Assert.Equal(checkpoints + 1, WindowTest.Checkpoints());
				// Waited for rather than asserted at once, since the windows need not have
				// refreshed when the delete handler returns.
				WindowTest.Pump(() => grid.LastRowIndex == crossings.Count - 1 && conflicts.LastColumnIndex == crossings.Count - 1);

				main.Click("ShowStatusBarItem");

				// Read through AppSettingsStore.DataRoot rather than the local root, so the check
				// is on whatever the store holds after the click.
				Assert.Equal(crossings.Count, AppSettingsStore.DataRoot.JunctionGeometry.PedCrossings.Count());
				WindowTest.Pump(() => grid.LastRowIndex == crossings.Count && conflicts.LastColumnIndex == crossings.Count);
			}
		}

		[Fact]
		public void ANewCrossingWithOnlyTheCrossingListOpenShowsInTheList()
		{
			using (var main = new WindowTest.MainWindow())
			{
				var root = main.Root;
				// A diagram is created first so that there is a geometry window to close.
				using (var picture = new System.Drawing.Bitmap(100, 50))
					root.CreateDiagram(picture);
				// Crossings menu: Pedestrian crossings; then the geometry window is closed.
				var grid = WindowTest.Field<GridControl>(main.Open<PedCrossingForm>("CopyMenuItem"), "grid");
				main.Form.GetViewService().Close();
				int crossings = root.JunctionGeometry.PedCrossings.Count();
				// Counted after the window is closed, so only the new crossing's checkpoint is
				// measured.
				int checkpoints = WindowTest.Checkpoints();

				// Crossings menu: new crossing.
				main.Click("PropertiesMenuItem");

				Assert.Equal(crossings + 1, root.JunctionGeometry.PedCrossings.Count());
				Assert.Equal(checkpoints + 1, WindowTest.Checkpoints());
				// With no geometry window open, the list alone must still pick up the new
				// crossing.
				WindowTest.Pump(() => grid.LastRowIndex == crossings + 1);
			}
		}

		[Fact]
		public void ThePropertiesWindowEditsTheSelectedCrossing()
		{
			using (var main = new WindowTest.MainWindow())
			{
				var root = main.Root;
				PedCrossing crossing = root.JunctionGeometry.PedCrossings.First();
				// The phase must be a pedestrian phase and not the crossing's current one, or the
				// ControllingPhase assertion would pass without an edit.
				SignalPhase phase = root.Controller.Phases.First(p => p.PhaseType == SignalPhase.ePhaseType.Pedestrian && p != crossing.ControllingPhase);
				// The properties window edits whatever is selected, so the selection must be made
				// before it opens.
				root.SelectedItems.AddItem(new CompositeGesture(crossing.GetHitTester()));
				int checkpoints = WindowTest.Checkpoints();
				// Crossings menu: Crossing properties.
				var form = main.Open<PedestrianCrossingForm>("DeleteMenuItem");

				var speed = WindowTest.Field<TextBox>(form, "TB_WalkSpeed");
				Assert.Equal(crossing.PedCrossingWalkSpeed.ToString("0.0"), speed.Text);
				speed.Text = "0.9";
				var validating = new CancelEventArgs();
				// Validating then Validated, the order WinForms raises them. Cancel staying false
				// means 0.9 was accepted.
				WindowTest.Call(form, "TB_WalkSpeed_Validating", speed, validating);
				Assert.False(validating.Cancel);
				WindowTest.Call(form, "TB_WalkSpeed_Validated", speed, EventArgs.Empty);

				WindowTest.Field<ComboBox>(form, "comboPhase").SelectedItem = phase;
				WindowTest.Call(form, "comboPhase_Validated", null, EventArgs.Empty);

				Assert.Equal(0.9, crossing.PedCrossingWalkSpeed);
				Assert.Same(phase, crossing.ControllingPhase);
				// Each validated field adds its own checkpoint: walk speed and phase give +2.
				Assert.Equal(checkpoints + 2, WindowTest.Checkpoints());
			}
		}
	}
}
