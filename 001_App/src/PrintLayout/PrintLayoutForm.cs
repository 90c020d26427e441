/*
 * Dialog for laying out a junction drawing on paper: print scale, offset or auto-centring,
 * printer, paper size, orientation, margin and title block width, with a live preview and two ways
 * to print. One JunctionPrintDocument, built from the analyzer and the stored print settings,
 * holds all layout state; each control handler writes into it and then invalidates the preview so
 * it is drawn again. UpdateControls goes the other way, copying document values back into the
 * controls. Text boxes use Validating to reject bad input and hold focus, and Validated to push
 * the parsed value. On closing, the document's values are written into the object returned by
 * AppSettingsStore.GetPrintSettings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using App.Logging.Engine;
using App.Printing;
using Geometry.Vectors;
using Host;
using jr;
using Printing;
using Resources3;
using TrafficSignals.Conflicts;

namespace PrintLayout {
  public class PrintLayoutForm : Form {
    /// <summary>
    /// Kept as object; DataRoot casts it back, which works because the constructor only ever stores
    /// a ConflictAnalyzer here.
    /// </summary>
    private readonly object _objDataRoot;
    /// <summary>
    /// The one document shared by the preview control, both print buttons and the settings written
    /// on close.
    /// </summary>
    private readonly JunctionPrintDocument _drwDocument;

    private IContainer components;
    private Button btnPrint;
    private PrintPreviewControl ppcPreview;
    private Button btnRefreshPreview;
    private PageSetupDialog dlgPageSetup;
    private PrintDialog dlgPrint;
    private PrintPreviewDialog dlgPrintPreview;
    private TextBox txtXOffset;
    private TextBox txtYOffset;
    private GroupBox grpJunctionPosition;
    private CheckBox chkAutoCentre;
    private Label lblPrintScale;
    private Label lblYOffset;
    private Label lblXOffset;
    private ComboBox cboPrintScale;
    private GroupBox grpPage;
    private Label lblTitleBlockWidth;
    private RadioButton rbLandscape;
    private TextBox txtTitleBlockWidth;
    private RadioButton rbPortrait;
    private Label lblMarginWidth;
    private TextBox txtMarginWidth;
    private ErrorProvider errProvider;
    private Label lblPaperSize;
    private ComboBox cboPaperSize;
    private Label lblOrientation;
    private Label lblPrinter;
    private ComboBox cboPrinter;
    private Button btnPrintWithDialog;
    private Button btnClose;
    private RadioButton rbCentreIncludingBackground;
    private RadioButton rbCentreJunctionOnly;

    public PrintLayoutForm(ConflictAnalyzer dataRoot) {
      InitializeComponent();

      _objDataRoot = dataRoot;

      // Seeded from the stored print settings, so the scale, margins and offsets shown at load
      // come from there.
      _drwDocument = new JunctionPrintDocument(dataRoot, AppSettingsStore.GetPrintSettings());

      // EndPrint is raised after a real print and also after each preview render, so the controls
      // are re-read from the document after every render.
      _drwDocument.EndPrint += OnDocument_EndPrinting;

      }

    public ConflictAnalyzer DataRoot => (ConflictAnalyzer)_objDataRoot;

    private void PrintLayoutForm_Load(object sender, EventArgs e) {
      // Fixed list of scale denominators; UpdateControls selects the entry whose denominator
      // equals the document's, and selects nothing if the stored denominator is not in this list.
      cboPrintScale.Items.Add(new PrintScaleOption(20));
      cboPrintScale.Items.Add(new PrintScaleOption(50));
      cboPrintScale.Items.Add(new PrintScaleOption(100));
      cboPrintScale.Items.Add(new PrintScaleOption(200));
      cboPrintScale.Items.Add(new PrintScaleOption(250));
      cboPrintScale.Items.Add(new PrintScaleOption(500));
      cboPrintScale.Items.Add(new PrintScaleOption(750));
      cboPrintScale.Items.Add(new PrintScaleOption(1000));
      cboPrintScale.Items.Add(new PrintScaleOption(1250));
      cboPrintScale.Items.Add(new PrintScaleOption(1500));
      cboPrintScale.Items.Add(new PrintScaleOption(2000));
      cboPrintScale.Items.Add(new PrintScaleOption(2500));
      cboPrintScale.DisplayMember = GetString(68794);

      // Runs after the scale list is filled, because UpdateControls looks up the current scale
      // among these items.
      UpdateControls();

      ppcPreview.Document = _drwDocument;

      PopulatePrinters();
      PopulatePaperSizes();

      // The designer leaves rbLandscape checked, so the landscape branch raises no CheckedChanged;
      // choosing portrait raises rbOrientation_CheckedChanged, which writes Landscape = false into
      // the document.
      if (AppSettingsStore.GetPrintSettings().PaperOrientationIsLandscape)
        rbLandscape.Checked = true;
      else
        rbPortrait.Checked = true;

      // The designer leaves rbCentreJunctionOnly checked, so only the background branch raises a
      // handler, which sets the flag and calls UpdateControls.
      if (_drwDocument.IncludeBackgroundInAutoJunctionCentring)
        rbCentreIncludingBackground.Checked = true;
      else
        rbCentreJunctionOnly.Checked = true;

      ppcPreview.InvalidatePreview();
      }

    /// <summary>
    /// Copies the document's current layout into the settings object; closing is never cancelled
    /// here.
    /// </summary>
    private void PrintLayoutForm_FormClosing(object sender, FormClosingEventArgs e) {
      PrintLayoutSettings settings = AppSettingsStore.GetPrintSettings();

      settings.PaperKind = _drwDocument.GetPaperSize().Kind;
      settings.MarginWidth = _drwDocument.MarginWidth;
      settings.PrintScaleDenominator = _drwDocument.PrintScaleDenominator;
      settings.AutoCentreJunctionLayout = _drwDocument.IsAutoCentred();
      settings.XPrintOffset = _drwDocument.GetPrintOffset().GetX();
      settings.YPrintOffset = _drwDocument.GetPrintOffset().GetY();
      settings.TitleBlockWidth = _drwDocument.TitleBlockWidth;
      settings.IncludeBackgroundInAutoJunctionCentring = _drwDocument.IncludeBackgroundInAutoJunctionCentring;
      // Orientation is read from the document's default page settings, which
      // rbOrientation_CheckedChanged keeps in step with the radio buttons.
      settings.PaperOrientationIsLandscape = _drwDocument.DefaultPageSettings.Landscape;
      }

    private void OnDocument_EndPrinting(object sender, PrintEventArgs e) {
      UpdateControls();
      }

    // Click management

    private void btnPrint_Click(object sender, EventArgs e) {
      // Prints straight to the printer named in the document's PrinterSettings, with no dialog.
      _drwDocument.Print();
      }

    private void btnPrintWithDialog_Click(object sender, EventArgs e) {
      // The dialog starts from the document's printer settings, and on OK its settings are
      // assigned back before printing.
      dlgPrint.PrinterSettings = _drwDocument.PrinterSettings;
      dlgPrint.Document = _drwDocument;

      if (dlgPrint.ShowDialog(this) == DialogResult.OK) {
        _drwDocument.PrinterSettings = dlgPrint.PrinterSettings;
        ppcPreview.InvalidatePreview();
        _drwDocument.Print();
        }
      else {
        // On cancel the paper list is rebuilt from the document's printer settings and the preview
        // redrawn.
        PopulatePaperSizes();
        ppcPreview.InvalidatePreview();
        }
      }

    private void btnRefreshPreview_Click(object sender, EventArgs e) {
      // Reassigning the document and invalidating makes the preview render the current layout
      // again.
      ppcPreview.Document = _drwDocument;
      ppcPreview.InvalidatePreview();
      }

    private void btnClose_Click(object sender, EventArgs e) {
      Close();
      }

    private void cboPrinter_SelectionChangeCommitted(object sender, EventArgs e) {
      // The item is a printer name string from InstalledPrinters; a new printer offers different
      // paper sizes, so that list is rebuilt.
      _drwDocument.PrinterSettings.PrinterName = (string)cboPrinter.SelectedItem;
      PopulatePaperSizes();
      ppcPreview.InvalidatePreview();
      }

    private void cboPrintScale_SelectionChangeCommitted(object sender, EventArgs e) {
      // SelectedItem is null when nothing is selected, so the guard leaves the document unchanged.
      PrintScaleOption scaleOption = cboPrintScale.SelectedItem as PrintScaleOption;

      if (scaleOption == null)
        return;

      _drwDocument.PrintScaleDenominator = scaleOption.GetDenominator();
      // Logs the new denominator at Information level; the format text and category names come
      // from the resource table.
      Logger.Log(string.Format(GetString(68870), _drwDocument.PrintScaleDenominator), CategoryAppender.GetTraceSettings(), Logger.LogLevel.Information, GetString(68910), GetString(69072), 167);
      ppcPreview.InvalidatePreview();
      }

    private void cboPaperSize_SelectionChangeCommitted(object sender, EventArgs e) {
      // Items are the PaperSize objects of the current printer, assigned to the document as they
      // are.
      PaperSize paperSize = cboPaperSize.SelectedItem as PaperSize;

      if (paperSize == null)
        return;

      _drwDocument.DefaultPageSettings.PaperSize = paperSize;
      ppcPreview.InvalidatePreview();
      }

    private void rbCentreJunctionOnly_CheckedChanged(object sender, EventArgs e) {
      // CheckedChanged fires on the button being unchecked too; only the newly checked button
      // acts.
      if (!rbCentreJunctionOnly.Checked)
        return;

      _drwDocument.IncludeBackgroundInAutoJunctionCentring = false;
      UpdateControls();
      ppcPreview.InvalidatePreview();
      }

    private void rbCentreIncludingBackground_CheckedChanged(object sender, EventArgs e) {
      if (!rbCentreIncludingBackground.Checked)
        return;

      _drwDocument.IncludeBackgroundInAutoJunctionCentring = true;
      UpdateControls();
      ppcPreview.InvalidatePreview();
      }

    private void chkAutoCentre_CheckedChanged(object sender, EventArgs e) {
      // UpdateControls then enables or disables the offset boxes and centring options to match.
      _drwDocument.SetAutoCentred(chkAutoCentre.Checked);
      UpdateControls();
      ppcPreview.InvalidatePreview();
      }

    private void rbOrientation_CheckedChanged(object sender, EventArgs e) {
      // Shared by both orientation buttons; it reads rbLandscape.Checked instead of the sender, so
      // it works whichever button raised it.
      _drwDocument.DefaultPageSettings.Landscape = rbLandscape.Checked;
      ppcPreview.InvalidatePreview();
      }

    private void txtXOffset_Validating(object sender, CancelEventArgs e) {
      // Blank text is replaced by a default from the resource table before parsing.
      if (txtXOffset.Text.Trim().Length == 0)
        txtXOffset.Text = GetString(47272);

      // Any double is accepted for an offset, including negatives; on failure e.Cancel keeps focus
      // in the box.
      if (double.TryParse(txtXOffset.Text, out double dblValue)) {
        errProvider.SetError(txtXOffset, "");
        return;
        }

      errProvider.SetError(txtXOffset, GetString(69152));
      e.Cancel = true;
      }

    private void txtXOffset_Validated(object sender, EventArgs e) {
      // Validated only follows a Validating that was not cancelled, so this text has already
      // parsed.
      double dblValue = Convert.ToDouble(txtXOffset.Text);
      Vector2D offset = _drwDocument.GetPrintOffset();

      // An unchanged value returns early, so leaving the box without editing causes no redraw.
      if (offset.GetX() == dblValue)
        return;

      // Only X changes; the document's current Y is kept.
      _drwDocument.SetPrintOffset(dblValue, _drwDocument.GetPrintOffset().GetY());
      ppcPreview.InvalidatePreview();
      }

    private void txtYOffset_Validating(object sender, CancelEventArgs e) {
      if (txtYOffset.Text.Trim().Length == 0)
        txtYOffset.Text = GetString(47272);

      if (double.TryParse(txtYOffset.Text, out double dblValue)) {
        errProvider.SetError(txtYOffset, "");
        return;
        }

      errProvider.SetError(txtYOffset, GetString(69152));
      e.Cancel = true;
      }

    private void txtYOffset_Validated(object sender, EventArgs e) {
      double dblValue = Convert.ToDouble(txtYOffset.Text);
      Vector2D offset = _drwDocument.GetPrintOffset();

      if (offset.GetY() == dblValue)
        return;

      offset = _drwDocument.GetPrintOffset();
      _drwDocument.SetPrintOffset(offset.GetX(), dblValue);
      ppcPreview.InvalidatePreview();
      }

    private void txtMarginWidth_Validating(object sender, CancelEventArgs e) {
      if (txtMarginWidth.Text.Trim().Length == 0)
        txtMarginWidth.Text = GetString(69212);

      // Accepted range is 5 to 30 inclusive: 30 passes, 4.9 or 31 is rejected and focus stays.
      if (double.TryParse(txtMarginWidth.Text, out double dblValue) && dblValue >= 5d && dblValue <= 30d) {
        errProvider.SetError(txtMarginWidth, "");
        return;
        }

      errProvider.SetError(txtMarginWidth, GetString(69218));
      e.Cancel = true;
      }

    private void txtMarginWidth_Validated(object sender, EventArgs e) {
      double dblValue = Convert.ToDouble(txtMarginWidth.Text);

      if (_drwDocument.MarginWidth == dblValue)
        return;

      _drwDocument.MarginWidth = dblValue;
      ppcPreview.InvalidatePreview();
      }

    private void txtTitleBlockWidth_Validating(object sender, CancelEventArgs e) {
      if (txtTitleBlockWidth.Text.Trim().Length == 0)
        txtTitleBlockWidth.Text = GetString(69292);

      // Accepted range is 10 to 30 inclusive, e.g. 9 is rejected.
      if (double.TryParse(txtTitleBlockWidth.Text, out double dblValue) && dblValue >= 10d && dblValue <= 30d) {
        errProvider.SetError(txtTitleBlockWidth, "");
        return;
        }

      errProvider.SetError(txtTitleBlockWidth, GetString(69300));
      e.Cancel = true;
      }

    private void txtTitleBlockWidth_Validated(object sender, EventArgs e) {
      double dblValue = Convert.ToDouble(txtTitleBlockWidth.Text);

      if (_drwDocument.TitleBlockWidth == dblValue)
        return;

      _drwDocument.TitleBlockWidth = dblValue;
      ppcPreview.InvalidatePreview();
      }

    private void txtXOffset_KeyDown(object sender, KeyEventArgs e) {
      // Return moves focus to the next tab stop (forward, nested, wrapping), which raises this
      // box's Validating and Validated.
      if (e.KeyCode == Keys.Return)
        SelectNextControl(txtXOffset, true, true, true, true);
      }

    private void txtYOffset_KeyDown(object sender, KeyEventArgs e) {
      if (e.KeyCode == Keys.Return)
        SelectNextControl(txtYOffset, true, true, true, true);
      }

    private void txtMarginWidth_KeyDown(object sender, KeyEventArgs e) {
      if (e.KeyCode == Keys.Return)
        SelectNextControl(txtMarginWidth, true, true, true, true);
      }

    private void txtTitleBlockWidth_KeyDown(object sender, KeyEventArgs e) {
      if (e.KeyCode == Keys.Return)
        SelectNextControl(txtTitleBlockWidth, true, true, true, true);
      }

    private void txtXOffset_Enter(object sender, EventArgs e) {
      // Selecting all on entry lets typing replace the old value.
      txtXOffset.SelectAll();
      }

    private void txtYOffset_Enter(object sender, EventArgs e) {
      txtYOffset.SelectAll();
      }

    private void txtMarginWidth_Enter(object sender, EventArgs e) {
      txtMarginWidth.SelectAll();
      }

    private void txtTitleBlockWidth_Enter(object sender, EventArgs e) {
      txtTitleBlockWidth.SelectAll();
      }

    // Routines

    private void PopulatePaperSizes() {
      // Rebuilt from scratch because the available sizes depend on the selected printer.
      cboPaperSize.Items.Clear();

      int intSelectedIndex = -1;

      foreach (PaperSize paperSize in _drwDocument.PrinterSettings.PaperSizes) {
        int intIndex = cboPaperSize.Items.Add(paperSize);

        // Matched by RawKind against the document's current paper size; if several sizes match,
        // the last one is selected.
        if (paperSize.RawKind == _drwDocument.DefaultPageSettings.PaperSize.RawKind)
          intSelectedIndex = intIndex;
        }

      cboPaperSize.DisplayMember = GetString(68816);

      // Setting the selection in code does not raise SelectionChangeCommitted, so neither branch
      // changes the document's paper size; if no A4 exists, SelectedItem becomes null and nothing
      // is selected.
      if (intSelectedIndex >= 0)
        cboPaperSize.SelectedIndex = intSelectedIndex;
      else
        cboPaperSize.SelectedItem = cboPaperSize.Items.Cast<PaperSize>().FirstOrDefault(size => size.Kind == PaperKind.A4);
      }

    /// <summary>
    /// Called only from Load, so the list is not cleared first.
    /// </summary>
    private void PopulatePrinters() {
      int intSelectedIndex = -1;

      foreach (string printerName in PrinterSettings.InstalledPrinters) {
        int intIndex = cboPrinter.Items.Add(printerName);

        if (printerName == _drwDocument.PrinterSettings.PrinterName)
          intSelectedIndex = intIndex;
        }

      // Stays at -1, leaving no selection, when the document's printer name is not among the
      // installed printers.
      cboPrinter.SelectedIndex = intSelectedIndex;
      }

    private void UpdateControls() {
      // Null when no listed scale matches the document, which clears the selection.
      PrintScaleOption scaleOption = cboPrintScale.Items.Cast<PrintScaleOption>().FirstOrDefault(IsCurrentScale);
      cboPrintScale.SelectedItem = scaleOption;

      txtXOffset.Text = string.Format(GetString(68838), _drwDocument.GetPrintOffset().GetX());
      txtYOffset.Text = string.Format(GetString(68838), _drwDocument.GetPrintOffset().GetY());

      chkAutoCentre.Checked = _drwDocument.IsAutoCentred();
      // Manual offsets are editable only without auto-centring, and the centring options only with
      // it.
      txtXOffset.Enabled = !_drwDocument.IsAutoCentred();
      txtYOffset.Enabled = !_drwDocument.IsAutoCentred();
      rbCentreJunctionOnly.Enabled = _drwDocument.IsAutoCentred();
      rbCentreIncludingBackground.Enabled = _drwDocument.IsAutoCentred();

      txtMarginWidth.Text = string.Format(GetString(68838), _drwDocument.MarginWidth);
      txtTitleBlockWidth.Text = string.Format(GetString(68854), _drwDocument.TitleBlockWidth);
      }

    private bool IsCurrentScale(PrintScaleOption scaleOption) {
      // Exact integer comparison of denominators.
      return scaleOption.GetDenominator() == _drwDocument.PrintScaleDenominator;
      }

    /// <summary>
    /// Every piece of UI text and every control name is looked up by numeric id through this
    /// helper.
    /// </summary>
    private static string GetString(int id) {
      return ResourceStrings.xhw(id);
      }

    protected override void Dispose(bool disposing) {
      // Disposing the container also disposes the error provider created with it.
      if (disposing && components != null)
        components.Dispose();

      base.Dispose(disposing);
      }

    /// <summary>
    /// Builds and places the controls and wires every event handler; the Checked defaults set here
    /// decide which assignments in Load raise CheckedChanged.
    /// </summary>
    private void InitializeComponent() {
      this.components = new Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(PrintLayoutForm));
      this.btnPrint = new Button();
      this.ppcPreview = new PrintPreviewControl();
      this.btnRefreshPreview = new Button();
      this.dlgPageSetup = new PageSetupDialog();
      this.dlgPrint = new PrintDialog();
      this.dlgPrintPreview = new PrintPreviewDialog();
      this.txtXOffset = new TextBox();
      this.txtYOffset = new TextBox();
      this.grpJunctionPosition = new GroupBox();
      this.rbCentreIncludingBackground = new RadioButton();
      this.rbCentreJunctionOnly = new RadioButton();
      this.chkAutoCentre = new CheckBox();
      this.lblPrintScale = new Label();
      this.lblYOffset = new Label();
      this.lblXOffset = new Label();
      this.cboPrintScale = new ComboBox();
      this.grpPage = new GroupBox();
      this.lblOrientation = new Label();
      this.lblPrinter = new Label();
      this.cboPrinter = new ComboBox();
      this.lblPaperSize = new Label();
      this.cboPaperSize = new ComboBox();
      this.lblTitleBlockWidth = new Label();
      this.rbLandscape = new RadioButton();
      this.txtTitleBlockWidth = new TextBox();
      this.rbPortrait = new RadioButton();
      this.lblMarginWidth = new Label();
      this.txtMarginWidth = new TextBox();
      this.errProvider = new ErrorProvider(this.components);
      this.btnPrintWithDialog = new Button();
      this.btnClose = new Button();
      this.grpJunctionPosition.SuspendLayout();
      this.grpPage.SuspendLayout();
      ((ISupportInitialize)this.errProvider).BeginInit();
      this.SuspendLayout();
      // 
      // btnPrint
      // 
      this.btnPrint.Location = new Point(12, 47);
      this.btnPrint.Name = GetString(69422);
      this.btnPrint.Size = new Size(120, 29);
      this.btnPrint.TabIndex = 1;
      this.btnPrint.Text = GetString(69442);
      this.btnPrint.UseVisualStyleBackColor = true;
      this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
      // 
      // ppcPreview
      // 
      this.ppcPreview.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.ppcPreview.Location = new Point(12, 148);
      this.ppcPreview.Name = GetString(69456);
      this.ppcPreview.Size = new Size(911, 431);
      this.ppcPreview.TabIndex = 6;
      this.ppcPreview.UseAntiAlias = true;
      // 
      // btnRefreshPreview
      // 
      this.btnRefreshPreview.Location = new Point(12, 14);
      this.btnRefreshPreview.Name = GetString(69498);
      this.btnRefreshPreview.Size = new Size(120, 29);
      this.btnRefreshPreview.TabIndex = 0;
      this.btnRefreshPreview.Text = GetString(69532);
      this.btnRefreshPreview.UseVisualStyleBackColor = true;
      this.btnRefreshPreview.Click += new EventHandler(this.btnRefreshPreview_Click);
      // 
      // dlgPageSetup
      // 
      this.dlgPageSetup.AllowMargins = false;
      this.dlgPageSetup.EnableMetric = true;
      // 
      // dlgPrint
      // 
      this.dlgPrint.UseEXDialog = true;
      // 
      // dlgPrintPreview
      // 
      this.dlgPrintPreview.AutoScrollMargin = new Size(0, 0);
      this.dlgPrintPreview.AutoScrollMinSize = new Size(0, 0);
      this.dlgPrintPreview.ClientSize = new Size(400, 300);
      this.dlgPrintPreview.Enabled = true;
      this.dlgPrintPreview.Icon = (Icon)resources.GetObject(GetString(69578));
      this.dlgPrintPreview.Name = GetString(69628);
      this.dlgPrintPreview.Visible = false;
      // 
      // txtXOffset
      // 
      this.txtXOffset.Location = new Point(146, 50);
      this.txtXOffset.Name = GetString(69668);
      this.txtXOffset.Size = new Size(38, 20);
      this.txtXOffset.TabIndex = 3;
      this.txtXOffset.Text = GetString(47272);
      this.txtXOffset.TextAlign = HorizontalAlignment.Right;
      this.txtXOffset.Enter += new EventHandler(this.txtXOffset_Enter);
      this.txtXOffset.KeyDown += new KeyEventHandler(this.txtXOffset_KeyDown);
      this.txtXOffset.Validating += new CancelEventHandler(this.txtXOffset_Validating);
      this.txtXOffset.Validated += new EventHandler(this.txtXOffset_Validated);
      // 
      // txtYOffset
      // 
      this.txtYOffset.Location = new Point(146, 80);
      this.txtYOffset.Name = GetString(69692);
      this.txtYOffset.Size = new Size(38, 20);
      this.txtYOffset.TabIndex = 5;
      this.txtYOffset.Text = GetString(47272);
      this.txtYOffset.TextAlign = HorizontalAlignment.Right;
      this.txtYOffset.Enter += new EventHandler(this.txtYOffset_Enter);
      this.txtYOffset.KeyDown += new KeyEventHandler(this.txtYOffset_KeyDown);
      this.txtYOffset.Validating += new CancelEventHandler(this.txtYOffset_Validating);
      this.txtYOffset.Validated += new EventHandler(this.txtYOffset_Validated);
      // 
      // grpJunctionPosition
      // 
      this.grpJunctionPosition.Controls.Add(this.rbCentreIncludingBackground);
      this.grpJunctionPosition.Controls.Add(this.rbCentreJunctionOnly);
      this.grpJunctionPosition.Controls.Add(this.chkAutoCentre);
      this.grpJunctionPosition.Controls.Add(this.lblPrintScale);
      this.grpJunctionPosition.Controls.Add(this.lblYOffset);
      this.grpJunctionPosition.Controls.Add(this.txtYOffset);
      this.grpJunctionPosition.Controls.Add(this.lblXOffset);
      this.grpJunctionPosition.Controls.Add(this.cboPrintScale);
      this.grpJunctionPosition.Controls.Add(this.txtXOffset);
      this.grpJunctionPosition.Location = new Point(141, 12);
      this.grpJunctionPosition.Name = GetString(6486);
      this.grpJunctionPosition.Size = new Size(367, 130);
      this.grpJunctionPosition.TabIndex = 4;
      this.grpJunctionPosition.TabStop = false;
      this.grpJunctionPosition.Text = GetString(69716);
      // 
      // rbCentreIncludingBackground
      // 
      this.rbCentreIncludingBackground.Location = new Point(203, 82);
      this.rbCentreIncludingBackground.Name = GetString(69774);
      this.rbCentreIncludingBackground.Size = new Size(158, 31);
      this.rbCentreIncludingBackground.TabIndex = 8;
      this.rbCentreIncludingBackground.Text = GetString(69832);
      this.rbCentreIncludingBackground.UseVisualStyleBackColor = true;
      this.rbCentreIncludingBackground.CheckedChanged += new EventHandler(this.rbCentreIncludingBackground_CheckedChanged);
      // 
      // rbCentreJunctionOnly
      // 
      this.rbCentreJunctionOnly.Checked = true;
      this.rbCentreJunctionOnly.Location = new Point(203, 45);
      this.rbCentreJunctionOnly.Name = GetString(69932);
      this.rbCentreJunctionOnly.Size = new Size(158, 31);
      this.rbCentreJunctionOnly.TabIndex = 7;
      this.rbCentreJunctionOnly.TabStop = true;
      this.rbCentreJunctionOnly.Text = GetString(69990);
      this.rbCentreJunctionOnly.UseVisualStyleBackColor = true;
      this.rbCentreJunctionOnly.CheckedChanged += new EventHandler(this.rbCentreJunctionOnly_CheckedChanged);
      // 
      // chkAutoCentre
      // 
      this.chkAutoCentre.Location = new Point(203, 20);
      this.chkAutoCentre.Name = GetString(70058);
      this.chkAutoCentre.Size = new Size(158, 20);
      this.chkAutoCentre.TabIndex = 6;
      this.chkAutoCentre.Text = GetString(70088);
      this.chkAutoCentre.UseVisualStyleBackColor = true;
      this.chkAutoCentre.CheckedChanged += new EventHandler(this.chkAutoCentre_CheckedChanged);
      // 
      // lblPrintScale
      // 
      this.lblPrintScale.AutoSize = true;
      this.lblPrintScale.Location = new Point(6, 23);
      this.lblPrintScale.Name = GetString(7602);
      this.lblPrintScale.Size = new Size(58, 13);
      this.lblPrintScale.TabIndex = 0;
      this.lblPrintScale.Text = GetString(70142);
      // 
      // lblYOffset
      // 
      this.lblYOffset.AutoSize = true;
      this.lblYOffset.Location = new Point(6, 83);
      this.lblYOffset.Name = GetString(7690);
      this.lblYOffset.Size = new Size(122, 13);
      this.lblYOffset.TabIndex = 4;
      this.lblYOffset.Text = GetString(70168);
      // 
      // lblXOffset
      // 
      this.lblXOffset.AutoSize = true;
      this.lblXOffset.Location = new Point(6, 53);
      this.lblXOffset.Name = GetString(7778);
      this.lblXOffset.Size = new Size(134, 13);
      this.lblXOffset.TabIndex = 2;
      this.lblXOffset.Text = GetString(70224);
      // 
      // cboPrintScale
      // 
      this.cboPrintScale.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cboPrintScale.FormattingEnabled = true;
      this.cboPrintScale.Location = new Point(123, 19);
      this.cboPrintScale.Name = GetString(70284);
      this.cboPrintScale.Size = new Size(61, 21);
      this.cboPrintScale.TabIndex = 1;
      this.cboPrintScale.SelectionChangeCommitted += new EventHandler(this.cboPrintScale_SelectionChangeCommitted);
      // 
      // grpPage
      // 
      this.grpPage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.grpPage.Controls.Add(this.lblOrientation);
      this.grpPage.Controls.Add(this.lblPrinter);
      this.grpPage.Controls.Add(this.cboPrinter);
      this.grpPage.Controls.Add(this.lblPaperSize);
      this.grpPage.Controls.Add(this.cboPaperSize);
      this.grpPage.Controls.Add(this.lblTitleBlockWidth);
      this.grpPage.Controls.Add(this.rbLandscape);
      this.grpPage.Controls.Add(this.txtTitleBlockWidth);
      this.grpPage.Controls.Add(this.rbPortrait);
      this.grpPage.Controls.Add(this.lblMarginWidth);
      this.grpPage.Controls.Add(this.txtMarginWidth);
      this.grpPage.Location = new Point(514, 12);
      this.grpPage.Name = GetString(6706);
      this.grpPage.Size = new Size(409, 130);
      this.grpPage.TabIndex = 5;
      this.grpPage.TabStop = false;
      this.grpPage.Text = GetString(70314);
      // 
      // lblOrientation
      // 
      this.lblOrientation.AutoSize = true;
      this.lblOrientation.Location = new Point(12, 82);
      this.lblOrientation.Name = GetString(58568);
      this.lblOrientation.Size = new Size(86, 13);
      this.lblOrientation.TabIndex = 8;
      this.lblOrientation.Text = GetString(70338);
      // 
      // lblPrinter
      // 
      this.lblPrinter.AutoSize = true;
      this.lblPrinter.Location = new Point(12, 27);
      this.lblPrinter.Name = GetString(44228);
      this.lblPrinter.Size = new Size(37, 13);
      this.lblPrinter.TabIndex = 0;
      this.lblPrinter.Text = GetString(70374);
      // 
      // cboPrinter
      // 
      this.cboPrinter.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cboPrinter.FormattingEnabled = true;
      this.cboPrinter.Location = new Point(75, 22);
      this.cboPrinter.Name = GetString(70392);
      this.cboPrinter.Size = new Size(140, 21);
      this.cboPrinter.TabIndex = 1;
      this.cboPrinter.SelectionChangeCommitted += new EventHandler(this.cboPrinter_SelectionChangeCommitted);
      // 
      // lblPaperSize
      // 
      this.lblPaperSize.AutoSize = true;
      this.lblPaperSize.Location = new Point(12, 52);
      this.lblPaperSize.Name = GetString(44262);
      this.lblPaperSize.Size = new Size(55, 13);
      this.lblPaperSize.TabIndex = 4;
      this.lblPaperSize.Text = GetString(70418);
      // 
      // cboPaperSize
      // 
      this.cboPaperSize.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cboPaperSize.FormattingEnabled = true;
      this.cboPaperSize.Location = new Point(114, 49);
      this.cboPaperSize.Name = GetString(70440);
      this.cboPaperSize.Size = new Size(101, 21);
      this.cboPaperSize.TabIndex = 5;
      this.cboPaperSize.SelectionChangeCommitted += new EventHandler(this.cboPaperSize_SelectionChangeCommitted);
      // 
      // lblTitleBlockWidth
      // 
      this.lblTitleBlockWidth.AutoSize = true;
      this.lblTitleBlockWidth.Location = new Point(226, 52);
      this.lblTitleBlockWidth.Margin = new Padding(8, 0, 3, 0);
      this.lblTitleBlockWidth.Name = GetString(44338);
      this.lblTitleBlockWidth.Size = new Size(105, 13);
      this.lblTitleBlockWidth.TabIndex = 6;
      this.lblTitleBlockWidth.Text = GetString(70466);
      // 
      // rbLandscape
      // 
      this.rbLandscape.AutoSize = true;
      this.rbLandscape.Checked = true;
      this.rbLandscape.Location = new Point(114, 102);
      this.rbLandscape.Name = GetString(70512);
      this.rbLandscape.Size = new Size(78, 17);
      this.rbLandscape.TabIndex = 10;
      this.rbLandscape.TabStop = true;
      this.rbLandscape.Text = GetString(70540);
      this.rbLandscape.UseVisualStyleBackColor = true;
      this.rbLandscape.CheckedChanged += new EventHandler(this.rbOrientation_CheckedChanged);
      // 
      // txtTitleBlockWidth
      // 
      this.txtTitleBlockWidth.Location = new Point(337, 49);
      this.txtTitleBlockWidth.Name = GetString(70562);
      this.txtTitleBlockWidth.Size = new Size(38, 20);
      this.txtTitleBlockWidth.TabIndex = 7;
      this.txtTitleBlockWidth.Text = GetString(47272);
      this.txtTitleBlockWidth.TextAlign = HorizontalAlignment.Right;
      this.txtTitleBlockWidth.Enter += new EventHandler(this.txtTitleBlockWidth_Enter);
      this.txtTitleBlockWidth.KeyDown += new KeyEventHandler(this.txtTitleBlockWidth_KeyDown);
      this.txtTitleBlockWidth.Validating += new CancelEventHandler(this.txtTitleBlockWidth_Validating);
      this.txtTitleBlockWidth.Validated += new EventHandler(this.txtTitleBlockWidth_Validated);
      // 
      // rbPortrait
      // 
      this.rbPortrait.AutoSize = true;
      this.rbPortrait.Location = new Point(114, 80);
      this.rbPortrait.Name = GetString(70602);
      this.rbPortrait.Size = new Size(61, 17);
      this.rbPortrait.TabIndex = 9;
      this.rbPortrait.Text = GetString(70628);
      this.rbPortrait.UseVisualStyleBackColor = true;
      this.rbPortrait.CheckedChanged += new EventHandler(this.rbOrientation_CheckedChanged);
      // 
      // lblMarginWidth
      // 
      this.lblMarginWidth.AutoSize = true;
      this.lblMarginWidth.Location = new Point(226, 27);
      this.lblMarginWidth.Margin = new Padding(8, 0, 3, 0);
      this.lblMarginWidth.Name = GetString(44158);
      this.lblMarginWidth.Size = new Size(64, 13);
      this.lblMarginWidth.TabIndex = 2;
      this.lblMarginWidth.Text = GetString(70650);
      // 
      // txtMarginWidth
      // 
      this.txtMarginWidth.Location = new Point(337, 24);
      this.txtMarginWidth.Name = GetString(70676);
      this.txtMarginWidth.Size = new Size(38, 20);
      this.txtMarginWidth.TabIndex = 3;
      this.txtMarginWidth.Text = GetString(47272);
      this.txtMarginWidth.TextAlign = HorizontalAlignment.Right;
      this.txtMarginWidth.Enter += new EventHandler(this.txtMarginWidth_Enter);
      this.txtMarginWidth.KeyDown += new KeyEventHandler(this.txtMarginWidth_KeyDown);
      this.txtMarginWidth.Validating += new CancelEventHandler(this.txtMarginWidth_Validating);
      this.txtMarginWidth.Validated += new EventHandler(this.txtMarginWidth_Validated);
      // 
      // errProvider
      // 
      this.errProvider.ContainerControl = this;
      // 
      // btnPrintWithDialog
      // 
      this.btnPrintWithDialog.Location = new Point(12, 80);
      this.btnPrintWithDialog.Name = GetString(70698);
      this.btnPrintWithDialog.Size = new Size(123, 29);
      this.btnPrintWithDialog.TabIndex = 2;
      this.btnPrintWithDialog.Text = GetString(70742);
      this.btnPrintWithDialog.UseVisualStyleBackColor = true;
      this.btnPrintWithDialog.Click += new EventHandler(this.btnPrintWithDialog_Click);
      // 
      // btnClose
      // 
      this.btnClose.DialogResult = DialogResult.Cancel;
      this.btnClose.Location = new Point(12, 113);
      this.btnClose.Name = GetString(60130);
      this.btnClose.Size = new Size(123, 29);
      this.btnClose.TabIndex = 3;
      this.btnClose.Text = GetString(8474);
      this.btnClose.UseVisualStyleBackColor = true;
      this.btnClose.Click += new EventHandler(this.btnClose_Click);
      // 
      // PrintLayoutForm
      // 
      this.AutoScaleDimensions = new SizeF(6f, 13f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.btnClose;
      this.ClientSize = new Size(935, 591);
      this.Controls.Add(this.btnClose);
      this.Controls.Add(this.btnPrintWithDialog);
      this.Controls.Add(this.grpPage);
      this.Controls.Add(this.grpJunctionPosition);
      this.Controls.Add(this.btnRefreshPreview);
      this.Controls.Add(this.ppcPreview);
      this.Controls.Add(this.btnPrint);
      this.Icon = (Icon)resources.GetObject(GetString(1434));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = GetString(70784);
      this.SizeGripStyle = SizeGripStyle.Show;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = GetString(70832);
      this.FormClosing += new FormClosingEventHandler(this.PrintLayoutForm_FormClosing);
      this.Load += new EventHandler(this.PrintLayoutForm_Load);
      this.grpJunctionPosition.ResumeLayout(false);
      this.grpJunctionPosition.PerformLayout();
      this.grpPage.ResumeLayout(false);
      this.grpPage.PerformLayout();
      ((ISupportInitialize)this.errProvider).EndInit();
      this.ResumeLayout(false);
      }

    /// <summary>
    /// Combo box item for one scale: stores the denominator and a display text, e.g. 500 gives
    /// "1:500".
    /// </summary>
    private class PrintScaleOption {
      private readonly int _intScale;

      public PrintScaleOption(int scale) {
        _intScale = scale;

        ScaleText = $@"1:{scale}";
        }

      public int GetDenominator() => _intScale;

      public string ScaleText { get; }
      }
    }
  }
