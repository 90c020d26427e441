/*
 * Builds a PDF report with MigraDocCore by appending headings, paragraphs, tables and images to
 * whichever section is last in one shared document. The constructor keeps the analyzer as the data
 * source and sets up document info, named styles, two initial sections and a fixed content width.
 * Report sections call back into the builder's public methods from their Render method, and
 * RenderItems groups them under one heading per distinct caption. RenderTable converts a Table2
 * description into a MigraDoc table, and SaveAs renders a copy of the document to a PDF file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tables2;
using ReportSections;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using Table = MigraDocCore.DocumentObjectModel.Tables.Table;
using Resources3;
using TrafficSignals.Conflicts;
namespace Reporting3
{
    public abstract class DocumentBuilder
    {
        /// <summary>
        /// The single document every method writes to; nearly all additions go to
        /// document.LastSection, so the most recently added section receives the content.
        /// </summary>
        private MigraDocCore.DocumentObjectModel.Document document;

        /// <summary>
        /// Usable width in points, computed once from the portrait page setup; later landscape
        /// sections do not change it.
        /// </summary>
        private float contentWidth;
        /// <summary>
        /// Holds the ConflictAnalyzer passed to the constructor, typed as object.
        /// </summary>
        protected readonly object DataSource;
        /// <summary>
        /// Created before PortraitSection, so it is the document's first section.
        /// </summary>
        protected object LandscapeSection;
        protected object PortraitSection;

        public abstract string Title { get; set; }

        public abstract IReportSection GetReportSection();

        public float GetContentWidth()
        {
            return contentWidth;
        }

        protected DocumentBuilder(ConflictAnalyzer analyzer)
        {
            DataSource = analyzer;
            // The document must exist before any subclass code runs, since SetDocumentInfo and the
            // render methods dereference it.
            InitializeDocument();
        }


        private void InitializeDocument()
        {
            document = new MigraDocCore.DocumentObjectModel.Document();

            document.Info.Subject = ResourceStrings.xhw(64992);
            document.Info.Author = ResourceStrings.xhw(33286);

            // Each style is registered under a looked-up name and derives from one shared base
            // style; RenderTable picks the 10 pt, 8 pt and 6 pt styles below by the same lookups
            // for its Normal, Compact and Dense tables.
            MigraDocCore.DocumentObjectModel.Style style = document.Styles.AddStyle(ResourceStrings.xhw(65048), ResourceStrings.xhw(65058));
            style.ParagraphFormat.TabStops.AddTabStop((string)ResourceStrings.xhw(65074), TabAlignment.Right, TabLeader.Dots);
            style.ParagraphFormat.Font.Color = Colors.Blue;

            style = document.Styles.AddStyle(ResourceStrings.xhw(65086), ResourceStrings.xhw(65058));
            style.ParagraphFormat.TabStops.AddTabStop((string)ResourceStrings.xhw(65074), TabAlignment.Right, TabLeader.Spaces);
            style.ParagraphFormat.Font.Size = 17;

            style = document.Styles.AddStyle(ResourceStrings.xhw(64126), ResourceStrings.xhw(65058));
            style.Font.Size = 16;

            style = document.Styles.AddStyle(ResourceStrings.xhw(65110), ResourceStrings.xhw(65058));
            style.Font.Size = 14;


            style = document.Styles.AddStyle(ResourceStrings.xhw(64296), ResourceStrings.xhw(65058));
            style.Font.Size = 12;

            style = document.Styles.AddStyle(ResourceStrings.xhw(64636), ResourceStrings.xhw(65058));
            style.ParagraphFormat.Font.Size = 10;
            style.ParagraphFormat.SpaceBefore = 3;
            style.ParagraphFormat.SpaceAfter = 3;

            style = document.Styles.AddStyle(ResourceStrings.xhw(65136), ResourceStrings.xhw(65058));
            style.ParagraphFormat.Font.Size = 8;

            style = document.Styles.AddStyle(ResourceStrings.xhw(65168), ResourceStrings.xhw(65058));
            style.ParagraphFormat.Font.Size = 6;

            // Adding sections here means content written before any Start...Section call lands in
            // PortraitSection, which is then LastSection.
            LandscapeSection = document.AddSection();

            PortraitSection = document.AddSection();
            ((Section)PortraitSection).PageSetup = document.DefaultPageSetup.Clone();
            ((Section)PortraitSection).PageSetup.PageFormat = PageFormat.A4;


            // Set the margins according to the layout of new report
            ((Section)PortraitSection).PageSetup.LeftMargin = Unit.FromCentimeter(1.5);
            ((Section)PortraitSection).PageSetup.RightMargin = Unit.FromCentimeter(1.5);
            ((Section)PortraitSection).PageSetup.TopMargin = Unit.FromCentimeter(2);
            ((Section)PortraitSection).PageSetup.BottomMargin = Unit.FromCentimeter(2);

            ((Section)LandscapeSection).PageSetup = ((Section)PortraitSection).PageSetup.Clone();

            // Cast Units give points; if the cloned page width is A4's 21 cm, this is 21 − 1.5 −
            // 1.5 = 18 cm, about 510 pt.
            contentWidth = (float)(((Section)PortraitSection).PageSetup.PageWidth) - ((float)((Section)PortraitSection).PageSetup.LeftMargin) - ((float)((Section)PortraitSection).PageSetup.RightMargin);
        }

        /// <summary>
        /// Overwrites the subject and author set in InitializeDocument, then renders the subclass's
        /// own section, so the subclass must be ready to answer GetReportSection when this is
        /// called.
        /// </summary>
        protected void SetDocumentInfo(string title, string author, string subject)
        {
            document.Info.Title = title;
            document.Info.Author = author;
            document.Info.Subject = subject;

            GetReportSection().Render(this);

        }

        /// <summary>
        /// Emits a heading only the first time a caption appears; captions A, A, B give heading A,
        /// section, section, heading B, section.
        /// </summary>
        public void RenderItems(IEnumerable<IReportSection> sections)
        {
            List<string> list = new List<string>();

            foreach (IReportSection typeOfDocument in sections)
            {
                string docType = typeOfDocument.Caption();

                if (!list.Contains(docType))
                {
                    AddHeading(docType);
                    // The blank paragraph that follows the heading is also marked keep-with-next,
                    // tying the heading to the section's first content.
                    SetKeepWithNext();
                    list.Add(docType);
                }

                typeOfDocument.Render(this);
                // Blank paragraphs with keep-with-next off end the chain, so a page may break
                // after each rendered section.
                SetKeepWithNext(false);
                SetKeepWithNext(false);
            }
        }

        public void AddPageBreak()
        {
            document.LastSection.AddPageBreak();
        }

        /// <summary>
        /// Later content goes to the new section because every writer uses LastSection.
        /// </summary>
        public void StartLandscapeSection()
        {
            document.AddSection().PageSetup.Orientation = Orientation.Landscape;
        }

        public void StartPortraitSection()
        {
            document.AddSection().PageSetup.Orientation = Orientation.Portrait;
        }

        public void AddHeading(string title)
        {
            Section docTypeSection = document.LastSection;
            Paragraph paragraph = docTypeSection.AddParagraph();
            paragraph.Format.Shading.Color = Colors.LightBlue;
            // The bookmark uses the title text itself as its name.
            paragraph.AddBookmark(title);
            paragraph.Format.KeepWithNext = true;
            paragraph.AddFormattedText(title, TextFormat.Bold).Font.Size = 18;
        }

        public void AddBoldParagraph(string text)
        {
            Paragraph lastSectionParagraph = document.LastSection.AddParagraph();
            lastSectionParagraph.AddBookmark(text);
            // One line break before the bold text and two after give the spacing; keep-with-next
            // holds it on the page of what follows.
            lastSectionParagraph.AddLineBreak();
            lastSectionParagraph.AddFormattedText(text, TextFormat.Bold).Font.Size = 14;
            lastSectionParagraph.AddLineBreak();
            lastSectionParagraph.AddLineBreak();
            lastSectionParagraph.Format.KeepWithNext = true;
        }

        public void AddParagraph2(string text)
        {
            Paragraph paragraph = document.LastSection.AddParagraph();
            paragraph.AddFormattedText(text);
            paragraph.Format.KeepWithNext = true;
        }

        /// <summary>
        /// Does not change any existing paragraph: it appends a paragraph holding a line break and
        /// sets the flag only on that new paragraph.
        /// </summary>
        public void SetKeepWithNext(bool keepWithNext = true)
        {
            Section section = document.LastSection;
            Paragraph lastSectionParagraph = section.AddParagraph();
            lastSectionParagraph.AddLineBreak();
            lastSectionParagraph.Format.KeepWithNext = keepWithNext;
        }

        public void RenderTable(Table2 source, bool keepWithNext = false)
        {
            Table table = document.LastSection.AddTable();

            // KeepTogether together with the per-row KeepWith chain set later asks the renderer to
            // keep the whole table on one page.
            table.KeepTogether = true;
            table.Format.KeepWithNext = keepWithNext;

            // The host kind selects the 10 pt, 8 pt or 6 pt table style registered in
            // InitializeDocument.
            switch (source.GetHost())
            {
                case Table2.TableHost.Normal:
                    table.Style = ResourceStrings.xhw(64636);
                    break;
                case Table2.TableHost.Compact:
                    table.Style = ResourceStrings.xhw(65136);
                    break;
                case Table2.TableHost.Dense:
                    table.Style = ResourceStrings.xhw(65168);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            table.Borders.Width = 0.25;
            table.Borders.Left.Width = .5;
            table.Borders.Right.Width = .5;
            table.Rows.LeftIndent = 0;

            for (int i = 0; i < source.GetColumnCount(); ++i)
            {
                Table2.Column2 columnProps = source.GetColumn(i);
                // Columns are created first in source order, so table.Columns[i] and row.Cells[j]
                // below match the source indexes.
                Column column = table.AddColumn(columnProps.Width);
                if (columnProps.IsHighlighted())
                {
                    column.Format.Font.Bold = true;
                    column.Shading.Color = Colors.LightGray;
                    column.HeadingFormat = true;
                }
                column.Format.Alignment = columnProps.GetAlignment();
            }

            for (int i = 0; i < source.GetRowCount(); ++i)
            {
                Row row = table.AddRow();
                Table2.Row2 rowProps =
                    (Table2.Row2)source.GetRow(i);
                row.VerticalAlignment = VerticalAlignment.Center;

                // Rows flagged this way get heading format, which MigraDoc repeats at the top of
                // each page the table spans, and a centered first cell.
                if (rowProps.IsVisible())
                {
                    row.Cells[0].Format.Alignment = ParagraphAlignment.Center;
                    row.HeadingFormat = true;
                }

                for (int j = 0; j < source.GetColumnCount(); j++)
                {
                    Table2.Cell2 cellProps =
                        (Table2.Cell2)source.GetCell(j, i);
                    // A missing cell leaves the MigraDoc cell empty and also skips its merge
                    // settings.
                    if (cellProps == null)
                        continue;

                    Cell cell = row.Cells[j];

                    if (cellProps.GetText() != null)
                    {
                        // Gray bold shading for flagged rows and highlighted columns takes
                        // precedence; otherwise the cell's border colour, if set, is used as its
                        // background.
                        if (rowProps.IsVisible() || source.GetColumn(j).IsHighlighted())
                        {
                            cell.Format.Font = new Font();
                            cell.Format.Font.Bold = true;
                            cell.Shading.Color = Colors.LightGray;
                        }
                        else if (cellProps.GetBorderColor().HasValue)
                        {
                            cell.Shading.Color = cellProps.GetBorderColor().Value;
                        }

                        if (cellProps.GetParagraph() != null)
                        {
                            cell.Add((MigraDocCore.DocumentObjectModel.Paragraph)cellProps.GetParagraph());
                        }
                        else
                        {
                            // The bold value is copied into the paragraph here, before the next
                            // step replaces the cell's font with a clone of the column font.
                            cell.AddParagraph((string)cellProps.GetText()).Format.Font.Bold = cell.Format.Font.Bold;
                        }

                        cell.Format.Font = source.GetColumn(j).GetFont().Clone();

                        if (cellProps.GetShadingColor().HasValue)
                        {
                            // The cell's shading colour value is applied as the text colour, on
                            // top of the column font.
                            cell.Format.Font.Color = cellProps.GetShadingColor().Value;
                        }
                    }

                    if (cellProps.GetColumnSpan() > 1)
                    {
                        // Spans count cells, merges count extra cells: a span of 3 gives
                        // MergeRight = 2.
                        cell.MergeRight = cellProps.GetColumnSpan() - 1;
                    }

                    if (cellProps.GetRowSpan() > 1)
                    {
                        cell.MergeDown = cellProps.GetRowSpan() - 1;
                    }
                }
            }

            // Every row except the last keeps with the next one, linking all rows together; a
            // table with one row gets no KeepWith.
            for (int i = 0; i < source.GetRowCount() - 1; ++i)
            {
                table.Rows[i].KeepWith = 1;
            }

            if (source.IsShown())
            {
                // Columns not returned as visible share the width left after the visible ones;
                // with 510 pt available, visible widths 100 and 110 and five columns, the other
                // three get (510 − 210) / 3 = 100 pt each.
                IEnumerable<Table2.Column2> list = source.GetVisibleColumns();
                float twidth = list.Sum(colData => colData.Width);
                int num = source.GetColumnCount() - list.Count();
                float f = (GetContentWidth() - twidth) / num;

                for (int i = 0; i < source.GetColumnCount(); ++i)
                {
                    if (!source.GetColumn(i).IsVisible())
                    {
                        table.Columns[i].Width = new Unit((double)f);
                    }
                }
            }

            // Centering every column here overrides the per-column alignment set when the columns
            // were added.
            if (source.IsLocked())
            {
                for (int i = 0; i < source.GetColumnCount(); ++i)
                {
                    table.Columns[i].Format.Alignment = ParagraphAlignment.Center;
                }
            }
        }

        /// <summary>
        /// Create an image.
        /// </summary>
        public void AddImage2(string fileName, int pixelWidth, int pixelHeight, float dpiX, float dpiY)
        {
            Section section = document.LastSection;
            // The image backend is assigned only when none is set yet, and it must be in place
            // before ImageSource.FromFile loads the file.
            MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes.ImageSource.ImageSourceImpl ??= new PdfSharpCore.Utils.ImageSharpImageSource<SixLabors.ImageSharp.PixelFormats.Rgba32>();
            Image image = section.AddImage(MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes.ImageSource.FromFile(fileName));
            image.LockAspectRatio = true;

            // Pixel size divided by DPI gives the image size in inches.
            double num1 = pixelWidth / dpiX;
            double num2 = pixelHeight / dpiY;
            Unit unit = Unit.FromCentimeter(16.0);
            double num3 = unit.Inch;
            unit = Unit.FromCentimeter(21.0);
            double inch = unit.Inch;
            double num4 = num3 / num1;
            double num5 = inch / num2;
            // The smaller ratio fits the image inside a 16 × 21 cm box without distortion; 1200 ×
            // 900 px at 96 dpi is 12.5 × 9.375 in, the ratios are 0.504 and 0.882, so 0.504 scales
            // the width to 16 cm.
            double num6 = Math.Min(num4, num5);
            image.ScaleWidth = num6;
            image.ScaleHeight = num6;
            double num7 = GetContentWidth();
            unit = Unit.FromCentimeter(16.0);
            double point = unit.Point;
            // Offsets a 16 cm box to the middle of the content width, both in points: with about
            // 510 pt content and 453.5 pt box, Left is about 28 pt.
            image.Left = (Unit)((num7 - point) / 2.0);

            // The paragraph after the image adds vertical space before the next content.
            section.AddParagraph().AddLineBreak();
        }

        public void SaveAs(string fileName)
        {
            PdfDocumentRenderer pdfDocumentRenderer = new PdfDocumentRenderer(true);
            // Rendering a clone leaves the builder's document unchanged, so more content can be
            // added and the file saved again.
            pdfDocumentRenderer.Document = document.Clone();
            pdfDocumentRenderer.RenderDocument();
            pdfDocumentRenderer.PdfDocument.Save(fileName);
        }

        public MigraDocCore.DocumentObjectModel.Section AddNewSection()
        {
            return document.AddSection();
        }

        public MigraDocCore.DocumentObjectModel.Section GetLastSection()
        {
            return document.LastSection;
        }

        public void DoNothing(string contractName)
        {
        }
    }
}
