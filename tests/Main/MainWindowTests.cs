using System.Linq;
using System.Windows.Forms;
using App.Editor2;
using App.Startup;
using kv;
using Xunit;

namespace Tests.Main
{
	[Collection("Data root")]
	public class MainWindowTests
	{
		[Fact]
		public void TheMainWindowOpensUnlicensedWithItsMenus()
		{
			GraphicsSystem.ResetGraphicsSystem(GraphicsSystem.eVALTENOGraphicsDrawingMethod.GDI);
			using (var form = new EditorForm())
			{
				Assert.True(form.Controls.OfType<MenuStrip>().Single().Items.Count > 5);
				Assert.True(AppLauncher.IsInfoFlagClear());

				// The window listens to the application's idle time until it is closed.
				Application.Idle -= (System.EventHandler)System.Delegate.CreateDelegate(typeof(System.EventHandler), form, "UpdateMenuState");
			}
		}
	}
}
