using System;
using System.Windows.Forms;
using LicenceDialogs;
using Licensing6;
using StringTable = Resources3.ResourceStrings;
using Logging;
using my;
using Xunit;
using static Tests.Licensing.ModalDialogs;
using RegistrationForm = Licensing2.LicenceForm;

namespace Tests.Licensing
{
	/// <summary>
	/// Shares a collection with LicenceCheckTests so the two classes never drive the licence
	/// dialogs at the same time.
	/// </summary>
	[Collection("Licence dialogs")]
	public class LicenceDialogTests
	{
		/// <summary>The licence after the start's status check (the status dialog's Activate).</summary>
		private static global::Licensing.LicenseManager CheckedLicence()
		{
			var licence = App.Startup.AppLauncher.GetAppInfo();
			// Makes the same Activate(false, null) call as the status dialog's Activate, without
			// showing that dialog.
			LicenceCheckTests.Service(licence).Activate(false, null);
			return licence;
		}

		[Fact]
		public void CheckForUpdatesShowsTheUnlicensedStatusAndDetails()
		{
			var licence = CheckedLicence();
			var activation = LicenceCheckTests.Service(licence).Licence;
			string status = null, requestCode = null;
			bool detailsShown = false, registerShown = false;
			using (new ModalDialogs().On<LicenceForm>(form =>
			{
				status = Field<Label>(form, "statusLabel").Text;
				requestCode = Field<TextBox>(form, "activationCodeTextBox").Text;
				// Visibility is read from the same text box that holds the request code.
				detailsShown = Field<TextBox>(form, "activationCodeTextBox").Visible;
				registerShown = Field<Button>(form, "registerButton").Visible;
				form.Close();
			}))
			using (var main = new Tests.Dialogs.MainWindow())
			{
				main.Click("checkUpdatesMenuItem");
			}

			Assert.Equal(licence.GetLicenceType(), status);
			Assert.Equal(activation.GetActivationCode(), requestCode);
			// Rules out a match where both the shown code and the generated code are empty.
			Assert.NotEqual("", requestCode);
			Assert.True(detailsShown);
			Assert.True(registerShown);
		}

		[Fact]
		public void TheStatusReportShowsTheDetailedStatus()
		{
			var licence = CheckedLicence();
			var activation = LicenceCheckTests.Service(licence).Licence;
			string report = null;
			using (new ModalDialogs()
				.On<LicenceForm>(form => Click(form, "reportButton", true))
				.On<ReplaceTextDialog>(form => { report = Field<TextBox>(form, "textBox").Text; form.Close(); }))
			{
				licence.ActivateLicence(false, null, out bool deactivated);
			}

			string detailed = activation.GetActivationClient().BuildDetailedStatusText(activation);
			// The report shows the detailed status text with each ResourceText xhw(53078) string
			// turned into Environment.NewLine.
			Assert.Equal(detailed.Replace(StringTable.xhw(53078), Environment.NewLine), report);
			Assert.NotEqual("", report);
		}

		[Fact]
		public void RegisteringShowsTheRequestCodeAndKeepsTheLicenseeFields()
		{
			var licence = CheckedLicence();
			// A GUID makes the name unique, so a value left over from an earlier run cannot pass
			// the check.
			string name = "Name " + Guid.NewGuid().ToString("N");
			string requestCode = null;
			RegistrationForm registration = null;
			using (new ModalDialogs()
				.On<LicenceForm>(form => Click(form, "registerButton", true))
				.On<RegistrationForm>(form => registration = form)
				.On<InfoDialog>(form =>
				{
					form.Close();
					// The registration form is filled only after the info dialog has been closed.
					LoopErrors.Later(registration, () =>
					{
						Field<TextBox>(registration, "nameTextBox").Text = name;
						Field<TextBox>(registration, "companyTextBox").Text = "Company";
						Field<TextBox>(registration, "officeLocationTextBox").Text = "Office";
						// The request code is read after the licensee fields have been set.
						requestCode = Field<TextBox>(registration, "requestCodeTextBox").Text;
						registration.Close();
					});
				}))
			{
				licence.ActivateLicence(false, null, out bool deactivated);
			}

			// A new licence reads the licensee fields back, and the request code is made with them.
			var again = LicenceCheckTests.Service(licence).CreateLicense();
			Assert.Equal(again.GetActivationCode(), requestCode);
			// The name box is read back by GetMachineName, the company box by
			// GetOfficeLocationValue and the office box by OfficeLocation.
			Assert.Equal(name, again.GetMachineName());
			Assert.Equal("Company", again.GetOfficeLocationValue());
			Assert.Equal("Office", again.OfficeLocation);
		}
	}
}
