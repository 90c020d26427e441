using System;
using System.Collections.Generic;
using System.Linq;
using App.Grid;
using Grid;
using Zooming;
using System.Reflection;
using System.Windows.Forms;
using Host;
using App.JunctionLayout;
using TrafficSignals.Conflicts;

namespace Tests.Windows
{
	/// <summary>
	/// The example junction the program builds for a new file, with its conflicts calculated, and
	/// the reach into a window's own handlers and controls.
	/// </summary>
	internal static class WindowTest
	{
		internal static ConflictAnalyzer NewJunction()
		{
			AppSettingsStore.CreateDataRoot();
			AppSettingsStore.CreateViewSettings();
			JunctionLayoutBuilder.BuildJunction(AppSettingsStore.DataRoot);
			Recalculate();
			return AppSettingsStore.DataRoot;
		}

		/// <summary>Runs the calculation to its end, letting its continuation reach this thread.</summary>
		internal static void Recalculate()
		{
			var run = AppSettingsStore.DataRoot.RequestRecalculation();
			Pump(() => run.IsCompleted);
		}

		internal static void Pump(Func<bool> done)
		{
			DateTime end = DateTime.Now.AddSeconds(30);
			while (!done() && DateTime.Now < end)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(5);
			}
			Assert(done());
		}

		private static void Assert(bool value)
		{
			Xunit.Assert.True(value, "timed out");
		}

		/// <summary>Shows the window and closes it again at the end, as the user does.</summary>
		internal static IDisposable Opened(Form form)
		{
			form.Show();
			return new Closer(form);
		}

		private sealed class Closer : IDisposable
		{
			private readonly Form form;

			internal Closer(Form form)
			{
				this.form = form;
			}

			public void Dispose()
			{
				this.form.Close();
				this.form.Dispose();
			}
		}

		internal static object Call(object target, string handler, params object[] args)
		{
			return target.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
		}

		internal static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
		}

		/// <summary>The value the grid holds in a cell, or null for an empty cell.</summary>
		internal static float? Value(GridControl grid, int row, int column)
		{
			var values = Field<Dictionary<GridCell, ZoomLevel>>(grid, "cellValues");
			return values.TryGetValue(new GridCell(row, column), out ZoomLevel value) ? value.Value() : (float?)null;
		}

		/// <summary>The colour the grid paints a cell with, or null for an uncoloured cell.</summary>
		internal static System.Drawing.Color? Colour(GridControl grid, int row, int column)
		{
			var cell = new GridCell(row, column);
			var entry = grid.ColorScheme().Entries.Where(e => e.pos == cell).ToList();
			return entry.Count == 0 ? (System.Drawing.Color?)null : grid.ColorScheme().GetColor(entry[0].mat);
		}

		internal static int Checkpoints()
		{
			return AppSettingsStore.GetViewSettings().GetCheckpointCount();
		}
	}
}
