using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App.Events2;
using App.Grid;
using ConflictViewer;
using Grid;
using LaneKeys;
using TrafficSignals;
using TrafficSignals.Conflicts;
using Xunit;

namespace Tests.Windows
{
	/// <summary>The lane conflict and lane-crossing conflict windows, read against the calculation.</summary>
	[Collection("Data root")]
	public class ConflictWindowTests
	{
		[Fact]
		public void TheLaneConflictGridShowsEachPairsDistanceAndAClickHighlightsIt()
		{
			using (var main = new WindowTest.MainWindow())
			{
				var root = main.Root;
				// Only lanes whose sensors have connections get rows; row i shows lanes[i - 1].
				var lanes = root.JunctionGeometry.Lanes.Where(l => l.GetSensors().ConnectionCount() > 0).ToList();
				var groups = root.GetJunctionResults().SecondStage();
				// Lanes menu: Lane conflicts.
				var form = main.Open<ConflictForm>("PrintMenuItem");
				var grid = WindowTest.Field<GridControl>(form, "dataGridView1");

				// Rows are numbered from 1, so the last row index equals the lane count.
				Assert.Equal(lanes.Count, grid.LastRowIndex);
				int shown = 0;
				for (int row = 1; row <= lanes.Count; row++)
				{
					for (int column = 1; column <= lanes.Count; column++)
					{
						var group = groups.FindGroup(lanes[row - 1], lanes[column - 1]);
						// A cell with no conflict group holds null; the grid stores the distance
						// as a float.
						Assert.Equal(group == null ? (float?)null : (float)group.FindNextPath().Length(), WindowTest.Value(grid, row, column));
						if (group != null)
						{
							shown++;
							// The text the grid paints in the cell, in its number format, is the distance.
							Assert.Equal(group.FindNextPath().Length(), double.Parse(WindowTest.Value(grid, row, column).Value.ToString(grid.GetNumberFormat())), 0.006);
						}
					}
				}
				Assert.True(shown > 0);

				var pair = groups.First(g => lanes.Contains(g.StoppingLane) && lanes.Contains(g.StartingLane));
				// The row is found by the stopping lane and the column by the starting lane.
				int r = grid.FindRowIndex(pair.StoppingLane.LaneNum), c = grid.FindColumnIndex(pair.StartingLane.LaneNum);
				// The geometry window redraws its highlight on the change the click raises.
				FlagEventArgs raised = null;
				EventHandler<FlagEventArgs> listener = (s, e) => raised = e;
				// The handler is added through a static method, so it is removed in the finally
				// block to keep it from outliving the test.
				ConflictAnalyzer.AddResultsChangedHandler(listener);
				try
				{
					grid.OnCellSelected(new GridCell(r, c), true);
				}
				finally
				{
					ConflictAnalyzer.RemoveResultsChangedHandler(listener);
				}

				Assert.Equal(new LaneKey(pair.StoppingLane, pair.StartingLane), root.HighlightedLaneConflictDefinition);
				// raised stays null if the event never fired, and this line would then throw.
				Assert.True(raised.HasFlagTwo());
				// The selected cell is painted pink.
				Assert.Equal(Color.Pink, WindowTest.Colour(grid, r, c));
				// The labels under the grid show the picked conflict's lanes and distance.
				var path = pair.FindNextPath();
				Assert.EndsWith($" {path.FromTurn().GetFromLane().LaneNum} {path.FromTurn().GetToLane().LaneNum}", WindowTest.Field<Label>(form, "lblLaneConflictStart").Text);
				Assert.Contains(path.Length().ToString(), WindowTest.Field<Label>(form, "lblLane1_XY").Text);
			}
		}

		[Fact]
		public void TheLaneCrossingGridShowsEachConflictDistanceAndAClickHighlightsIt()
		{
			using (var main = new WindowTest.MainWindow())
			{
				var root = main.Root;
				var lanes = root.JunctionGeometry.Lanes.Where(l => l.GetSensors().ConnectionCount() > 0).ToList();
				var crossings = root.JunctionGeometry.PedCrossings.ToList();
				var index = root.GetJunctionResults().FinalStage();
				// Toolbar: lane to crossing conflicts.
				var grid = WindowTest.Field<GridControl>(main.Open<cj.EditorHost>("ZoomFitMenuItem"), "spreadsheet1");

				Assert.Equal(lanes.Count, grid.LastRowIndex);
				Assert.Equal(crossings.Count, grid.LastColumnIndex);
				(int row, int column) found = (0, 0);
				for (int row = 1; row <= lanes.Count; row++)
				{
					for (int column = 1; column <= crossings.Count; column++)
					{
						var group = index.GetGroup(lanes[row - 1], crossings[column - 1]);
						Assert.Equal(group == null ? (float?)null : (float)group.GetBestCandidate().ConflictDistance(), WindowTest.Value(grid, row, column));
						if (group != null)
						{
							found = (row, column);
						}
					}
				}
				Assert.NotEqual(0, found.row);

				grid.OnCellSelected(new GridCell(found.row, found.column), true);

				// The highlighted definition is nullable and must hold a value after the click.
				Assert.Same(lanes[found.row - 1], root.HighlightedLaneToPedCrossingConflictDefinition.Value.StoppingLane);
				Assert.Same(crossings[found.column - 1], root.HighlightedLaneToPedCrossingConflictDefinition.Value.StartingPedCrossing);
				Assert.Equal(Color.Pink, WindowTest.Colour(grid, found.row, found.column));
			}
		}
	}
}
