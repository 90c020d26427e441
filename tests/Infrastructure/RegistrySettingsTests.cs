using System;
using Configuration;
using kv;
using Microsoft.Win32;
using RegistrySettings;
using Xunit;

namespace Tests.Infrastructure
{
	public class RegistrySettingsTests
	{
		[Fact]
		public void ProgramSettingsSavedToTheRegistryLoadBack()
		{
			string key = @"Software\Tests\" + Guid.NewGuid().ToString("N");
			var saved = new AppSettings();
			saved.AutosaveEnabled = !saved.AutosaveEnabled;
			saved.AutosaveInterval = saved.AutosaveInterval + 3;
			saved.CurrentGraphicsDrawingMethod = GraphicsSystem.eVALTENOGraphicsDrawingMethod.GDI;
			RegistryPersistence.SaveProgramSettingsToRegistry(saved, key);

			var loaded = new AppSettings();
			RegistryPersistence.LoadProgramSettingsFromRegistry(loaded, key);
			Registry.CurrentUser.DeleteSubKeyTree(key);

			Assert.Equal(saved.AutosaveEnabled, loaded.AutosaveEnabled);
			Assert.Equal(saved.AutosaveInterval, loaded.AutosaveInterval);
			Assert.Equal(saved.AutosaveDirectory, loaded.AutosaveDirectory);
			Assert.Equal(GraphicsSystem.eVALTENOGraphicsDrawingMethod.GDI, loaded.CurrentGraphicsDrawingMethod);
		}
	}
}
