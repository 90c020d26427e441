using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using App.Input.Selection;
using Junction.TurnEditor;
using TrafficSignals;
using TurnPaths;
using Xunit;

namespace Tests.Windows
{
	/// <summary>The lanes and turns editor, on the lane selected in the geometry.</summary>
	[Collection("Data root")]
	public class TurnsEditorTests
	{
		// Selects the first lane with turns in the geometry, then opens the editor on it.
		private static TurnsEditorForm OpenOnAConnectedLane(WindowTest.MainWindow main, out SignalLane lane, out int checkpoints)
		{
			// The lane must have connections, since the tests read the first row of its turns
			// grid.
			lane = main.Root.JunctionGeometry.Lanes.First(l => l.GetSensors().ConnectionCount() > 0);
			// It is the lane's approach that is selected. The width assertion checks that the
			// editor shows this lane.
			main.Root.SelectedItems.AddItem(new SelectionGesture(lane.GetApproach()));
			// Counted after selecting, so only the edit's checkpoint is measured.
			checkpoints = WindowTest.Checkpoints();
			// Lanes menu: Lanes and turns.
			return main.Open<TurnsEditorForm>("SelectAllMenuItem");
		}

		[Fact]
		public void TheEditorShowsTheSelectedLaneAndChangesItsWidth()
		{
			using (var main = new WindowTest.MainWindow())
			{
				var form = OpenOnAConnectedLane(main, out SignalLane lane, out int checkpoints);

				var width = WindowTest.Field<NumericUpDown>(form, "nudLaneWidth");
				// LaneWidth is cast to decimal to compare with the NumericUpDown value.
				Assert.Equal((decimal)lane.LaneWidth, width.Value);
				Assert.Equal(lane.GetSensors().ConnectionCount(), WindowTest.Field<DataGridView>(form, "dgvTurnsFromLane").RowCount);

				width.Value = 3.25m;
				var validating = new CancelEventArgs();
				WindowTest.Call(form, "nudLaneWidth_Validating", width, validating);
				Assert.False(validating.Cancel);
				WindowTest.Call(form, "nudLaneWidth_Validated", width, EventArgs.Empty);

				Assert.Equal(3.25, lane.LaneWidth);
				Assert.Equal(checkpoints + 1, WindowTest.Checkpoints());
			}
		}

		[Fact]
		public void PickingAMovementEntrySetsTheTurnsMovementIndex()
		{
			using (var main = new WindowTest.MainWindow())
			{
				var form = OpenOnAConnectedLane(main, out _, out int checkpoints);

				var grid = WindowTest.Field<DataGridView>(form, "dgvTurnsFromLane");
				int column = WindowTest.Field<DataGridViewColumn>(form, "colMovement").Index;
				var cell = (DataGridViewComboBoxCell)grid.Rows[0].Cells[column];
				var turn = (TurnPath)grid.Rows[0].Tag;
				// The entry is neither the current value, so the edit is a real change, nor the
				// first entry.
				string entry = ((string[])cell.DataSource).First(e => e != (string)cell.Value && e != ((string[])cell.DataSource)[0]);
				cell.Value = entry;
				// Assigning Value here does not run the handler, so it is called with this column
				// and row 0.
				WindowTest.Call(form, "dgvTurnsFromLane_CellValueChanged", grid, new DataGridViewCellEventArgs(column, 0));

				Assert.True(turn.IsTurningMovement);
				// The index is the entry's position in the list, e.g. the third entry gives 2.
				Assert.Equal(Array.IndexOf((string[])cell.DataSource, entry), turn.GetMovementIndex());
				Assert.Equal(checkpoints + 1, WindowTest.Checkpoints());
			}
		}
	}
}
