/*
 * Builds the lane details part of a report. Render asks the lane collection how many unblocked
 * lanes there are and writes a single fallback paragraph when there are none. Otherwise it fills a
 * seven-column table with a header row and one row per open lane, then hands the table to the
 * document builder. Caption and Section identify this part to the caller.
 */
using App.Registry;
using JunctionLanes;
using MigraDocCore.DocumentObjectModel;
using ReportSections;
using Reporting2;
using Reporting3;
using Resources3;
using Tables2;
using TrafficSignals;
using TurnPaths;

namespace LaneReports
{
    public class LaneDetailsReport : IReportSection
    {
        readonly LaneCollection m_lanes;

        static LaneDetailsReport()
        {
            ResourceStrings.xhr();
        }

        public LaneDetailsReport(LaneCollection lanes)
        {
            m_lanes = lanes;
        }

        public string Caption()
        {
            return ResourceStrings.xhw(64822);
        }

        public ReportSectionKind Section()
        {
            return ReportSectionKind.LaneDetails;
        }

        public void Render(DocumentBuilder section)
        {
            section.SetKeepWithNext(true);
            // Sizes the table at this count plus a header row; zero ends rendering with one
            // fallback paragraph and no table.
            int numLanes = m_lanes.CountUnblockedLanes();
            if (numLanes == 0)
            {
                section.AddParagraph2(ResourceStrings.xhw(66906));
                return;
            }
            int numColumns = 7;
            Table2 table = new Table2(numColumns, numLanes + 1);
            table.SetShown(true);
            table.GetRow(0).SetVisible(true);
            for (int col = 0; col < numColumns; col++)
                table.GetColumn(col).SetAlignment(ParagraphAlignment.Center);
            table.GetCell(0, 0).SetText(ResourceStrings.xhw(53580));
            table.GetCell(1, 0).SetText(ResourceStrings.xhw(66962));
            table.GetCell(2, 0).SetText(ResourceStrings.xhw(66984));
            table.GetCell(3, 0).SetText(ResourceStrings.xhw(67022));
            table.GetCell(4, 0).SetText(ResourceStrings.xhw(67072));
            table.GetCell(5, 0).SetText(ResourceStrings.xhw(67104));
            table.GetCell(6, 0).SetText(ResourceStrings.xhw(67162));
            // Data rows start at 1 because row 0 holds the headers; the index advances once per
            // open lane returned.
            int lane = 1;
            foreach (SignalLane signalLane in m_lanes.GetOpenLanes())
            {
                table.GetCell(0, lane).SetText(signalLane.LaneNum.ToString());
                table.GetCell(1, lane).SetText(signalLane.LaneWidth.ToString(ResourceStrings.xhw(59334)));
                // A lane with no full-green or arrow controlling phase gets an empty cell rather
                // than a letter.
                table.GetCell(2, lane).SetText(signalLane.FullGreenControllingPhase?.PhaseLetter ?? "");
                table.GetCell(3, lane).SetText(signalLane.ArrowControllingPhase?.PhaseLetter ?? "");
                // A zero advanced stop line length is shown as an empty cell, not as a formatted
                // zero.
                table.GetCell(4, lane).SetText((signalLane.AdvancedCycleStoplineLength != 0.0) ? signalLane.AdvancedCycleStoplineLength.ToString(ResourceStrings.xhw(59334)) : "");
                ConnectionRegistry movements = signalLane.GetSensors();
                table.GetCell(5, lane).SetText(movements.ConnectionCount().ToString());
                int numMovements = 0;
                int numTurning = 0;
                foreach (TurnPath turnPath in movements)
                {
                    numMovements++;
                    if (turnPath.IsTurningMovement)
                        numTurning++;
                }
                // With no turning movements the cell is a fixed prefix plus the total. Otherwise
                // it is the turning count, a resource string, then the total, so 2 turning out of
                // 5 gives 2, that string, then 5.
                string turningText = ResourceStrings.xhw(67218) + numMovements.ToString();
                if (numTurning > 0)
                    turningText = numTurning.ToString() + ResourceStrings.xhw(64774) + numMovements.ToString();
                table.GetCell(6, lane).SetText(turningText);
                lane++;
            }
            section.RenderTable(table, false);
        }
    }
}
