using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App.Grid;
using ConflictEditor;
using Grid;
using PhasePairs;
using Signals3;
using Tests.Licensing;
using TrafficSignals.Conflicts;
using Xunit;

namespace Tests.Windows
{
	/// <summary>The intergreen matrix (main window: Intergreens), as an unlicensed copy runs it.</summary>
	[Collection("Data root")]
	public class IntergreenMatrixTests
	{
		private static SignalPhase Phase(ConflictAnalyzer root, int number) => root.Controller.Phases.GetStop(number);

		private static bool Intergreen(ConflictAnalyzer root, int stopping, int starting, out int intergreen)
		{
			// The intergreen is only meaningful when this returns true. The two other results are
			// not used.
			return root.GetResultsView().TryEvaluatePhaseConflict(Phase(root, stopping), Phase(root, starting), out intergreen, out _, out _);
		}

		/// <summary>Phases menu: Intergreens.</summary>
		private static PhaseConflictForm Open(WindowTest.MainWindow main, out GridControl grid)
		{
			var form = main.Open<PhaseConflictForm>("ZoomInMenuItem");
			grid = WindowTest.Field<GridControl>(form, "ConflictMatrixUI");
			return form;
		}

		// Unlicensed, the matrix holds the first five phases; the intergreens of the others, which
		// the full matrix shows, are calculated all the same and stay out of the grid and of edits.
		[Fact]
		public void TheMatrixShowsTheFirstFivePhasesIntergreensAndBlacksOutTheRest()
		{
			using (var main = new WindowTest.MainWindow())
			{
				var root = main.Root;
				var form = Open(main, out GridControl grid);

				// The grid still has a row for every phase; only the values past the fifth are
				// withheld.
				Assert.Equal(root.Controller.Phases.GetCount(), grid.LastRowIndex);
				int shown = 0, hidden = 0;
				// Running to 6 takes in the first phase past the five shown, so the fixture needs
				// at least six phases.
				for (int row = 1; row <= 6; row++)
				{
					for (int column = 1; column <= 6; column++)
					{
						bool conflict = Intergreen(root, row, column, out int intergreen);
						if (row <= 5 && column <= 5 && conflict)
						{
							Assert.Equal(intergreen, WindowTest.Value(grid, row, column));
							shown++;
						}
						else
						{
							Assert.Null(WindowTest.Value(grid, row, column));
							hidden += conflict ? 1 : 0;
						}
					}
				}
				// Both counts must be non-zero, or the loop would pass without checking either
				// side.
				Assert.True(shown > 0);
				Assert.True(hidden > 0);
				Assert.Equal(Color.Black, WindowTest.Colour(grid, 6, 1));
				Assert.Equal(Color.Black, WindowTest.Colour(grid, 1, 6));
				// Cells inside the first five phases get no colour; only the withheld ones are
				// black.
				Assert.Null(WindowTest.Colour(grid, 5, 5));

				// Selecting a blacked-out cell must leave its editing controls disabled.
				grid.OnCellSelected(new GridCell(6, 1), true);
				Assert.False(WindowTest.Field<RadioButton>(form, "CustomIntergreenRadioButton").Enabled);
				Assert.False(WindowTest.Field<TextBox>(form, "NotesTextBox").Enabled);

				// Copying the matrix is refused with a message, leaving the clipboard as it was.
				Clipboard.SetText("before");
				var dialogs = new ModalDialogs();
				Tests.Main.MainWindow.Messages(dialogs, DialogResult.OK, new System.Collections.Generic.List<string>());
				using (dialogs)
				{
					WindowTest.Field<Button>(form, "CopyButton").PerformClick();
				}
				// Exactly one message is raised, and the clipboard still holds the text it had
				// before.
				Assert.Single(dialogs.Seen);
				Assert.Equal("before", Clipboard.GetText());
			}
		}

		[Fact]
		public void ACustomIntergreenAndANoteAreKeptAndShownForTheSelectedPair()
		{
			using (var main = new WindowTest.MainWindow())
			{
				var root = main.Root;
				// This is the first conflicting pair in row-major order within the first five
				// phases, so it can be edited.
				var pair = Enumerable.Range(1, 5).SelectMany(r => Enumerable.Range(1, 5).Select(c => (r, c))).First(p => Intergreen(root, p.r, p.c, out _));
				Intergreen(root, pair.r, pair.c, out int calculated);
				int checkpoints = WindowTest.Checkpoints();
				var form = Open(main, out GridControl grid);
				grid.OnCellSelected(new GridCell(pair.r, pair.c), true);
				// Row is the stopping phase and column the starting one.
				Assert.Equal(new PhasePair(Phase(root, pair.r), Phase(root, pair.c)), root.HighlightedPhaseConflictDefinition);

				var custom = WindowTest.Field<RadioButton>(form, "CustomIntergreenRadioButton");
				custom.Checked = true;
				// Setting Checked does not raise Click, so the handler is called directly.
				WindowTest.Call(form, "CustomIntergreenRadioButton_Click", custom, EventArgs.Empty);
				var box = WindowTest.Field<TextBox>(form, "CustomIntergreenTextBox");
				// Offset from the calculated value so that the override can be told apart, e.g. 5
				// calculated gives 12.
				box.Text = (calculated + 7).ToString();
				var validating = new CancelEventArgs();
				WindowTest.Call(form, "CustomIntergreenTextBox_Validating", box, validating);
				Assert.False(validating.Cancel);
				WindowTest.Call(form, "CustomIntergreenTextBox_Validated", box, EventArgs.Empty);
				var notes = WindowTest.Field<TextBox>(form, "NotesTextBox");
				// The trailing space checks that the stored note is trimmed.
				notes.Text = "agreed with the highway authority ";
				WindowTest.Call(form, "NotesTextBox_Validated", notes, EventArgs.Empty);

				var stored = root.GetResultsView().PhaseConflictOverrides.FindOverride(root.HighlightedPhaseConflictDefinition.Value);
				Assert.Equal(calculated + 7, stored.CustomIntergreen);
				Assert.Equal("agreed with the highway authority", root.GetResultsView().PhaseConflictNotes.GetNoteText(root.HighlightedPhaseConflictDefinition.Value));
				Assert.Equal(calculated + 7, WindowTest.Value(grid, pair.r, pair.c));
				Assert.Equal(Color.DarkGoldenrod, WindowTest.Colour(grid, pair.r, pair.c));
				// The mode, the custom value and the note each add one checkpoint.
				Assert.Equal(checkpoints + 3, WindowTest.Checkpoints());
			}
		}

		[Fact]
		public void OutOfRangeIntergreensAreRefused()
		{
			using (var main = new WindowTest.MainWindow())
			{
				var form = Open(main, out GridControl grid);
				grid.OnCellSelected(new GridCell(1, 2), true);
				var box = WindowTest.Field<TextBox>(form, "CustomIntergreenTextBox");
				// 51 is above the accepted range, -1 is below it, and "x" is not a number.
				foreach (string text in new[] { "51", "-1", "x" })
				{
					box.Text = text;
					var validating = new CancelEventArgs();
					WindowTest.Call(form, "CustomIntergreenTextBox_Validating", box, validating);
					Assert.True(validating.Cancel, text);
				}
			}
		}
	}
}
