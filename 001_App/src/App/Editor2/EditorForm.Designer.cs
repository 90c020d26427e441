namespace App.Editor2
{
	using FormSettings2;
	using Resources3;
	using StatusBar;

	public partial class EditorForm : SettingsForm
	{
		/// <summary>
		/// Builds the menus, toolbar, status bar and dialogs, then attaches the form handlers.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditorForm));
			this.MenuBar = new System.Windows.Forms.MenuStrip();
			this.FileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.EditMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.FileMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
			this.SaveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ZoomService = new System.Windows.Forms.ToolStripSeparator();
			this.CheckRulesItem = new System.Windows.Forms.ToolStripMenuItem();
			this.CloseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fileSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.importDataMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.autoSaveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.loadDataMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fileSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.ShowLabelsItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fileSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.ToolsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fileSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.RulerService = new System.Windows.Forms.ToolStripMenuItem();
			this.editMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.ShowStatusBarItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ShowGridItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ShowRulersItem = new System.Windows.Forms.ToolStripMenuItem();
			this.backgroundMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.UnlockMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.MirrorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.LockMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.HighlightMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ShowHiddenItem = new System.Windows.Forms.ToolStripMenuItem();
			this.backgroundSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.ShowOverlayItem = new System.Windows.Forms.ToolStripMenuItem();
			this.EnableSnapItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.SaveAsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.ExportImageItem = new System.Windows.Forms.ToolStripMenuItem();
			this.PrintPreviewItem = new System.Windows.Forms.ToolStripMenuItem();
			this.DistributeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.AlignMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.NewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.OpenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.lanesMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.PasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.SelectAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ViewMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
			this.lanesSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.PrintMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.crossingsMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.CopyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.crossingsSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.PropertiesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.DeleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ValidateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.crossingsSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.UndoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.phasesMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.RedoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.phasesSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.ZoomInMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.reportsMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.RefreshMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.helpContentsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.closeFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.checkUpdatesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.showAboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.OpenDialog = new System.Windows.Forms.OpenFileDialog();
			this.SaveDialog = new System.Windows.Forms.SaveFileDialog();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.ExportMenuItem = new BorderedStatusLabel();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.toolStripToolStrip = new System.Windows.Forms.ToolStrip();
			this.appNewButton = new System.Windows.Forms.ToolStripButton();
			this.appOpenButton = new System.Windows.Forms.ToolStripButton();
			this.ToolsMenuItem2 = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.ShowToolbarItem = new System.Windows.Forms.ToolStripButton();
			this.ShowLegendItem = new System.Windows.Forms.ToolStripButton();
			this.FitToWindowItem = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.GroupMenuItem = new System.Windows.Forms.ToolStripButton();
			this.RotateMenuItem = new System.Windows.Forms.ToolStripButton();
			this.UngroupMenuItem = new System.Windows.Forms.ToolStripButton();
			this.ZoomOutMenuItem = new System.Windows.Forms.ToolStripButton();
			this.ZoomFitMenuItem = new System.Windows.Forms.ToolStripButton();
			this.ZoomActualMenuItem = new System.Windows.Forms.ToolStripButton();
			this.HelpMenuItem = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.AboutMenuItem = new System.Windows.Forms.ToolStripButton();
			this.focusButton = new System.Windows.Forms.Button();
			this.helpSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuBar.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.toolStripToolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// MenuBar
			// 
			this.MenuBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.FileMenuItem,
			this.editMenu,
			this.backgroundMenu,
			this.viewMenu,
			this.lanesMenu,
			this.crossingsMenu,
			this.phasesMenu,
			this.reportsMenu,
			this.helpMenu});
			this.MenuBar.Location = new System.Drawing.Point(0, 0);
			this.MenuBar.Name = "menuBar";
			this.MenuBar.Size = new System.Drawing.Size(1020, 24);
			this.MenuBar.TabIndex = 0;
			this.MenuBar.Text = "menuStrip1";
			// 
			// FileMenuItem
			// 
			this.FileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.EditMenuItem,
			this.ViewMenuItem,
			this.FileMenuItem2,
			this.SaveMenuItem,
			this.ZoomService,
			this.CheckRulesItem,
			this.CloseMenuItem,
			this.fileSeparator3,
			this.importDataMenuItem,
			this.autoSaveMenuItem,
			this.loadDataMenuItem,
			this.fileSeparator4,
			this.ShowLabelsItem,
			this.fileSeparator5,
			this.ToolsMenuItem,
			this.fileSeparator2,
			this.RulerService});
			this.FileMenuItem.Name = "fileToolStripMenuItem";
			this.FileMenuItem.Size = new System.Drawing.Size(37, 20);
			this.FileMenuItem.Text = "&File";
			// 
			// EditMenuItem
			// 
			this.EditMenuItem.Image = (System.Drawing.Image)this.GetNewIcon();
			this.EditMenuItem.Name = "fileNewProjectMenuItem";
			this.EditMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
			this.EditMenuItem.Size = new System.Drawing.Size(197, 22);
			this.EditMenuItem.Text = "&New project";
			this.EditMenuItem.ToolTipText = (string)this.GetResourceById(21496);
			this.EditMenuItem.Click += new System.EventHandler(this.OnSaveClicked);
			// 
			// ViewMenuItem
			// 
			this.ViewMenuItem.Image = (System.Drawing.Image)this.GetOpenIcon();
			this.ViewMenuItem.Name = "fileOpenProjectMenu";
			this.ViewMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
			this.ViewMenuItem.Size = new System.Drawing.Size(197, 22);
			this.ViewMenuItem.Text = "&Open project";
			this.ViewMenuItem.ToolTipText = ResourceStrings.GetString(21594);
			this.ViewMenuItem.Click += new System.EventHandler(this.OnOpenClicked);
			// 
			// FileMenuItem2
			// 
			this.FileMenuItem2.Image = (System.Drawing.Image)this.GetSaveIcon();
			this.FileMenuItem2.Name = "fileSaveProjectMenu";
			this.FileMenuItem2.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.FileMenuItem2.Size = new System.Drawing.Size(197, 22);
			this.FileMenuItem2.Text = "&Save project";
			this.FileMenuItem2.ToolTipText = ResourceStrings.GetString(21674);
			this.FileMenuItem2.Click += new System.EventHandler(this.OnSaveAsClicked);
			// 
			// SaveMenuItem
			// 
			this.SaveMenuItem.Name = "fileSaveProjectAsMenu";
			this.SaveMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
			| System.Windows.Forms.Keys.S)));
			this.SaveMenuItem.Size = new System.Drawing.Size(197, 22);
			this.SaveMenuItem.Text = "Save project &as";
			this.SaveMenuItem.ToolTipText = (string)this.GetResourceById(21790);
			this.SaveMenuItem.Click += new System.EventHandler(this.SaveAs);
			// 
			// ZoomService
			// 
			this.ZoomService.Name = "fileSeparator1";
			this.ZoomService.Size = new System.Drawing.Size(194, 6);
			// 
			// CheckRulesItem
			// 
			this.CheckRulesItem.Image = (System.Drawing.Image)this.GetReportViewIcon();
			this.CheckRulesItem.Name = ResourceStrings.GetString(21930);
			this.CheckRulesItem.Size = new System.Drawing.Size(197, 22);
			this.CheckRulesItem.Text = (string)this.GetResourceById(21978);
			this.CheckRulesItem.ToolTipText = (string)this.GetResourceById(22032);
			this.CheckRulesItem.Click += new System.EventHandler(this.RunEditTransaction);
			// 
			// CloseMenuItem
			// 
			this.CloseMenuItem.Image = global::quickGreen.Properties.Resources.auditLogView;
			this.CloseMenuItem.Name = (string)this.GetResourceById(22104);
			this.CloseMenuItem.Size = new System.Drawing.Size(197, 22);
			this.CloseMenuItem.Text = (string)this.GetResourceById(22144);
			this.CloseMenuItem.ToolTipText = (string)this.GetResourceById(22190);
			this.CloseMenuItem.Click += new System.EventHandler(this.OnZoomChanged);
			// 
			// fileSeparator3
			// 
			this.fileSeparator3.Name = (string)this.GetResourceById(22236);
			this.fileSeparator3.Size = new System.Drawing.Size(194, 6);
			// 
			// importDataMenuItem
			// 
			this.importDataMenuItem.Name = (string)this.GetResourceById(22268);
			this.importDataMenuItem.Size = new System.Drawing.Size(197, 22);
			this.importDataMenuItem.Text = (string)this.GetResourceById(22316);
			this.importDataMenuItem.ToolTipText = ResourceStrings.GetString(22372);
			this.importDataMenuItem.Click += new System.EventHandler(this.OnDataUpdated);
			// 
			// autoSaveMenuItem
			// 
			this.autoSaveMenuItem.Name = ResourceStrings.GetString(22468);
			this.autoSaveMenuItem.Size = new System.Drawing.Size(197, 22);
			this.autoSaveMenuItem.Text = (string)this.GetResourceById(22508);
			this.autoSaveMenuItem.ToolTipText = (string)this.GetResourceById(22552);
			this.autoSaveMenuItem.Click += new System.EventHandler(this.OnAutoSaveTick);
			// 
			// loadDataMenuItem
			// 
			this.loadDataMenuItem.Name = (string)this.GetResourceById(22670);
			this.loadDataMenuItem.Size = new System.Drawing.Size(197, 22);
			this.loadDataMenuItem.Text = (string)this.GetResourceById(22722);
			this.loadDataMenuItem.ToolTipText = (string)this.GetResourceById(22770);
			this.loadDataMenuItem.Click += new System.EventHandler(this.OnDataLoaded);
			// 
			// fileSeparator4
			// 
			this.fileSeparator4.Name = ResourceStrings.GetString(22892);
			this.fileSeparator4.Size = new System.Drawing.Size(194, 6);
			// 
			// ShowLabelsItem
			// 
			this.ShowLabelsItem.Name = (string)this.GetResourceById(22924);
			this.ShowLabelsItem.Size = new System.Drawing.Size(197, 22);
			this.ShowLabelsItem.Text = (string)this.GetResourceById(22944);
			this.ShowLabelsItem.ToolTipText = (string)this.GetResourceById(22960);
			this.ShowLabelsItem.Click += new System.EventHandler(this.OnRefreshOverlay);
			// 
			// fileSeparator5
			// 
			this.fileSeparator5.Name = (string)this.GetResourceById(23030);
			this.fileSeparator5.Size = new System.Drawing.Size(194, 6);
			// 
			// ToolsMenuItem
			// 
			this.ToolsMenuItem.Name = (string)this.GetResourceById(23062);
			this.ToolsMenuItem.Size = new System.Drawing.Size(197, 22);
			this.ToolsMenuItem.Text = (string)this.GetResourceById(23094);
			// 
			// fileSeparator2
			// 
			this.fileSeparator2.Name = "fileSeparator2";
			this.fileSeparator2.Size = new System.Drawing.Size(194, 6);
			// 
			// RulerService
			// 
			this.RulerService.Name = "fileExitToolStripMenuItem";
			this.RulerService.Size = new System.Drawing.Size(197, 22);
			this.RulerService.Text = "E&xit";
			this.RulerService.ToolTipText = (string)this.GetResourceById(23208);
			this.RulerService.Click += new System.EventHandler(this.OnCloseRequested);
			// 
			// editMenu
			// 
			this.editMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.ShowStatusBarItem,
			this.ShowGridItem,
			this.ShowRulersItem});
			this.editMenu.Name = (string)this.GetResourceById(23242);
			this.editMenu.Size = new System.Drawing.Size(48, 20);
			this.editMenu.Text = (string)this.GetResourceById(7038);
			// 
			// ShowStatusBarItem
			// 
			this.ShowStatusBarItem.Image = (System.Drawing.Image)this.GetUndoIcon();
			this.ShowStatusBarItem.Name = (string)this.GetResourceById(23260);
			this.ShowStatusBarItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
			this.ShowStatusBarItem.Size = new System.Drawing.Size(224, 22);
			this.ShowStatusBarItem.Text = (string)this.GetResourceById(23298);
			this.ShowStatusBarItem.ToolTipText = (string)this.GetResourceById(23336);
			this.ShowStatusBarItem.Click += new System.EventHandler(this.OnStepBackRequested);
			// 
			// ShowGridItem
			// 
			this.ShowGridItem.Image = (System.Drawing.Image)this.GetRedoIcon();
			this.ShowGridItem.Name = (string)this.GetResourceById(23380);
			this.ShowGridItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
			this.ShowGridItem.Size = new System.Drawing.Size(224, 22);
			this.ShowGridItem.Text = (string)this.GetResourceById(23418);
			this.ShowGridItem.ToolTipText = (string)this.GetResourceById(23456);
			this.ShowGridItem.Click += new System.EventHandler(this.OnRevertRequested);
			// 
			// ShowRulersItem
			// 
			this.ShowRulersItem.Image = (System.Drawing.Image)this.GetUndoHistoryIcon();
			this.ShowRulersItem.Name = ResourceStrings.GetString(23510);
			this.ShowRulersItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H)));
			this.ShowRulersItem.Size = new System.Drawing.Size(224, 22);
			this.ShowRulersItem.Text = ResourceStrings.GetString(23550);
			this.ShowRulersItem.ToolTipText = (string)this.GetResourceById(23596);
			this.ShowRulersItem.Click += new System.EventHandler(this.OnLayerSelectionChanged);
			// 
			// backgroundMenu
			// 
			this.backgroundMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.UnlockMenuItem,
			this.MirrorMenuItem,
			this.LockMenuItem,
			this.HighlightMenuItem,
			this.ShowHiddenItem,
			this.backgroundSeparator,
			this.ShowOverlayItem,
			this.EnableSnapItem});
			this.backgroundMenu.Name = ResourceStrings.GetString(23674);
			this.backgroundMenu.Size = new System.Drawing.Size(122, 20);
			this.backgroundMenu.Text = (string)this.GetResourceById(23716);
			// 
			// UnlockMenuItem
			// 
			this.UnlockMenuItem.Image = (System.Drawing.Image)this.GetSetBackgroundFromScreenIcon();
			this.UnlockMenuItem.Name = ResourceStrings.GetString(23756);
			this.UnlockMenuItem.Size = new System.Drawing.Size(386, 22);
			this.UnlockMenuItem.Text = ResourceStrings.GetString(23854);
			this.UnlockMenuItem.ToolTipText = (string)this.GetResourceById(23968);
			this.UnlockMenuItem.Click += new System.EventHandler(this.OnBrowseClicked);
			// 
			// MirrorMenuItem
			// 
			this.MirrorMenuItem.Image = global::quickGreen.Properties.Resources.setBGFromFile;
			this.MirrorMenuItem.Name = (string)this.GetResourceById(24096);
			this.MirrorMenuItem.Size = new System.Drawing.Size(386, 22);
			this.MirrorMenuItem.Text = (string)this.GetResourceById(24176);
			this.MirrorMenuItem.ToolTipText = (string)this.GetResourceById(24262);
			this.MirrorMenuItem.Click += new System.EventHandler(this.OnLoadBackgroundClicked);
			// 
			// LockMenuItem
			// 
			this.LockMenuItem.Image = (System.Drawing.Image)this.GetSetBackgroundFromClipboardIcon();
			this.LockMenuItem.Name = (string)this.GetResourceById(24410);
			this.LockMenuItem.Size = new System.Drawing.Size(386, 22);
			this.LockMenuItem.Text = (string)this.GetResourceById(24500);
			this.LockMenuItem.ToolTipText = (string)this.GetResourceById(24610);
			this.LockMenuItem.Click += new System.EventHandler(this.OnCalibrateClicked);
			// 
			// HighlightMenuItem
			// 
			this.HighlightMenuItem.Name = ResourceStrings.GetString(24730);
			this.HighlightMenuItem.Size = new System.Drawing.Size(386, 22);
			this.HighlightMenuItem.Text = (string)this.GetResourceById(24788);
			this.HighlightMenuItem.ToolTipText = ResourceStrings.GetString(24866);
			this.HighlightMenuItem.Click += new System.EventHandler(this.OnBackgroundHidden);
			// 
			// ShowHiddenItem
			// 
			this.ShowHiddenItem.Name = (string)this.GetResourceById(24944);
			this.ShowHiddenItem.Size = new System.Drawing.Size(386, 22);
			this.ShowHiddenItem.Text = (string)this.GetResourceById(24986);
			this.ShowHiddenItem.ToolTipText = (string)this.GetResourceById(25068);
			this.ShowHiddenItem.Click += new System.EventHandler(this.OnRemoveBackgroundClicked);
			// 
			// backgroundSeparator
			// 
			this.backgroundSeparator.Name = (string)this.GetResourceById(25156);
			this.backgroundSeparator.Size = new System.Drawing.Size(383, 6);
			// 
			// ShowOverlayItem
			// 
			this.ShowOverlayItem.CheckOnClick = true;
			this.ShowOverlayItem.Name = (string)this.GetResourceById(25198);
			this.ShowOverlayItem.Size = new System.Drawing.Size(386, 22);
			this.ShowOverlayItem.Text = (string)this.GetResourceById(25284);
			this.ShowOverlayItem.ToolTipText = (string)this.GetResourceById(25398);
			this.ShowOverlayItem.CheckedChanged += new System.EventHandler(this.OnLayerVisibilityChanged);
			// 
			// EnableSnapItem
			// 
			this.EnableSnapItem.Checked = true;
			this.EnableSnapItem.CheckOnClick = true;
			this.EnableSnapItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.EnableSnapItem.Name = (string)this.GetResourceById(25548);
			this.EnableSnapItem.Size = new System.Drawing.Size(386, 22);
			this.EnableSnapItem.Text = (string)this.GetResourceById(25626);
			this.EnableSnapItem.ToolTipText = (string)this.GetResourceById(25722);
			this.EnableSnapItem.Click += new System.EventHandler(this.OnCalibrationLineChanged);
			// 
			// viewMenu
			// 
			this.viewMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.SaveAsMenuItem,
			this.viewSeparator1,
			this.ExportImageItem,
			this.PrintPreviewItem,
			this.DistributeMenuItem,
			this.AlignMenuItem,
			this.viewSeparator2,
			this.NewMenuItem,
			this.OpenMenuItem});
			this.viewMenu.Name = (string)this.GetResourceById(25830);
			this.viewMenu.Size = new System.Drawing.Size(64, 20);
			this.viewMenu.Text = ResourceStrings.GetString(25856);
			// 
			// SaveAsMenuItem
			// 
			this.SaveAsMenuItem.Image = (System.Drawing.Image)this.GetJunctionGeometryIcon();
			this.SaveAsMenuItem.Name = (string)this.GetResourceById(25878);
			this.SaveAsMenuItem.Size = new System.Drawing.Size(281, 22);
			this.SaveAsMenuItem.Text = ResourceStrings.GetString(25928);
			this.SaveAsMenuItem.ToolTipText = ResourceStrings.GetString(25984);
			this.SaveAsMenuItem.Click += new System.EventHandler(this.OnEditStarted);
			// 
			// viewSeparator1
			// 
			this.viewSeparator1.Name = (string)this.GetResourceById(26050);
			this.viewSeparator1.Size = new System.Drawing.Size(278, 6);
			// 
			// ExportImageItem
			// 
			this.ExportImageItem.Name = (string)this.GetResourceById(26092);
			this.ExportImageItem.ShortcutKeyDisplayString = ResourceStrings.GetString(26114);
			this.ExportImageItem.Size = new System.Drawing.Size(281, 22);
			this.ExportImageItem.Text = (string)this.GetResourceById(26130);
			this.ExportImageItem.ToolTipText = (string)this.GetResourceById(26150);
			this.ExportImageItem.Click += new System.EventHandler(this.OnHighlightRequested);
			// 
			// PrintPreviewItem
			// 
			this.PrintPreviewItem.Name = (string)this.GetResourceById(26224);
			this.PrintPreviewItem.ShortcutKeyDisplayString = ResourceStrings.GetString(26248);
			this.PrintPreviewItem.Size = new System.Drawing.Size(281, 22);
			this.PrintPreviewItem.Text = (string)this.GetResourceById(26264);
			this.PrintPreviewItem.ToolTipText = ResourceStrings.GetString(26286);
			this.PrintPreviewItem.Click += new System.EventHandler(this.OnHighlightCleared);
			// 
			// DistributeMenuItem
			// 
			this.DistributeMenuItem.Image = (System.Drawing.Image)this.GetZoomFitIcon();
			this.DistributeMenuItem.Name = (string)this.GetResourceById(26362);
			this.DistributeMenuItem.ShortcutKeyDisplayString = ResourceStrings.GetString(26444);
			this.DistributeMenuItem.Size = new System.Drawing.Size(281, 22);
			this.DistributeMenuItem.Text = (string)this.GetResourceById(26460);
			this.DistributeMenuItem.ToolTipText = (string)this.GetResourceById(26496);
			this.DistributeMenuItem.Click += new System.EventHandler(this.OnOverlayToggled);
			// 
			// AlignMenuItem
			// 
			this.AlignMenuItem.Image = global::quickGreen.Properties.Resources.zoomFitJunctionAlt;
			this.AlignMenuItem.Name = (string)this.GetResourceById(26608);
			this.AlignMenuItem.ShortcutKeyDisplayString = (string)this.GetResourceById(26668);
			this.AlignMenuItem.Size = new System.Drawing.Size(281, 22);
			this.AlignMenuItem.Text = (string)this.GetResourceById(26684);
			this.AlignMenuItem.ToolTipText = (string)this.GetResourceById(26748);
			this.AlignMenuItem.Click += new System.EventHandler(this.OnPreviewRequested);
			// 
			// viewSeparator2
			// 
			this.viewSeparator2.Name = (string)this.GetResourceById(26826);
			this.viewSeparator2.Size = new System.Drawing.Size(278, 6);
			// 
			// NewMenuItem
			// 
			this.NewMenuItem.Name = (string)this.GetResourceById(26868);
			this.NewMenuItem.Size = new System.Drawing.Size(281, 22);
			this.NewMenuItem.Text = ResourceStrings.GetString(26924);
			this.NewMenuItem.ToolTipText = (string)this.GetResourceById(26976);
			this.NewMenuItem.Click += new System.EventHandler(this.OnShowPreview);
			// 
			// OpenMenuItem
			// 
			this.OpenMenuItem.Name = ResourceStrings.GetString(27048);
			this.OpenMenuItem.Size = new System.Drawing.Size(281, 22);
			this.OpenMenuItem.Text = ResourceStrings.GetString(27090);
			this.OpenMenuItem.ToolTipText = (string)this.GetResourceById(27136);
			this.OpenMenuItem.Click += new System.EventHandler(this.OnShowSettingsDialog);
			// 
			// lanesMenu
			// 
			this.lanesMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.PasteMenuItem,
			this.SelectAllMenuItem,
			this.ViewMenuItem2,
			this.lanesSeparator,
			this.PrintMenuItem});
			this.lanesMenu.Name = (string)this.GetResourceById(27216);
			this.lanesMenu.Size = new System.Drawing.Size(49, 20);
			this.lanesMenu.Text = ResourceStrings.GetString(27236);
			// 
			// PasteMenuItem
			// 
			this.PasteMenuItem.Name = (string)this.GetResourceById(27252);
			this.PasteMenuItem.Size = new System.Drawing.Size(243, 22);
			this.PasteMenuItem.Text = (string)this.GetResourceById(27276);
			this.PasteMenuItem.ToolTipText = ResourceStrings.GetString(27306);
			this.PasteMenuItem.Click += new System.EventHandler(this.OnPasteClick);
			// 
			// SelectAllMenuItem
			// 
			this.SelectAllMenuItem.Name = ResourceStrings.GetString(27344);
			this.SelectAllMenuItem.Size = new System.Drawing.Size(243, 22);
			this.SelectAllMenuItem.Text = ResourceStrings.GetString(27370);
			this.SelectAllMenuItem.ToolTipText = (string)this.GetResourceById(27400);
			this.SelectAllMenuItem.Click += new System.EventHandler(this.OnRefreshRequested);
			// 
			// ViewMenuItem2
			// 
			this.ViewMenuItem2.Name = ResourceStrings.GetString(27448);
			this.ViewMenuItem2.Size = new System.Drawing.Size(243, 22);
			this.ViewMenuItem2.Text = ResourceStrings.GetString(27478);
			this.ViewMenuItem2.ToolTipText = (string)this.GetResourceById(27506);
			this.ViewMenuItem2.Click += new System.EventHandler(this.OnDeleteLaneClick);
			// 
			// lanesSeparator
			// 
			this.lanesSeparator.Name = (string)this.GetResourceById(27558);
			this.lanesSeparator.Size = new System.Drawing.Size(240, 6);
			// 
			// PrintMenuItem
			// 
			this.PrintMenuItem.Image = (System.Drawing.Image)this.GetLaneConflictIcon();
			this.PrintMenuItem.Name = (string)this.GetResourceById(27590);
			this.PrintMenuItem.Size = new System.Drawing.Size(243, 22);
			this.PrintMenuItem.Text = (string)this.GetResourceById(27650);
			this.PrintMenuItem.ToolTipText = (string)this.GetResourceById(27722);
			this.PrintMenuItem.Click += new System.EventHandler(this.OnResetLayoutClick);
			// 
			// crossingsMenu
			// 
			this.crossingsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.CopyMenuItem,
			this.crossingsSeparator1,
			this.PropertiesMenuItem,
			this.DeleteMenuItem,
			this.ValidateMenuItem,
			this.crossingsSeparator2,
			this.UndoMenuItem});
			this.crossingsMenu.Name = (string)this.GetResourceById(27784);
			this.crossingsMenu.Size = new System.Drawing.Size(128, 20);
			this.crossingsMenu.Text = (string)this.GetResourceById(27818);
			// 
			// CopyMenuItem
			// 
			this.CopyMenuItem.Image = (System.Drawing.Image)this.GetPedCrossingsIcon();
			this.CopyMenuItem.Name = (string)this.GetResourceById(27864);
			this.CopyMenuItem.Size = new System.Drawing.Size(310, 22);
			this.CopyMenuItem.Text = ResourceStrings.GetString(27906);
			this.CopyMenuItem.ToolTipText = (string)this.GetResourceById(27968);
			this.CopyMenuItem.Click += new System.EventHandler(this.OnClearSelectionClick);
			// 
			// crossingsSeparator1
			// 
			this.crossingsSeparator1.Name = ResourceStrings.GetString(28040);
			this.crossingsSeparator1.Size = new System.Drawing.Size(307, 6);
			// 
			// PropertiesMenuItem
			// 
			this.PropertiesMenuItem.Name = ResourceStrings.GetString(28074);
			this.PropertiesMenuItem.Size = new System.Drawing.Size(310, 22);
			this.PropertiesMenuItem.Text = (string)this.GetResourceById(28112);
			this.PropertiesMenuItem.ToolTipText = (string)this.GetResourceById(28164);
			this.PropertiesMenuItem.Click += new System.EventHandler(this.OnPropertiesClick);
			// 
			// DeleteMenuItem
			// 
			this.DeleteMenuItem.Name = (string)this.GetResourceById(28232);
			this.DeleteMenuItem.Size = new System.Drawing.Size(310, 22);
			this.DeleteMenuItem.Text = ResourceStrings.GetString(28272);
			this.DeleteMenuItem.ToolTipText = ResourceStrings.GetString(28332);
			this.DeleteMenuItem.Click += new System.EventHandler(this.OnSaveLayoutClick);
			// 
			// ValidateMenuItem
			// 
			this.ValidateMenuItem.Name = ResourceStrings.GetString(28410);
			this.ValidateMenuItem.Size = new System.Drawing.Size(310, 22);
			this.ValidateMenuItem.Text = (string)this.GetResourceById(28454);
			this.ValidateMenuItem.ToolTipText = (string)this.GetResourceById(28512);
			this.ValidateMenuItem.Click += new System.EventHandler(this.OnSelectJunctionClick);
			// 
			// crossingsSeparator2
			// 
			this.crossingsSeparator2.Name = (string)this.GetResourceById(28594);
			this.crossingsSeparator2.Size = new System.Drawing.Size(307, 6);
			// 
			// UndoMenuItem
			// 
			this.UndoMenuItem.Image = (System.Drawing.Image)this.GetTrafficPedConflictIcon();
			this.UndoMenuItem.Name = ResourceStrings.GetString(28628);
			this.UndoMenuItem.Size = new System.Drawing.Size(310, 22);
			this.UndoMenuItem.Text = ResourceStrings.GetString(28694);
			this.UndoMenuItem.ToolTipText = (string)this.GetResourceById(28794);
			this.UndoMenuItem.Click += new System.EventHandler(this.OnStartPanelClick);
			// 
			// phasesMenu
			// 
			this.phasesMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.RedoMenuItem,
			this.phasesSeparator,
			this.ZoomInMenuItem});
			this.phasesMenu.Name = (string)this.GetResourceById(28910);
			this.phasesMenu.Size = new System.Drawing.Size(56, 20);
			this.phasesMenu.Text = ResourceStrings.GetString(28934);
			// 
			// RedoMenuItem
			// 
			this.RedoMenuItem.Image = (System.Drawing.Image)this.GetPhasesIcon();
			this.RedoMenuItem.Name = (string)this.GetResourceById(28954);
			this.RedoMenuItem.Size = new System.Drawing.Size(217, 22);
			this.RedoMenuItem.Text = ResourceStrings.GetString(28984);
			this.RedoMenuItem.ToolTipText = (string)this.GetResourceById(29048);
			this.RedoMenuItem.Click += new System.EventHandler(this.OnStopPanelClick);
			// 
			// phasesSeparator
			// 
			this.phasesSeparator.Name = (string)this.GetResourceById(29122);
			this.phasesSeparator.Size = new System.Drawing.Size(214, 6);
			// 
			// ZoomInMenuItem
			// 
			this.ZoomInMenuItem.Image = global::quickGreen.Properties.Resources.intergreenMatrixView;
			this.ZoomInMenuItem.Name = (string)this.GetResourceById(29156);
			this.ZoomInMenuItem.Size = new System.Drawing.Size(217, 22);
			this.ZoomInMenuItem.Text = (string)this.GetResourceById(29216);
			this.ZoomInMenuItem.ToolTipText = (string)this.GetResourceById(29274);
			this.ZoomInMenuItem.Click += new System.EventHandler(this.OnToggleViewClick);
			// 
			// reportsMenu
			// 
			this.reportsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.RefreshMenuItem});
			this.reportsMenu.Name = (string)this.GetResourceById(29342);
			this.reportsMenu.Size = new System.Drawing.Size(59, 20);
			this.reportsMenu.Text = (string)this.GetResourceById(29366);
			// 
			// RefreshMenuItem
			// 
			this.RefreshMenuItem.Image = (System.Drawing.Image)this.GetReportViewIcon();
			this.RefreshMenuItem.Name = ResourceStrings.GetString(29386);
			this.RefreshMenuItem.Size = new System.Drawing.Size(173, 22);
			this.RefreshMenuItem.Text = (string)this.GetResourceById(29426);
			this.RefreshMenuItem.ToolTipText = ResourceStrings.GetString(29470);
			this.RefreshMenuItem.Click += new System.EventHandler(this.OnCheckCompletedClick);
			// 
			// helpMenu
			// 
			this.helpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.helpContentsMenuItem,
			this.helpSeparator1,
			this.checkUpdatesMenuItem,
			this.helpSeparator2,
			this.showAboutMenuItem,
			this.helpSeparator3,
			this.closeFileMenuItem});
			this.helpMenu.Name = (string)this.GetResourceById(29534);
			this.helpMenu.Size = new System.Drawing.Size(44, 20);
			this.helpMenu.Text = (string)this.GetResourceById(29552);
			// 
			// helpContentsMenuItem
			// 
			this.helpContentsMenuItem.Name = (string)this.GetResourceById(29566);
			this.helpContentsMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F1;
			this.helpContentsMenuItem.Size = new System.Drawing.Size(180, 22);
			this.helpContentsMenuItem.Text = (string)this.GetResourceById(29606);
			this.helpContentsMenuItem.ToolTipText = (string)this.GetResourceById(29632);
			this.helpContentsMenuItem.Click += new System.EventHandler(this.OnOpenFileClick);
			// 
			// closeFileMenuItem
			// 
			this.closeFileMenuItem.Name = ResourceStrings.GetString(29696);
			this.closeFileMenuItem.Size = new System.Drawing.Size(180, 22);
			this.closeFileMenuItem.Text = (string)this.GetResourceById(29736);
			this.closeFileMenuItem.ToolTipText = (string)this.GetResourceById(29774);
			this.closeFileMenuItem.Click += new System.EventHandler(this.OnCloseFileClick);
			// 
			// helpSeparator2
			// 
			this.helpSeparator2.Name = (string)this.GetResourceById(29858);
			this.helpSeparator2.Size = new System.Drawing.Size(177, 6);
			// 
			// checkUpdatesMenuItem
			// 
			this.checkUpdatesMenuItem.Name = (string)this.GetResourceById(29892);
			this.checkUpdatesMenuItem.Size = new System.Drawing.Size(180, 22);
			this.checkUpdatesMenuItem.Text = ResourceStrings.GetString(29950);
			this.checkUpdatesMenuItem.ToolTipText = (string)this.GetResourceById(29992);
			this.checkUpdatesMenuItem.Click += new System.EventHandler(this.OnUpdateDataClick);
			// 
			// helpSeparator3
			// 
			this.helpSeparator3.Name = ResourceStrings.GetString(30088);
			this.helpSeparator3.Size = new System.Drawing.Size(177, 6);
			// 
			// showAboutMenuItem
			// 
			this.showAboutMenuItem.Name = (string)this.GetResourceById(30130);
			this.showAboutMenuItem.Size = new System.Drawing.Size(180, 22);
			this.showAboutMenuItem.Text = ResourceStrings.GetString(30170);
			this.showAboutMenuItem.Click += new System.EventHandler(this.OnShowAboutClick);
			// 
			// OpenDialog
			// 
			this.OpenDialog.DefaultExt = "xml";
			this.OpenDialog.FileName = ResourceStrings.GetString(11060);
			this.OpenDialog.Filter = (string)this.GetResourceById(30202);
			this.OpenDialog.Title = (string)this.GetResourceById(30292);
			// 
			// SaveDialog
			// 
			this.SaveDialog.DefaultExt = "xml";
			this.SaveDialog.Filter = "QuabeLor Tools Pelican project files (*.xml) | *.xml";
			this.SaveDialog.Title = "Select Pelican project file";
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.ExportMenuItem});
			this.statusStrip1.Location = new System.Drawing.Point(0, 720);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(1020, 22);
			this.statusStrip1.TabIndex = 2;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// ExportMenuItem
			// 
			this.ExportMenuItem.AutoSize = false;
			this.ExportMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.ExportMenuItem.Name = "statusLabelLastProjectPath";
			this.ExportMenuItem.Size = new System.Drawing.Size(1005, 17);
			this.ExportMenuItem.Spring = true;
			this.ExportMenuItem.Text = "Project name";
			this.ExportMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = ResourceStrings.GetString(30442);
			this.openFileDialog.ShowReadOnly = true;
			this.openFileDialog.Title = (string)this.GetResourceById(30630);
			// 
			// toolStripToolStrip
			// 
			this.toolStripToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.appNewButton,
			this.appOpenButton,
			this.ToolsMenuItem2,
			this.toolStripSeparator3,
			this.ShowToolbarItem,
			this.ShowLegendItem,
			this.FitToWindowItem,
			this.toolStripSeparator4,
			this.GroupMenuItem,
			this.RotateMenuItem,
			this.UngroupMenuItem,
			this.ZoomOutMenuItem,
			this.ZoomFitMenuItem,
			this.ZoomActualMenuItem,
			this.HelpMenuItem,
			this.toolStripSeparator5,
			this.AboutMenuItem});
			this.toolStripToolStrip.Location = new System.Drawing.Point(0, 24);
			this.toolStripToolStrip.Name = "toolStripToolStrip";
			this.toolStripToolStrip.Size = new System.Drawing.Size(1020, 25);
			this.toolStripToolStrip.TabIndex = 1;
			this.toolStripToolStrip.Text = "toolStrip1";
			// 
			// appNewButton
			// 
			this.appNewButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.appNewButton.Image = (System.Drawing.Image)this.GetNewIcon();
			this.appNewButton.ImageTransparentColor = this.GetMagentaColor();
			this.appNewButton.Name = "appNewButton";
			this.appNewButton.Size = new System.Drawing.Size(23, 22);
			this.appNewButton.Text = "New project";
			this.appNewButton.Click += new System.EventHandler(this.OnSaveClicked);
			// 
			// appOpenButton
			// 
			this.appOpenButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.appOpenButton.Image = (System.Drawing.Image)this.GetOpenIcon();
			this.appOpenButton.ImageTransparentColor = this.GetMagentaColor();
			this.appOpenButton.Name = "appOpenButton";
			this.appOpenButton.Size = new System.Drawing.Size(23, 22);
			this.appOpenButton.Text = "Open project";
			this.appOpenButton.Click += new System.EventHandler(this.OnOpenClicked);
			// 
			// ToolsMenuItem2
			// 
			this.ToolsMenuItem2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolsMenuItem2.Image = (System.Drawing.Image)this.GetSaveIcon();
			this.ToolsMenuItem2.ImageTransparentColor = this.GetMagentaColor();
			this.ToolsMenuItem2.Name = "appSaveButton";
			this.ToolsMenuItem2.Size = new System.Drawing.Size(23, 22);
			this.ToolsMenuItem2.Text = "Save project";
			this.ToolsMenuItem2.Click += new System.EventHandler(this.OnSaveAsClicked);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// ShowToolbarItem
			// 
			this.ShowToolbarItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ShowToolbarItem.Image = (System.Drawing.Image)this.GetUndoIcon();
			this.ShowToolbarItem.ImageTransparentColor = this.GetMagentaColor();
			this.ShowToolbarItem.Name = ResourceStrings.GetString(30916);
			this.ShowToolbarItem.Size = new System.Drawing.Size(23, 22);
			this.ShowToolbarItem.Text = (string)this.GetResourceById(30942);
			this.ShowToolbarItem.Click += new System.EventHandler(this.OnStepBackRequested);
			// 
			// ShowLegendItem
			// 
			this.ShowLegendItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ShowLegendItem.Image = (System.Drawing.Image)this.GetRedoIcon();
			this.ShowLegendItem.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ShowLegendItem.Name = (string)this.GetResourceById(30978);
			this.ShowLegendItem.Size = new System.Drawing.Size(23, 22);
			this.ShowLegendItem.Text = (string)this.GetResourceById(31004);
			this.ShowLegendItem.Click += new System.EventHandler(this.OnRevertRequested);
			// 
			// FitToWindowItem
			// 
			this.FitToWindowItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.FitToWindowItem.Image = (System.Drawing.Image)this.GetUndoHistoryIcon();
			this.FitToWindowItem.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.FitToWindowItem.Name = (string)this.GetResourceById(31040);
			this.FitToWindowItem.Size = new System.Drawing.Size(23, 22);
			this.FitToWindowItem.Text = (string)this.GetResourceById(31080);
			this.FitToWindowItem.Click += new System.EventHandler(this.OnSelectionCommitted);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = (string)this.GetResourceById(31118);
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// GroupMenuItem
			// 
			this.GroupMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.GroupMenuItem.Image = global::quickGreen.Properties.Resources.junctionGeometryView;
			this.GroupMenuItem.ImageTransparentColor = this.GetMagentaColor();
			this.GroupMenuItem.Name = "appGeometryButton";
			this.GroupMenuItem.Size = new System.Drawing.Size(23, 22);
			this.GroupMenuItem.Text = "Junction geometry";
			this.GroupMenuItem.Click += new System.EventHandler(this.OnEditFinished);
			// 
			// RotateMenuItem
			// 
			this.RotateMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.RotateMenuItem.Image = (System.Drawing.Image)this.GetAuditLogIcon();
			this.RotateMenuItem.ImageTransparentColor = this.GetMagentaColor();
			this.RotateMenuItem.Name = "appAuditButton";
			this.RotateMenuItem.Size = new System.Drawing.Size(23, 22);
			this.RotateMenuItem.Text = "Audit log";
			this.RotateMenuItem.Click += new System.EventHandler(this.OnViewChanged);
			// 
			// UngroupMenuItem
			// 
			this.UngroupMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.UngroupMenuItem.Image = (System.Drawing.Image)this.GetLaneConflictIcon();
			this.UngroupMenuItem.ImageTransparentColor = this.GetMagentaColor();
			this.UngroupMenuItem.Name = (string)this.GetResourceById(31292);
			this.UngroupMenuItem.Size = new System.Drawing.Size(23, 22);
			this.UngroupMenuItem.Text = (string)this.GetResourceById(31352);
			this.UngroupMenuItem.Click += new System.EventHandler(this.OnResetLayoutMenuClick);
			// 
			// ZoomOutMenuItem
			// 
			this.ZoomOutMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ZoomOutMenuItem.Image = global::quickGreen.Properties.Resources.pedCrossingsView;
			this.ZoomOutMenuItem.ImageTransparentColor = this.GetMagentaColor();
			this.ZoomOutMenuItem.Name = (string)this.GetResourceById(31416);
			this.ZoomOutMenuItem.Size = new System.Drawing.Size(23, 22);
			this.ZoomOutMenuItem.Text = (string)this.GetResourceById(31456);
			this.ZoomOutMenuItem.Click += new System.EventHandler(this.OnClearSelectionMenuClick);
			// 
			// ZoomFitMenuItem
			// 
			this.ZoomFitMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ZoomFitMenuItem.Image = (System.Drawing.Image)this.GetTrafficPedConflictIcon();
			this.ZoomFitMenuItem.ImageTransparentColor = this.GetMagentaColor();
			this.ZoomFitMenuItem.Name = ResourceStrings.GetString(31510);
			this.ZoomFitMenuItem.Size = new System.Drawing.Size(23, 22);
			this.ZoomFitMenuItem.Text = (string)this.GetResourceById(31584);
			this.ZoomFitMenuItem.Click += new System.EventHandler(this.OnStartPanelMenuClick);
			// 
			// ZoomActualMenuItem
			// 
			this.ZoomActualMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ZoomActualMenuItem.Image = (System.Drawing.Image)this.GetPhasesIcon();
			this.ZoomActualMenuItem.ImageTransparentColor = this.GetMagentaColor();
			this.ZoomActualMenuItem.Name = (string)this.GetResourceById(31676);
			this.ZoomActualMenuItem.Size = new System.Drawing.Size(23, 22);
			this.ZoomActualMenuItem.Text = ResourceStrings.GetString(31706);
			this.ZoomActualMenuItem.Click += new System.EventHandler(this.OnStopPanelMenuClick);
			// 
			// HelpMenuItem
			// 
			this.HelpMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.HelpMenuItem.Image = (System.Drawing.Image)this.GetIntergreenIcon();
			this.HelpMenuItem.ImageTransparentColor = this.GetMagentaColor();
			this.HelpMenuItem.Name = "appIntergreensButton";
			this.HelpMenuItem.Size = new System.Drawing.Size(23, 22);
			this.HelpMenuItem.Text = "Intergreens";
			this.HelpMenuItem.Click += new System.EventHandler(this.OnToggleViewMenuClick);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = (string)this.GetResourceById(31872);
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
			// 
			// AboutMenuItem
			// 
			this.AboutMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.AboutMenuItem.Image = global::quickGreen.Properties.Resources.reportView;
			this.AboutMenuItem.ImageTransparentColor = this.GetMagentaColor();
			this.AboutMenuItem.Name = "appReportButton";
			this.AboutMenuItem.Size = new System.Drawing.Size(23, 22);
			this.AboutMenuItem.Text = "Text report";
			this.AboutMenuItem.Click += new System.EventHandler(this.OnCheckCompletedMenuClick);
			// 
			// focusButton
			// 
			this.focusButton.BackColor = this.GetControlLightColor();
			this.focusButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.focusButton.Location = new System.Drawing.Point(1017, 0);
			this.focusButton.Name = (string)this.GetResourceById(31990);
			this.focusButton.Size = new System.Drawing.Size(1, 1);
			this.focusButton.TabIndex = 3;
			this.focusButton.TabStop = false;
			this.focusButton.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.focusButton.UseVisualStyleBackColor = false;
			// 
			// helpSeparator1
			// 
			this.helpSeparator1.Name = ResourceStrings.GetString(32010);
			this.helpSeparator1.Size = new System.Drawing.Size(177, 6);
			// 
			// EditorForm
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1020, 742);
			this.Controls.Add(this.focusButton);
			this.Controls.Add(this.toolStripToolStrip);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.MenuBar);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.KeyPreview = true;
			this.Name = "EditorForm";
			this.Text = "quickGreen";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HandleFormClosing);
			this.Load += new System.EventHandler(this.OnFormLoad);
			this.Shown += new System.EventHandler(this.HandleFormLoad);
			try { this.BindDpiChangedHandler(); } catch (System.TypeLoadException) { }
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.HandleFileDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.HandleDragEnter);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleKeyDown);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.HandleKeyUp);
			this.MenuBar.ResumeLayout(false);
			this.MenuBar.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.toolStripToolStrip.ResumeLayout(false);
			this.toolStripToolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
