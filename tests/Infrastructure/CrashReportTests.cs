using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CrashReporting;
using go;
using Tests.Licensing;
using Xunit;

namespace Tests.Infrastructure
{
	public class CrashReportTests
	{
		[Fact]
		public void AnUnhandledErrorLeavesItsReportInTheReportFolder()
		{
			string folder = ErrorReporter.nbk();
			string[] before = Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
			using (new ModalDialogs().On<CrashReportForm>(form =>
			{
				ModalDialogs.Field<TextBox>(form, "txtDescription").Text = "what was done";
				ModalDialogs.Field<Button>(form, "btnSend").PerformClick();
			}))
			{
				ErrorReporter.Go(new InvalidOperationException("crash test"));
			}

			string report = File.ReadAllText(Directory.GetFiles(folder).Except(before).Single());
			Assert.Contains("crash test", report);
			Assert.Contains("what was done", report);
		}
	}
}
