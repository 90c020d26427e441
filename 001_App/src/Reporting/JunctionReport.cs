/*
 * Builds the junction report on top of the shared document builder, reading all data from the
 * ConflictAnalyzer held as the data source. The constructor writes a header (generator name and
 * project title) and a footer (version line plus page numbering) into the landscape section,
 * copies them into the portrait section, then sets the document info. BuildContent turns the
 * selection dictionary into an ordered list of section objects and passes it to RenderItems.
 * GetReportSection fills a cover builder from the project settings. When the launcher's info flag
 * is clear, the footer reports Lite Mode and BuildContent renders no sections.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Reporting
{
    /// <summary>
    /// Report for one junction design: the constructor builds shared headers and footers,
    /// BuildContent adds the chosen sections, and GetReportSection builds the cover page.
    /// </summary>
    public class JunctionReport : Reporting3.DocumentBuilder
    {
        /// <summary>
        /// Maps each section kind to whether it is included. BuildContent indexes it directly, so
        /// every kind it tests must be present as a key, or a KeyNotFoundException is thrown.
        /// </summary>
        private readonly Dictionary<Reporting2.ReportSectionKind, bool> sectionSelections;
        private readonly string generatorName = NotesReports.ar.Generator;
        private readonly string productVersion = Application.ProductVersion;
        /// <summary>
        /// The year comes from the clock once, when the report object is constructed, not when it
        /// is rendered.
        /// </summary>
        private readonly string copyrightNotice = $"Copyright {DateTime.Now.Year}";
        /// <summary>
        /// Defaults to the localized project summary text until the Title setter replaces it.
        /// </summary>
        private string title = NotesReports.ar.ProjectSummary;
        /// <summary>
        /// The base constructor runs first, so DataSource is already available here. The header and
        /// footer are built once, so the pages of both orientations repeat the same content.
        /// </summary>
        public JunctionReport(Dictionary<Reporting2.ReportSectionKind, bool> fragmentSelections, TrafficSignals.Conflicts.ConflictAnalyzer junctionDataForReport) : base(junctionDataForReport)
        {
            this.sectionSelections = fragmentSelections;
            // The cast throws InvalidCastException if DataSource holds anything other than a
            // ConflictAnalyzer.
            TrafficSignals.Conflicts.ConflictAnalyzer analyzer = (TrafficSignals.Conflicts.ConflictAnalyzer)DataSource;
            MigraDocCore.DocumentObjectModel.HeaderFooter headerFooter = ((MigraDocCore.DocumentObjectModel.Section)this.LandscapeSection).Headers.Primary;
            MigraDocCore.DocumentObjectModel.Paragraph paragraph = new MigraDocCore.DocumentObjectModel.Paragraph();
            paragraph.AddFormattedText(generatorName).Bold = true;
            // A null project title is written as an empty string, so the header then shows only
            // the bold generator name.
            paragraph.AddText(analyzer.GetSignalPlan().ProjectTitle ?? "");
            paragraph.Format.Alignment = MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left;
            paragraph.AddLineBreak();
            headerFooter.Add(paragraph);
            MigraDocCore.DocumentObjectModel.Tables.Table table = new MigraDocCore.DocumentObjectModel.Tables.Table();
            table.Style = "Table";
            // The two columns split the content width 80/20. For example, a content width of 100
            // gives 80 for the version text and 20 for the page counter.
            table.AddColumn().Width = GetContentWidth() * 0.8;
            table.AddColumn().Width = GetContentWidth() * 0.2;
            MigraDocCore.DocumentObjectModel.Tables.Row row = table.AddRow();
            // The left cell shows the version followed by either a Lite Mode note, when the info
            // flag is clear, or the value returned by GetInfoValue.
            if (App.Startup.AppLauncher.IsInfoFlagClear())
            {
                row[0].AddParagraph("Quick•Green " + productVersion + " Running in Lite Mode");
            }
            else
            {
                row[0].AddParagraph("Quick•Green " + productVersion + " Licenced to " + App.Startup.AppLauncher.GetInfoValue());
            }
            row[1].Format.Alignment = MigraDocCore.DocumentObjectModel.ParagraphAlignment.Right;
            // The page and total-page fields are resolved by the renderer, producing text such as
            // "Page 3 of 12" that right-aligns in the narrow column.
            MigraDocCore.DocumentObjectModel.Paragraph para = row[1].AddParagraph();
            para.AddFormattedText("Page ").Bold = true;
            para.AddPageField();
            para.AddText(" of ");
            para.AddNumPagesField();
            ((MigraDocCore.DocumentObjectModel.Section)this.LandscapeSection).Footers.Primary.Add(table);
            ((MigraDocCore.DocumentObjectModel.Section)this.PortraitSection).Headers.EvenPage.Add(paragraph.Clone());
            ((MigraDocCore.DocumentObjectModel.Section)this.PortraitSection).Headers.FirstPage.Add(paragraph.Clone());
            ((MigraDocCore.DocumentObjectModel.Section)this.PortraitSection).Footers.EvenPage.Add(table.Clone());
            ((MigraDocCore.DocumentObjectModel.Section)this.PortraitSection).Footers.FirstPage.Add(table.Clone());
            // Passes the plan's title, organisation and address to the base builder as document
            // information.
            SetDocumentInfo(analyzer.GetSignalPlan().ProjectTitle, analyzer.GetSignalPlan().OrganisationName, analyzer.GetSignalPlan().Address);
        }
        public override string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }
        public string GetGeneratorName() => this.generatorName;
        public string GetProductVersion() => this.productVersion;
        public string GetCopyrightNotice() => this.copyrightNotice;
        /// <summary>
        /// Sections are appended in a fixed order that matches CreateSectionDescriptors, so the
        /// report order does not depend on the dictionary's enumeration order. Each section
        /// receives the parts of the analyzer it needs, cast to concrete types, and any of those
        /// casts throws if the analyzer holds a different implementation.
        /// </summary>
        public void BuildContent()
        {
            List<ReportSections.IReportSection> fragments = new List<ReportSections.IReportSection>();
            // With the info flag clear, an empty list is rendered and no selections are read, so
            // the dictionary's contents do not matter in that case.
            if (App.Startup.AppLauncher.IsInfoFlagClear())
            {
                RenderItems(fragments);
                return;
            }
            TrafficSignals.Conflicts.ConflictAnalyzer analyzer = (TrafficSignals.Conflicts.ConflictAnalyzer)DataSource;
            if (this.sectionSelections[Reporting2.ReportSectionKind.JunctionDiagram])
                fragments.Add(new Thumbnails.ThumbnailExporter(analyzer));
            if (this.sectionSelections[Reporting2.ReportSectionKind.Notes])
                fragments.Add(new NotesReports.NotesSection((ProjectInfo.ProjectSettings)analyzer.GetSignalPlan()));
            if (this.sectionSelections[Reporting2.ReportSectionKind.LaneDetails])
                fragments.Add(new LaneReports.LaneDetailsReport((JunctionLanes.LaneCollection)((Geometry9.SignalController)analyzer.JunctionGeometry).Lanes));
            if (this.sectionSelections[Reporting2.ReportSectionKind.TurningMovementDetails])
                fragments.Add(new TurningMovementReports.TurningMovementReport((AdvancedStopLine.Phases.PhaseCollection)((Geometry9.SignalController)analyzer.JunctionGeometry).GetApproaches(), (Traffic.Settings2.IntergreenSettings)analyzer.JunctionSettings));
            if (this.sectionSelections[Reporting2.ReportSectionKind.PedestrianCrossings])
                fragments.Add(new PedestrianReports.PedestrianCrossingSection(((Geometry9.SignalController)analyzer.JunctionGeometry).PedCrossings));
            if (this.sectionSelections[Reporting2.ReportSectionKind.PhaseTable])
                fragments.Add(new PhaseReports.PhaseReport(((Controllers.PhaseController)analyzer.Controller).Phases));
            // The lane group index comes from the job runner's SecondStage result, so
            // GetJunctionResults must return a JobRunner for this section to build.
            if (this.sectionSelections[Reporting2.ReportSectionKind.LaneConflicts])
                fragments.Add(new LaneReports2.LaneConflictReport((JunctionLanes.LaneCollection)((Geometry9.SignalController)analyzer.JunctionGeometry).Lanes, (LaneGroupIndexes.LaneGroupIndex)((Jobs.JobRunner)analyzer.GetJunctionResults()).SecondStage()));
            if (this.sectionSelections[Reporting2.ReportSectionKind.TrafficPedestrianConflicts])
                fragments.Add(new ConflictReports.ConflictReport((Geometry9.SignalController)analyzer.JunctionGeometry, (Jobs.JobRunner)analyzer.GetJunctionResults()));
            if (this.sectionSelections[Reporting2.ReportSectionKind.Intergreens])
                fragments.Add(new Reports2.PhaseConflictReport((App.Routing.StopCollection)((Controllers.PhaseController)analyzer.Controller).Phases, analyzer.GetResultsView(), analyzer.JunctionGeometry, (Traffic.Settings2.IntergreenSettings)analyzer.JunctionSettings));
            if (this.sectionSelections[Reporting2.ReportSectionKind.AuditLogRecords])
                fragments.Add(new Reporting4.AuditLogReport((LayerCollections.LayerList)analyzer.AuditLogRecords));
            RenderItems(fragments);
        }

        /// <summary>
        /// Returns a new list on each call, pairing each of the ten section kinds with its
        /// localized name, in the same order that BuildContent checks them.
        /// </summary>
        public static List<ReportSections2.ReportSectionDescriptor> CreateSectionDescriptors() => new List<ReportSections2.ReportSectionDescriptor>()
        {
            new ReportSections2.ReportSectionDescriptor(Reporting2.ReportSectionKind.JunctionDiagram,NotesReports.ar.JunctionDiagram),
            new ReportSections2.ReportSectionDescriptor(Reporting2.ReportSectionKind.Notes,NotesReports.ar.Notes),
            new ReportSections2.ReportSectionDescriptor(Reporting2.ReportSectionKind.LaneDetails,NotesReports.ar.LaneDetails),
            new ReportSections2.ReportSectionDescriptor(Reporting2.ReportSectionKind.TurningMovementDetails,NotesReports.ar.TurningMovementDetails),
            new ReportSections2.ReportSectionDescriptor(Reporting2.ReportSectionKind.PedestrianCrossings,NotesReports.ar.PedestrianCrossings),
            new ReportSections2.ReportSectionDescriptor(Reporting2.ReportSectionKind.PhaseTable,NotesReports.ar.PhaseTable),
            new ReportSections2.ReportSectionDescriptor(Reporting2.ReportSectionKind.LaneConflicts,NotesReports.ar.LaneConflicts),
            new ReportSections2.ReportSectionDescriptor(Reporting2.ReportSectionKind.TrafficPedestrianConflicts,NotesReports.ar.TrafficPedestrianConflicts),
            new ReportSections2.ReportSectionDescriptor(Reporting2.ReportSectionKind.Intergreens,NotesReports.ar.Intergreens),
            new ReportSections2.ReportSectionDescriptor(Reporting2.ReportSectionKind.AuditLogRecords,NotesReports.ar.AuditLogRecords)
        };

        /// <summary>
        /// Builds the cover page on the landscape section from the signal plan, which is cast to
        /// ProjectSettings for the name, user, location and address fields.
        /// </summary>
        public override ReportSections.IReportSection GetReportSection()
        {
            TrafficSignals.Conflicts.ConflictAnalyzer analyzer = (TrafficSignals.Conflicts.ConflictAnalyzer)DataSource;
            Reports.CoverSectionBuilder titleRenderer = new Reports.CoverSectionBuilder((MigraDocCore.DocumentObjectModel.Section)this.LandscapeSection);
            titleRenderer.Title = analyzer.GetSignalPlan().ProjectTitle;
            titleRenderer.Company = analyzer.GetSignalPlan().OrganisationName;
            titleRenderer.SetAuthor(((ProjectInfo.ProjectSettings)analyzer.GetSignalPlan()).Address);
            titleRenderer.ProjectName = ((ProjectInfo.ProjectSettings)analyzer.GetSignalPlan()).ProjectName;
            titleRenderer.SetOwner(((ProjectInfo.ProjectSettings)analyzer.GetSignalPlan()).UserName);
            titleRenderer.Location = ((ProjectInfo.ProjectSettings)analyzer.GetSignalPlan()).Location;
            // Path.GetFileName keeps only the file-name part of the current label and returns null
            // for a null label, which becomes an empty reference.
            titleRenderer.SetReference(Path.GetFileName((string)Host.AppSettingsStore.GetCurrentLabel()) ?? "");
            titleRenderer.SetDate(this.generatorName);
            titleRenderer.SetRevision(this.copyrightNotice);
            return titleRenderer;
        }
    }
}
