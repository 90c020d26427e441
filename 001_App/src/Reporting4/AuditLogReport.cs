/*
 * Renders a report section that lists the layers of a LayerList as a four-column table, with a
 * header row followed by one row per layer showing its index, station, signal and id. If the list
 * is empty, a single paragraph is written instead of the table. The list is held from construction
 * and read only when Render runs.
 */
namespace Reporting4 {
    
    public class AuditLogReport : ReportSections.IReportSection {
        
        private readonly LayerCollections.LayerList layers;
        
        static AuditLogReport() {
            Resources3.ResourceStrings.xhr();
        }
        
        public AuditLogReport(LayerCollections.LayerList layers) {
            Bootstrap.InitGuard.EnsureInitialized();
            this.layers = layers;
        }
        
        public string Caption() {
            return Resources3.ResourceStrings.xhw(8528);
        }
        
        public Reporting2.ReportSectionKind Section() {
            return Reporting2.ReportSectionKind.AuditLogRecords;
        }
        
        public void Render(Reporting3.DocumentBuilder builder) {
            // This is set before the empty check, so it applies whether a paragraph or a table
            // follows.
            builder.SetKeepWithNext(true);
            int count = this.layers.Count;
            // An empty list produces only the text paragraph, and the method returns without
            // building a table.
            if ((count == 0)) {
                builder.AddParagraph2(Resources3.ResourceStrings.xhw(65208));
                return;
            }
            // Cells are addressed as (column, row), so the table gets 4 columns and count + 1
            // rows; for example, 3 layers give rows 0 to 3, with row 0 holding the headers.
            Tables2.Table2 table = new Tables2.Table2(4, (count + 1));
            table.SetShown(true);
            ((Tables2.Table2.Row2)(table.GetRow(0))).SetVisible(true);
            for (int i = 0; (i < 4); i = (i + 1)) {
                ((Tables2.Table2.Column2)(table.GetColumn(i))).SetAlignment(MigraDocCore.DocumentObjectModel.ParagraphAlignment.Center);
            }
            ((Tables2.Table2.Cell2)(table.GetCell(0, 0))).SetText(Resources3.ResourceStrings.xhw(65296));
            ((Tables2.Table2.Cell2)(table.GetCell(1, 0))).SetText(Resources3.ResourceStrings.xhw(50650));
            ((Tables2.Table2.Cell2)(table.GetCell(2, 0))).SetText(Resources3.ResourceStrings.xhw(7706));
            ((Tables2.Table2.Cell2)(table.GetCell(3, 0))).SetText(Resources3.ResourceStrings.xhw(8170));
            // This counts data rows from 0, and each layer is written to row + 1 to skip the
            // header, so the third layer lands in table row 3.
            int row = 0;
            System.Collections.Generic.IEnumerator<Layers.Layer> enumerator = this.layers.GetEnumerator();
            try {
                for (; enumerator.MoveNext(); row = (row + 1)) {
                    Layers.Layer layer = enumerator.Current;
                    ((Tables2.Table2.Cell2)(table.GetCell(0, (row + 1)))).SetText(layer.Index.ToString());
                    ((Tables2.Table2.Cell2)(table.GetCell(1, (row + 1)))).SetText(layer.Station);
                    ((Tables2.Table2.Cell2)(table.GetCell(2, (row + 1)))).SetText(layer.Signal);
                    ((Tables2.Table2.Cell2)(table.GetCell(3, (row + 1)))).SetText(layer.Id);
                }
            }
            finally {
                // The finally block disposes of the enumerator even if writing a cell throws.
                if ((enumerator != null)) {
                    enumerator.Dispose();
                }
            }
            builder.RenderTable(table, false);
        }
    }
}
