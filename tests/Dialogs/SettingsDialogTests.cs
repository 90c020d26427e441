using System.Linq;
using System.Windows.Forms;
using Configuration;
using Host;
using JunctionDefaults;
using Junction.Drawing;
using kv;
using RegistrySettings;
using Resources3;
using Tests.Licensing;
using Traffic.Settings2;
using Xunit;

namespace Tests.Dialogs
{
	/// <summary>
	/// These tests change the shared settings and data root, so they run serially.
	/// </summary>
	[Collection("Data root")]
	public class SettingsDialogTests
	{
		private static PropertyGrid Grid(Form form) => form.Controls.OfType<PropertyGrid>().Single();

		[Fact]
		public void OptionsSaveTheAutosaveAndDrawingMethodToTheRegistry()
		{
			// Copies the settings before the test, because saved registry values outlive the run.
			// The finally block restores them both in memory and in the registry.
			var before = new AppSettings(AppSettingsStore.GetProgramSettings());
			int shown = -1;
			using (var dialogs = new ModalDialogs())
			using (var window = new MainWindow())
			{
				try
				{
					dialogs.On<OptionsEditor.OptionsForm>(form =>
					{
						var edited = (AppSettings)Grid(form).SelectedObject;
						shown = edited.AutosaveInterval;
						edited.AutosaveInterval = before.AutosaveInterval + 60;
						edited.CurrentGraphicsDrawingMethod = GraphicsSystem.eVALTENOGraphicsDrawingMethod.SharpDX;
						MainWindow.Press((Button)form.AcceptButton);
					});
					window.Click("autoSaveMenuItem");

					Assert.Equal(before.AutosaveInterval, shown);
					// The interval is kept in seconds and the timer counts milliseconds. For
					// example, 300 + 60 = 360 s gives 360000.
					Assert.Equal((before.AutosaveInterval + 60) * 1000, Tests.Windows.WindowTest.Field<Timer>(window.Form, "AutoSaveTimer").Interval);
					// Reloading from the registry checks that the value was saved, not only held
					// in memory.
					AppSettingsStore.LoadProgramSettingsFromRegistry();
					Assert.Equal(before.AutosaveInterval + 60, AppSettingsStore.GetProgramSettings().AutosaveInterval);
					Assert.Equal(GraphicsSystem.eVALTENOGraphicsDrawingMethod.SharpDX, RegistryPersistence.ReadGraphicsDrawingMethodFromRegistry(ResourceStrings.GetString(2940)));
				}
				finally
				{
					AppSettingsStore.GetProgramSettings().CopyFrom(before);
					AppSettingsStore.SaveProgramSettingsToRegistry();
				}
			}
		}

		[Fact]
		public void NewFileDefaultsAndGraphicsSettingsAreSavedToTheRegistry()
		{
			var defaults = new NewFileDefaults(AppSettingsStore.GetJunctionSettings());
			var graphics = new JunctionDrawSettings(AppSettingsStore.GetGraphicalSettings());
			string shownName = null;
			using (var dialogs = new ModalDialogs())
			using (var window = new MainWindow())
			{
				try
				{
					dialogs.On<aw.DataUpdateArgs>(form =>
					{
						var edited = (NewFileDefaults)Grid(form).SelectedObject;
						shownName = edited.DefaultDesignerNameForNewFiles;
						edited.DefaultDesignerNameForNewFiles = "Designer";
						MainWindow.Press((Button)form.AcceptButton);
					});
					dialogs.On<SettingsEditor.SettingsForm>(form =>
					{
						((JunctionDrawSettings)Grid(form).SelectedObject).SelectionColour = System.Drawing.Color.Olive;
						MainWindow.Press(ModalDialogs.Field<Button>(form, "okButton"));
					});
					window.Click("importDataMenuItem");
					window.Click("loadDataMenuItem");

					Assert.Equal(defaults.DefaultDesignerNameForNewFiles, shownName);
					AppSettingsStore.LoadDefaultSettingsAndDefaultJunctionInformationForNewFilesFromRegistry();
					Assert.Equal("Designer", AppSettingsStore.GetJunctionSettings().DefaultDesignerNameForNewFiles);
					AppSettingsStore.LoadGraphicalSettingsFromRegistry();
					// Compares ARGB values because Color equality also checks the name, and a
					// colour read back as a number is not the named Olive.
					Assert.Equal(System.Drawing.Color.Olive.ToArgb(), AppSettingsStore.GetGraphicalSettings().SelectionColour.ToArgb());
				}
				finally
				{
					AppSettingsStore.GetJunctionSettings().CopyFrom(defaults);
					AppSettingsStore.SaveDefaultSettingsAndDefaultJunctionInformationForNewFilesToRegistry();
					AppSettingsStore.GetGraphicalSettings().CopyFrom(graphics);
					AppSettingsStore.SaveGraphicalUserSettingsToRegistry();
				}
			}
		}

		[Fact]
		public void ProjectInformationAndIntergreenSettingsAreStoredInTheProjectWithAnUndoStep()
		{
			using (var dialogs = new ModalDialogs())
			using (var window = new MainWindow())
			{
				string name = AppSettingsStore.DataRoot.GetSignalPlan().ProjectName;
				string shownName = null;
				// Adding one guarantees a real change from the stored threshold.
				int threshold = AppSettingsStore.DataRoot.JunctionSettings.TurningMovementThreshold + 1;
				dialogs.On<ProjectEditing.ProjectEditForm>(form =>
				{
					TextBox box = ModalDialogs.Field<TextBox>(form, "txtName");
					shownName = box.Text;
					Button ok = ModalDialogs.Field<Button>(form, "btnOK");
					box.Text = "Junction";
					// Focus leaves the box for the button, which validates it.
					typeof(Control).GetMethod("OnValidated", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(box, new object[] { System.EventArgs.Empty });
					MainWindow.Press(ok, true);
				});
				dialogs.On<App.Settings2.PropertyDialog>(form =>
				{
					((IntergreenSettings)Grid(form).SelectedObject).TurningMovementThreshold = threshold;
					MainWindow.Press(ModalDialogs.Field<Button>(form, "okButton"));
				});
				int checkpoints = AppSettingsStore.GetViewSettings().GetCheckpointCount();

				window.Click("NewMenuItem");
				Assert.Equal(name, shownName);
				Assert.Equal("Junction", AppSettingsStore.DataRoot.GetSignalPlan().ProjectName);
				// Each stored dialog edit adds exactly one undo checkpoint.
				Assert.Equal(checkpoints + 1, AppSettingsStore.GetViewSettings().GetCheckpointCount());

				window.Click("OpenMenuItem");
				Assert.Equal(threshold, AppSettingsStore.DataRoot.JunctionSettings.TurningMovementThreshold);
				Assert.Equal(checkpoints + 2, AppSettingsStore.GetViewSettings().GetCheckpointCount());

				// OK pressed from the keyboard stores the edits too.
				dialogs.On<ProjectEditing.ProjectEditForm>(form =>
				{
					ModalDialogs.Field<TextBox>(form, "txtName").Text = "Keyboard";
					typeof(Control).GetMethod("OnValidated", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(ModalDialogs.Field<TextBox>(form, "txtName"), new object[] { System.EventArgs.Empty });
					MainWindow.Press(ModalDialogs.Field<Button>(form, "btnOK"));
				});
				window.Click("NewMenuItem");
				Assert.Equal("Keyboard", AppSettingsStore.DataRoot.GetSignalPlan().ProjectName);
			}
		}
	}
}
