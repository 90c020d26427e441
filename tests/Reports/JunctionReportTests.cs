using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tests.Dialogs;
using StringTable = Resources3.ResourceStrings;
using Tests.Licensing;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Export;
using Host;
using kv;
using MigraDocCore.DocumentObjectModel.IO;
using Reporting;
using Reporting2;
using ReportSections;
using TrafficSignals.Conflicts;
using Xunit;

namespace Tests.Reports
{
	[Collection("Data root")]
	public class JunctionReportTests
	{
		// The report as the export window builds it, on the program's sample junction with its
		// conflicts calculated. Unlicensed, BuildContent leaves the body out; the sections are then
		// rendered as BuildContent renders them for a licensed copy.
		[Fact]
		public async Task TheExampleJunctionsReportHasTheCoverAndTheTickedSections()
		{
			GraphicsSystem.ResetGraphicsSystem(GraphicsSystem.eVALTENOGraphicsDrawingMethod.GDI);
			AppSettingsStore.CreateDataRoot();
			ConflictAnalyzer analyzer = AppSettingsStore.DataRoot;
			App.JunctionLayout.JunctionLayoutBuilder.BuildJunction(analyzer);
			await analyzer.RequestRecalculation();
			string lite = Path.Combine(Path.GetTempPath(), "report-lite.pdf");
			string full = Path.Combine(Path.GetTempPath(), "report-full.pdf");
			string text;

			using (ExportForm form = new ExportForm())
			{
				var selection = (Dictionary<ReportSectionKind, bool>)typeof(ExportForm)
					.GetField("sectionSelection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
				Assert.Equal(JunctionReport.CreateSectionDescriptors().Count, selection.Count);

				JunctionReport report = new JunctionReport(selection, form.DataRoot);
				report.BuildContent();
				report.SaveAs(lite);

				report = new JunctionReport(selection, form.DataRoot);
				var signals = analyzer.JunctionGeometry;
				var phases = analyzer.Controller.Phases;
				var results = analyzer.GetJunctionResults();
				report.RenderItems(new List<IReportSection>
				{
					new Thumbnails.ThumbnailExporter(analyzer),
					new NotesReports.NotesSection(analyzer.GetSignalPlan()),
					new LaneReports.LaneDetailsReport(signals.Lanes),
					new TurningMovementReports.TurningMovementReport(signals.GetApproaches(), analyzer.JunctionSettings),
					new PedestrianReports.PedestrianCrossingSection(signals.PedCrossings),
					new PhaseReports.PhaseReport(phases),
					new LaneReports2.LaneConflictReport(signals.Lanes, results.SecondStage()),
					new ConflictReports.ConflictReport(signals, results),
					new Reports2.PhaseConflictReport(phases, analyzer.GetResultsView(), signals, analyzer.JunctionSettings),
					new Reporting4.AuditLogReport(analyzer.AuditLogRecords),
				});
				report.SaveAs(full);
				text = DdlWriter.WriteToString((MigraDocCore.DocumentObjectModel.Document)typeof(Reporting3.DocumentBuilder)
					.GetField("document", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(report));
			}

			// The cover fills the first section; the body starts the second on a new page.
			int litePages = PageCount(lite);
			Assert.Equal(2, litePages);
			Assert.True(PageCount(full) > litePages);
			// The crossings' cells carry each crossing's own walk speed and distance.
			var crossing = analyzer.JunctionGeometry.PedCrossings.First();
			Assert.Contains(crossing.PedCrossingWalkSpeed.ToString("0.00"), text);
			Assert.Contains(crossing.GetConflictDistance().ToString("0.00"), text);
		}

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

		private static int PageCount(string pdf)
		{
			string text = File.ReadAllText(pdf);
			Assert.StartsWith("%PDF", text);
			return Regex.Matches(text, @"/Type\s*/Page\b").Count;
		}
	}
}
