/*
 * Renders the pedestrian crossing part of a report. When the collection holds crossings, it fills
 * an eight-column table with a header row and one row per crossing. Each row derives crossing time
 * and total clearance from the crossing's conflict distance, walk speed and additional clearance
 * time. After the table it adds a small footnote paragraph that begins with the same superscript
 * marker used in the distance cells. With no crossings it writes a single fallback paragraph
 * instead.
 */
using CrossingCollections;
using MigraDocCore.DocumentObjectModel;
using PedestrianCrossings;
using ReportSections;
using Reporting2;
using Reporting3;
using Resources3;
using Tables2;

namespace PedestrianReports
{
    public class PedestrianCrossingSection : IReportSection
    {
        readonly PedCrossingCollection m_crossings;

        static PedestrianCrossingSection()
        {
            ResourceStrings.xhr();
        }

        public PedestrianCrossingSection(PedCrossingCollection crossings)
        {
            m_crossings = crossings;
        }

        public string Caption()
        {
            return ResourceStrings.xhw(64902);
        }

        public ReportSectionKind Section()
        {
            return ReportSectionKind.PedestrianCrossings;
        }

        public void Render(DocumentBuilder section)
        {
            section.SetKeepWithNext(true);
            // Sizes the table at this count plus a header row; zero ends rendering with a fallback
            // paragraph and no table or footnote.
            int numCrossings = m_crossings.GetCrossingCount();
            if (numCrossings == 0)
            {
                section.AddParagraph2(ResourceStrings.xhw(67296));
                return;
            }
            int numColumns = 8;
            Table2 table = new Table2(numColumns, numCrossings + 1);
            table.SetShown(true);
            table.GetRow(0).SetVisible(true);
            for (int col = 0; col < numColumns; col++)
                table.GetColumn(col).SetAlignment(ParagraphAlignment.Center);
            table.GetCell(0, 0).SetText(ResourceStrings.xhw(67396));
            table.GetCell(1, 0).SetText(ResourceStrings.xhw(66984));
            table.GetCell(2, 0).SetText(ResourceStrings.xhw(67416));
            table.GetCell(3, 0).SetText(ResourceStrings.xhw(67452));
            table.GetCell(4, 0).SetText(ResourceStrings.xhw(67490));
            table.GetCell(5, 0).SetText(ResourceStrings.xhw(67520));
            table.GetCell(6, 0).SetText(ResourceStrings.xhw(67582));
            table.GetCell(7, 0).SetText(ResourceStrings.xhw(67638));
            int crossingNum = 1;
            foreach (PedCrossing pedCrossing in m_crossings)
            {
                // Starts from a default method label, replaced only for the furthest-edge and
                // nearest-edge measurement methods; any other value keeps the default.
                string methodText = ResourceStrings.xhw(67694);
                if (pedCrossing.TrafficToPedConflictDistanceMeasurementMethod == PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge)
                    methodText = ResourceStrings.xhw(67734);
                else if (pedCrossing.TrafficToPedConflictDistanceMeasurementMethod == PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToNearestEdge)
                    methodText = ResourceStrings.xhw(67778);
                table.GetCell(0, crossingNum).SetText(pedCrossing.GetDebuggerDisplay3());
                table.GetCell(1, crossingNum).SetText(pedCrossing.ControllingPhase.PhaseLetter);
                table.GetCell(2, crossingNum).SetText(pedCrossing.PedCrossingWalkSpeed.ToString(ResourceStrings.xhw(66898)));
                // The distance cell is built as a paragraph rather than plain text so that a
                // superscript marker can follow the number when the distance was not computed.
                Paragraph paragraph = new Paragraph();
                paragraph.AddText(pedCrossing.GetConflictDistance().ToString(ResourceStrings.xhw(66898)));
                if (!pedCrossing.IsDistanceComputed())
                    paragraph.AddFormattedText(ResourceStrings.xhw(17236)).Superscript = true;
                table.GetCell(3, crossingNum).SetParagraph(paragraph);
                // Crossing time is conflict distance divided by walk speed; for example, 12 over
                // 1.2 gives 10.
                table.GetCell(4, crossingNum).SetText((pedCrossing.GetConflictDistance() / pedCrossing.PedCrossingWalkSpeed).ToString(ResourceStrings.xhw(66898)));
                table.GetCell(5, crossingNum).SetText(pedCrossing.PedToTrafficAdditionalPedClearanceTime.ToString(ResourceStrings.xhw(66898)));
                // Total is crossing time plus the additional pedestrian clearance time, so the
                // example above with 3 extra gives 13.
                table.GetCell(6, crossingNum).SetText((pedCrossing.GetConflictDistance() / pedCrossing.PedCrossingWalkSpeed
                    + pedCrossing.PedToTrafficAdditionalPedClearanceTime).ToString(ResourceStrings.xhw(66898)));
                table.GetCell(7, crossingNum).SetText(methodText);
                crossingNum++;
            }
            section.RenderTable(table, false);
            // The footnote goes directly into the document's last section, 2 mm below the table in
            // an 8 point font. It starts with the same marker used in the distance cells.
            Paragraph phara12 = section.GetLastSection().AddParagraph();
            phara12.Format.SpaceBefore = Unit.FromMillimeter(2.0);
            phara12.Format.Alignment = ParagraphAlignment.Left;
            phara12.Format.Font = new Font(ResourceStrings.xhw(65538), Unit.FromPoint(8.0));
            phara12.AddText(ResourceStrings.xhw(17236));
            phara12.AddText(ResourceStrings.xhw(67804));
        }
    }
}
