using System.Linq;
using System.Windows.Forms;
using Tests.Dialogs;
using StringTable = Resources3.ResourceStrings;
using Tests.Licensing;
using System.Reflection;
using Export;
using Xunit;

namespace Tests.Reports
{
	[Collection("Data root")]
	public class JunctionReportTests
	{
		// Reports on the main window, unlicensed: the message of the lite copy, and no export window.
		[Fact]
		public void UnlicensedTheReportsMenuShowsItsMessageInsteadOfTheExportWindow()
		{
			string message = null;
			using (MainWindow main = new MainWindow())
			using (new ModalDialogs().On(typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic), form => { message = form.Text; form.Close(); }))
			{
				main.Click("RefreshMenuItem");
				Assert.Empty(main.Form.MdiChildren.OfType<ExportForm>());
			}
			Assert.Equal(StringTable.GetString(16554), message);
		}
	}
}
