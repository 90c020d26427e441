using System.Drawing;
using System.Windows.Forms;

namespace TrafficUi
{
	public partial class PedestrianCrossingForm
	{

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PedestrianCrossingForm));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.difference = new System.Windows.Forms.GroupBox();
            this.comboPedCrossing = new System.Windows.Forms.ComboBox();
            this.cbTrafficToPedConflictDistanceMeasurementMethod = new System.Windows.Forms.ComboBox();
            this.LabelPedCrossing = new System.Windows.Forms.Label();
            this.TB_ClearanceTime = new System.Windows.Forms.TextBox();
            this.TB_WalkSpeed = new System.Windows.Forms.TextBox();
            this.LabelClearanceTime = new System.Windows.Forms.Label();
            this.LabelWalkSpeed = new System.Windows.Forms.Label();
            this.cmdClearPhase = new System.Windows.Forms.Button();
            this.comboPhase = new System.Windows.Forms.ComboBox();
            this.labelpedPhase = new System.Windows.Forms.Label();
            this.checkConflictDistance = new System.Windows.Forms.CheckBox();
            this.TB_ConflictDistance = new System.Windows.Forms.TextBox();
            this.LabelConflictDistance = new System.Windows.Forms.Label();
            this.lblCrossingCtrlType = new System.Windows.Forms.Label();
            this.cmdClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.difference.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // difference
            // 
            this.difference.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.difference.Controls.Add(this.comboPedCrossing);
            this.difference.Controls.Add(this.cbTrafficToPedConflictDistanceMeasurementMethod);
            this.difference.Controls.Add(this.LabelPedCrossing);
            this.difference.Controls.Add(this.TB_ClearanceTime);
            this.difference.Controls.Add(this.TB_WalkSpeed);
            this.difference.Controls.Add(this.LabelClearanceTime);
            this.difference.Controls.Add(this.LabelWalkSpeed);
            this.difference.Controls.Add(this.cmdClearPhase);
            this.difference.Controls.Add(this.comboPhase);
            this.difference.Controls.Add(this.labelpedPhase);
            this.difference.Controls.Add(this.checkConflictDistance);
            this.difference.Controls.Add(this.TB_ConflictDistance);
            this.difference.Controls.Add(this.LabelConflictDistance);
            this.difference.Controls.Add(this.lblCrossingCtrlType);
            this.difference.Location = new System.Drawing.Point(12, 6);
            this.difference.Name = "difference";
            this.difference.Size = new System.Drawing.Size(471, 192);
            this.difference.TabIndex = 0;
            this.difference.TabStop = false;
            // 
            // comboPedCrossing
            // 
            this.comboPedCrossing.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.comboPedCrossing.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboPedCrossing.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPedCrossing.FormattingEnabled = true;
            this.comboPedCrossing.Location = new System.Drawing.Point(157, 13);
            this.comboPedCrossing.Name = "comboPedCrossing";
            this.comboPedCrossing.Size = new System.Drawing.Size(55, 21);
            this.comboPedCrossing.TabIndex = 1;
            this.comboPedCrossing.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboPedCrossing_KeyDown);
            this.comboPedCrossing.Validating += new System.ComponentModel.CancelEventHandler(this.comboPedCrossing_Validating);
            this.comboPedCrossing.Validated += new System.EventHandler(this.comboPedCrossing_Validated);
            this.comboPedCrossing.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.comboPedCrossing_MouseWheel);
            // 
            // cbTrafficToPedConflictDistanceMeasurementMethod
            // 
            this.cbTrafficToPedConflictDistanceMeasurementMethod.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbTrafficToPedConflictDistanceMeasurementMethod.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbTrafficToPedConflictDistanceMeasurementMethod.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbTrafficToPedConflictDistanceMeasurementMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTrafficToPedConflictDistanceMeasurementMethod.FormattingEnabled = true;
            this.cbTrafficToPedConflictDistanceMeasurementMethod.Location = new System.Drawing.Point(157, 152);
            this.cbTrafficToPedConflictDistanceMeasurementMethod.Name = "cbTrafficToPedConflictDistanceMeasurementMethod";
            this.cbTrafficToPedConflictDistanceMeasurementMethod.Size = new System.Drawing.Size(308, 21);
            this.cbTrafficToPedConflictDistanceMeasurementMethod.TabIndex = 13;
            this.cbTrafficToPedConflictDistanceMeasurementMethod.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CBPedMethod_KeyDown);
            this.cbTrafficToPedConflictDistanceMeasurementMethod.Validating += new System.ComponentModel.CancelEventHandler(this.CBPedMethod_Validating);
            this.cbTrafficToPedConflictDistanceMeasurementMethod.Validated += new System.EventHandler(this.CBPedMethod_OnLostFocus);
            this.cbTrafficToPedConflictDistanceMeasurementMethod.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.CBPedMethod_MouseWheel);
            // 
            // LabelPedCrossing
            // 
            this.LabelPedCrossing.AutoSize = true;
            this.LabelPedCrossing.Location = new System.Drawing.Point(6, 155);
            this.LabelPedCrossing.Name = "LabelPedCrossing";
            this.LabelPedCrossing.Size = new System.Drawing.Size(136, 13);
            this.LabelPedCrossing.TabIndex = 12;
            this.LabelPedCrossing.Text = "Traffic to Ped Conf. Method";
            // 
            // TB_ClearanceTime
            // 
            this.TB_ClearanceTime.Location = new System.Drawing.Point(157, 127);
            this.TB_ClearanceTime.Name = "TB_ClearanceTime";
            this.TB_ClearanceTime.Size = new System.Drawing.Size(55, 20);
            this.TB_ClearanceTime.TabIndex = 11;
            this.TB_ClearanceTime.Enter += new System.EventHandler(this.TB_ClearanceTime_Enter);
            this.TB_ClearanceTime.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TB_ClearanceTime_KeyDown);
            this.TB_ClearanceTime.Validating += new System.ComponentModel.CancelEventHandler(this.TB_ClearanceTime_Validating);
            this.TB_ClearanceTime.Validated += new System.EventHandler(this.TB_ClearanceTime_Validated);
            // 
            // TB_WalkSpeed
            // 
            this.TB_WalkSpeed.Location = new System.Drawing.Point(157, 99);
            this.TB_WalkSpeed.Name = "TB_WalkSpeed";
            this.TB_WalkSpeed.Size = new System.Drawing.Size(55, 20);
            this.TB_WalkSpeed.TabIndex = 9;
            this.TB_WalkSpeed.Enter += new System.EventHandler(this.TB_WalkSpeed_Enter);
            this.TB_WalkSpeed.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TB_WalkSpeed_KeyDown);
            this.TB_WalkSpeed.Validating += new System.ComponentModel.CancelEventHandler(this.TB_WalkSpeed_Validating);
            this.TB_WalkSpeed.Validated += new System.EventHandler(this.TB_WalkSpeed_Validated);
            // 
            // LabelClearanceTime
            // 
            this.LabelClearanceTime.AutoSize = true;
            this.LabelClearanceTime.Location = new System.Drawing.Point(6, 128);
            this.LabelClearanceTime.Name = "LabelClearanceTime";
            this.LabelClearanceTime.Size = new System.Drawing.Size(144, 13);
            this.LabelClearanceTime.TabIndex = 10;
            this.LabelClearanceTime.Text = "Additional Clearance Time";
            // 
            // LabelWalkSpeed
            // 
            this.LabelWalkSpeed.AutoSize = true;
            this.LabelWalkSpeed.Location = new System.Drawing.Point(6, 100);
            this.LabelWalkSpeed.Name = "LabelWalkSpeed";
            this.LabelWalkSpeed.Size = new System.Drawing.Size(107, 13);
            this.LabelWalkSpeed.TabIndex = 8;
            this.LabelWalkSpeed.Text = "Walking Speed";
            // 
            // cmdClearPhase
            // 
            this.cmdClearPhase.Location = new System.Drawing.Point(218, 43);
            this.cmdClearPhase.Name = "cmdClearPhase";
            this.cmdClearPhase.Size = new System.Drawing.Size(40, 20);
            this.cmdClearPhase.TabIndex = 4;
            this.cmdClearPhase.Text = "Clear";
            this.cmdClearPhase.UseVisualStyleBackColor = true;
            this.cmdClearPhase.Click += new System.EventHandler(this.cmdClearPhase_Click);
            // 
            // comboPhase
            // 
            this.comboPhase.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.comboPhase.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboPhase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPhase.FormattingEnabled = true;
            this.comboPhase.Location = new System.Drawing.Point(157, 43);
            this.comboPhase.Name = "comboPhase";
            this.comboPhase.Size = new System.Drawing.Size(55, 21);
            this.comboPhase.TabIndex = 3;
            this.comboPhase.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboPhase_KeyDown);
            this.comboPhase.Validating += new System.ComponentModel.CancelEventHandler(this.comboPhase_Validating);
            this.comboPhase.Validated += new System.EventHandler(this.comboPhase_Validated);
            this.comboPhase.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.comboPhase_MouseWheel);
            // 
            // labelpedPhase
            // 
            this.labelpedPhase.AutoSize = true;
            this.labelpedPhase.Location = new System.Drawing.Point(6, 44);
            this.labelpedPhase.Name = "labelpedPhase";
            this.labelpedPhase.Size = new System.Drawing.Size(89, 13);
            this.labelpedPhase.TabIndex = 2;
            this.labelpedPhase.Text = "Controlling signal";
            // 
            // checkConflictDistance
            // 
            this.checkConflictDistance.AutoSize = true;
            this.checkConflictDistance.CheckAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.checkConflictDistance.Location = new System.Drawing.Point(218, 73);
            this.checkConflictDistance.Name = "checkConflictDistance";
            this.checkConflictDistance.Size = new System.Drawing.Size(48, 17);
            this.checkConflictDistance.TabIndex = 7;
            this.checkConflictDistance.Text = "Fix";
            this.checkConflictDistance.UseVisualStyleBackColor = true;
            this.checkConflictDistance.CheckedChanged += new System.EventHandler(this.checkConflictDistance_CheckedChanged);
            // 
            // TB_ConflictDistance
            // 
            this.TB_ConflictDistance.Location = new System.Drawing.Point(157, 71);
            this.TB_ConflictDistance.Name = "TB_ConflictDistance";
            this.TB_ConflictDistance.ReadOnly = true;
            this.TB_ConflictDistance.Size = new System.Drawing.Size(50, 20);
            this.TB_ConflictDistance.TabIndex = 6;
            this.TB_ConflictDistance.Enter += new System.EventHandler(this.TB_ConflictDistance_Enter);
            this.TB_ConflictDistance.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TB_ConflictDistance_KeyDown);
            this.TB_ConflictDistance.Validating += new System.ComponentModel.CancelEventHandler(this.TB_ConflictDistance_Validating);
            this.TB_ConflictDistance.Validated += new System.EventHandler(this.TB_ConflictDistance_Validated);
            // 
            // LabelConflictDistance
            // 
            this.LabelConflictDistance.AutoSize = true;
            this.LabelConflictDistance.Location = new System.Drawing.Point(6, 72);
            this.LabelConflictDistance.Name = "LabelConflictDistance";
            this.LabelConflictDistance.Size = new System.Drawing.Size(95, 13);
            this.LabelConflictDistance.TabIndex = 5;
            this.LabelConflictDistance.Text = "Conflict Distance";
            // 
            // lblCrossingCtrlType
            // 
            this.lblCrossingCtrlType.AutoSize = true;
            this.lblCrossingCtrlType.Location = new System.Drawing.Point(6, 16);
            this.lblCrossingCtrlType.Name = "lblCrossingCtrlType";
            this.lblCrossingCtrlType.Size = new System.Drawing.Size(87, 13);
            this.lblCrossingCtrlType.TabIndex = 0;
            this.lblCrossingCtrlType.Text = "Selected Pedestrian";
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClose.Location = new System.Drawing.Point(403, 204);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(75, 23);
            this.cmdClose.TabIndex = 1;
            this.cmdClose.Text = "Close";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // PedestrianCrossingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(495, 234);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.difference);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PedestrianCrossingForm";
            this.Text = "Pedestrian Crossing Data";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PedestrianCrossingForm_FormClosing);
            this.Load += new System.EventHandler(this.PedestrianCrossingForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.difference.ResumeLayout(false);
            this.difference.PerformLayout();
            this.ResumeLayout(false);

		}

		private System.ComponentModel.IContainer components = null;
		private ErrorProvider errorProvider;
		private GroupBox difference;
		private ComboBox comboPedCrossing;
		private ComboBox cbTrafficToPedConflictDistanceMeasurementMethod;
		private Label LabelPedCrossing;
		private TextBox TB_ClearanceTime;
		private TextBox TB_WalkSpeed;
		private Label LabelClearanceTime;
		private Label LabelWalkSpeed;
		private Button cmdClearPhase;
		private ComboBox comboPhase;
		private Label labelpedPhase;
		private CheckBox checkConflictDistance;
		private TextBox TB_ConflictDistance;
		private Label LabelConflictDistance;
		private Label lblCrossingCtrlType;
		private Button cmdClose;
	}
}
