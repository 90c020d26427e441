using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System;
namespace ConflictViewer
{
    using Strings = Resources3.ResourceStrings;

    partial class ConflictForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ConflictForm));

            this.dataGridView1 = new Grid.GridControl();
            this.lblColumnHeader = new System.Windows.Forms.Label();
            this.grpConflictData_XY = new System.Windows.Forms.GroupBox();
            this.grpConflictDistances_XY = new System.Windows.Forms.GroupBox();
            this.lblStartingLane = new System.Windows.Forms.Label();
            this.lblStoppingLane = new System.Windows.Forms.Label();
            this.lblLaneConflictStart = new System.Windows.Forms.Label();
            this.lblLaneConflictStop = new System.Windows.Forms.Label();
            this.lblLane1_XY = new System.Windows.Forms.Label();
            this.lblLane2_XY = new System.Windows.Forms.Label();
            this.lblRowHeader = new VerticalLabels.VerticalLabel();
            this.cmdClose = new System.Windows.Forms.Button();
            this.grpConflictData_XY.SuspendLayout();
            this.grpConflictDistances_XY.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.dataGridView1.AutoScroll = true;
            this.dataGridView1.AutoScrollMinSize = new System.Drawing.Size(60, 18);
            this.dataGridView1.BackColor = System.Drawing.SystemColors.Window;
            this.dataGridView1.SetHighlightColor(System.Drawing.Color.White);
            this.dataGridView1.SetNumberFormat(Strings.fmtGridValue);
            this.dataGridView1.SetZoomX(60d);
            this.dataGridView1.SetZoomY(18d);
            this.dataGridView1.LineColor = System.Drawing.Color.Gray;
            this.dataGridView1.SetHeaderColor(System.Drawing.Color.LightGray);
            this.dataGridView1.SetSelectionEnabled(false);
            this.dataGridView1.Location = new System.Drawing.Point(55, 52);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.SetSelectedCell(null);
            this.dataGridView1.SetShowFocusRectangle(true);
            this.dataGridView1.Size = new System.Drawing.Size(722, 206);
            this.dataGridView1.TabIndex = 1;
            this.dataGridView1.SetTextColor(System.Drawing.Color.Black);
            // 
            // lblColumnHeader
            // 
            this.lblColumnHeader.AutoSize = true;
            this.lblColumnHeader.Font = new System.Drawing.Font(Strings.fontName, 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblColumnHeader.Location = new System.Drawing.Point(181, 16);
            this.lblColumnHeader.Name = "lblColumnHeader";
            this.lblColumnHeader.Size = new System.Drawing.Size(99, 16);
            this.lblColumnHeader.TabIndex = 0;
            this.lblColumnHeader.Text = Strings.lblStoppingLane;
            // 
            // grpConflictData_XY
            // 
            this.grpConflictData_XY.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.grpConflictData_XY.Controls.Add(this.lblStoppingLane);
            this.grpConflictData_XY.Controls.Add(this.lblLane1_XY);
            this.grpConflictData_XY.Controls.Add(this.lblLane2_XY);
            this.grpConflictData_XY.Controls.Add(this.lblLaneConflictStop);
            this.grpConflictData_XY.Controls.Add(this.lblLaneConflictStart);
            this.grpConflictData_XY.Controls.Add(this.lblStartingLane);
            this.grpConflictData_XY.Location = new System.Drawing.Point(14, 252);
            this.grpConflictData_XY.Name = "grpConflictData_XY";
            this.grpConflictData_XY.Size = new System.Drawing.Size(300, 95);
            this.grpConflictData_XY.TabIndex = 2;
            this.grpConflictData_XY.TabStop = false;
            this.grpConflictData_XY.Text = Strings.grpConflictData_XY;
            // 
            // grpConflictDistances_XY
            // 
            this.grpConflictDistances_XY.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.grpConflictDistances_XY.Controls.Add(this.grpConflictData_XY);
            this.grpConflictDistances_XY.Controls.Add(this.lblColumnHeader);
            this.grpConflictDistances_XY.Controls.Add(this.lblRowHeader);
            this.grpConflictDistances_XY.Location = new System.Drawing.Point(11, 12);
            this.grpConflictDistances_XY.Name = "grpConflictDistances_XY";
            this.grpConflictDistances_XY.Size = new System.Drawing.Size(785, 363);
            this.grpConflictDistances_XY.TabIndex = 0;
            this.grpConflictDistances_XY.TabStop = false;
            // 
            // lblStoppingLane
            // 
            this.lblStoppingLane.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lblStoppingLane.AutoSize = true;
            this.lblStoppingLane.Location = new System.Drawing.Point(6, 44);
            this.lblStoppingLane.Name = "lblStoppingLane";
            this.lblStoppingLane.Size = new System.Drawing.Size(70, 13);
            this.lblStoppingLane.TabIndex = 2;
            this.lblStoppingLane.Text = Strings.lblStoppingLane;
            // 
            // lblLane1_XY
            // 
            this.lblLane1_XY.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lblLane1_XY.AutoSize = true;
            this.lblLane1_XY.Location = new System.Drawing.Point(132, 67);
            this.lblLane1_XY.Name = "lblLane1_XY";
            this.lblLane1_XY.Size = new System.Drawing.Size(55, 13);
            this.lblLane1_XY.TabIndex = 5;
            this.lblLane1_XY.Text = Strings.lblLaneValue;
            this.lblLane1_XY.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblLane2_XY
            // 
            this.lblLane2_XY.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lblLane2_XY.AutoSize = true;
            this.lblLane2_XY.Location = new System.Drawing.Point(6, 67);
            this.lblLane2_XY.Name = "lblLane2_XY";
            this.lblLane2_XY.Size = new System.Drawing.Size(121, 13);
            this.lblLane2_XY.TabIndex = 4;
            this.lblLane2_XY.Text = Strings.lblLane2_XY;
            // 
            // lblLaneConflictStop
            // 
            this.lblLaneConflictStop.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lblLaneConflictStop.AutoSize = true;
            this.lblLaneConflictStop.Location = new System.Drawing.Point(132, 44);
            this.lblLaneConflictStop.Name = "lblLaneConflictStop";
            this.lblLaneConflictStop.Size = new System.Drawing.Size(55, 13);
            this.lblLaneConflictStop.TabIndex = 3;
            this.lblLaneConflictStop.Text = Strings.lblLaneValue;
            this.lblLaneConflictStop.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblLaneConflictStart
            // 
            this.lblLaneConflictStart.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lblLaneConflictStart.AutoSize = true;
            this.lblLaneConflictStart.Location = new System.Drawing.Point(132, 22);
            this.lblLaneConflictStart.Name = "lblLaneConflictStart";
            this.lblLaneConflictStart.Size = new System.Drawing.Size(55, 13);
            this.lblLaneConflictStart.TabIndex = 1;
            this.lblLaneConflictStart.Text = Strings.lblLaneValue;
            this.lblLaneConflictStart.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblStartingLane
            // 
            this.lblStartingLane.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lblStartingLane.AutoSize = true;
            this.lblStartingLane.Location = new System.Drawing.Point(6, 22);
            this.lblStartingLane.Name = "lblStartingLane";
            this.lblStartingLane.Size = new System.Drawing.Size(76, 13);
            this.lblStartingLane.TabIndex = 0;
            this.lblStartingLane.Text = Strings.lblStartingLane;
            // 
            // lblRowHeader
            // 
            this.lblRowHeader.Font = new System.Drawing.Font(Strings.fontName, 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRowHeader.Location = new System.Drawing.Point(14, 98);
            this.lblRowHeader.Name = "lblRowHeader";
            this.lblRowHeader.Size = new System.Drawing.Size(24, 132);
            this.lblRowHeader.TabIndex = 1;
            this.lblRowHeader.Text = Strings.lblRowHeader;
            this.lblRowHeader.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.cmdClose.Location = new System.Drawing.Point(720, 381);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(76, 26);
            this.cmdClose.TabIndex = 2;
            this.cmdClose.Text = Strings.cmdClose;
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(cmdClose_Click);
            // 
            // frmInputValidation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(808, 418);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.grpConflictDistances_XY);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmInputValidation";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.SizeGripStyle = SizeGripStyle.Show;
            this.Text = "Input Validation";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(frmInputValidation_FormClosing);
            this.Load += new System.EventHandler(frmInputValidation_Load);
            this.grpConflictDistances_XY.ResumeLayout(false);
            this.grpConflictDistances_XY.PerformLayout();
            this.grpConflictData_XY.ResumeLayout(false);
            this.grpConflictData_XY.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Grid.GridControl dataGridView1;
        private GroupBox grpConflictDistances_XY;
        private GroupBox grpConflictData_XY;
        private Button cmdClose;
        private Label lblLaneConflictStop;
        private Label lblLaneConflictStart;
        private Label lblLane1_XY;
        private Label lblLane2_XY;
        private Label lblStartingLane;
        private Label lblStoppingLane;
        private Label lblColumnHeader;
        private VerticalLabels.VerticalLabel lblRowHeader;
    }
}
