partial class frmPhases
{
	private System.ComponentModel.IContainer components = null;

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Windows Form Designer generated code

	private void InitializeComponent()
	{
		System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
		"A",
		"Pedestrian",
		"1,3"}, -1);
		System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] {
		"B",
		"Traffic",
		"12,15"}, -1);
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPhases));
		this.cmdDeletePhase = new System.Windows.Forms.Button();
		this.cmdAdd3AspectPhase = new System.Windows.Forms.Button();
		this.lvwPhases = new System.Windows.Forms.ListView();
		this.colPhase = new System.Windows.Forms.ColumnHeader();
		this.colType = new System.Windows.Forms.ColumnHeader();
		this.colLanes = new System.Windows.Forms.ColumnHeader();
		this.cmdClose = new System.Windows.Forms.Button();
		this.groupBox2 = new System.Windows.Forms.GroupBox();
		this.cmdAddPedestrianPhase = new System.Windows.Forms.Button();
		this.cmdAddIndicativeArrowPhase = new System.Windows.Forms.Button();
		this.cmdAddFilterPhase = new System.Windows.Forms.Button();
		this.cmdPhaseEdit = new System.Windows.Forms.Button();
		this.groupBox2.SuspendLayout();
		this.SuspendLayout();
		// 
		// cmdDeletePhase
		// 
		this.cmdDeletePhase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.cmdDeletePhase.Location = new System.Drawing.Point(240, 244);
		this.cmdDeletePhase.Name = "cmdDeletePhase";
		this.cmdDeletePhase.Size = new System.Drawing.Size(112, 23);
		this.cmdDeletePhase.TabIndex = 6;
		this.cmdDeletePhase.Text = "Delete Phase";
		this.cmdDeletePhase.UseVisualStyleBackColor = true;
		this.cmdDeletePhase.Click += new System.EventHandler(this.cmdDeletePhase_Click);
		// 
		// cmdAdd3AspectPhase
		// 
		this.cmdAdd3AspectPhase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.cmdAdd3AspectPhase.Location = new System.Drawing.Point(240, 22);
		this.cmdAdd3AspectPhase.Name = "cmdAdd3AspectPhase";
		this.cmdAdd3AspectPhase.Size = new System.Drawing.Size(112, 38);
		this.cmdAdd3AspectPhase.TabIndex = 1;
		this.cmdAdd3AspectPhase.Text = "Add 3 Aspect Traffic Phase";
		this.cmdAdd3AspectPhase.UseVisualStyleBackColor = true;
		this.cmdAdd3AspectPhase.Click += new System.EventHandler(this.cmdAdd3AspectPhase_Click);
		// 
		// lvwPhases
		// 
		this.lvwPhases.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
		| System.Windows.Forms.AnchorStyles.Left)
		| System.Windows.Forms.AnchorStyles.Right)));
		this.lvwPhases.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
		this.colPhase,
		this.colType,
		this.colLanes});
		this.lvwPhases.FullRowSelect = true;
		this.lvwPhases.GridLines = true;
		this.lvwPhases.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
		this.lvwPhases.HideSelection = false;
		listViewItem1.StateImageIndex = 0;
		listViewItem2.StateImageIndex = 0;
		this.lvwPhases.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
		listViewItem1,
		listViewItem2});
		this.lvwPhases.Location = new System.Drawing.Point(6, 19);
		this.lvwPhases.Name = "lvwPhases";
		this.lvwPhases.Size = new System.Drawing.Size(217, 291);
		this.lvwPhases.TabIndex = 0;
		this.lvwPhases.UseCompatibleStateImageBehavior = false;
		this.lvwPhases.View = System.Windows.Forms.View.Details;
		this.lvwPhases.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvwPhases_ItemSelectionChanged);
		this.lvwPhases.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvwPhases_MouseDoubleClick);
		// 
		// colPhase
		// 
		this.colPhase.Text = "Phs";
		this.colPhase.Width = 30;
		// 
		// colType
		// 
		this.colType.Text = "Type";
		this.colType.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		this.colType.Width = 92;
		// 
		// colLanes
		// 
		this.colLanes.Text = "Lanes";
		this.colLanes.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		this.colLanes.Width = 50;
		// 
		// cmdClose
		// 
		this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.cmdClose.Location = new System.Drawing.Point(300, 343);
		this.cmdClose.Name = "cmdClose";
		this.cmdClose.Size = new System.Drawing.Size(75, 23);
		this.cmdClose.TabIndex = 1;
		this.cmdClose.Text = "Close";
		this.cmdClose.UseVisualStyleBackColor = true;
		this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
		// 
		// groupBox2
		// 
		this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
		| System.Windows.Forms.AnchorStyles.Left)
		| System.Windows.Forms.AnchorStyles.Right)));
		this.groupBox2.Controls.Add(this.cmdAddPedestrianPhase);
		this.groupBox2.Controls.Add(this.cmdAddIndicativeArrowPhase);
		this.groupBox2.Controls.Add(this.cmdAddFilterPhase);
		this.groupBox2.Controls.Add(this.lvwPhases);
		this.groupBox2.Controls.Add(this.cmdPhaseEdit);
		this.groupBox2.Controls.Add(this.cmdDeletePhase);
		this.groupBox2.Controls.Add(this.cmdAdd3AspectPhase);
		this.groupBox2.Location = new System.Drawing.Point(11, 11);
		this.groupBox2.Name = "groupBox2";
		this.groupBox2.Size = new System.Drawing.Size(364, 326);
		this.groupBox2.TabIndex = 0;
		this.groupBox2.TabStop = false;
		// 
		// cmdAddPedestrianPhase
		// 
		this.cmdAddPedestrianPhase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.cmdAddPedestrianPhase.Location = new System.Drawing.Point(240, 154);
		this.cmdAddPedestrianPhase.Name = "cmdAddPedestrianPhase";
		this.cmdAddPedestrianPhase.Size = new System.Drawing.Size(112, 38);
		this.cmdAddPedestrianPhase.TabIndex = 4;
		this.cmdAddPedestrianPhase.Text = "Add Pedestrian Phase";
		this.cmdAddPedestrianPhase.UseVisualStyleBackColor = true;
		this.cmdAddPedestrianPhase.Click += new System.EventHandler(this.cmdAddPedestrianPhase_Click);
		// 
		// cmdAddIndicativeArrowPhase
		// 
		this.cmdAddIndicativeArrowPhase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.cmdAddIndicativeArrowPhase.Location = new System.Drawing.Point(240, 110);
		this.cmdAddIndicativeArrowPhase.Name = "cmdAddIndicativeArrowPhase";
		this.cmdAddIndicativeArrowPhase.Size = new System.Drawing.Size(112, 38);
		this.cmdAddIndicativeArrowPhase.TabIndex = 3;
		this.cmdAddIndicativeArrowPhase.Text = "Add Indicative Arrow Phase";
		this.cmdAddIndicativeArrowPhase.UseVisualStyleBackColor = true;
		this.cmdAddIndicativeArrowPhase.Click += new System.EventHandler(this.cmdAddIndicativeArrowPhase_Click);
		// 
		// cmdAddFilterPhase
		// 
		this.cmdAddFilterPhase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.cmdAddFilterPhase.Location = new System.Drawing.Point(240, 66);
		this.cmdAddFilterPhase.Name = "cmdAddFilterPhase";
		this.cmdAddFilterPhase.Size = new System.Drawing.Size(112, 38);
		this.cmdAddFilterPhase.TabIndex = 2;
		this.cmdAddFilterPhase.Text = "Add Filter Phase";
		this.cmdAddFilterPhase.UseVisualStyleBackColor = true;
		this.cmdAddFilterPhase.Click += new System.EventHandler(this.cmdAddFilterPhase_Click);
		// 
		// cmdPhaseEdit
		// 
		this.cmdPhaseEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.cmdPhaseEdit.Location = new System.Drawing.Point(240, 215);
		this.cmdPhaseEdit.Name = "cmdPhaseEdit";
		this.cmdPhaseEdit.Size = new System.Drawing.Size(112, 23);
		this.cmdPhaseEdit.TabIndex = 5;
		this.cmdPhaseEdit.Text = "Edit Phase";
		this.cmdPhaseEdit.UseVisualStyleBackColor = true;
		this.cmdPhaseEdit.Click += new System.EventHandler(this.cmdPhaseEdit_Click);
		// 
		// frmPhases
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(386, 381);
		this.Controls.Add(this.cmdClose);
		this.Controls.Add(this.groupBox2);
		this.DoubleBuffered = true;
		this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.MinimumSize = new System.Drawing.Size(378, 356);
		this.Name = "frmPhases";
		this.Padding = new System.Windows.Forms.Padding(8, 8, 8, 3);
		this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
		this.Text = "Traffic Signal Phases";
		this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmPhases_FormClosing);
		this.Load += new System.EventHandler(this.frmPhases_Load);
		this.groupBox2.ResumeLayout(false);
		this.ResumeLayout(false);
	}

	#endregion

	private System.Windows.Forms.Button cmdDeletePhase;
	private System.Windows.Forms.Button cmdAdd3AspectPhase;
	private System.Windows.Forms.ListView lvwPhases;
	private System.Windows.Forms.ColumnHeader colPhase;
	private System.Windows.Forms.ColumnHeader colType;
	private System.Windows.Forms.ColumnHeader colLanes;
	private System.Windows.Forms.Button cmdClose;
	private System.Windows.Forms.GroupBox groupBox2;
	private System.Windows.Forms.Button cmdPhaseEdit;
	private System.Windows.Forms.Button cmdAddPedestrianPhase;
	private System.Windows.Forms.Button cmdAddIndicativeArrowPhase;
	private System.Windows.Forms.Button cmdAddFilterPhase;
}
