/*
 * Renders the phase collection as a table with a header row and one row per phase, in the
 * collection's enumeration order. The columns are the phase letter, a description of its type, and
 * its participants' labels joined into one string. An empty collection yields a paragraph instead
 * of a table.
 */
using App.Routing;
using Bootstrap;
using Tables2;
using Signals3;
using MigraDocCore.DocumentObjectModel;
using qe;
using Reporting2;
using Reporting3;
using ReportSections;
using System.Linq;

namespace PhaseReports
{
	public class PhaseReport : IReportSection
	{
		public PhaseReport(StopCollection phases)
		{
			InitGuard.EnsureInitialized();
			this.phases = phases;
		}

		public string Caption()
		{
			return (string)ResourceStrings.xhw(64946);
		}

		public ReportSectionKind Section()
		{
			return ReportSectionKind.PhaseTable;
		}

		public void Render(DocumentBuilder builder)
		{
			builder.SetKeepWithNext(true);
			int count = this.phases.GetCount();
			// No table is built for zero phases; a message paragraph stands in for it.
			if (count == 0)
			{
				builder.AddParagraph2(ResourceStrings.xhw(67888));
				return;
			}
			int columnCount = 3;
			// One extra row holds the three column headings.
			Table2 table = new Table2(columnCount, count + 1);
			table.SetShown(true);
			table.GetRow(0).SetVisible(true);
			for (int k = 0; k < columnCount; k++)
			{
				table.GetColumn(k).SetAlignment(ParagraphAlignment.Center);
			}
			table.GetCell(0, 0).SetText(ResourceStrings.xhw(67946));
			table.GetCell(1, 0).SetText(ResourceStrings.xhw(65458));
			table.GetCell(2, 0).SetText(ResourceStrings.xhw(67970));
			// Starts at 1 so phase rows begin below the header row.
			int row = 1;
			foreach (SignalPhase phase in this.phases)
			{
				table.GetCell(0, row).SetText(phase.PhaseLetter);
				table.GetCell(1, row).SetText(phase.DescribePhaseType());
				// Participant labels are joined with a separator from ResourceStrings, in the
				// order GetParticipants returns them.
				string participants = string.Join(ResourceStrings.xhw(68006), from x in phase.GetParticipants()
				select x.Label());
				table.GetCell(2, row).SetText(participants);
				row++;
			}
			builder.RenderTable(table, false);
		}

		static PhaseReport()
		{
			ResourceStrings.xhr();
		}

		private readonly StopCollection phases;
	}
}
