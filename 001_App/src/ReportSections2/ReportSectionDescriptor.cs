/*
 * Pairs a report section kind with its fragment name, both fixed at construction and exposed
 * read-only through GetSectionId and FragmentName.
 */
namespace ReportSections2
{
    public class ReportSectionDescriptor
    {
        private readonly Reporting2.ReportSectionKind kind;
        private readonly string fragmentName;

        public ReportSectionDescriptor(Reporting2.ReportSectionKind kind, string fragmentName)
        {
            this.kind = kind;
            this.fragmentName = fragmentName;
        }

        public Reporting2.ReportSectionKind GetSectionId() => this.kind;
        public string FragmentName => this.fragmentName;
    }
}
