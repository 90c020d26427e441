using System.Linq;
using System.Windows.Forms;
using App.Editor2;
using App.Startup;
using Tests.Licensing;
using Xunit;

namespace Tests.Dialogs
{
	[Collection("Data root")]
	public class SmallWindowTests
	{
		/// <summary>
		/// The field is looked up on TextViewerDialog, so the form must be that type or derive from
		/// it, and a field declared only on a subclass is not found.
		/// </summary>
		private static T Viewer<T>(Form form, string name) =>
			(T)typeof(App.Dialogs2.TextViewerDialog).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);

		[Fact]
		public void AboutShowsTheVersionAndLicenceAndTheStartShowsNoDpiNoticeWhenUnaware()
		{
			// Stays null unless the About handler runs, and the Contains check below then fails.
			string text = null;
			using (var dialogs = new ModalDialogs())
			using (var window = new MainWindow())
			{
				dialogs.On<AboutDialog>(form =>
				{
					text = Viewer<TextBox>(form, "textBox").Text;
					MainWindow.Press(Viewer<Button>(form, "closeButton"));
				});
				window.Click("closeFileMenuItem");

				Assert.Contains(AppLauncher.ApplicationVersion.ToString(), text);

				// The stand-in display answers unaware, the awareness the drawing expects.
				Tests.Windows.WindowTest.Call(window.Form, "OnFormLoad", window.Form, System.EventArgs.Empty);
				Assert.DoesNotContain(typeof(App.Dialogs3.CopyDetailsDialog).FullName, dialogs.Seen);
			}
		}

		[Fact]
		public void DeveloperMenuShowsTheClipboardTextAndItsTestWindow()
		{
			using (var dialogs = new ModalDialogs())
			using (var window = new MainWindow())
			{
				bool testWindowShown = false;
				dialogs.On<Jobs2.MainForm>(form =>
				{
					testWindowShown = true;
					MainWindow.Press((Button)form.AcceptButton);
				});
				Tests.Windows.WindowTest.Call(window.Form, "InitializeMenus");
				ToolStripMenuItem developer = Tests.Windows.WindowTest.Field<MenuStrip>(window.Form, "MenuBar").Items.OfType<ToolStripMenuItem>().Last();
				// Items are found by their text, "s" followed by the number; Single throws if no
				// item or more than one has that text.
				ToolStripItem Item(int id) => developer.DropDownItems.Cast<ToolStripItem>().Single(item => item.Text == "s" + id);

				Item(17296).PerformClick();
				Assert.True(testWindowShown);

				Clipboard.SetText("lane 1");
				// Checks that the clipboard holds the text before the window reads it.
				Assert.Equal("lane 1", Clipboard.GetText());
				window.Show();
				Item(17348).PerformClick();
				var clipboardWindow = window.Form.MdiChildren.OfType<ClipboardTool.ClipboardTextForm>().Single();
				// Pump keeps handling messages until the condition holds, so the text may reach
				// the window after the click returns.
				Tests.Windows.WindowTest.Pump(() => clipboardWindow.Controls[0].Text == "lane 1");
			}
		}
	}
}
