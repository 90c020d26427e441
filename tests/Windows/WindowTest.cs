using System;
using System.Collections.Generic;
using System.Linq;
using App.Grid;
using Grid;
using Zooming;
using System.Reflection;
using System.Windows.Forms;
using Host;
using TrafficSignals.Conflicts;
using App.JunctionLayout;
using App.Editor2;

namespace Tests.Windows
{
	/// <summary>
	/// The main window with the program's example junction calculated, and the reach into a
	/// window's own handlers and controls.
	/// </summary>
	internal static class WindowTest
	{
		/// <summary>Runs the calculation to its end, letting its continuation reach this thread.</summary>
		internal static void Recalculate()
		{
			// As on the program's window thread, the calculation's continuations come back here.
			if (!(System.Threading.SynchronizationContext.Current is Tests.Licensing.ModalDialogs.ThisThreadContext))
			{
				System.Threading.SynchronizationContext.SetSynchronizationContext(new Tests.Licensing.ModalDialogs.ThisThreadContext());
			}
			var run = AppSettingsStore.DataRoot.RequestRecalculation();
			Pump(() => run.IsCompleted);
		}

		internal static void Pump(Func<bool> done)
		{
			DateTime end = DateTime.Now.AddSeconds(30);
			while (!done() && DateTime.Now < end)
			{
				Application.DoEvents();
				LoopErrors.Check();
				System.Threading.Thread.Sleep(5);
			}
			Assert(done());
		}

		private static void Assert(bool value)
		{
			Xunit.Assert.True(value, "timed out");
		}

		internal static ConflictAnalyzer NewJunction()
		{
			AppSettingsStore.CreateDataRoot();
			AppSettingsStore.CreateViewSettings();
			JunctionLayoutBuilder.BuildJunction(AppSettingsStore.DataRoot);
			Recalculate();
			return AppSettingsStore.DataRoot;
		}

		/// <summary>
		/// The main window shown with the example junction as the developer menu's item builds it
		/// (a geometry window, a first undo checkpoint, a calculation), whose menu items and
		/// toolbar buttons open the tool windows; closing it closes them.
		/// </summary>
		internal sealed class MainWindow : IDisposable
		{
			private readonly Tests.Dialogs.MainWindow main = new Tests.Dialogs.MainWindow();

			internal EditorForm Form => this.main.Form;

			internal ConflictAnalyzer Root { get; }

			internal MainWindow()
			{
				this.main.Show();
				AppSettingsStore.SetIsDirty(false);
				Call(this.Form, "SaveData", null, EventArgs.Empty);
				Recalculate();
				this.Root = AppSettingsStore.DataRoot;
			}

			/// <summary>Clicks the menu item or toolbar button and returns the window it shows.</summary>
			internal T Open<T>(string item) where T : Form
			{
				Click(item);
				T form = this.Form.MdiChildren.OfType<T>().Single();
				Xunit.Assert.True(form.Visible);
				return form;
			}

			internal void Click(string item)
			{
				this.main.Click(item);
				Application.DoEvents();
			}

			public void Dispose()
			{
				this.main.Dispose();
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
