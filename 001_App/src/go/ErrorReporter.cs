using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using CrashReporting;

namespace go
{
    /// <summary>
    /// The crash handler: AppLauncher.Main hands it the unhandled errors. It writes a crash report
    /// into the report folder and shows CrashReportForm; sending adds the user's description and,
    /// when they agree, their contact details to the report. No report server is known, so the
    /// report stays in the folder that the form's link opens.
    /// </summary>
    public static class ErrorReporter
    {
        private static Process process;

        private static string reportFile;

        public static void Attach(Process process)
        {
            ErrorReporter.process = process;
        }

        public static void Go(Exception exception)
        {
            Directory.CreateDirectory(nbk());
            reportFile = Path.Combine(nbk(), string.Format("{0:yyyyMMdd-HHmmss-fff}.txt", DateTime.Now));
            StringBuilder report = new StringBuilder();
            report.AppendLine(DateTime.Now.ToString("u"));
            report.AppendLine(typeof(ErrorReporter).Assembly.GetName().Version.ToString());
            report.AppendLine(Environment.OSVersion.ToString());
            if (process != null)
            {
                report.AppendLine(process.ProcessName + " " + process.Id);
            }
            report.AppendLine(exception?.ToString());
            File.WriteAllText(reportFile, report.ToString());
            using (CrashReportForm form = new CrashReportForm())
            {
                form.ShowDialog();
            }
        }

        public static void nbr(bool includeContactDetails, string name, string email, string phone, string organisation, string description)
        {
            StringBuilder details = new StringBuilder();
            if (includeContactDetails)
            {
                details.AppendLine(name);
                details.AppendLine(email);
                details.AppendLine(phone);
                details.AppendLine(organisation);
            }
            details.AppendLine(description);
            File.AppendAllText(reportFile, details.ToString());
        }

        /// <summary>
        /// The folder that keeps the crash reports.
        /// </summary>
        public static string nbk()
        {
            return Path.Combine(Path.GetTempPath(), "CrashReports");
        }
    }
}
