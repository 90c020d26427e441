/*
 * Declares a report section that renders into a document builder and reports its caption and kind.
 */
namespace ReportSections
{
    public interface IReportSection
    {
        void Render(Reporting3.DocumentBuilder builder);

        string Caption();

        Reporting2.ReportSectionKind Section();
    }
}
