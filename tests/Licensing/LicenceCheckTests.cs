using System;
using System.Windows.Forms;
using LicenceDialogs;
using Licensing.Dialogs;
using Licensing6;
using LicenseUi;
using ResourceText = Resources3.ResourceStrings;
using Xunit;

namespace Tests.Licensing
{
	/// <summary>
	/// Shares the "Licence dialogs" collection with LicenceDialogTests, so xunit runs those tests
	/// one after another and never in parallel.
	/// </summary>
	[Collection("Licence dialogs")]
	public class LicenceCheckTests
	{
		/// <summary>The licence manager the program's start builds (AppLauncher).</summary>
		internal static global::Licensing.LicenseManager StartLicence()
		{
			return new global::Licensing.LicenseManager(ResourceText.GetString(32914), ResourceText.GetString(32526), ResourceText.GetString(18512), ResourceText.GetString(33286), new Version(1, 0, 0, 0), ResourceText.GetString(32628), ResourceText.GetString(32778), false);
		}

		/// <summary>
		/// Reads the private field "licenceManager" by reflection, so renaming that field breaks
		/// these tests at run time rather than at compile time.
		/// </summary>
		internal static Licensing5.LicenseManager Service(global::Licensing.LicenseManager licence)
		{
			return (Licensing5.LicenseManager)typeof(global::Licensing.LicenseManager).GetField("licenceManager", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(licence);
		}

		[Fact]
		public void AtStartTheStatusCheckRunsAndTheProgramIsUnlicensed()
		{
			var licence = App.Startup.AppLauncher.GetAppInfo();
			string status = null;
			using (var dialogs = new ModalDialogs()
				.On<StatusDialog>(form => { })
				.On<LicenceForm>(form => { status = ModalDialogs.Field<Label>(form, "statusLabel").Text; form.Close(); })
				.On<ActivationDialog>(form => form.Close())
				.On(typeof(MessageBox).GetNestedType("MessageBoxForm", System.Reflection.BindingFlags.NonPublic), form => form.Close()))
			using (var main = new Tests.Dialogs.MainWindow())
			{
				// The main window's first showing runs the start: the usage reporting question, then
				// the online check.
				main.Form.Show();
				// Pumps the message loop so the start's dialogs come up and their handlers run
				// before the checks below.
				Application.DoEvents();
				// The status dialog must be the first dialog the start shows.
				Assert.Equal(typeof(StatusDialog).FullName, dialogs.Seen[0]);
				Assert.True(App.Editor2.EditorForm.IsAutosaveDue());
			}

			Assert.False(licence.HasValidLicence());
			Assert.Equal(ResourceText.xhw(150676), licence.GetLicenseStatus());
			Assert.Equal("", licence.GetLicenseeDetails());
			// The information dialog came up with the status the check gave.
			Assert.Equal(licence.GetLicenceType(), status);
			Assert.Equal(LicenceManager.LicenceStatus.ValidationLicenceHasIncorrectSignature, Service(licence).Licence.GetActivationClient().GetCurrentStatus());
		}
	}
}
