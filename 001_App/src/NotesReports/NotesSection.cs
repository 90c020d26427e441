/*
 * Produces the notes part of a report from the project settings' notes text. The text is read
 * once, when the section is constructed, so a later change to the settings' notes does not reach
 * this section.
 */
using ProjectInfo;
using ReportSections;
using Reporting2;
using Reporting3;
using Resources3;

namespace NotesReports
{
    public class NotesSection : IReportSection
    {
        readonly string m_notes;

        static NotesSection()
        {
            ResourceStrings.xhr();
        }

        public NotesSection(ProjectSettings projectSettings)
        {
            m_notes = projectSettings.Notes;
        }

        public string Caption()
        {
            return ResourceStrings.xhw(44128);
        }

        public ReportSectionKind Section()
        {
            return ReportSectionKind.Notes;
        }

        public void Render(DocumentBuilder section)
        {
            section.SetKeepWithNext(true);
            // Null, empty or whitespace-only notes fall back to a fixed resource message, so a
            // paragraph is still written.
            if (!string.IsNullOrWhiteSpace(m_notes))
                section.AddParagraph2(m_notes);
            else
                section.AddParagraph2(ResourceStrings.xhw(67232));
            section.SetKeepWithNext(true);
        }
    }
}
