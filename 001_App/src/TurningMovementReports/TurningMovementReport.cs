/*
 * Builds the turning-movement details section of a report as a four-column table with one row per
 * turn path of the junction. Render casts the stored junction both to an enumerable of TurnPath
 * and to ConnectionRegistry: the enumeration supplies the rows and ConnectionCount sizes the
 * table. When the junction has no paths, a single paragraph is written instead of the table.
 */
using AdvancedStopLine.Phases;
using App.Registry;
using Bootstrap;
using MigraDocCore.DocumentObjectModel;
using ReportSections;
using Reporting2;
using Reporting3;
using System.Collections.Generic;
using System.Linq;
using Traffic.Settings2;
using TurnPaths;
using ResourceStrings = Resources3.ResourceStrings;
using Table2 = Tables2.Table2;

namespace TurningMovementReports
{
    public class TurningMovementReport : IReportSection
    {
        /// <summary>
        /// Stored as object, so both casts in Render must succeed on the PhaseCollection passed in,
        /// or Render throws InvalidCastException.
        /// </summary>
        private readonly object junction;
        private readonly IntergreenSettings intergreenSettings;

        public TurningMovementReport(PhaseCollection junction, IntergreenSettings intergreenSettings)
        {
            InitGuard.EnsureInitialized();
            this.junction = junction;
            this.intergreenSettings = intergreenSettings;
        }

        public string Caption()
        {
            return ResourceStrings.xhw(64850);
        }

        public ReportSectionKind Section()
        {
            return ReportSectionKind.TurningMovementDetails;
        }

        public void Render(DocumentBuilder u)
        {
            // Set before the empty check so both the paragraph and the table output get
            // keep-with-next.
            u.SetKeepWithNext(true);
            if (!((IEnumerable<TurnPath>)this.junction).Any<TurnPath>())
            {
                u.AddParagraph2(ResourceStrings.xhw(68260));
                return;
            }
            int columnCount = 4;
            // One header row plus one row per connection: with 3 connections the table has 4 rows,
            // and the paths fill rows 1 to 3.
            Table2 table = new Table2(columnCount, ((ConnectionRegistry)this.junction).ConnectionCount() + 1);
            table.SetShown(true);
            table.GetRow(0).SetVisible(true);
            for (int o = 0; o < columnCount; o++)
            {
                table.GetColumn(o).SetAlignment(ParagraphAlignment.Center);
            }
            table.GetCell(0, 0).SetText(ResourceStrings.xhw(68322));
            table.GetCell(1, 0).SetText(ResourceStrings.xhw(68358));
            table.GetCell(2, 0).SetText(ResourceStrings.xhw(68424));
            table.GetCell(3, 0).SetText(ResourceStrings.xhw(68510));
            // Row counter starts at 1 because row 0 holds the four header texts.
            int i = 1;
            foreach (TurnPath path in (ConnectionRegistry)this.junction)
            {
                table.GetCell(0, i).SetText(string.Format(ResourceStrings.xhw(68650), path.GetFromLane().LaneNum, path.GetToLane().LaneNum));
                table.GetCell(1, i).SetText(string.Format(ResourceStrings.xhw(15170), path.GetMovementIndex()));
                // Column 2 shows fixed text for the always-apply policy; any other policy shows a
                // formatted string containing the shared TurningMovementThreshold.
                if (path.TurningMovementIntergreenAdjustmentPolicy == quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.AlwaysApplyIntergreenAdjustment)
                {
                    table.GetCell(2, i).SetText(ResourceStrings.xhw(68674));
                }
                else
                {
                    table.GetCell(2, i).SetText(string.Format(ResourceStrings.xhw(68724), this.intergreenSettings.TurningMovementThreshold));
                }
                // Column 3 has three outcomes: controlled with no arrow phase, controlled with an
                // arrow phase, or not controlled by an upstream lane arrow phase.
                if (path.IsTurnPathControlledByUpstreamLaneArrowPhase)
                {
                    if (path.GetArrowPhase() == null)
                    {
                        table.GetCell(3, i).SetText(ResourceStrings.xhw(66428));
                    }
                    else
                    {
                        table.GetCell(3, i).SetText(ResourceStrings.xhw(68776));
                    }
                }
                else
                {
                    table.GetCell(3, i).SetText(ResourceStrings.xhw(68786));
                }
                i++;
            }
            u.RenderTable(table, false);
        }

        /// <summary>
        /// Runs ResourceStrings.xhr() once, before the first instance is created or any static
        /// member is used.
        /// </summary>
        static TurningMovementReport()
        {
            ResourceStrings.xhr();
        }
    }
}
