/*
 * Renders the junction held by the conflict analyzer to a bitmap and places it as an image in the
 * report. The drawing is copied onto a white bitmap of the same size. The result is written to a
 * file in the temp folder using the encoder whose MIME type matches a resource string. That file
 * path is then handed to the document builder. If rendering yields no image, a paragraph is
 * written instead.
 */
using App.Drawing;
using App.Imaging;
using Bootstrap;
using Geometry.Vectors;
using Geometry11;
using Geometry5;
using kv;
using Reporting2;
using Reporting3;
using ReportSections;
using Resources3;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using TrafficSignals.Conflicts;

namespace Thumbnails
{
    public class ThumbnailExporter : IReportSection
    {
        private readonly string imagePath;
        private readonly ConflictAnalyzer analyzer;

        public ThumbnailExporter(ConflictAnalyzer conflictAnalyzer)
        {
            InitGuard.EnsureInitialized();
            // The image file name comes from resource 66550 and sits directly in the system temp
            // folder.
            imagePath = string.Concat(Path.GetTempPath(), ResourceStrings.xhw(66550));
            analyzer = conflictAnalyzer;
        }

        public string Caption()
        {
            return ResourceStrings.xhw(64786);
        }

        public ReportSectionKind Section()
        {
            return ReportSectionKind.JunctionDiagram;
        }

        public void Render(DocumentBuilder builder)
        {
            builder.SetKeepWithNext(true);
            object renderer = GraphicsSystem.GetRenderer();
            PointD origin = new PointD(0d, 0d);
            // The target rectangle starts at (0,0) and takes the geometry's width and height. The
            // geometry is also passed unchanged as a separate argument.
            DoubleRectangle bounds = analyzer.GetGeometry();
            double width = bounds.Width;
            bounds = analyzer.GetGeometry();
            ImageBase rendered = (ImageBase)JunctionRenderer.RenderJunction(renderer, analyzer, new DoubleRectangle(in origin, width, bounds.Height), analyzer.GetGeometry(), 0.001, new Vector2D(0d, 0d), false, 0d, Color.Empty, false, 300);
            Bitmap junctionImage = rendered != null ? rendered.ToBitmap() : null;
            // A null result from RenderJunction leaves junctionImage null, and only a message
            // paragraph is added.
            if (junctionImage == null)
            {
                builder.SetKeepWithNext(true);
                builder.AddParagraph2(ResourceStrings.xhw(66644));
                builder.SetKeepWithNext(true);
                return;
            }

            Bitmap output = new Bitmap(junctionImage.Width, junctionImage.Height);
            Graphics graphics = Graphics.FromImage(output);
            // Filling with white before drawing gives any transparent areas of the rendered
            // junction a white background in the saved file.
            graphics.FillRectangle(new SolidBrush(Color.White), new Rectangle(0, 0, output.Width, output.Height));
            graphics.DrawImage(junctionImage, new Point(0, 0));

            // The first encoder whose MimeType equals resource text 66732 is used. If none
            // matches, encoder stays null.
            ImageCodecInfo encoder = null;
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
            for (int index = 0; index < encoders.Length; index++)
            {
                if (encoders[index].MimeType == ResourceStrings.xhw(66732))
                {
                    encoder = encoders[index];
                    break;
                }
            }

            // Quality is set to 100 and Compression to 0 for the save.
            EncoderParameters parameters = new EncoderParameters(2);
            parameters.Param[0] = new EncoderParameter(Encoder.Quality, 100L);
            parameters.Param[1] = new EncoderParameter(Encoder.Compression, 0L);
            output.Save(imagePath, encoder, parameters);
            // The builder receives the saved file's path together with the pixel size and
            // resolution of the white-backed bitmap.
            builder.AddImage2(imagePath, output.Width, output.Height, output.HorizontalResolution, output.VerticalResolution);
        }

        static ThumbnailExporter()
        {
            ResourceStrings.xhr();
        }
    }
}
