/*
 * Fills a MigraDocCore section with a report's cover page. Callers set the cover values through
 * the properties and setter methods, then call Render, which reads them and appends everything to
 * the section given to the constructor. Render lays out a centred heading, an optional subtitle, a
 * project/title table, and two frames anchored to the page bottom. One frame holds the date and
 * revision lines, the other a shaded table of reference, location, owner, company and author.
 */
namespace Reports
{
	/// <summary>
	/// Values are read only when Render runs, so a value set afterwards does not change content
	/// already added to the section.
	/// </summary>
	public class CoverSectionBuilder : ReportSections.IReportSection
	{
public CoverSectionBuilder (MigraDocCore.DocumentObjectModel.Section section)
{
	this.section = section ;
}

/// <summary>
/// Render only appends to this section and never clears it, so calling Render twice adds a second
/// copy of the cover.
/// </summary>
private readonly MigraDocCore.DocumentObjectModel.Section section ;

/// <summary>
/// Returns null, so the cover carries no caption.
/// </summary>
public string Caption ()
{
	return null ;
}

public Reporting2.ReportSectionKind Section ()
{
	return Reporting2.ReportSectionKind.Title ;
}

#region Additional Defined Properties
public string Title
{
	get { return title; }
	set { title = value; }
}
private string title ;

public string GetSubtitle ()
{
	return subtitle ;
}

public void SetSubtitle (string value)
{
	subtitle = value ;
}
private string subtitle ;

public string Company
{
	get { return company; }
	set { company = value; }
}
private string company ;

public string GetAuthor ()
{
	return author ;
}

public void SetAuthor (string value)
{
	author = value ;
}
private string author ;

public string GetReference ()
{
	return reference ;
}

public void SetReference (string value)
{
	reference = value ;
}
private string reference ;

public string ProjectName
{
	get { return projectName; }
	set { projectName = value; }
}
private string projectName ;

public string Location
{
	get { return location; }
	set { location = value; }
}
private string location ;

public string GetOwner ()
{
	return owner ;
}

public void SetOwner (string value)
{
	owner = value ;
}
private string owner ;

public string GetDate ()
{
	return date ;
}

public void SetDate (string value)
{
	date = value ;
}
private string date ;

public string GetRevision ()
{
	return revision ;
}

public void SetRevision (string value)
{
	revision = value ;
}
private string revision ;
#endregion
#region Render
public void Render (Reporting3.DocumentBuilder builder)
{
	MigraDocCore.DocumentObjectModel.Tables.Table table ;
	
	MigraDocCore.DocumentObjectModel.Paragraph paragraph = 
			section.AddParagraph () ;
	paragraph.Format.Alignment = MigraDocCore.DocumentObjectModel.ParagraphAlignment.Center ;
	paragraph.AddFormattedText (Resources3.ResourceStrings.xhw(64074), MigraDocCore.DocumentObjectModel.TextFormat.Bold).
			Font.Size = 24 ;
	// TopMargin belongs to the section's page setup, so it applies to the whole section even
	// though it is set after the heading is added. The resource string is converted to a
	// MigraDocCore Unit.
	section.PageSetup.TopMargin = 
			Resources3.ResourceStrings.xhw(64112) ;
	paragraph.AddLineBreak () ;
	
	// The subtitle paragraph is added only when a subtitle was set. An empty string still gets a
	// paragraph.
	if (GetSubtitle () != null)
	{
		paragraph = section.AddParagraph () ;
		paragraph.Format.Alignment = MigraDocCore.DocumentObjectModel.ParagraphAlignment.Center ;
		paragraph.AddFormattedText (GetSubtitle ()).Font.Size = 12 ;
		paragraph.AddLineBreak () ;
	}
	
	section.AddTextFrame () ;
	
	table = section.AddTable () ;
	table.KeepTogether = true ;
	table.Format.SpaceAfter = 2 ;
	table.Style = Resources3.ResourceStrings.xhw(64126) ;
	// The label column takes a quarter of the content width and the value column three quarters,
	// so together they fill it. With a 160 mm content width that gives 40 mm and 120 mm.
	table.AddColumn (builder.GetContentWidth () * 0.25).Format.Font.Bold = true ;
	table.AddColumn (builder.GetContentWidth () * 0.75) ;
	
	MigraDocCore.DocumentObjectModel.Tables.Row row ;
	
	row = table.AddRow () ;
	row.Cells[0].AddParagraph (Resources3.ResourceStrings.xhw(64152)) ;
	// The null fallback leaves the value cell empty instead of passing null to MigraDocCore.
	row.Cells[1].AddParagraph (projectName ?? "") ;
	
	row = table.AddRow () ;
	row.Cells[0].AddParagraph (Resources3.ResourceStrings.xhw(64172)) ;
	row.Cells[1].AddParagraph (Title ?? "") ;
	
	section.AddParagraph ().AddLineBreak () ;
	
	MigraDocCore.DocumentObjectModel.Shapes.TextFrame textframe ;
	
	textframe = section.AddTextFrame () ;
	// Being positioned relative to the page and set to its bottom keeps this 45 mm frame at the
	// foot of the page, however tall the content above it is.
	textframe.RelativeVertical = MigraDocCore.DocumentObjectModel.Shapes.RelativeVertical.
			Page;
	textframe.Height = new MigraDocCore.DocumentObjectModel.Unit (45, MigraDocCore.DocumentObjectModel.UnitType.Millimeter) ;
	textframe.Width = builder.GetContentWidth () ;
	textframe.Top = MigraDocCore.DocumentObjectModel.Shapes.ShapePosition.Bottom ;
	paragraph = textframe.AddParagraph () ;
	paragraph.Format.Alignment = MigraDocCore.DocumentObjectModel.ParagraphAlignment.Center ;
	paragraph.AddFormattedText (Resources3.ResourceStrings.xhw(64188) + date).
			Font.Size = 14 ;
	paragraph = textframe.AddParagraph () ;
	paragraph.Format.Alignment = MigraDocCore.DocumentObjectModel.ParagraphAlignment.Center ;
	// The date and revision are joined around a resource separator. If either is null, C# string
	// concatenation treats it as empty.
	paragraph.AddFormattedText (date + Resources3.ResourceStrings.xhw(64218) + revision) ;
	paragraph.AddLineBreak () ;
	paragraph = textframe.AddParagraph () ;
	paragraph.AddLineBreak () ;
	paragraph.Format.Alignment = MigraDocCore.DocumentObjectModel.ParagraphAlignment.Center ;
	MigraDocCore.DocumentObjectModel.FormattedText text = paragraph.AddFormattedText (Resources3.ResourceStrings.xhw(64230)) ;
	text.Font.Size = 14 ;
	text.Color = MigraDocCore.DocumentObjectModel.Colors.Blue ;
	paragraph.AddLineBreak () ;
	paragraph.AddLineBreak () ;
	
	// The second frame is also anchored to the page bottom. Its DistanceBottom of 50 mm sets the
	// wrap distance below it, and its 120 mm height holds the shaded details table.
	textframe = section.AddTextFrame () ;
	textframe.Width = builder.GetContentWidth () ;
	textframe.RelativeVertical = MigraDocCore.DocumentObjectModel.Shapes.RelativeVertical.
			Page;
	textframe.Top = MigraDocCore.DocumentObjectModel.Shapes.ShapePosition.Bottom ;
	textframe.WrapFormat.DistanceBottom = new MigraDocCore.DocumentObjectModel.Unit (50, MigraDocCore.DocumentObjectModel.UnitType.Millimeter) ;

	textframe.Height = new MigraDocCore.DocumentObjectModel.Unit (120, MigraDocCore.DocumentObjectModel.UnitType.Millimeter) ;
	
	table = textframe.AddTable () ;
	table.KeepTogether = true ;
	table.Format.SpaceBefore = 3 ;
	table.Format.SpaceAfter = 3 ;
	
	table.Style = Resources3.ResourceStrings.xhw(64296) ;
  // Light grey shading, 240 of 255 on each channel, sits behind the detail rows.
  table.Shading.Color = new MigraDocCore.DocumentObjectModel.Color (240,240,240);
  table.AddColumn (builder.GetContentWidth () * 0.25) ;
	table.AddColumn (builder.GetContentWidth () * 0.75) ;
	
	row = table.AddRow () ;
	row.Cells[0].AddParagraph (Resources3.ResourceStrings.xhw(64322)) ;
	row.Cells[1].AddParagraph (reference) ;
	
	row = table.AddRow () ;
	row.Cells[0].AddParagraph (Resources3.ResourceStrings.xhw(64346)) ;
	row.Cells[1].AddParagraph (location ?? "") ;
	
	row = table.AddRow () ;
	row.Cells[0].AddParagraph (Resources3.ResourceStrings.xhw(64368)) ;
	row.Cells[1].AddParagraph (owner) ;
	
	row = table.AddRow () ;
	row.Cells[0].AddParagraph (Resources3.ResourceStrings.xhw(64390)) ;
	row.Cells[1].AddParagraph (company) ;
	
	row = table.AddRow () ;
	row.Cells[0].AddParagraph (Resources3.ResourceStrings.xhw(64420)) ;
	row.Cells[1].AddParagraph (author) ;
}
#endregion
	}
}
