/*
 * Builds a report table of conflict distances between the controller's open lanes and its
 * pedestrian crossings, taken from the job runner's final stage. Render writes a fallback
 * paragraph when that stage has no groups. Otherwise it gathers distinct lanes and crossings, lays
 * out three header rows and two header columns, and fills each body cell from the lane-crossing
 * group's best candidate. Cells with no group or no candidate get a placeholder string.
 */
using Bootstrap;
using Tables2;
using Geometry9;
using Jobs;
using LaneCrossingGroups;
using MigraDocCore.DocumentObjectModel;
using PedestrianCrossings;
using qe;
using Reporting2;
using Reporting3;
using ReportSections;
using System.Collections.Generic;
using System.Linq;
using Traffic.ConflictResults;
using TrafficSignals;

namespace ConflictReports
{
	public class ConflictReport : IReportSection
	{
		public ConflictReport(SignalController tabellafull, JobRunner solverFD)
		{
			InitGuard.EnsureInitialized();
			this.controller = tabellafull;
			this.jobRunner = solverFD;
		}

		public string Caption()
		{
			return (string)ResourceStrings.xhw(68014);
		}

		public ReportSectionKind Section()
		{
			return ReportSectionKind.TrafficPedestrianConflicts;
		}

		public void Render(DocumentBuilder builder)
		{
			builder.SetKeepWithNext(true);
			// With no groups at all, a single paragraph replaces the whole table and nothing else
			// is rendered.
			if (!this.jobRunner.FinalStage().GetGroups().Any())
			{
				builder.AddParagraph2(ResourceStrings.xhw(68092));
				return;
			}
			List<SignalLane> lanes = new List<SignalLane>();
			List<PedCrossing> crossings = new List<PedCrossing>();
			// Lanes and crossings are only collected inside each other's loop, so both lists stay
			// empty unless there is at least one open lane and one crossing; the Contains checks
			// keep each entry once.
			foreach (SignalLane lane in this.controller.Lanes.GetOpenLanes())
			{
				foreach (PedCrossing crossing in this.controller.PedCrossings)
				{
					if (!lanes.Contains(lane))
					{
						lanes.Add(lane);
					}
					if (!crossings.Contains(crossing))
					{
						crossings.Add(crossing);
					}
				}
			}
			// Crossings are ordered by number, while lanes keep the order GetOpenLanes returned.
			crossings.Sort((x, y) => x.PedCrossingNum.CompareTo(y.PedCrossingNum));
			// For example, 2 lanes and 3 crossings give a 5 by 5 table: rows 0 to 2 and columns 0
			// to 1 are headers, leaving a 2 by 3 body.
			int headerRows = 3;
			int headerColumns = 2;
			int rowCount = lanes.Count + headerRows;
			int columnCount = crossings.Count + headerColumns;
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
				table.GetColumn(column).SetAlignment(ParagraphAlignment.Center);
				int crossingIndex = column - headerColumns;
				if (crossingIndex >= 0)
				{
					// GetCell takes column then row, so row 2 labels each crossing column.
					table.GetCell(column, 2).SetText(crossings[crossingIndex].GetDebuggerDisplay3());
				}
			}
			// Row 0 holds a title spanning every column.
			table.GetCell(0, 0).SetText(ResourceStrings.xhw(68174));
			table.GetCell(0, 0).SetColumnSpan(columnCount);
			// Row 1 carries a caption over the crossing columns only, starting at column 2.
			table.GetCell(2, 1).SetText(ResourceStrings.xhw(62842));
			table.GetCell(2, 1).SetColumnSpan(columnCount - 2);
			// Column 0 carries a caption down the lane rows, starting at row 3.
			table.GetCell(0, 3).SetText(ResourceStrings.xhw(66868));
			table.GetCell(0, 3).SetRowSpan(rowCount - 3);
			for (int row = 0; row < rowCount; row++)
			{
				int laneIndex = row - headerRows;
				if (laneIndex >= 0)
				{
					// Column 1 numbers each lane row.
					table.GetCell(1, row).SetText(lanes[laneIndex].LaneNum.ToString());
				}
			}
			for (int column = 0; column < columnCount; column++)
			{
				for (int row = 0; row < rowCount; row++)
				{
					int laneIndex = row - headerRows;
					int crossingIndex = column - headerColumns;
					// Header cells were filled above and are skipped here.
					if (laneIndex < 0 || crossingIndex < 0)
					{
						continue;
					}
					SignalLane lane = lanes[laneIndex];
					PedCrossing crossing = crossings[crossingIndex];
					LaneCrossingGroup group = this.jobRunner.FinalStage().GetGroup(lane, crossing);
					string xoy = null;
					if (group != null)
					{
						ConflictResult result = group.GetBestCandidate();
						if (result != null)
						{
							// The distance is formatted with a format string from ResourceStrings.
							xoy = result.ConflictDistance().ToString(ResourceStrings.xhw(66898));
						}
					}
					if (xoy == null)
					{
						xoy = ResourceStrings.xhw(58902);
					}
					table.GetCell(column, row).SetText(xoy);
				}
			}
			builder.RenderTable(table, false);
		}

		/// <summary>
		/// Runs once, before the type is first used.
		/// </summary>
		static ConflictReport()
		{
			ResourceStrings.xhr();
		}

		private readonly SignalController controller;

		private readonly JobRunner jobRunner;
	}
}
