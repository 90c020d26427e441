using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Editor2;
using App.Startup;
using Geometry5;
using Host;
using kv;
using Tests.Windows;
using Xunit;

namespace Tests.Main
{
	[Collection("Data root")]
	public class MainWindowTests
	{
		[Fact]
		public void TheMainWindowOpensUnlicensedWithItsMenusAndSavesAndOpensAProject()
		{
			using (var main = new Tests.Dialogs.MainWindow())
			{
				EditorForm form = main.Form;
				Assert.True(form.Controls.OfType<MenuStrip>().Single().Items.Count > 5);
				Assert.True(AppLauncher.IsInfoFlagClear());

				AppSettingsStore.CreateDataRoot();
				AppSettingsStore.CreateViewSettings();
				AppSettingsStore.DataRoot.JunctionGeometry.Lanes.InsertLane(1, new PointD(5, 10), new PointD(25, 10), 3);
				string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
				try
				{
					Assert.Equal(CheckState2.Success, WindowTest.Call(form, "SaveFile", path, false, false));
					Assert.False(AppSettingsStore.GetIsDirty());
					Assert.Equal(CheckState2.Success, WindowTest.Call(form, "OpenFile", path));
					Assert.Single(AppSettingsStore.DataRoot.JunctionGeometry.Lanes.Cast<object>());
				}
				finally
				{
					File.Delete(path);
				}
			}
		}
	}
}
