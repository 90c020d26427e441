/*
 * Dialog that lets the user choose a phase letter and a phase type for a SignalPhase, and hands
 * the choices back through GetPhaseIndex and GetPhaseType rather than writing them to the phase.
 * The constructor seeds both results from the phase. On Load, the combo box is filled from the
 * phase's GetPhases list and the radio buttons are set from its current type. Validating the combo
 * copies the selected item's PhaseNumber into the index result, and one shared CheckedChanged
 * handler copies the checked, available type into the type result. OK closes only when every child
 * validates.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public class frmPhaseEdit : Form
{
  private readonly SignalPhase phase;

  private SignalPhase.ePhaseType phaseType;

  /// <summary>
  /// Result index; becomes -1 when the combo has no selection after validation.
  /// </summary>
  private int phaseIndex;

  private IContainer components;

  private ErrorProvider errorProvider;

  private GroupBox groupBox1;

  private Label label1;

  private Button cmdOK;

  private ComboBox cboPhaseNum;

  private GroupBox groupBox2;

  private RadioButton optPhaseIndicativeArrow;

  private RadioButton optPhaseFilterArrow;

  private RadioButton optPhasePedestrian;

  private RadioButton optPhaseTraffic;

  private Button cmdCancel;

  private Panel panel3;

  private Label label2;

  public frmPhaseEdit(SignalPhase editPhase)
  {
    this.InitializeComponent();
    // Subscribed after InitializeComponent so that setting SelectedIndex in LoadPhaseList also
    // runs this handler.
    this.cboPhaseNum.SelectedIndexChanged += new EventHandler(this.cboPhaseNum_SelectedIndexChanged);
    this.phase = editPhase;
    this.phaseIndex = editPhase.PhaseNumber;
    this.phaseType = editPhase.PhaseType;
  }

  public SignalPhase.ePhaseType GetPhaseType() => this.phaseType;

  public int GetPhaseIndex() => this.phaseIndex;

  private void frmPhaseEdit_Load(object sender, EventArgs e)
  {
    this.AutoValidate = AutoValidate.EnableAllowFocusChange;
    this.LoadPhaseList();
    this.UpdatePhaseTypeOptions();
  }

  private void LoadPhaseList()
  {
    this.cboPhaseNum.Items.Clear();
    this.cboPhaseNum.DisplayMember = "PhaseLetter";
    int num1 = -1;
    foreach (SignalPhase signalPhase in this.phase.GetPhases())
    {
      int num2 = this.cboPhaseNum.Items.Add((object) signalPhase);
      // Matches by reference, so only the edited phase object itself is preselected; with no match
      // the index stays -1 and the text is cleared.
      if (signalPhase == this.phase)
        num1 = num2;
    }
    this.cboPhaseNum.SelectedIndex = num1;
    if (num1 != -1)
      return;
    this.cboPhaseNum.Text = "";
  }

  private void cboPhaseNum_MouseWheel(object sender, MouseEventArgs e) => this.cboPhaseNum.Focus();

  private void cboPhaseNum_Validating(object sender, CancelEventArgs e)
  {
    int phaseNumber = this.cboPhaseNum.SelectedItem == null ? -1 : ((SignalPhase) this.cboPhaseNum.SelectedItem).PhaseNumber;
    // The upper bound is inclusive: with 4 phases, numbers 0 through 4 pass, while no selection
    // gives -1 and fails.
    if (phaseNumber >= 0 && phaseNumber <= this.phase.GetPhases().Count)
    {
      this.errorProvider.SetError((Control) this.cboPhaseNum, "");
    }
    else
    {
      this.errorProvider.SetError((Control) this.cboPhaseNum, "Phase Letter not valid");
      // Cancelling keeps the Validated handler from running, so phaseIndex keeps its previous
      // value.
      e.Cancel = true;
    }
  }

  private void cboPhaseNum_Validated(object sender, EventArgs e)
  {
    if (this.cboPhaseNum.SelectedItem == null)
      this.phaseIndex = -1;
    else
      this.phaseIndex = ((SignalPhase) this.cboPhaseNum.SelectedItem).PhaseNumber;
  }

  private void cboPhaseNum_KeyDown(object sender, KeyEventArgs e)
  {
    if (e.KeyCode != Keys.Return)
      return;
    // Enter moves focus onward, which triggers validation of the combo.
    this.SelectNextControl((Control) this.cboPhaseNum, true, true, true, true);
  }

  private void UpdatePhaseTypeOptions()
  {
    this.optPhaseTraffic.Enabled = true;
    this.optPhasePedestrian.Enabled = true;
    this.optPhaseFilterArrow.Enabled = true;
    this.optPhaseIndicativeArrow.Enabled = true;
    // The current type's button is checked before unavailable types are disabled, so that button
    // can stay checked while disabled.
    if (this.phase.PhaseType == SignalPhase.ePhaseType.FullGreen)
      this.optPhaseTraffic.Checked = true;
    if (this.phase.PhaseType == SignalPhase.ePhaseType.Pedestrian)
      this.optPhasePedestrian.Checked = true;
    if (this.phase.PhaseType == SignalPhase.ePhaseType.FilterArrow)
      this.optPhaseFilterArrow.Checked = true;
    if (this.phase.PhaseType == SignalPhase.ePhaseType.IndicativeArrow)
      this.optPhaseIndicativeArrow.Checked = true;
    if (!this.phase.PhaseTypeAvailable(SignalPhase.ePhaseType.FullGreen))
      this.optPhaseTraffic.Enabled = false;
    if (!this.phase.PhaseTypeAvailable(SignalPhase.ePhaseType.Pedestrian))
      this.optPhasePedestrian.Enabled = false;
    if (!this.phase.PhaseTypeAvailable(SignalPhase.ePhaseType.FilterArrow))
      this.optPhaseFilterArrow.Enabled = false;
    if (this.phase.PhaseTypeAvailable(SignalPhase.ePhaseType.IndicativeArrow))
      return;
    this.optPhaseIndicativeArrow.Enabled = false;
  }

  /// <summary>
  /// Shared by all four radio buttons; a checked but unavailable type leaves phaseType unchanged.
  /// </summary>
  private void optPhaseTraffic_CheckedChanged(object sender, EventArgs e)
  {
    if (this.optPhaseTraffic.Checked && this.phase.PhaseTypeAvailable(SignalPhase.ePhaseType.FullGreen))
      this.phaseType = SignalPhase.ePhaseType.FullGreen;
    if (this.optPhasePedestrian.Checked && this.phase.PhaseTypeAvailable(SignalPhase.ePhaseType.Pedestrian))
      this.phaseType = SignalPhase.ePhaseType.Pedestrian;
    if (this.optPhaseFilterArrow.Checked && this.phase.PhaseTypeAvailable(SignalPhase.ePhaseType.FilterArrow))
      this.phaseType = SignalPhase.ePhaseType.FilterArrow;
    if (!this.optPhaseIndicativeArrow.Checked || !this.phase.PhaseTypeAvailable(SignalPhase.ePhaseType.IndicativeArrow))
      return;
    this.phaseType = SignalPhase.ePhaseType.IndicativeArrow;
  }

  private void cboPhaseNum_SelectedIndexChanged(object sender, EventArgs e) => this.Validate();

  private void cmdOK_Click(object sender, EventArgs e)
  {
    if (!this.ValidateChildren())
    {
      MessageBox.Show("One or more required items have not been completed", "quickGreen Intergreen Calculator");
      // cmdOK's designed DialogResult is OK, so it is reset to None here to keep the dialog open.
      this.DialogResult = DialogResult.None;
    }
    else
    {
      this.DialogResult = DialogResult.OK;
      this.Close();
    }
  }

  /// <summary>
  /// Cancel is also the form's CancelButton, so Escape ends here with DialogResult.Cancel.
  /// </summary>
  private void cmdCancel_Click(object sender, EventArgs e) => this.Close();

  protected override void Dispose(bool disposing)
  {
    if (disposing && this.components != null)
      this.components.Dispose();
    base.Dispose(disposing);
  }


  /// <summary>
  /// Designer layout. The combo uses DropDownList, so its only values are the list items.
  /// </summary>
  private void InitializeComponent()
  {
    this.components = (IContainer) new System.ComponentModel.Container();
    ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (frmPhaseEdit));
    this.errorProvider = new ErrorProvider(this.components);
    this.groupBox1 = new GroupBox();
    this.label2 = new Label();
    this.groupBox2 = new GroupBox();
    this.panel3 = new Panel();
    this.optPhaseIndicativeArrow = new RadioButton();
    this.optPhaseFilterArrow = new RadioButton();
    this.optPhasePedestrian = new RadioButton();
    this.optPhaseTraffic = new RadioButton();
    this.cboPhaseNum = new ComboBox();
    this.label1 = new Label();
    this.cmdOK = new Button();
    this.cmdCancel = new Button();
    ((ISupportInitialize) this.errorProvider).BeginInit();
    this.groupBox1.SuspendLayout();
    this.groupBox2.SuspendLayout();
    this.SuspendLayout();
    this.errorProvider.ContainerControl = (ContainerControl) this;
    this.groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
    this.groupBox1.Controls.Add((Control) this.label2);
    this.groupBox1.Controls.Add((Control) this.groupBox2);
    this.groupBox1.Controls.Add((Control) this.cboPhaseNum);
    this.groupBox1.Controls.Add((Control) this.label1);
    this.groupBox1.Location = new System.Drawing.Point(14, 6);
    this.groupBox1.Name = "groupBox1";
    this.groupBox1.Size = new System.Drawing.Size(154, 247);
    this.groupBox1.TabIndex = 0;
    this.groupBox1.TabStop = false;
    this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
    this.label2.CausesValidation = false;
    this.label2.Location = new System.Drawing.Point(12, 184);
    this.label2.Name = "label2";
    this.label2.Size = new System.Drawing.Size(122, 48);
    this.label2.TabIndex = 3;
    this.label2.Text = "The Phase Type cannot be changed if it controls any Lanes or crossings";
    this.groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
    this.groupBox2.Controls.Add((Control) this.panel3);
    this.groupBox2.Controls.Add((Control) this.optPhaseIndicativeArrow);
    this.groupBox2.Controls.Add((Control) this.optPhaseFilterArrow);
    this.groupBox2.Controls.Add((Control) this.optPhasePedestrian);
    this.groupBox2.Controls.Add((Control) this.optPhaseTraffic);
    this.groupBox2.Location = new System.Drawing.Point(10, 52);
    this.groupBox2.Name = "groupBox2";
    this.groupBox2.Size = new System.Drawing.Size(125, 123);
    this.groupBox2.TabIndex = 2;
    this.groupBox2.TabStop = false;
    this.groupBox2.Text = "Phase Type";
    this.panel3.Location = new System.Drawing.Point(-153, 8);
    this.panel3.Name = "panel3";
    this.panel3.Size = new System.Drawing.Size(153, 237);
    this.panel3.TabIndex = 0;
    this.optPhaseIndicativeArrow.Location = new System.Drawing.Point(6, 85);
    this.optPhaseIndicativeArrow.Name = "optPhaseIndicativeArrow";
    this.optPhaseIndicativeArrow.Size = new System.Drawing.Size(75, 31);
    this.optPhaseIndicativeArrow.TabIndex = 3;
    this.optPhaseIndicativeArrow.TabStop = true;
    this.optPhaseIndicativeArrow.Text = "Indicative Arrow";
    this.optPhaseIndicativeArrow.UseVisualStyleBackColor = true;
    this.optPhaseIndicativeArrow.CheckedChanged += new EventHandler(this.optPhaseTraffic_CheckedChanged);
    this.optPhaseFilterArrow.AutoSize = true;
    this.optPhaseFilterArrow.Location = new System.Drawing.Point(6, 62);
    this.optPhaseFilterArrow.Name = "optPhaseFilterArrow";
    this.optPhaseFilterArrow.Size = new System.Drawing.Size(77, 17);
    this.optPhaseFilterArrow.TabIndex = 2;
    this.optPhaseFilterArrow.TabStop = true;
    this.optPhaseFilterArrow.Text = "Filter Arrow";
    this.optPhaseFilterArrow.UseVisualStyleBackColor = true;
    this.optPhaseFilterArrow.CheckedChanged += new EventHandler(this.optPhaseTraffic_CheckedChanged);
    this.optPhasePedestrian.AutoSize = true;
    this.optPhasePedestrian.Location = new System.Drawing.Point(6, 42);
    this.optPhasePedestrian.Name = "optPhasePedestrian";
    this.optPhasePedestrian.Size = new System.Drawing.Size(75, 17);
    this.optPhasePedestrian.TabIndex = 1;
    this.optPhasePedestrian.TabStop = true;
    this.optPhasePedestrian.Text = "Pedestrian";
    this.optPhasePedestrian.UseVisualStyleBackColor = true;
    this.optPhasePedestrian.CheckedChanged += new EventHandler(this.optPhaseTraffic_CheckedChanged);
    this.optPhaseTraffic.AutoSize = true;
    this.optPhaseTraffic.Location = new System.Drawing.Point(6, 19);
    this.optPhaseTraffic.Name = "optPhaseTraffic";
    this.optPhaseTraffic.Size = new System.Drawing.Size(100, 17);
    this.optPhaseTraffic.TabIndex = 0;
    this.optPhaseTraffic.TabStop = true;
    this.optPhaseTraffic.Text = "3 Aspect Traffic";
    this.optPhaseTraffic.UseVisualStyleBackColor = true;
    this.optPhaseTraffic.CheckedChanged += new EventHandler(this.optPhaseTraffic_CheckedChanged);
    this.cboPhaseNum.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
    this.cboPhaseNum.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
    this.cboPhaseNum.AutoCompleteSource = AutoCompleteSource.ListItems;
    this.cboPhaseNum.DropDownStyle = ComboBoxStyle.DropDownList;
    this.cboPhaseNum.FormattingEnabled = true;
    this.cboPhaseNum.Location = new System.Drawing.Point(79, 16);
    this.cboPhaseNum.Name = "cboPhaseNum";
    this.cboPhaseNum.Size = new System.Drawing.Size(55, 21);
    this.cboPhaseNum.TabIndex = 1;
    this.cboPhaseNum.KeyDown += new KeyEventHandler(this.cboPhaseNum_KeyDown);
    this.cboPhaseNum.Validating += new CancelEventHandler(this.cboPhaseNum_Validating);
    this.cboPhaseNum.Validated += new EventHandler(this.cboPhaseNum_Validated);
    this.cboPhaseNum.MouseWheel += new MouseEventHandler(this.cboPhaseNum_MouseWheel);
    this.label1.AutoSize = true;
    this.label1.Location = new System.Drawing.Point(6, 16);
    this.label1.Name = "label1";
    this.label1.Size = new System.Drawing.Size(67, 13);
    this.label1.TabIndex = 0;
    this.label1.Text = "Phase Letter";
    this.cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
    this.cmdOK.DialogResult = DialogResult.OK;
    this.cmdOK.Location = new System.Drawing.Point(52, 259);
    this.cmdOK.Name = "cmdOK";
    this.cmdOK.Size = new System.Drawing.Size(54, 23);
    this.cmdOK.TabIndex = 1;
    this.cmdOK.Text = "OK";
    this.cmdOK.UseVisualStyleBackColor = true;
    this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
    this.cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
    this.cmdCancel.DialogResult = DialogResult.Cancel;
    this.cmdCancel.Location = new System.Drawing.Point(112, 259);
    this.cmdCancel.Name = "cmdCancel";
    this.cmdCancel.Size = new System.Drawing.Size(54, 23);
    this.cmdCancel.TabIndex = 2;
    this.cmdCancel.Text = "Cancel";
    this.cmdCancel.UseVisualStyleBackColor = true;
    this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
    this.AcceptButton = (IButtonControl) this.cmdOK;
    this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
    this.AutoScaleMode = AutoScaleMode.Font;
    this.CancelButton = (IButtonControl) this.cmdCancel;
    this.ClientSize = new System.Drawing.Size(183, 289);
    this.Controls.Add((Control) this.cmdCancel);
    this.Controls.Add((Control) this.cmdOK);
    this.Controls.Add((Control) this.groupBox1);
    this.FormBorderStyle = FormBorderStyle.FixedDialog;
    this.Icon = (System.Drawing.Icon) componentResourceManager.GetObject("$this.Icon");
    this.MaximizeBox = false;
    this.MinimizeBox = false;
    this.Name = nameof (frmPhaseEdit);
    this.StartPosition = FormStartPosition.CenterParent;
    this.Text = "Edit Phase";
    this.Load += new EventHandler(this.frmPhaseEdit_Load);
    ((ISupportInitialize) this.errorProvider).EndInit();
    this.groupBox1.ResumeLayout(false);
    this.groupBox1.PerformLayout();
    this.groupBox2.ResumeLayout(false);
    this.groupBox2.PerformLayout();
    this.ResumeLayout(false);
  }
}
