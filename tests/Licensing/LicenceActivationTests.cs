using System;
using System.Reflection;
using System.Windows.Forms;
using InputDialogs;
using LicenceDialogs;
using LicenceServer;
using Licensing4;
using Licensing6;
using Logging;
using my;
using Xunit;
using static Tests.Licensing.ModalDialogs;
using RegistrationForm = Licensing2.LicenceForm;
using AppStrings = Resources3.ResourceStrings;

namespace Tests.Licensing
{
	[Collection("Licence dialogs")]
	public class LicenceActivationTests
	{
		[Fact]
		public void ActivatingWithALicenceCodeIsRefused()
		{
			var licence = LicenceCheckTests.StartLicence();
			LicenceCheckTests.Service(licence).Activate(false, null);
			RegistrationForm registration = null;
			string shown = null;
			using (new ModalDialogs()
				.On<RegistrationForm>(form => registration = form)
				.On<InfoDialog>(form =>
				{
					form.Close();
					// The registration form is filled in and activated through Later once the info
					// dialog is closed.
					LoopErrors.Later(registration, () =>
					{
						Field<TextBox>(registration, "nameTextBox").Text = "Name";
						Field<TextBox>(registration, "companyTextBox").Text = "Company";
						Field<TextBox>(registration, "officeLocationTextBox").Text = "Office";
						Field<TextBox>(registration, "manualCodeTextBox").Text = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567ABCDEFGH";
						Click(registration, "activateManualButton", true);
					});
				})
				.On<ReplaceTextDialog>(form => { shown = form.SearchText; form.Close(); }))
			{
				// The licence dialog's Register button.
				Assert.False(LicenceCheckTests.Service(licence).ShowRegistrationDialog(null));
			}

			// The handler keeps the registration form, so its model can still be read after the
			// dialog has closed.
			ActivationLicense tried = registration.GetModel();
			Assert.Equal(LicenceManager.LicenceStatus.ValidationLicenceHasIncorrectSignature, tried.GetActivationClient().GetCurrentStatus());
			// The message shown is the status message, a separator from the resources, then the
			// detailed status text.
			Assert.Equal(tried.GetActivationClient().BuildStatusMessage(tried, false) + AppStrings.GetString(53070) + tried.GetActivationClient().BuildDetailedStatusText(tried), shown);
			Assert.False(licence.HasValidLicence());
		}

		[Fact]
		public void TheLanLicenceServerRefuses()
		{
			string terminator = AppStrings.GetString(171848);
			// The same port that is entered in the input dialog below.
			using (var server = new RefusingLicenceServer(56445, terminator))
			{
				var licence = LicenceCheckTests.StartLicence();
				LicenceCheckTests.Service(licence).Activate(false, null);
				ActivationLicense activation = LicenceCheckTests.Service(licence).Licence;
				using (new ModalDialogs()
					.On<LicenceForm>(form => Click(form, "activateButton", true))
					.On<InputDialog>(form =>
					{
						// The option box is cleared and the loopback address and port are entered,
						// so the request goes to the local server.
						Field<CheckBox>(form, "optionCheckBox").Checked = false;
						Field<TextBox>(form, "nameTextBox").Text = "127.0.0.1";
						Field<TextBox>(form, "numberTextBox").Text = "56445";
						Click(form, "okButton");
					}))
				{
					// The licence dialog's Activate button sets the server.
					licence.ActivateLicence(false, null, out bool deactivated);
				}

				// The status check asks the server only for a licence with the network feature,
				// which no licence here has: the step behind that check is called directly.
				object answer = typeof(ActivationLicense).GetMethod("ConnectToServer", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(activation, new object[] { true, null });

				Assert.Single(server.Requests);
				// The request must end with the terminator the server was given.
				Assert.EndsWith(terminator, server.Requests[0]);
				// The answer's enum type is not public, so the expected value is found by its
				// name.
				Assert.Equal(Enum.Parse(answer.GetType(), "Rejected"), answer);
				Assert.Contains(AppStrings.GetString(173708) + AppStrings.GetString(47272) + terminator, activation.GetLicenseOwner());

				// What CheckLicenseStatus does with that answer (Rejected stands for Verified): the
				// server's flag is set and the status follows. The licence's own verdict outweighs it.
				typeof(ActivationLicense).GetMethod("SetIsVerified", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(activation, new object[] { true });
				typeof(ActivationLicense).GetMethod("RunStateMachine", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(activation, null);
				// The licence's own status stays as it was, although the server flag was set to
				// verified.
				Assert.Equal(LicenceManager.LicenceStatus.ValidationLicenceHasIncorrectSignature, activation.GetActivationClient().GetCurrentStatus());
				Assert.False(licence.HasValidLicence());
			}
		}
	}
}
