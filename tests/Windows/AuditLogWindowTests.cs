using System;
using System.Linq;
using System.Windows.Forms;
using AuditLogUi;
using Dialogs;
using Tests.Licensing;
using Xunit;

namespace Tests.Windows
{
	/// <summary>The audit log window and its note dialog.</summary>
	[Collection("Data root")]
	public class AuditLogWindowTests
	{
		/// <summary>
		/// Reports the caption box's text before overwriting it, fills both boxes, then presses OK.
		/// </summary>
		private static Action<InputDialog> Fill(string caption, string notes, Action<string> shown = null)
		{
			return dialog =>
			{
				shown?.Invoke(ModalDialogs.Field<TextBox>(dialog, "captionTextBox").Text);
				ModalDialogs.Field<TextBox>(dialog, "captionTextBox").Text = caption;
				ModalDialogs.Field<TextBox>(dialog, "notesTextBox").Text = notes;
				WindowTest.Call(dialog, "okButton_Click", null, EventArgs.Empty);
			};
		}

		[Fact]
		public void RecordsAreAddedEditedAndDeletedWithCheckpoints()
		{
			using (var main = new WindowTest.MainWindow())
			{
				var root = main.Root;
				int checkpoints = WindowTest.Checkpoints();
				// Toolbar: Audit log.
				var form = main.Open<AuditLogForm>("RotateMenuItem");

				var list = WindowTest.Field<ListView>(form, "recordsListView");
				// Starts one second early so a stamp kept to whole seconds still falls within the
				// range.
				DateTime before = DateTime.Now.AddSeconds(-1);
				using (new ModalDialogs().On(Fill("survey", "counts taken")))
				{
					WindowTest.Call(form, "addButton_Click", null, EventArgs.Empty);
				}
				using (new ModalDialogs().On(Fill("review", "second opinion")))
				{
					WindowTest.Call(form, "addButton_Click", null, EventArgs.Empty);
				}
				Assert.Equal(new[] { "survey", "review" }, root.AuditLogRecords.Select(r => r.Station));
				// After an add, the new record is the selected row.
				Assert.Equal("second opinion", list.SelectedItems[0].SubItems[1].Text);
				// Each record is stamped with the time its dialog opened.
				Assert.InRange(DateTime.Parse(root.AuditLogRecords.First().Id), before, DateTime.Now);

				string shown = null;
				// The edit and the delete act on the selected row, which is record number 1.
				list.Items[0].Selected = true;
				using (new ModalDialogs().On(Fill("survey", "counts checked", text => shown = text)))
				{
					WindowTest.Call(form, "editButton_Click", null, EventArgs.Empty);
				}
				Assert.Equal("survey", shown);
				// Editing keeps the caption and replaces only the notes.
				Assert.Equal("counts checked", root.AuditLogRecords.GetNumberedTrack(1).Signal);

				WindowTest.Call(form, "deleteButton_Click", null, EventArgs.Empty);
				Assert.Equal(new[] { "review" }, root.AuditLogRecords.Select(r => r.Station));
				Assert.Equal(1, list.Items.Count);
				// Two adds, one edit and one delete each create one checkpoint, making 4.
				Assert.Equal(checkpoints + 4, WindowTest.Checkpoints());
			}
		}
	}
}
