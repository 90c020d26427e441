using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using App.Grid;
using App.Input.Composite;
using Grid;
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
		[Fact]
		public void TheCrossingListShowsTheCrossingsAndDeletesTheSelectedOne()
		{
			var root = WindowTest.NewJunction();
			var crossings = root.JunctionGeometry.PedCrossings.ToList();
			int checkpoints = WindowTest.Checkpoints();
			using (var form = new PedCrossingForm())
			using (WindowTest.Opened(form))
			{
				var grid = WindowTest.Field<GridControl>(form, "grid");
				WindowTest.Pump(() => grid.LastRowIndex == crossings.Count);
				Assert.Equal((float)crossings[0].PedCrossingWalkSpeed, WindowTest.Value(grid, 1, 1));
				Assert.Equal((float)crossings[0].GetTotalPedClearanceTime(), WindowTest.Value(grid, 1, 5));

				PedCrossing second = crossings[1];
				grid.OnCellSelected(new GridCell(2, 1), true);
				Assert.Same(second, root.SelectedItems.GetSingle<CompositeGesture>().CurrentNode().GetOwner());
				WindowTest.Call(form, "DeleteButton_Click", null, EventArgs.Empty);

				Assert.DoesNotContain(second, root.JunctionGeometry.PedCrossings);
				Assert.Equal(checkpoints + 1, WindowTest.Checkpoints());
				WindowTest.Pump(() => grid.LastRowIndex == crossings.Count - 1);
			}
		}

		[Fact]
		public void ThePropertiesWindowEditsTheSelectedCrossing()
		{
			var root = WindowTest.NewJunction();
			PedCrossing crossing = root.JunctionGeometry.PedCrossings.First();
			SignalPhase phase = root.Controller.Phases.First(p => p.PhaseType == SignalPhase.ePhaseType.Pedestrian && p != crossing.ControllingPhase);
			root.SelectedItems.AddItem(new CompositeGesture(crossing.GetHitTester()));
			int checkpoints = WindowTest.Checkpoints();
			using (var form = new PedestrianCrossingForm())
			using (WindowTest.Opened(form))
			{
				var speed = WindowTest.Field<TextBox>(form, "TB_WalkSpeed");
				Assert.Equal(crossing.PedCrossingWalkSpeed.ToString("0.0"), speed.Text);
				speed.Text = "0.9";
				var validating = new CancelEventArgs();
				WindowTest.Call(form, "TB_WalkSpeed_Validating", speed, validating);
				Assert.False(validating.Cancel);
				WindowTest.Call(form, "TB_WalkSpeed_Validated", speed, EventArgs.Empty);

				WindowTest.Field<ComboBox>(form, "comboPhase").SelectedItem = phase;
				WindowTest.Call(form, "comboPhase_Validated", null, EventArgs.Empty);

				Assert.Equal(0.9, crossing.PedCrossingWalkSpeed);
				Assert.Same(phase, crossing.ControllingPhase);
				Assert.Equal(checkpoints + 2, WindowTest.Checkpoints());
			}
		}
	}
}
