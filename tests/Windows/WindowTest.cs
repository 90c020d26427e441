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
using App.Editor2;
using kv;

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

		/// <summary>
		/// The program's main window, shown with the example junction calculated, whose menu items
		/// and toolbar buttons open the tool windows. Its start-up prompts (licence, user details)
		/// are the licensing tests' part and are left out here.
		/// </summary>
		internal sealed class MainWindow : IDisposable
		{
			internal EditorForm Form { get; }

			internal ConflictAnalyzer Root { get; }

			internal MainWindow()
			{
				GraphicsSystem.ResetGraphicsSystem(GraphicsSystem.eVALTENOGraphicsDrawingMethod.GDI);
				this.Form = new EditorForm();
				this.Form.Load -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), this.Form, "OnFormLoad");
				this.Form.Shown -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), this.Form, "HandleFormLoad");
				this.Form.Show();
				// The example junction, as the developer menu's item builds it: a geometry window,
				// a first undo checkpoint and a calculation.
				AppSettingsStore.CreateViewSettings();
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
				// The application's idle time between the user's actions sets what is enabled.
				Call(this.Form, "UpdateMenuState", null, EventArgs.Empty);
				var menuItem = Field<ToolStripItem>(this.Form, item);
				Xunit.Assert.True(menuItem.Enabled, item);
				menuItem.PerformClick();
				Application.DoEvents();
			}

			public void Dispose()
			{
				foreach (Form child in this.Form.MdiChildren)
				{
					child.Close();
				}
				// The window listens to the application's idle time until it is closed.
				Application.Idle -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), this.Form, "UpdateMenuState");
				this.Form.Dispose();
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
