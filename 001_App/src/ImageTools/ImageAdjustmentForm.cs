/*
 * Provides a window for adjusting the diagram's background transform and its calibration, and for
 * choosing whether background image items can be selected. RefreshControls copies the diagram's
 * scale, rotation, translation and calibration values into the controls. It runs on load, and
 * again whenever a results-changed event carries flag eight or flag two. Each control handler
 * writes its value straight into the diagram. Unless the updatingControls guard is set, the
 * handler then records an undo checkpoint and broadcasts the change through DataRoot.UpdateData.
 * The handler registered in the constructor is unregistered in FormClosing.
 */
using App.Drawing2;
using App.Editor.SelectionTools;
using App.Events2;
using Geometry4;
using Host;
using MdiPinning;
using Resources3;
using Selection;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TrafficSignals.Conflicts;

namespace ImageTools
{
    public class ImageAdjustmentForm : PinnableMdiForm
    {
        #region DataRoot property

        /// <summary>
        /// Casts the application-wide data root on every access, so it throws if the stored root is
        /// not a ConflictAnalyzer.
        /// </summary>
        public ConflictAnalyzer DataRoot => (ConflictAnalyzer)AppSettingsStore.DataRoot;

        #endregion DataRoot property

        public override string FormName => ResourceStrings.xhw(49798);

        /// <summary>
        /// Set only while RefreshControls pushes model values into the up-downs. The ValueChanged
        /// handlers still write the value back, but they skip the undo checkpoint and broadcast, so
        /// a plain refresh never adds an undo step.
        /// </summary>
        private bool updatingControls;

        /// <summary>
        /// Owns errorProvider, which is disposed with it in Dispose.
        /// </summary>
        private IContainer components;
        private GroupBox mainGroupBox;
        private GroupBox calibrationGroupBox;
        private GroupBox transformGroupBox;
        private NumericUpDown scaleUpDown;
        private Label scaleLabel;
        private Button closeButton;
        private Label translationYLabel;
        private NumericUpDown translationYUpDown;
        private Label translationXLabel;
        private NumericUpDown translationXUpDown;
        private Label rotationLabel;
        private NumericUpDown rotationUpDown;
        private GroupBox calibrationValuesGroupBox;
        private Label ratioValueLabel;
        private Label ratioCaptionLabel;
        private TextBox fractionTextBox;
        private Label fractionCaptionLabel;
        private Label lengthValueLabel;
        private Label lengthCaptionLabel;
        private Button applyCalibrationButton;
        private Label instructionLabel4;
        private Label instructionLabel3;
        private Label instructionLabel2;
        private Label instructionLabel1;
        private ErrorProvider errorProvider;
        private CheckBox allowBackgroundSelectionCheckBox;

        public ImageAdjustmentForm()
        {
            InitializeComponent();
            // Removed again in FormClosing.
            ConflictAnalyzer.AddResultsChangedHandler(new EventHandler<FlagEventArgs>(UpdateData));
        }

        // Event handlers ////////////////////////////////////////////////////////
        private void Form_Load(object sender, EventArgs e)
        {
            RefreshControls();
        }

        public void UpdateData(object obj, FlagEventArgs e)
        {
            // Any other flag combination is ignored, leaving the controls as they are.
            if (e.HasFlagEight() || e.HasFlagTwo())
                RefreshControls();
        }

        private void RefreshControls()
        {
            // With no diagram, only the five edit controls are disabled and their values stay
            // stale. The checkbox and the apply button remain enabled.
            if (DataRoot.GetDiagram() == null)
            {
                scaleUpDown.Enabled = false;
                rotationUpDown.Enabled = false;
                translationXUpDown.Enabled = false;
                translationYUpDown.Enabled = false;
                fractionTextBox.Enabled = false;
                return;
            }

            scaleUpDown.Enabled = true;
            rotationUpDown.Enabled = true;
            translationXUpDown.Enabled = true;
            translationYUpDown.Enabled = true;
            fractionTextBox.Enabled = true;
            // Assigning Checked here raises CheckedChanged whenever the value differs, which runs
            // that handler's selection update and broadcast; the updatingControls guard does not
            // cover it.
            allowBackgroundSelectionCheckBox.Checked = DataRoot.AllowBackgroundLayoutImageSelection;
            updatingControls = true;
            try
            {
                // The model stores a factor and the control shows a percent, so 1.25 appears as
                // 125.0. NumericUpDown throws if a value falls outside 1 to 9999, which is a
                // factor of 0.01 to 99.99.
                scaleUpDown.Value = (decimal)DataRoot.GetDiagram().Scale * 100M;
                // Rotation is held in radians and shown in degrees; the control accepts -179 to
                // 180.
                rotationUpDown.Value = (decimal)AngleMath.RadiansToDegrees(DataRoot.GetDiagram().Rotation);
                translationXUpDown.Value = (decimal)DataRoot.GetDiagram().TranslationX;
                translationYUpDown.Value = (decimal)DataRoot.GetDiagram().TranslationY;
                lengthValueLabel.Text = string.Format(ResourceStrings.xhw(127788), DataRoot.GetDiagram().GetCalibrator().CloneSegment().Length());
                fractionTextBox.Text = string.Format(ResourceStrings.xhw(127788), DataRoot.GetDiagram().GetCalibrator().GetFraction());
                // Shows the reciprocal of the length ratio: a ratio of 0.5 is shown as 2. A zero
                // ratio yields infinity rather than an exception.
                ratioValueLabel.Text = string.Format(ResourceStrings.xhw(127788), 1.0 / DataRoot.GetDiagram().GetCalibrator().GetLengthRatio());
            }
            finally
            {
                // Clearing the guard in finally keeps later user edits recordable even if an
                // assignment above throws.
                updatingControls = false;
            }
        }

        private void ScaleUpDown_ValueChanged(object sender, EventArgs e)
        {
            // The percent is converted back to a factor: 150.0 becomes 1.5. The old value is read
            // first so the checkpoint text can show both, formatted as 100 and 150.
            var num1 = (double)scaleUpDown.Value / 100.0;
            double num2 = DataRoot.GetDiagram().Scale;
            DataRoot.GetDiagram().Scale = num1;
            if (updatingControls)
                return;
            AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format(ResourceStrings.xhw(127808), 100.0 * num2, 100.0 * num1));
            DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagEight()));
        }

        private void RotationUpDown_ValueChanged(object sender, EventArgs e)
        {
            var rotation = DataRoot.GetDiagram().Rotation;
            var num2 = AngleMath.DegreesToRadians((double)rotationUpDown.Value);
            DataRoot.GetDiagram().Rotation = num2;
            if (updatingControls)
                return;
            // Unlike the control, the checkpoint text formats the old and new rotation in radians.
            AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format(ResourceStrings.xhw(127946), rotation, num2));
            DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagEight()));
        }

        private void TranslationXUpDown_ValueChanged(object sender, EventArgs e)
        {
            var num1 = DataRoot.GetDiagram().TranslationX;
            var num2 = (double)translationXUpDown.Value;
            DataRoot.GetDiagram().TranslationX = num2;
            if (updatingControls)
                return;
            AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format(ResourceStrings.xhw(128066), num1, num2));
            DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagEight()));
        }

        private void TranslationYUpDown_ValueChanged(object sender, EventArgs e)
        {
            var num1 = DataRoot.GetDiagram().TranslationY;
            var num2 = (double)translationYUpDown.Value;
            DataRoot.GetDiagram().TranslationY = num2;
            if (updatingControls)
                return;
            AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format(ResourceStrings.xhw(128208), num1, num2));
            DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagEight()));
        }

        private void FractionTextBox_Validating(object sender, CancelEventArgs e)
        {
            // With no diagram, validation is skipped, and Validated returns early too.
            if (DataRoot.GetDiagram() == null)
                return;
            double result;
            // Only numbers strictly between 0 and 1000 pass, so "0" and "1000" are rejected.
            // Cancelling keeps focus in the box and shows the error icon. Parsing uses the current
            // culture.
            if (double.TryParse(fractionTextBox.Text, out result) && result > 0.0 && result < 1000.0)
            {
                errorProvider.SetError(fractionTextBox, "");
            }
            else
            {
                errorProvider.SetError(fractionTextBox, ResourceStrings.xhw(128346));
                e.Cancel = true;
            }
        }

        private void FractionTextBox_Validated(object sender, EventArgs e)
        {
            if (DataRoot.GetDiagram() == null)
                return;
            var num1 = DataRoot.GetDiagram().GetCalibrator().GetFraction();
            // Validated runs only after Validating accepted the text, so this parse uses the same
            // culture and should succeed.
            var num2 = Convert.ToDouble(fractionTextBox.Text);
            DataRoot.GetDiagram().GetCalibrator().SetFraction(num2);
            // Re-reads the ratio after SetFraction so the label reflects the new fraction without
            // waiting for a refresh.
            ratioValueLabel.Text = string.Format(ResourceStrings.xhw(127788), 1.0 / DataRoot.GetDiagram().GetCalibrator().GetLengthRatio());
            AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format(ResourceStrings.xhw(128496), num1, num2));
            DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagEight()));
        }

        private void AllowBackgroundSelectionCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            var checked1 = allowBackgroundSelectionCheckBox.Checked;
            DataRoot.AllowBackgroundLayoutImageSelection = checked1;
            // Checking clears the selection and then selects the diagram's children. Unchecking
            // removes only SelectionTool-typed items and leaves the rest selected.
            if (checked1)
            {
                ((SelectionSet)DataRoot.SelectedItems).Clear();
                if (DataRoot.GetDiagram() != null)
                    ((SelectionSet)DataRoot.SelectedItems).AddItem(DataRoot.GetDiagram().GetChildren());
            }
            else
            {
                ((SelectionSet)DataRoot.SelectedItems).RemoveOfType<SelectionTool>();
            }
            DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagTwo() | FlagEventArgs.ChangeFlags.FlagOne));
        }

        private void ApplyCalibrationButton_Click(object sender, EventArgs e)
        {
            if (DataRoot.GetDiagram() == null)
                return;
            if (DataRoot.GetDiagram().GetCalibrator() == null)
                return;
            var imageCalibration = DataRoot.GetDiagram().GetCalibrator();
            var image = DataRoot.GetDiagram();
            // Multiplies the current scale by the length ratio: scale 1.0 with ratio 0.8 becomes
            // 0.8. Each click multiplies again, so two clicks give 0.64.
            image.Scale = image.Scale * imageCalibration.GetLengthRatio();
            DataRoot.GetDiagram().GetCalibrator().CalibrationPerformed = true;
            AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(ResourceStrings.xhw(90332));
            DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagFour() | FlagEventArgs.GetFlagEight()));
        }

        // Form-wide event handlers ////////////////////////////////////////////////////////
        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Validate checks the focused control. If that fails, Cancel is forced to false so the
            // form still closes, and the handler below is removed either way.
            if (!this.Validate())
                e.Cancel = false;
            ConflictAnalyzer.RemoveResultsChangedHandler(new EventHandler<FlagEventArgs>(UpdateData));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. In the decimal constants, {1,0,0,65536} is 1 with one decimal place,
        /// giving 0.1, and int.MinValue sets the sign bit. Translations therefore span -2000 to
        /// 2000 in steps of 0.1, and rotation spans -179 to 180.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var componentResourceManager = new ComponentResourceManager(typeof(ImageAdjustmentForm));
            this.mainGroupBox = new GroupBox();
            this.calibrationGroupBox = new GroupBox();
            this.calibrationValuesGroupBox = new GroupBox();
            this.ratioValueLabel = new Label();
            this.ratioCaptionLabel = new Label();
            this.fractionTextBox = new TextBox();
            this.fractionCaptionLabel = new Label();
            this.lengthValueLabel = new Label();
            this.lengthCaptionLabel = new Label();
            this.applyCalibrationButton = new Button();
            this.instructionLabel4 = new Label();
            this.instructionLabel3 = new Label();
            this.instructionLabel2 = new Label();
            this.instructionLabel1 = new Label();
            this.transformGroupBox = new GroupBox();
            this.allowBackgroundSelectionCheckBox = new CheckBox();
            this.translationYLabel = new Label();
            this.translationYUpDown = new NumericUpDown();
            this.translationXLabel = new Label();
            this.translationXUpDown = new NumericUpDown();
            this.scaleUpDown = new NumericUpDown();
            this.scaleLabel = new Label();
            this.rotationLabel = new Label();
            this.rotationUpDown = new NumericUpDown();
            this.closeButton = new Button();
            this.errorProvider = new ErrorProvider(this.components);
            this.mainGroupBox.SuspendLayout();
            this.calibrationGroupBox.SuspendLayout();
            this.calibrationValuesGroupBox.SuspendLayout();
            this.transformGroupBox.SuspendLayout();
            ((ISupportInitialize)this.translationYUpDown).BeginInit();
            ((ISupportInitialize)this.translationXUpDown).BeginInit();
            ((ISupportInitialize)this.scaleUpDown).BeginInit();
            ((ISupportInitialize)this.rotationUpDown).BeginInit();
            ((ISupportInitialize)this.errorProvider).BeginInit();
            this.SuspendLayout();
            // mainGroupBox
            this.mainGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mainGroupBox.Controls.Add(this.calibrationGroupBox);
            this.mainGroupBox.Controls.Add(this.transformGroupBox);
            this.mainGroupBox.Location = new Point(11, 12);
            this.mainGroupBox.Name = ResourceStrings.xhw(58964);
            this.mainGroupBox.Size = new Size(420, 387);
            this.mainGroupBox.TabIndex = 0;
            this.mainGroupBox.TabStop = false;
            // calibrationGroupBox
            this.calibrationGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.calibrationGroupBox.Controls.Add(this.calibrationValuesGroupBox);
            this.calibrationGroupBox.Controls.Add(this.instructionLabel4);
            this.calibrationGroupBox.Controls.Add(this.instructionLabel3);
            this.calibrationGroupBox.Controls.Add(this.instructionLabel2);
            this.calibrationGroupBox.Controls.Add(this.instructionLabel1);
            this.calibrationGroupBox.Location = new Point(6, 19);
            this.calibrationGroupBox.Name = ResourceStrings.xhw(6706);
            this.calibrationGroupBox.Size = new Size(227, 357);
            this.calibrationGroupBox.TabIndex = 1;
            this.calibrationGroupBox.TabStop = false;
            this.calibrationGroupBox.Text = ResourceStrings.xhw(128644);
            // calibrationValuesGroupBox
            this.calibrationValuesGroupBox.Controls.Add(this.ratioValueLabel);
            this.calibrationValuesGroupBox.Controls.Add(this.ratioCaptionLabel);
            this.calibrationValuesGroupBox.Controls.Add(this.fractionTextBox);
            this.calibrationValuesGroupBox.Controls.Add(this.fractionCaptionLabel);
            this.calibrationValuesGroupBox.Controls.Add(this.lengthValueLabel);
            this.calibrationValuesGroupBox.Controls.Add(this.lengthCaptionLabel);
            this.calibrationValuesGroupBox.Controls.Add(this.applyCalibrationButton);
            this.calibrationValuesGroupBox.Location = new Point(15, 203);
            this.calibrationValuesGroupBox.Name = ResourceStrings.xhw(58292);
            this.calibrationValuesGroupBox.Size = new Size(196, 143);
            this.calibrationValuesGroupBox.TabIndex = 4;
            this.calibrationValuesGroupBox.TabStop = false;
            this.calibrationValuesGroupBox.Text = ResourceStrings.xhw(128690);
            // ratioValueLabel
            this.ratioValueLabel.AutoSize = true;
            this.ratioValueLabel.Location = new Point(155, 86);
            this.ratioValueLabel.Name = ResourceStrings.xhw(128726);
            this.ratioValueLabel.Size = new Size(35, 13);
            this.ratioValueLabel.TabIndex = 5;
            this.ratioValueLabel.Text = ResourceStrings.xhw(44228);
            this.ratioValueLabel.TextAlign = ContentAlignment.MiddleRight;
            // ratioCaptionLabel
            this.ratioCaptionLabel.Location = new Point(5, 86);
            this.ratioCaptionLabel.Name = ResourceStrings.xhw(58568);
            this.ratioCaptionLabel.Size = new Size(128, 22);
            this.ratioCaptionLabel.TabIndex = 4;
            this.ratioCaptionLabel.Text = ResourceStrings.xhw(128784);
            // fractionTextBox
            this.fractionTextBox.Location = new Point(142, 56);
            this.fractionTextBox.Name = ResourceStrings.xhw(128840);
            this.fractionTextBox.Size = new Size(48, 20);
            this.fractionTextBox.TabIndex = 3;
            this.fractionTextBox.Text = ResourceStrings.xhw(128908);
            this.fractionTextBox.TextAlign = HorizontalAlignment.Right;
            this.fractionTextBox.Validating += new CancelEventHandler(this.FractionTextBox_Validating);
            this.fractionTextBox.Validated += new EventHandler(this.FractionTextBox_Validated);
            // fractionCaptionLabel
            this.fractionCaptionLabel.Location = new Point(5, 56);
            this.fractionCaptionLabel.Name = ResourceStrings.xhw(44228);
            this.fractionCaptionLabel.Size = new Size(104, 30);
            this.fractionCaptionLabel.TabIndex = 2;
            this.fractionCaptionLabel.Text = ResourceStrings.xhw(128920);
            // lengthValueLabel
            this.lengthValueLabel.AutoSize = true;
            this.lengthValueLabel.Location = new Point(155, 22);
            this.lengthValueLabel.Name = ResourceStrings.xhw(128994);
            this.lengthValueLabel.Size = new Size(35, 13);
            this.lengthValueLabel.TabIndex = 1;
            this.lengthValueLabel.Text = ResourceStrings.xhw(44228);
            this.lengthValueLabel.TextAlign = ContentAlignment.MiddleRight;
            // lengthCaptionLabel
            this.lengthCaptionLabel.Location = new Point(5, 22);
            this.lengthCaptionLabel.Name = ResourceStrings.xhw(7602);
            this.lengthCaptionLabel.Size = new Size(144, 34);
            this.lengthCaptionLabel.TabIndex = 0;
            this.lengthCaptionLabel.Text = ResourceStrings.xhw(129060);
            // applyCalibrationButton
            this.applyCalibrationButton.Location = new Point(69, 111);
            this.applyCalibrationButton.Name = ResourceStrings.xhw(129164);
            this.applyCalibrationButton.Size = new Size(75, 23);
            this.applyCalibrationButton.TabIndex = 6;
            this.applyCalibrationButton.Text = ResourceStrings.xhw(129192);
            this.applyCalibrationButton.UseVisualStyleBackColor = true;
            this.applyCalibrationButton.Click += new EventHandler(this.ApplyCalibrationButton_Click);
            // instructionLabel4
            this.instructionLabel4.Location = new Point(12, 155);
            this.instructionLabel4.Name = ResourceStrings.xhw(129214);
            this.instructionLabel4.Size = new Size(189, 45);
            this.instructionLabel4.TabIndex = 3;
            this.instructionLabel4.Text = ResourceStrings.xhw(129232);
            // instructionLabel3
            this.instructionLabel3.Location = new Point(22, 110);
            this.instructionLabel3.Name = ResourceStrings.xhw(126176);
            this.instructionLabel3.Size = new Size(189, 45);
            this.instructionLabel3.TabIndex = 2;
            this.instructionLabel3.Text = ResourceStrings.xhw(129404);
            // instructionLabel2
            this.instructionLabel2.Location = new Point(22, 52);
            this.instructionLabel2.Name = ResourceStrings.xhw(58482);
            this.instructionLabel2.Size = new Size(189, 58);
            this.instructionLabel2.TabIndex = 1;
            this.instructionLabel2.Text = ResourceStrings.xhw(129584);
            // instructionLabel1
            this.instructionLabel1.Location = new Point(12, 21);
            this.instructionLabel1.Name = ResourceStrings.xhw(58360);
            this.instructionLabel1.Size = new Size(199, 31);
            this.instructionLabel1.TabIndex = 0;
            this.instructionLabel1.Text = ResourceStrings.xhw(129856);
            // transformGroupBox
            this.transformGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.transformGroupBox.Controls.Add(this.allowBackgroundSelectionCheckBox);
            this.transformGroupBox.Controls.Add(this.translationYLabel);
            this.transformGroupBox.Controls.Add(this.translationYUpDown);
            this.transformGroupBox.Controls.Add(this.translationXLabel);
            this.transformGroupBox.Controls.Add(this.translationXUpDown);
            this.transformGroupBox.Controls.Add(this.scaleUpDown);
            this.transformGroupBox.Controls.Add(this.scaleLabel);
            this.transformGroupBox.Controls.Add(this.rotationLabel);
            this.transformGroupBox.Controls.Add(this.rotationUpDown);
            this.transformGroupBox.Location = new Point(239, 19);
            this.transformGroupBox.Name = ResourceStrings.xhw(6486);
            this.transformGroupBox.Size = new Size(175, 357);
            this.transformGroupBox.TabIndex = 0;
            this.transformGroupBox.TabStop = false;
            this.transformGroupBox.Text = ResourceStrings.xhw(129942);
            // allowBackgroundSelectionCheckBox
            this.allowBackgroundSelectionCheckBox.CheckAlign = ContentAlignment.MiddleRight;
            this.allowBackgroundSelectionCheckBox.Location = new Point(9, 128);
            this.allowBackgroundSelectionCheckBox.Name = ResourceStrings.xhw(129982);
            this.allowBackgroundSelectionCheckBox.Size = new Size(158, 66);
            this.allowBackgroundSelectionCheckBox.TabIndex = 8;
            this.allowBackgroundSelectionCheckBox.Text = ResourceStrings.xhw(130056);
            this.allowBackgroundSelectionCheckBox.UseVisualStyleBackColor = true;
            this.allowBackgroundSelectionCheckBox.CheckedChanged += new EventHandler(this.AllowBackgroundSelectionCheckBox_CheckedChanged);
            // translationYLabel
            this.translationYLabel.AutoSize = true;
            this.translationYLabel.Location = new Point(6, 102);
            this.translationYLabel.Name = ResourceStrings.xhw(44338);
            this.translationYLabel.Size = new Size(64, 13);
            this.translationYLabel.TabIndex = 6;
            this.translationYLabel.Text = ResourceStrings.xhw(130240);
            this.translationYLabel.TextAlign = ContentAlignment.MiddleRight;
            // translationYUpDown
            this.translationYUpDown.DecimalPlaces = 1;
            this.translationYUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.translationYUpDown.Location = new Point(86, 100);
            this.translationYUpDown.Maximum = new decimal(new int[] { 2000, 0, 0, 0 });
            this.translationYUpDown.Minimum = new decimal(new int[] { 2000, 0, 0, int.MinValue });
            this.translationYUpDown.Name = ResourceStrings.xhw(130268);
            this.translationYUpDown.Size = new Size(64, 20);
            this.translationYUpDown.TabIndex = 7;
            this.translationYUpDown.TextAlign = HorizontalAlignment.Right;
            this.translationYUpDown.ValueChanged += new EventHandler(this.TranslationYUpDown_ValueChanged);
            // translationXLabel
            this.translationXLabel.AutoSize = true;
            this.translationXLabel.Location = new Point(6, 77);
            this.translationXLabel.Name = ResourceStrings.xhw(44158);
            this.translationXLabel.Size = new Size(76, 13);
            this.translationXLabel.TabIndex = 4;
            this.translationXLabel.Text = ResourceStrings.xhw(130300);
            this.translationXLabel.TextAlign = ContentAlignment.MiddleRight;
            // translationXUpDown
            this.translationXUpDown.DecimalPlaces = 1;
            this.translationXUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.translationXUpDown.Location = new Point(86, 75);
            this.translationXUpDown.Maximum = new decimal(new int[] { 2000, 0, 0, 0 });
            this.translationXUpDown.Minimum = new decimal(new int[] { 2000, 0, 0, int.MinValue });
            this.translationXUpDown.Name = ResourceStrings.xhw(130332);
            this.translationXUpDown.Size = new Size(64, 20);
            this.translationXUpDown.TabIndex = 5;
            this.translationXUpDown.TextAlign = HorizontalAlignment.Right;
            this.translationXUpDown.ValueChanged += new EventHandler(this.TranslationXUpDown_ValueChanged);
            // scaleUpDown
            this.scaleUpDown.DecimalPlaces = 1;
            this.scaleUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.scaleUpDown.Location = new Point(86, 50);
            this.scaleUpDown.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.scaleUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.scaleUpDown.Name = ResourceStrings.xhw(130368);
            this.scaleUpDown.Size = new Size(64, 20);
            this.scaleUpDown.TabIndex = 3;
            this.scaleUpDown.TextAlign = HorizontalAlignment.Right;
            this.scaleUpDown.Value = new decimal(new int[] { 100, 0, 0, 0 });
            this.scaleUpDown.ValueChanged += new EventHandler(this.ScaleUpDown_ValueChanged);
            // scaleLabel
            this.scaleLabel.AutoSize = true;
            this.scaleLabel.Location = new Point(6, 52);
            this.scaleLabel.Name = ResourceStrings.xhw(7690);
            this.scaleLabel.Size = new Size(51, 13);
            this.scaleLabel.TabIndex = 2;
            this.scaleLabel.Text = ResourceStrings.xhw(130388);
            this.scaleLabel.TextAlign = ContentAlignment.MiddleRight;
            // rotationLabel
            this.rotationLabel.AutoSize = true;
            this.rotationLabel.Location = new Point(6, 26);
            this.rotationLabel.Name = ResourceStrings.xhw(7778);
            this.rotationLabel.Size = new Size(74, 13);
            this.rotationLabel.TabIndex = 0;
            this.rotationLabel.Text = ResourceStrings.xhw(130410);
            this.rotationLabel.TextAlign = ContentAlignment.MiddleRight;
            // rotationUpDown
            this.rotationUpDown.DecimalPlaces = 1;
            this.rotationUpDown.Location = new Point(86, 24);
            this.rotationUpDown.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this.rotationUpDown.Minimum = new decimal(new int[] { 179, 0, 0, int.MinValue });
            this.rotationUpDown.Name = ResourceStrings.xhw(130442);
            this.rotationUpDown.Size = new Size(64, 20);
            this.rotationUpDown.TabIndex = 1;
            this.rotationUpDown.TextAlign = HorizontalAlignment.Right;
            this.rotationUpDown.ValueChanged += new EventHandler(this.RotationUpDown_ValueChanged);
            // closeButton
            this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.closeButton.Location = new Point(356, 405);
            this.closeButton.Name = ResourceStrings.xhw(60130);
            this.closeButton.Size = new Size(75, 23);
            this.closeButton.TabIndex = 1;
            this.closeButton.Text = ResourceStrings.xhw(8474);
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new EventHandler(this.CloseButton_Click);
            // errorProvider
            this.errorProvider.ContainerControl = this;
            // form
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(443, 434);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.mainGroupBox);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (Icon)componentResourceManager.GetObject(ResourceStrings.xhw(1434));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = ResourceStrings.xhw(130468);
            this.Text = ResourceStrings.xhw(90332);
            this.FormClosing += new FormClosingEventHandler(this.Form_FormClosing);
            this.Load += new EventHandler(this.Form_Load);
            this.mainGroupBox.ResumeLayout(false);
            this.calibrationGroupBox.ResumeLayout(false);
            this.calibrationValuesGroupBox.ResumeLayout(false);
            this.calibrationValuesGroupBox.PerformLayout();
            this.transformGroupBox.ResumeLayout(false);
            this.transformGroupBox.PerformLayout();
            ((ISupportInitialize)this.translationYUpDown).EndInit();
            ((ISupportInitialize)this.translationXUpDown).EndInit();
            ((ISupportInitialize)this.scaleUpDown).EndInit();
            ((ISupportInitialize)this.rotationUpDown).EndInit();
            ((ISupportInitialize)this.errorProvider).EndInit();
            this.ResumeLayout(false);
        }

        static ImageAdjustmentForm()
        {
            // Runs once, before any instance is created and before the ResourceStrings.xhw lookups
            // used throughout the form.
            ResourceStrings.xhr();
        }
    }
}
