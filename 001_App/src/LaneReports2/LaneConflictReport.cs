/*
 * Builds the lane conflict section as one or more grids in which each open lane forms a row and
 * each open lane also forms a column. Each cell shows the length of the next path of the lane
 * group that FindGroup returns for that row lane and column lane. Columns are split across several
 * tables so that no table holds more than twelve lane columns. Every table repeats all the row
 * lanes. The lane collection and group index passed to the constructor are read only when Render
 * runs.
 */
using Bootstrap;
using JunctionLanes;
using LaneGroupIndexes;
using LaneGroups;
using PathSegments;
using Reporting2;
using Reporting3;
using ReportSections;
using Resources3;
using System;
using System.Collections.Generic;
using System.Linq;
using Tables2;
using TrafficSignals;

namespace LaneReports2
{
    public class LaneConflictReport : IReportSection
    {
        private readonly LaneCollection lanes;
        private readonly LaneGroupIndex groups;

        /// <summary>
        /// InitGuard.EnsureInitialized runs before the fields are stored. Both arguments are kept
        /// as given and are not read until Render.
        /// </summary>
        public LaneConflictReport(LaneCollection laneCollection, LaneGroupIndex groupIndex)
        {
            InitGuard.EnsureInitialized();
            lanes = laneCollection;
            groups = groupIndex;
        }

        public string Caption()
        {
            return ResourceStrings.xhw(61754);
        }

        public ReportSectionKind Section()
        {
            return ReportSectionKind.LaneConflicts;
        }

        public void Render(DocumentBuilder builder)
        {
            builder.SetKeepWithNext(true);
            // When the group index is empty, a single paragraph is written in place of the grid
            // and no table is built.
            if (!groups.Any())
            {
                builder.AddParagraph2(ResourceStrings.xhw(66756));
                return;
            }

            // Each list receives every open lane once, in the order GetOpenLanes yields it, and
            // Contains keeps repeats out. Only the column list is sorted by lane number
            // afterwards, so the rows keep the order of the collection.
            List<SignalLane> rowLanes = new List<SignalLane>();
            List<SignalLane> columnLanes = new List<SignalLane>();
            foreach (SignalLane rowLane in lanes.GetOpenLanes())
            {
                foreach (SignalLane columnLane in lanes.GetOpenLanes())
                {
                    if (!rowLanes.Contains(rowLane))
                    {
                        rowLanes.Add(rowLane);
                    }
                    if (!columnLanes.Contains(columnLane))
                    {
                        columnLanes.Add(columnLane);
                    }
                }
            }
            columnLanes.Sort((first, second) => first.LaneNum.CompareTo(second.LaneNum));

            // Lane cells start at row 3 and column 2. Row 0 holds spanning text, row 1 a caption
            // over the lane columns and row 2 the column lane numbers. Column 0 holds a spanning
            // caption and column 1 the row lane numbers.
            int headerRows = 3;
            int headerColumns = 2;
            int laneCount = columnLanes.Count;
            int rowCount = rowLanes.Count + headerRows;
            int maxLanesPerTable = 12;
            // The split hands out the larger shares first. For example, 26 lanes need ceil(26/12)
            // = 3 tables, and the loop fills slot 2 with floor(26/3) = 8, then slot 1 with
            // floor(18/2) = 9, then slot 0 with 9, giving 9, 9, 8. With no open lanes, tableCount
            // is 0 and no table is rendered.
            int tableCount = (int)Math.Ceiling((double)laneCount / (double)maxLanesPerTable);
            int[] lanesPerTable = new int[tableCount];
            int remaining = laneCount;
            for (int index = 0; index < tableCount; index++)
            {
                int share = (int)Math.Floor((double)remaining / (double)(tableCount - index));
                lanesPerTable[tableCount - index - 1] = share;
                remaining -= share;
            }

            // firstLane is the index in columnLanes of the first lane shown in the current table.
            int firstLane = 0;
            for (int tableIndex = 0; tableIndex < lanesPerTable.Length; tableIndex++)
            {
                int tableLanes = lanesPerTable[tableIndex];
                int columnCount = tableLanes + headerColumns;
                Table2 table = new Table2(columnCount, rowCount);
                table.SetShown(true);
                table.GetRow(0).SetVisible(true);
                table.GetRow(1).SetVisible(true);
                table.GetRow(2).SetVisible(true);
                table.GetColumn(0).SetHighlighted(true);
                table.GetColumn(0).Width = 60;
                table.GetColumn(0).SetVisible(true);
                table.GetColumn(1).SetHighlighted(true);
                table.GetColumn(1).Width = 20;
                table.GetColumn(1).SetVisible(true);

                for (int column = 0; column < columnCount; column++)
                {
                    table.GetColumn(column).SetAlignment(MigraDocCore.DocumentObjectModel.ParagraphAlignment.Center);
                    // Columns 0 and 1 give an index below firstLane and get no number. Column 2
                    // maps to columnLanes[firstLane].
                    int laneIndex = column - headerColumns + firstLane;
                    if (laneIndex >= firstLane)
                    {
                        table.GetCell(column, 2).SetText(columnLanes[laneIndex].LaneNum.ToString());
                    }
                }

                // Cell arguments are (column, row). The text at (0,0) spans the whole width, the
                // caption at (2,1) spans the lane columns, and the text at (0,3) spans down all
                // lane rows in column 0.
                table.GetCell(0, 0).SetText(ResourceStrings.xhw(66810));
                table.GetCell(0, 0).SetColumnSpan(columnCount);
                table.GetCell(2, 1).SetText(ResourceStrings.xhw(61192));
                table.GetCell(2, 1).SetColumnSpan(columnCount - 2);
                table.GetCell(0, 3).SetText(ResourceStrings.xhw(66868));
                table.GetCell(0, 3).SetRowSpan(rowCount - 3);

                for (int row = 0; row < rowCount; row++)
                {
                    int laneIndex = row - headerRows;
                    if (laneIndex >= 0)
                    {
                        table.GetCell(1, row).SetText(rowLanes[laneIndex].LaneNum.ToString());
                    }
                }

                // Header cells are skipped by the same index tests used above. The remaining cells
                // pair a row lane with a column lane from this table's slice.
                for (int column = 0; column < columnCount; column++)
                {
                    for (int row = 0; row < rowCount; row++)
                    {
                        int rowLaneIndex = row - headerRows;
                        int columnLaneIndex = column - headerColumns + firstLane;
                        if (rowLaneIndex < 0 || columnLaneIndex < firstLane)
                        {
                            continue;
                        }
                        SignalLane rowLane = rowLanes[rowLaneIndex];
                        SignalLane columnLane = columnLanes[columnLaneIndex];
                        LaneGroup group = groups.FindGroup(rowLane, columnLane);
                        PathSegment path = group?.FindNextPath();
                        // When there is no group or no next path, the null checks fall through to
                        // resource text 58902. Otherwise the length is formatted with the format
                        // string from resource 66898.
                        string text = path?.Length().ToString(ResourceStrings.xhw(66898)) ?? ResourceStrings.xhw(58902);
                        table.GetCell(column, row).SetText(text);
                    }
                }

                // firstLane advances only after the table is filled, so the next table starts at
                // the first lane not yet shown.
                firstLane += tableLanes;
                builder.RenderTable(table, false);
            }
        }

        /// <summary>
        /// Runs ResourceStrings.xhr once, before the type is first used.
        /// </summary>
        static LaneConflictReport()
        {
            ResourceStrings.xhr();
        }
    }
}
