/*
 * Shows a dialog for picking one signal phase from the collection that the given phase belongs to,
 * and a phase type from four radio buttons. The constructor copies the phase's number and type
 * into fields. On Load the combo box is filled and the radio buttons are checked and enabled from
 * the phase. Changing the combo box starts validation: a selected number within range is stored in
 * phaseIndex, and radio changes update phaseType. Callers read both results through CurrentPhase
 * and PhaseIndex once the dialog returns OK.
 */
namespace TrafficSignals2
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using App.Routing;
	using Resources3;
	using Signals3;

	public class SignalPhaseForm : Form
	{
		/// <summary>
		/// Source phase: its collection fills the combo box, and its IsActiveAs answers decide
		/// which type buttons stay enabled.
		/// </summary>
		private readonly SignalPhase phase;

		private SignalPhase.ePhaseType phaseType;

		/// <summary>
		/// Starts as the phase's own number and becomes -1 if validation passes with nothing
		/// selected.
		/// </summary>
		private int phaseIndex;

		private IContainer components;

		private ErrorProvider errorProvider;

		private GroupBox groupBoxMain;

		private Label labelPhase;

		private Button buttonOk;

		private ComboBox comboBoxPhase;

		private GroupBox groupBoxType;

		private Panel panelSpacer;

		private RadioButton radioButtonIndicativeArrow;

		private RadioButton radioButtonFilterArrow;

		private RadioButton radioButtonPedestrian;

		private RadioButton radioButtonFullGreen;

		private Button buttonCancel;

		private Label labelNote;

		static SignalPhaseForm()
		{
			ResourceStrings.xhr();
		}

		public SignalPhaseForm(SignalPhase phase)
		{
			this.InitializeComponent();
			// This handler is attached only after InitializeComponent, so the first event it sees
			// comes from FillPhases setting SelectedIndex during Load.
			this.comboBoxPhase.SelectedIndexChanged += new System.EventHandler(this.comboBoxPhase_SelectedIndexChanged);
			this.phase = phase;
			this.phaseIndex = phase.GetNumber();
			this.phaseType = phase.PhaseType;
		}

		public SignalPhase.ePhaseType CurrentPhase()
		{
			return this.phaseType;
		}

		public int PhaseIndex()
		{
			return this.phaseIndex;
		}

		private void SignalPhaseForm_Load(object sender, System.EventArgs e)
		{
			// With this mode a failed validation does not hold focus in the combo box, so the user
			// can still reach Cancel.
			this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			this.FillPhases();
			this.UpdatePhaseTypeButtons();
		}

		private void FillPhases()
		{
			int selectedIndex;
			this.comboBoxPhase.Items.Clear();
			this.comboBoxPhase.DisplayMember = "PhaseLetter";
			selectedIndex = -1;
			IEnumerator<SignalPhase> enumerator = ((StopCollection)this.phase.GetCollection()).GetEnumerator();
			try
			{
				int index;
				SignalPhase item;
				while (enumerator.MoveNext())
				{
					item = enumerator.Current;
					index = this.comboBoxPhase.Items.Add(item);
					// This compares references, so only the exact phase object passed in is
					// preselected.
					if ((object)item == this.phase)
					{
						selectedIndex = index;
					}
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
			// Setting SelectedIndex raises SelectedIndexChanged, which runs validation; -1 leaves
			// the box empty.
			this.comboBoxPhase.SelectedIndex = selectedIndex;
			if (selectedIndex == -1)
			{
				this.comboBoxPhase.Text = "";
			}
		}

		private void comboBoxPhase_MouseWheel(object sender, MouseEventArgs e)
		{
			this.comboBoxPhase.Focus();
		}

		private void comboBoxPhase_Validating(object sender, CancelEventArgs e)
		{
			SignalPhase selected = this.comboBoxPhase.SelectedItem as SignalPhase;
			int number = selected != null ? selected.GetNumber() : -1;
			// Accepts numbers from 0 up to and including the count. With a count of 4, values 0
			// through 4 pass, and no selection (-1) fails.
			if (number < 0 || number > ((StopCollection)this.phase.GetCollection()).GetCount())
			{
				this.errorProvider.SetError(this.comboBoxPhase, ResourceStrings.xhw(95132));
				// Cancelling skips comboBoxPhase_Validated, so phaseIndex keeps its last valid
				// value.
				e.Cancel = true;
				return;
			}
			this.errorProvider.SetError(this.comboBoxPhase, "");
		}

		private void comboBoxPhase_Validated(object sender, System.EventArgs e)
		{
			if (this.comboBoxPhase.SelectedItem != null)
			{
				this.phaseIndex = ((SignalPhase)this.comboBoxPhase.SelectedItem).GetNumber();
				return;
			}
			this.phaseIndex = -1;
		}

		private void comboBoxPhase_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				// Enter moves forward to the next tab stop, including nested controls, and wraps
				// around.
				this.SelectNextControl(this.comboBoxPhase, true, true, true, true);
			}
		}

		/// <summary>
		/// All four buttons are enabled first, the one matching the phase's type is checked, and
		/// then types the phase is not active as are disabled. A checked button can end up
		/// disabled.
		/// </summary>
		private void UpdatePhaseTypeButtons()
		{
			this.radioButtonFullGreen.Enabled = true;
			this.radioButtonPedestrian.Enabled = true;
			this.radioButtonFilterArrow.Enabled = true;
			this.radioButtonIndicativeArrow.Enabled = true;
			if (this.phase.PhaseType == SignalPhase.ePhaseType.FullGreen)
			{
				this.radioButtonFullGreen.Checked = true;
			}
			if (this.phase.PhaseType == SignalPhase.ePhaseType.Pedestrian)
			{
				this.radioButtonPedestrian.Checked = true;
			}
			if (this.phase.PhaseType == SignalPhase.ePhaseType.FilterArrow)
			{
				this.radioButtonFilterArrow.Checked = true;
			}
			if (this.phase.PhaseType == SignalPhase.ePhaseType.IndicativeArrow)
			{
				this.radioButtonIndicativeArrow.Checked = true;
			}
			if (!this.phase.IsActiveAs(SignalPhase.ePhaseType.FullGreen))
			{
				this.radioButtonFullGreen.Enabled = false;
			}
			if (!this.phase.IsActiveAs(SignalPhase.ePhaseType.Pedestrian))
			{
				this.radioButtonPedestrian.Enabled = false;
			}
			if (!this.phase.IsActiveAs(SignalPhase.ePhaseType.FilterArrow))
			{
				this.radioButtonFilterArrow.Enabled = false;
			}
			if (!this.phase.IsActiveAs(SignalPhase.ePhaseType.IndicativeArrow))
			{
				this.radioButtonIndicativeArrow.Enabled = false;
			}
		}

		/// <summary>
		/// Each button raises this when it is checked and when it is unchecked. phaseType changes
		/// only for a checked button whose type is active, so otherwise the previous value is kept.
		/// </summary>
		private void radioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.radioButtonFullGreen.Checked && this.phase.IsActiveAs(SignalPhase.ePhaseType.FullGreen))
			{
				this.phaseType = SignalPhase.ePhaseType.FullGreen;
			}
			if (this.radioButtonPedestrian.Checked && this.phase.IsActiveAs(SignalPhase.ePhaseType.Pedestrian))
			{
				this.phaseType = SignalPhase.ePhaseType.Pedestrian;
			}
			if (this.radioButtonFilterArrow.Checked && this.phase.IsActiveAs(SignalPhase.ePhaseType.FilterArrow))
			{
				this.phaseType = SignalPhase.ePhaseType.FilterArrow;
			}
			if (this.radioButtonIndicativeArrow.Checked && this.phase.IsActiveAs(SignalPhase.ePhaseType.IndicativeArrow))
			{
				this.phaseType = SignalPhase.ePhaseType.IndicativeArrow;
			}
		}

		private void comboBoxPhase_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Validation runs on each change, so the error icon and phaseIndex follow the pick
			// without waiting for focus to leave the box.
			this.Validate();
		}

		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			// The OK button has no DialogResult of its own, so the form closes with OK only after
			// every child passes validation.
			if (this.ValidateChildren())
			{
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
				this.Close();
				return;
			}
			// When validation fails the form stays open with no DialogResult set.
			MessageBox.Show(ResourceStrings.xhw(7444), ResourceStrings.xhw(1488));
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// buttonCancel carries DialogResult.Cancel, so the form closes with Cancel.
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The OK button's DialogResult is None, so buttonOk_Click alone decides whether the form
		/// closes with OK. All four radio buttons share one CheckedChanged handler.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources;
			this.components = new System.ComponentModel.Container();
			resources = new System.ComponentModel.ComponentResourceManager(typeof(SignalPhaseForm));
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.groupBoxMain = new System.Windows.Forms.GroupBox();
			this.labelNote = new System.Windows.Forms.Label();
			this.groupBoxType = new System.Windows.Forms.GroupBox();
			this.panelSpacer = new System.Windows.Forms.Panel();
			this.radioButtonIndicativeArrow = new System.Windows.Forms.RadioButton();
			this.radioButtonFilterArrow = new System.Windows.Forms.RadioButton();
			this.radioButtonPedestrian = new System.Windows.Forms.RadioButton();
			this.radioButtonFullGreen = new System.Windows.Forms.RadioButton();
			this.comboBoxPhase = new System.Windows.Forms.ComboBox();
			this.labelPhase = new System.Windows.Forms.Label();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)this.errorProvider).BeginInit();
			this.groupBoxMain.SuspendLayout();
			this.groupBoxType.SuspendLayout();
			this.SuspendLayout();
			this.errorProvider.ContainerControl = this;
			this.groupBoxMain.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.groupBoxMain.Controls.Add(this.labelNote);
			this.groupBoxMain.Controls.Add(this.groupBoxType);
			this.groupBoxMain.Controls.Add(this.comboBoxPhase);
			this.groupBoxMain.Controls.Add(this.labelPhase);
			this.groupBoxMain.Location = (new Point(14, 6));
			this.groupBoxMain.Name = ResourceStrings.xhw(6486);
			this.groupBoxMain.Size = (new Size(154, 247));
			this.groupBoxMain.TabIndex = 0;
			this.groupBoxMain.TabStop = false;
			this.labelNote.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.labelNote.CausesValidation = false;
			this.labelNote.Location = (new Point(12, 184));
			this.labelNote.Name = ResourceStrings.xhw(7690);
			this.labelNote.Size = (new Size(122, 48));
			this.labelNote.TabIndex = 3;
			this.labelNote.Text = "\x81ea\x822c\x8ecaPC\x3067\x7279\x6b8a\x5206\x6cc1\x3092\x4f7f\x4f53";
			this.groupBoxType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.groupBoxType.Controls.Add(this.panelSpacer);
			this.groupBoxType.Controls.Add(this.radioButtonIndicativeArrow);
			this.groupBoxType.Controls.Add(this.radioButtonFilterArrow);
			this.groupBoxType.Controls.Add(this.radioButtonPedestrian);
			this.groupBoxType.Controls.Add(this.radioButtonFullGreen);
			this.groupBoxType.Location = (new Point(10, 52));
			this.groupBoxType.Name = ResourceStrings.xhw(6706);
			this.groupBoxType.Size = (new Size(125, 123));
			this.groupBoxType.TabIndex = 2;
			this.groupBoxType.TabStop = false;
			this.groupBoxType.Text = "\x30d5\x30a7\x30fc\x30ba\x8ffd\x52a0\x6642";
			this.panelSpacer.Location = (new Point(-153, 8));
			this.panelSpacer.Name = ResourceStrings.xhw(44212);
			this.panelSpacer.Size = (new Size(153, 237));
			this.panelSpacer.TabIndex = 0;
			this.radioButtonIndicativeArrow.Location = (new Point(6, 85));
			this.radioButtonIndicativeArrow.Name = ResourceStrings.xhw(95348);
			this.radioButtonIndicativeArrow.Size = (new Size(75, 31));
			this.radioButtonIndicativeArrow.TabIndex = 3;
			this.radioButtonIndicativeArrow.TabStop = true;
			this.radioButtonIndicativeArrow.Text = "\x30dd\x30f3\x30d7";
			this.radioButtonIndicativeArrow.UseVisualStyleBackColor = true;
			this.radioButtonIndicativeArrow.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			this.radioButtonFilterArrow.AutoSize = true;
			this.radioButtonFilterArrow.Location = (new Point(6, 62));
			this.radioButtonFilterArrow.Name = ResourceStrings.xhw(95398);
			this.radioButtonFilterArrow.Size = (new Size(77, 17));
			this.radioButtonFilterArrow.TabIndex = 2;
			this.radioButtonFilterArrow.TabStop = true;
			this.radioButtonFilterArrow.Text = "\x5168\x3066\x9752";
			this.radioButtonFilterArrow.UseVisualStyleBackColor = true;
			this.radioButtonFilterArrow.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			this.radioButtonPedestrian.AutoSize = true;
			this.radioButtonPedestrian.Location = (new Point(6, 42));
			this.radioButtonPedestrian.Name = ResourceStrings.xhw(95468);
			this.radioButtonPedestrian.Size = (new Size(75, 17));
			this.radioButtonPedestrian.TabIndex = 1;
			this.radioButtonPedestrian.TabStop = true;
			this.radioButtonPedestrian.Text = "\x8ffd\x52a0\x77e2\x5370";
			this.radioButtonPedestrian.UseVisualStyleBackColor = true;
			this.radioButtonPedestrian.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			this.radioButtonFullGreen.AutoSize = true;
			this.radioButtonFullGreen.Location = (new Point(6, 19));
			this.radioButtonFullGreen.Name = ResourceStrings.xhw(95508);
			this.radioButtonFullGreen.Size = (new Size(100, 17));
			this.radioButtonFullGreen.TabIndex = 0;
			this.radioButtonFullGreen.TabStop = true;
			this.radioButtonFullGreen.Text = "\x7279\x6b8a\x77e2\x5370";
			this.radioButtonFullGreen.UseVisualStyleBackColor = true;
			this.radioButtonFullGreen.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			this.comboBoxPhase.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.comboBoxPhase.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.comboBoxPhase.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.comboBoxPhase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPhase.FormattingEnabled = true;
			this.comboBoxPhase.Location = (new Point(79, 16));
			this.comboBoxPhase.Name = ResourceStrings.xhw(95542);
			this.comboBoxPhase.Size = (new Size(55, 21));
			this.comboBoxPhase.TabIndex = 1;
			this.comboBoxPhase.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxPhase_KeyDown);
			this.comboBoxPhase.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxPhase_Validating);
			this.comboBoxPhase.Validated += new System.EventHandler(this.comboBoxPhase_Validated);
			this.comboBoxPhase.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.comboBoxPhase_MouseWheel);
			this.labelPhase.AutoSize = true;
			this.labelPhase.Location = (new Point(6, 16));
			this.labelPhase.Name = ResourceStrings.xhw(7778);
			this.labelPhase.Size = (new Size(67, 13));
			this.labelPhase.TabIndex = 0;
			this.labelPhase.Text = "\x53c2\x7167\x30d5\x30a7\x30b7\x30fc\x30ba";
			this.buttonOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.None;
			this.buttonOk.Location = (new Point(52, 259));
			this.buttonOk.Name = ResourceStrings.xhw(95596);
			this.buttonOk.Size = (new Size(54, 23));
			this.buttonOk.TabIndex = 1;
			this.buttonOk.Text = "OK";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = (new Point(112, 259));
			this.buttonCancel.Name = ResourceStrings.xhw(95610);
			this.buttonCancel.Size = (new Size(54, 23));
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			this.AcceptButton = this.buttonOk;
			this.AutoScaleDimensions = (new System.Drawing.SizeF(6f, 13f));
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = (new Size(183, 289));
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.groupBoxMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)resources.GetObject("$this.Icon"));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GreenPopup";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = ResourceStrings.xhw(95660);
			Load += new System.EventHandler(this.SignalPhaseForm_Load);
			((System.ComponentModel.ISupportInitialize)this.errorProvider).EndInit();
			this.groupBoxMain.ResumeLayout(false);
			this.groupBoxMain.PerformLayout();
			this.groupBoxType.ResumeLayout(false);
			this.groupBoxType.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
