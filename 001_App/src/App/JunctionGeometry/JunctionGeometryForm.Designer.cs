using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MdiPinning;
using Panels;
using ToolStripHosts;
using Resources3;
using quickGreen.Properties;

namespace App.JunctionGeometry
{
    public partial class JunctionGeometryForm : PinnableMdiForm
    {
        private void InitializeComponent()
        {
            ComponentResourceManager resources = default;
            ResourceHandle = new Container();
            resources = new ComponentResourceManager(ResolveTypeFromHandle(GetTypeHandleByToken(33554622)));
            gridState = new ContextMenuStrip(ResourceHandle);
            SelectionCountItem = new ToolStripMenuItem();
            layerBar = new ToolStripMenuItem();
            backgroundSelectMenuItem = new ToolStripMenuItem();
            backgroundLayoutImage = new ToolStripMenuItem();
            rulerState = new ContextMenuStrip(ResourceHandle);
            FirstTypeItem = new ToolStripMenuItem();
            IfSelectedItem = new ToolStripMenuItem();
            pathBar = new ToolStripMenuItem();
            shapeBar = new ToolStripMenuItem();
            startLaneItems = new ToolStripMenuItem();
            endLaneItems = new ToolStripMenuItem();
            layerState = new ContextMenuStrip(ResourceHandle);
            sceneBar = new ToolStripMenuItem();
            anchorState = new ToolStripMenuItem();
            frameBar = new ToolStripMenuItem();
            handleState = new ContextMenuStrip(ResourceHandle);
            edgeState = new ToolStripMenuItem();
            markerState = new ToolStripContainer();
            pathState = new StatusStrip();
            shapeState = new ToolStripStatusLabel();
            labelTarget = new ToolStripStatusLabel();
            gridBar = new ToolStripDropDownButton();
            labelBar = new ToolStripMenuItem();
            snapBar = new ToolStripMenuItem();
            rulerBar = new ToolStripMenuItem();
            scaleBar = new TrackBarHost();
            canvasControl = new DoubleBufferedPanel();
            imageState = new ToolStrip();
            brushState = new ToolStripButton();
            hasNoPointsItem = new ToolStripButton();
            clipboardState = new ToolStripSeparator();
            fontState = new ToolStripButton();
            colorState = new ToolStripButton();
            lineState = new ToolStripButton();
            gridVisibleItem = new ToolStripButton();
            arcState = new ToolStripButton();
            alignState = new ToolStripButton();
            allowSelectionItem = new ToolStripButton();
            infoState = new ToolStripButton();
            redoStack = new ToolStripSeparator();
            brushBar = new ToolStripButton();
            rectState = new ToolStripSeparator();
            deleteMenuItem = new ToolStripButton();
            copyMenuItem = new ToolStripButton();
            duplicateMenuItem = new ToolStripButton();
            statusBar = new ToolStripSeparator();
            lockMenuItem = new ToolStripButton();
            rotateMenuItem = new ToolStripButton();
            menuState = new ToolStripButton();
            menuBar = new ToolStripSeparator();
            alignMenuItem = new ToolStripButton();
            distributeMenuItem = new ToolStripButton();
            viewBar = new ToolStrip();
            ellipseState = new ToolStripLabel();
            opacitySlider = new TrackBarHost();
            opacityTextBox = new ToolStripLabel();
            mirrorState = new ToolStripSeparator();
            arcBar = new ToolStripLabel();
            geometryOpacitySlider = new TrackBarHost();
            geometryOpacityTextBox = new ToolStripLabel();
            polyState = new OpenFileDialog();
            anchorBar = new ContextMenuStrip(ResourceHandle);
            handleBar = new ToolStripMenuItem();
            edgeBar = new ToolStripMenuItem();
            markerBar = new ToolTip(ResourceHandle);
            crossingMenu = new ContextMenuStrip(ResourceHandle);
            fontBar = new ToolStripMenuItem();
            colorBar = new ToolStripMenuItem();
            lineBar = new ToolStripMenuItem();
            defaultMenu = new ContextMenuStrip(ResourceHandle);
            cursorBar = new ToolStripMenuItem();
            gridState.SuspendLayout();
            SuspendControlLayout4(rulerState);
            SuspendControlLayout4(layerState);
            SuspendControlLayout4(handleState);
            SuspendControlLayout4(GetBottomToolStripPanel(markerState));
            markerState.ContentPanel.SuspendLayout();
            ((Control)GetTopToolStripPanel(markerState)).SuspendLayout();
            markerState.SuspendLayout();
            SuspendControlLayout4(pathState);
            SuspendControlLayout4(imageState);
            SuspendControlLayout4(viewBar);
            SuspendControlLayout4(anchorBar);
            crossingMenu.SuspendLayout();
            SuspendControlLayout4(defaultMenu);
            SuspendLayout();

            AddToolStripItems(GetToolStripItems(gridState), new ToolStripItem[4] { SelectionCountItem, layerBar, backgroundSelectMenuItem, backgroundLayoutImage });
            SetControlName9(gridState, GetItemById(87240));
            gridState.Size = new Size(348, 92);

            SetToolStripItemName(SelectionCountItem, GetItemById(87264));
            SetToolStripItemSize(SelectionCountItem, new Size(347, 22));
            SelectionCountItem.Text = (string)GetItemById(87288);
            SelectionCountItem.Click += new EventHandler(OnAddLaneRequested);

            SetToolStripItemName(layerBar, GetItemById(28074));
            SetToolStripItemSize(layerBar, new Size(347, 22));
            SetToolStripItemText(layerBar, GetItemById(87314));
            layerBar.Click += new EventHandler(OnAddCrossingRequested);

            SetMenuItemChecked(backgroundSelectMenuItem, true);
            backgroundSelectMenuItem.CheckOnClick = true;
            SetMenuItemCheckState(backgroundSelectMenuItem, CheckState.Checked);
            backgroundSelectMenuItem.Name = (string)GetItemById(25198);
            SetToolStripItemSize(backgroundSelectMenuItem, new Size(347, 22));
            backgroundSelectMenuItem.Text = ResourceStrings.GetString(87370);
            AddMenuCheckStateHandler(backgroundSelectMenuItem, new EventHandler(OnCalibrationToggled));

            SetMenuItemChecked(backgroundLayoutImage, true);
            SetMenuCheckOnClick(backgroundLayoutImage, true);
            SetMenuItemCheckState(backgroundLayoutImage, CheckState.Checked);
            backgroundLayoutImage.Name = (string)GetItemById(25548);
            SetToolStripItemSize(backgroundLayoutImage, new Size(347, 22));
            SetToolStripItemText(backgroundLayoutImage, ResourceStrings.GetString(87468));
            backgroundLayoutImage.CheckStateChanged += new EventHandler(OnShowCalibrationLine);

            rulerState.Items.AddRange(new ToolStripItem[6] { FirstTypeItem, IfSelectedItem, pathBar, shapeBar, startLaneItems, endLaneItems });
            SetControlName9(rulerState, GetItemById(87562));
            rulerState.Size = new Size(237, 114);

            FirstTypeItem.Name = ResourceStrings.GetString(87588);
            FirstTypeItem.Size = new Size(236, 22);
            SetToolStripItemText(FirstTypeItem, GetItemById(79372));
            AddToolStripClickHandler(FirstTypeItem, new EventHandler(OnViewRefreshed));

            SetToolStripItemName(IfSelectedItem, GetItemById(87612));
            SetToolStripItemSize(IfSelectedItem, new Size(236, 22));
            SetToolStripItemText(IfSelectedItem, GetItemById(87640));
            AddToolStripClickHandler(IfSelectedItem, new EventHandler(OnLaneSelectionChanged));

            pathBar.Name = (string)GetItemById(87666);
            SetToolStripItemSize(pathBar, new Size(236, 22));
            SetToolStripItemText(pathBar, GetItemById(87696));
            AddToolStripClickHandler(pathBar, new EventHandler(OnBackgroundLayoutShown));

            shapeBar.Name = (string)GetItemById(87744);
            SetToolStripItemSize(shapeBar, new Size(236, 22));
            SetToolStripItemText(shapeBar, GetItemById(87776));
            shapeBar.Click += new EventHandler(OnBackgroundLayoutHidden);

            startLaneItems.Name = ResourceStrings.GetString(87826);
            SetToolStripItemSize(startLaneItems, new Size(236, 22));
            SetToolStripItemText(startLaneItems, ResourceStrings.GetString(87882));
            AddToolStripClickHandler(startLaneItems, new EventHandler(OnImageItemSelected));

            endLaneItems.Name = (string)GetItemById(87942);
            SetToolStripItemSize(endLaneItems, new Size(236, 22));
            SetToolStripItemText(endLaneItems, GetItemById(88004));
            AddToolStripClickHandler(endLaneItems, new EventHandler(OnImageItemDeselected));

            AddToolStripItems(GetToolStripItems(layerState), new ToolStripItem[3] { sceneBar, anchorState, frameBar });
            layerState.Name = (string)GetItemById(88070);
            SetControlSize(layerState, new Size(213, 70));

            SetToolStripItemName(sceneBar, GetItemById(88096));
            SetToolStripItemSize(sceneBar, new Size(212, 22));
            sceneBar.Text = (string)GetItemById(88130);
            AddToolStripClickHandler(sceneBar, new EventHandler(OnSelectionUpdated));

            SetToolStripItemName(anchorState, GetItemById(88182));
            SetToolStripItemSize(anchorState, new Size(212, 22));
            SetToolStripItemText(anchorState, GetItemById(88220));
            anchorState.Click += new EventHandler(OnSegmentDeleted);

            SetToolStripItemName(frameBar, ResourceStrings.GetString(88258));
            SetToolStripItemSize(frameBar, new Size(212, 22));
            SetToolStripItemText(frameBar, GetItemById(88286));
            AddToolStripClickHandler(frameBar, new EventHandler(OnSegmentSelected));

            AddToolStripItems(GetToolStripItems(handleState), new ToolStripItem[1] { edgeState });
            handleState.Name = (string)GetItemById(88336);
            handleState.Size = new Size(182, 26);

            SetToolStripItemName(edgeState, GetItemById(88386));
            SetToolStripItemSize(edgeState, new Size(181, 22));
            edgeState.Text = (string)GetItemById(88432);
            edgeState.Click += new EventHandler(OnSegmentRemoveRequested);

            AddControlToCollection(GetControlControls(GetBottomToolStripPanel(markerState)), pathState);
            SetAutoScroll(GetContentPanel(markerState), true);
            AddControlToCollection(((Control)GetContentPanel(markerState)).Controls, canvasControl);
            ((Control)GetContentPanel(markerState)).Size = new Size(778, 459);
            markerState.Dock = DockStyle.Fill;
            SetControlLocation(markerState, new Point(0, 0));
            SetControlName9(markerState, GetItemById(88476));
            markerState.Size = new Size(778, 533);
            SetControlTabIndex(markerState, 0);
            SetControlText(markerState, GetItemById(88556));
            ((Control.ControlCollection)GetControlControls(GetTopToolStripPanel(markerState))).Add(imageState);
            AddControlToCollection(GetControlControls(GetTopToolStripPanel(markerState)), viewBar);

            SetControlDock(pathState, DockStyle.None);
            ((ToolStripItemCollection)GetToolStripItems(pathState)).AddRange(new ToolStripItem[4] { shapeState, labelTarget, gridBar, scaleBar });
            SetControlLocation(pathState, new Point(0, 0));
            SetControlName9(pathState, ResourceStrings.GetString(88598));
            pathState.RenderMode = ToolStripRenderMode.ManagerRenderMode;
            SetControlSize(pathState, new Size(778, 24));
            SetControlTabIndex(pathState, 0);
            SetControlText(pathState, ResourceStrings.GetString(30388));

            SetToolStripItemAutoSize(shapeState, false);
            SetStatusLabelBorderSides(shapeState, ToolStripStatusLabelBorderSides.Right);
            SetToolStripItemImage(shapeState, GetXYIcon());
            SetToolStripItemImageAlign(shapeState, ContentAlignment.MiddleLeft);
            SetToolStripItemName(shapeState, GetItemById(88670));
            SetToolStripItemSize(shapeState, new Size(90, 19));
            SetToolStripItemText(shapeState, GetItemById(88698));
            shapeState.TextAlign = ContentAlignment.MiddleRight;

            SetStatusLabelBorderSides(labelTarget, ToolStripStatusLabelBorderSides.Right);
            SetToolStripItemName(labelTarget, GetItemById(88724));
            SetToolStripItemSize(labelTarget, new Size(493, 19));
            SetStatusLabelSpring(labelTarget, true);
            SetToolStripItemTextAlign(labelTarget, ContentAlignment.MiddleLeft);

            SetToolStripItemAutoSize(gridBar, false);
            ((ToolStripItemCollection)GetDropDownItems(gridBar)).AddRange(new ToolStripItem[3] { labelBar, snapBar, rulerBar });
            SetToolStripItemImage(gridBar, Resources.zoomOption);
            gridBar.ImageTransparentColor = GetMagentaColor();
            SetToolStripItemName(gridBar, GetItemById(88814));
            gridBar.Size = new Size(80, 22);
            SetToolStripItemText(gridBar, GetItemById(88844));

            SetToolStripItemName(labelBar, ResourceStrings.GetString(88856));
            SetToolStripItemSize(labelBar, new Size(191, 22));
            SetToolStripItemText(labelBar, GetItemById(88900));
            labelBar.Click += new EventHandler(OnFitLayerToScreenRequested);

            SetToolStripItemName(snapBar, GetItemById(88944));
            SetToolStripItemSize(snapBar, new Size(191, 22));
            SetToolStripItemText(snapBar, GetItemById(88978));
            AddToolStripClickHandler(snapBar, new EventHandler(OnFitLayerToWindowRequested));

            SetToolStripItemDisplayStyle(rulerBar, ToolStripItemDisplayStyle.Text);
            SetToolStripItemName(rulerBar, ResourceStrings.GetString(89012));
            SetToolStripItemSize(rulerBar, new Size(191, 22));
            SetToolStripItemText(rulerBar, GetItemById(89036));
            rulerBar.TextAlign = ContentAlignment.MiddleLeft;
            AddToolStripClickHandler(rulerBar, new EventHandler(OnResetZoomClicked));

            SetToolStripItemAutoSize(scaleBar, false);
            SetToolStripItemName(scaleBar, GetItemById(89058));
            SetToolStripItemSize(scaleBar, new Size(100, 22));
            SetToolStripItemToolTip(scaleBar, ResourceStrings.GetString(89092));
            scaleBar.IsDragging = false;
            scaleBar.ValueChanged += new EventHandler(OnZoomSliderChanged);

            canvasControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            canvasControl.BackColor = SystemColors.Window;
            canvasControl.Location = new Point(0, 0);
            SetControlName9(canvasControl, GetItemById(89116));
            SetControlSize(canvasControl, new Size(778, 459));
            SetControlTabIndex(canvasControl, 0);
            AddControlPaintHandler(canvasControl, new PaintEventHandler(OnCanvasPaint));
            canvasControl.MouseDoubleClick += new MouseEventHandler(OnCanvasMouseUp);
            AddControlMouseDownHandler(canvasControl, new MouseEventHandler(HandleMouseDown));
            AddControlMouseEnterHandler(canvasControl, new EventHandler(HandleNoOp));
            AddControlMouseMoveHandler(canvasControl, new MouseEventHandler(HandleMouseMove));
            AddControlMouseUpHandler(canvasControl, new MouseEventHandler(OnCanvasMouseDown));
            AddControlResizeHandler(canvasControl, new EventHandler(OnLayoutChanged));

            SetControlDock(imageState, DockStyle.None);
            AddToolStripItems(GetToolStripItems(imageState), new ToolStripItem[24] { brushState, hasNoPointsItem, clipboardState, lineState, fontState, colorState, gridVisibleItem, arcState, alignState, allowSelectionItem, infoState, redoStack, brushBar, rectState, deleteMenuItem, copyMenuItem, duplicateMenuItem, statusBar, lockMenuItem, rotateMenuItem, menuState, menuBar, alignMenuItem, distributeMenuItem });
            imageState.Location = new Point(3, 0);
            imageState.Name = (string)GetItemById(89150);
            SetControlSize(imageState, new Size(510, 25));
            imageState.TabIndex = 0;

            SetToolStripItemDisplayStyle(brushState, ToolStripItemDisplayStyle.Image);
            SetToolStripItemImage(brushState, GetZoomFitImage());
            SetToolStripItemTransparentColor(brushState, Color.Magenta);
            brushState.Name = (string)GetItemById(89214);
            brushState.Size = new Size(23, 22);
            SetToolStripItemText(brushState, GetItemById(88978));
            SetToolStripItemToolTip(brushState, GetItemById(89248));
            AddToolStripClickHandler(brushState, new EventHandler(OnFitLayerToWindowClicked));

            SetToolStripItemDisplayStyle(hasNoPointsItem, ToolStripItemDisplayStyle.Image);
            SetToolStripItemImage(hasNoPointsItem, Resources.zoomFitJunctionAlt);
            hasNoPointsItem.ImageTransparentColor = GetMagentaColor();
            SetToolStripItemName(hasNoPointsItem, GetItemById(89374));
            hasNoPointsItem.Size = new Size(23, 22);
            hasNoPointsItem.Text = (string)GetItemById(89434);
            SetToolStripItemToolTip(hasNoPointsItem, GetItemById(89488));
            AddToolStripClickHandler(hasNoPointsItem, new EventHandler(OnFitLayerToScreenClicked));

            SetToolStripItemName(clipboardState, GetItemById(31118));
            SetToolStripItemSize(clipboardState, new Size(6, 25));

            SetToolStripItemDisplayStyle(fontState, ToolStripItemDisplayStyle.Image);
            fontState.Image = (Image)GetSetBackgroundFromFileImage();
            SetToolStripItemTransparentColor(fontState, Color.Magenta);
            SetToolStripItemName(fontState, GetItemById(89568));
            SetToolStripItemSize(fontState, new Size(23, 22));
            SetToolStripItemText(fontState, GetItemById(89648));
            SetToolStripItemToolTip(fontState, ResourceStrings.GetString(24262));
            AddToolStripClickHandler(fontState, new EventHandler(OnMdiChildActivated));

            SetToolStripItemDisplayStyle(colorState, ToolStripItemDisplayStyle.Image);
            SetToolStripItemImage(colorState, GetSetBackgroundFromClipboardImage());
            SetToolStripItemTransparentColor(colorState, Color.Magenta);
            SetToolStripItemName(colorState, GetItemById(89732));
            SetToolStripItemSize(colorState, new Size(23, 22));
            SetToolStripItemText(colorState, GetItemById(89822));
            colorState.ToolTipText = (string)GetItemById(24610);
            AddToolStripClickHandler(colorState, new EventHandler(OnCanvasRefreshed));

            SetToolStripItemDisplayStyle(lineState, ToolStripItemDisplayStyle.Image);
            lineState.Image = (Image)GetSetBackgroundFromScreenImage();
            lineState.ImageTransparentColor = Color.Magenta;
            SetToolStripItemName(lineState, GetItemById(89930));
            SetToolStripItemSize(lineState, new Size(23, 22));
            SetToolStripItemText(lineState, GetItemById(90028));
            lineState.ToolTipText = (string)GetItemById(23968);
            AddToolStripClickHandler(lineState, new EventHandler(OnMdiChildReset));

            SetToolStripItemDisplayStyle(gridVisibleItem, ToolStripItemDisplayStyle.Image);
            SetToolStripItemImage(gridVisibleItem, Resources.deleteBGNew);
            SetToolStripItemTransparentColor(gridVisibleItem, GetMagentaColor());
            SetToolStripItemName(gridVisibleItem, ResourceStrings.GetString(90134));
            SetToolStripItemSize(gridVisibleItem, new Size(23, 22));
            SetToolStripItemText(gridVisibleItem, GetItemById(90198));
            gridVisibleItem.ToolTipText = (string)GetItemById(90198);
            AddToolStripClickHandler(gridVisibleItem, new EventHandler(ConfirmAndDelete));

            arcState.DisplayStyle = ToolStripItemDisplayStyle.Image;
            SetToolStripItemImage(arcState, GetCalibrateBackgroundImage());
            SetToolStripItemTransparentColor(arcState, GetMagentaColor());
            SetToolStripItemName(arcState, GetItemById(90262));
            arcState.Size = new Size(23, 22);
            SetToolStripItemText(arcState, GetItemById(90332));
            AddToolStripClickHandler(arcState, new EventHandler(OnCloseDocumentRequested));

            alignState.CheckOnClick = true;
            SetToolStripItemDisplayStyle(alignState, ToolStripItemDisplayStyle.Image);
            SetToolStripItemImage(alignState, (Image)GetResourceObject(resources, GetItemById(90402)));
            SetToolStripItemTransparentColor(alignState, GetMagentaColor());
            SetToolStripItemName(alignState, GetItemById(90504));
            alignState.Size = new Size(23, 22);
            SetToolStripItemText(alignState, GetItemById(87468));
            SetToolStripItemToolTip(alignState, GetItemById(87468));
            alignState.Click += new EventHandler(OnCalibrationSourceA);

            allowSelectionItem.CheckOnClick = true;
            SetToolStripItemDisplayStyle(allowSelectionItem, ToolStripItemDisplayStyle.Image);
            SetToolStripItemImage(allowSelectionItem, Resources.allowBGSelectNew);
            SetToolStripItemTransparentColor(allowSelectionItem, GetMagentaColor());
            SetToolStripItemName(allowSelectionItem, GetItemById(90594));
            SetToolStripItemSize(allowSelectionItem, new Size(23, 22));
            SetToolStripItemText(allowSelectionItem, GetItemById(90680));
            SetToolStripItemToolTip(allowSelectionItem, GetItemById(90680));
            AddToolStripClickHandler(allowSelectionItem, new EventHandler(OnCalibrationSourceB));

            SetButtonCheckOnClick(infoState, true);
            SetToolStripItemDisplayStyle(infoState, ToolStripItemDisplayStyle.Image);
            infoState.Image = Resources.showGrid;
            SetToolStripItemTransparentColor(infoState, GetMagentaColor());
            SetToolStripItemName(infoState, ResourceStrings.GetString(90792));
            SetToolStripItemSize(infoState, new Size(23, 22));
            SetToolStripItemText(infoState, ResourceStrings.GetString(90826));
            AddButtonCheckStateHandler(infoState, new EventHandler(ApplyScaleOnShown));

            SetToolStripItemName(redoStack, GetItemById(25156));
            SetToolStripItemSize(redoStack, new Size(6, 25));

            brushBar.DisplayStyle = ToolStripItemDisplayStyle.Image;
            SetToolStripItemImage(brushBar, GetQuickGreenDefaultsResource());
            SetToolStripItemTransparentColor(brushBar, GetMagentaColor());
            SetToolStripItemName(brushBar, GetItemById(90858));
            SetToolStripItemSize(brushBar, new Size(23, 22));
            SetToolStripItemText(brushBar, GetItemById(90910));
            AddToolStripClickHandler(brushBar, new EventHandler(OnShowLayerPropertiesRequested));

            rectState.Name = (string)GetItemById(26826);
            SetToolStripItemSize(rectState, new Size(6, 25));

            SetToolStripItemDisplayStyle(deleteMenuItem, ToolStripItemDisplayStyle.Image);
            SetToolStripItemImage(deleteMenuItem, GetNewLaneImage());
            SetToolStripItemTransparentColor(deleteMenuItem, Color.Magenta);
            SetToolStripItemName(deleteMenuItem, GetItemById(90964));
            SetToolStripItemSize(deleteMenuItem, new Size(23, 22));
            SetToolStripItemText(deleteMenuItem, GetItemById(90988));
            AddToolStripClickHandler(deleteMenuItem, new EventHandler(OnNewLaneClicked));

            SetToolStripItemDisplayStyle(copyMenuItem, ToolStripItemDisplayStyle.Image);
            SetToolStripItemImage(copyMenuItem, GetEditLaneImage());
            SetToolStripItemTransparentColor(copyMenuItem, GetMagentaColor());
            SetToolStripItemName(copyMenuItem, GetItemById(91008));
            SetToolStripItemSize(copyMenuItem, new Size(23, 22));
            SetToolStripItemText(copyMenuItem, GetItemById(79372));
            AddToolStripClickHandler(copyMenuItem, new EventHandler(OnViewResized));

            duplicateMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            SetToolStripItemImage(duplicateMenuItem, GetDeleteLaneImage());
            SetToolStripItemTransparentColor(duplicateMenuItem, GetMagentaColor());
            SetToolStripItemName(duplicateMenuItem, GetItemById(91034));
            SetToolStripItemSize(duplicateMenuItem, new Size(23, 22));
            SetToolStripItemText(duplicateMenuItem, GetItemById(87640));
            AddToolStripClickHandler(duplicateMenuItem, new EventHandler(OnLaneSelectionRefreshed));

            statusBar.Name = (string)GetItemById(31872);
            statusBar.Size = new Size(6, 25);

            SetToolStripItemDisplayStyle(lockMenuItem, ToolStripItemDisplayStyle.Image);
            SetToolStripItemImage(lockMenuItem, GetNewPedImage());
            SetToolStripItemTransparentColor(lockMenuItem, Color.Magenta);
            lockMenuItem.Name = (string)GetItemById(91064);
            SetToolStripItemSize(lockMenuItem, new Size(23, 22));
            SetToolStripItemText(lockMenuItem, ResourceStrings.GetString(91102));
            AddToolStripClickHandler(lockMenuItem, new EventHandler(OnNewPedClicked));

            rotateMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            SetToolStripItemImage(rotateMenuItem, GetEditPedImage());
            rotateMenuItem.ImageTransparentColor = Color.Magenta;
            rotateMenuItem.Name = (string)GetItemById(91152);
            SetToolStripItemSize(rotateMenuItem, new Size(23, 22));
            SetToolStripItemText(rotateMenuItem, GetItemById(81716));
            AddToolStripClickHandler(rotateMenuItem, new EventHandler(OnLayoutLoaded));

            SetToolStripItemDisplayStyle(menuState, ToolStripItemDisplayStyle.Image);
            SetToolStripItemImage(menuState, GetDeletePedImage());
            SetToolStripItemTransparentColor(menuState, Color.Magenta);
            SetToolStripItemName(menuState, GetItemById(91192));
            menuState.Size = new Size(23, 22);
            SetToolStripItemText(menuState, GetItemById(91236));
            AddToolStripClickHandler(menuState, new EventHandler(OnPedCrossingCleared));

            SetToolStripItemName(menuBar, GetItemById(30088));
            SetToolStripItemSize(menuBar, new Size(6, 25));

            alignMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            alignMenuItem.Image = (Image)GetEditTurnImage();
            SetToolStripItemTransparentColor(alignMenuItem, GetMagentaColor());
            SetToolStripItemName(alignMenuItem, ResourceStrings.GetString(91292));
            alignMenuItem.Size = new Size(23, 22);
            SetToolStripItemText(alignMenuItem, GetItemById(91326));
            AddToolStripClickHandler(alignMenuItem, new EventHandler(OnSelectionRedrawn));

            SetToolStripItemDisplayStyle(distributeMenuItem, ToolStripItemDisplayStyle.Image);
            SetToolStripItemImage(distributeMenuItem, GetDeleteTurnImage());
            SetToolStripItemTransparentColor(distributeMenuItem, GetMagentaColor());
            SetToolStripItemName(distributeMenuItem, GetItemById(91348));
            SetToolStripItemSize(distributeMenuItem, new Size(23, 22));
            SetToolStripItemText(distributeMenuItem, GetItemById(91386));
            distributeMenuItem.Click += new EventHandler(OnSegmentDeselected);

            SetControlDock(viewBar, DockStyle.None);
            AddToolStripItems(GetToolStripItems(viewBar), new ToolStripItem[7] { ellipseState, opacitySlider, opacityTextBox, mirrorState, arcBar, geometryOpacitySlider, geometryOpacityTextBox });
            SetControlLocation(viewBar, new Point(3, 25));
            SetControlName9(viewBar, GetItemById(91412));
            SetControlSize(viewBar, new Size(560, 25));
            SetControlTabIndex(viewBar, 1);

            SetToolStripItemBackColor(ellipseState, GetSystemControlColor());
            SetToolStripItemDisplayStyle(ellipseState, ToolStripItemDisplayStyle.Text);
            ellipseState.Font = new Font((string)GetItemById(91472), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            SetToolStripItemName(ellipseState, GetItemById(91492));
            SetToolStripItemSize(ellipseState, new Size(139, 22));
            SetToolStripItemText(ellipseState, GetItemById(91546));
            SetToolStripItemTextAlign(ellipseState, ContentAlignment.MiddleRight);

            SetToolStripItemAutoToolTip(opacitySlider, true);
            opacitySlider.Name = ResourceStrings.GetString(91596);
            opacitySlider.Size = new Size(104, 22);
            opacitySlider.ToolTipText = (string)GetItemById(91546);
            opacitySlider.IsDragging = false;
            AddAagHandler(opacitySlider, new EventHandler(OnOpacitySliderChanged));
            RemoveAagHandler(opacitySlider, new EventHandler(ExportShapeName));

            SetToolStripItemAutoToolTip(opacityTextBox, true);
            opacityTextBox.BackColor = GetSystemControlColor();
            SetToolStripItemDisplayStyle(opacityTextBox, ToolStripItemDisplayStyle.Text);
            opacityTextBox.Font = new Font((string)GetItemById(91472), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            SetToolStripItemName(opacityTextBox, GetItemById(91640));
            SetToolStripItemSize(opacityTextBox, new Size(28, 22));
            SetToolStripItemText(opacityTextBox, GetItemById(91708));
            SetToolStripItemTextAlign(opacityTextBox, ContentAlignment.MiddleRight);
            opacityTextBox.ToolTipText = (string)GetItemById(91546);

            SetToolStripItemName(mirrorState, GetItemById(26050));
            mirrorState.Size = new Size(6, 25);

            SetToolStripItemBackColor(arcBar, GetSystemControlColor());
            SetToolStripItemDisplayStyle(arcBar, ToolStripItemDisplayStyle.Text);
            arcBar.Font = new Font((string)GetItemById(91472), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            SetToolStripItemName(arcBar, ResourceStrings.GetString(91720));
            arcBar.Size = new Size(139, 22);
            arcBar.Text = ResourceStrings.GetString(91770);
            arcBar.TextAlign = ContentAlignment.MiddleRight;

            SetToolStripItemAutoToolTip(geometryOpacitySlider, true);
            SetToolStripItemName(geometryOpacitySlider, GetItemById(91820));
            SetToolStripItemSize(geometryOpacitySlider, new Size(104, 22));
            SetToolStripItemToolTip(geometryOpacitySlider, GetItemById(91770));
            SetAagFlag(geometryOpacitySlider, false);
            AddAagHandler(geometryOpacitySlider, new EventHandler(OnGeometryOpacityChanged));
            geometryOpacitySlider.ValueCommitted += new EventHandler(ExportGeometryOpacity);

            SetToolStripItemAutoToolTip(geometryOpacityTextBox, true);
            SetToolStripItemBackColor(geometryOpacityTextBox, GetSystemControlColor());
            SetToolStripItemDisplayStyle(geometryOpacityTextBox, ToolStripItemDisplayStyle.Text);
            SetToolStripItemFont(geometryOpacityTextBox, new Font((string)GetItemById(91472), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0));
            SetToolStripItemName(geometryOpacityTextBox, ResourceStrings.GetString(91860));
            SetToolStripItemSize(geometryOpacityTextBox, new Size(28, 22));
            SetToolStripItemText(geometryOpacityTextBox, GetItemById(91708));
            geometryOpacityTextBox.TextAlign = ContentAlignment.MiddleRight;
            SetToolStripItemToolTip(geometryOpacityTextBox, GetItemById(91770));

            SetFileDialogFilter(polyState, ResourceStrings.GetString(30442));
            polyState.ShowReadOnly = true;
            SetFileDialogTitle(polyState, GetItemById(91924));

            AddToolStripItems(GetToolStripItems(anchorBar), new ToolStripItem[2] { handleBar, edgeBar });
            anchorBar.Name = ResourceStrings.GetString(91982);
            anchorBar.Size = new Size(215, 48);

            SetToolStripItemName(handleBar, GetItemById(28232));
            SetToolStripItemSize(handleBar, new Size(214, 22));
            handleBar.Text = (string)GetItemById(81716);
            AddToolStripClickHandler(handleBar, new EventHandler(OnLayoutSaved));

            SetToolStripItemName(edgeBar, GetItemById(28410));
            SetToolStripItemSize(edgeBar, new Size(214, 22));
            SetToolStripItemText(edgeBar, GetItemById(91236));
            AddToolStripClickHandler(edgeBar, new EventHandler(OnPedCrossingSelected));

            SetToolTipAutoPopDelay(markerBar, 5000);
            markerBar.InitialDelay = 2000;
            SetToolTipReshowDelay(markerBar, 100);
            markerBar.UseFading = false;

            AddToolStripItems(crossingMenu.Items, new ToolStripItem[3] { lineBar, fontBar, colorBar });
            SetControlName9(crossingMenu, ResourceStrings.GetString(92022));
            SetControlSize(crossingMenu, new Size(365, 70));

            SetToolStripItemName(fontBar, GetItemById(92052));
            SetToolStripItemSize(fontBar, new Size(364, 22));
            SetToolStripItemText(fontBar, GetItemById(89648));
            AddToolStripClickHandler(fontBar, new EventHandler(OnCanvasActivated));

            SetToolStripItemName(colorBar, GetItemById(92132));
            SetToolStripItemSize(colorBar, new Size(364, 22));
            SetToolStripItemText(colorBar, GetItemById(89822));
            AddToolStripClickHandler(colorBar, new EventHandler(OnCanvasDeactivated));

            lineBar.Name = (string)GetItemById(92222);
            SetToolStripItemSize(lineBar, new Size(364, 22));
            SetToolStripItemText(lineBar, GetItemById(90028));
            AddToolStripClickHandler(lineBar, new EventHandler(OnMdiChildCanvasReset));

            ((ToolStripItemCollection)GetToolStripItems(defaultMenu)).AddRange(new ToolStripItem[1] { cursorBar });
            defaultMenu.Name = (string)GetItemById(92320);
            SetControlSize(defaultMenu, new Size(187, 26));

            cursorBar.Name = (string)GetItemById(92376);
            cursorBar.Size = new Size(186, 22);
            SetToolStripItemText(cursorBar, GetItemById(92424));
            AddToolStripClickHandler(cursorBar, new EventHandler(OnLayoutChanged2));

            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(778, 533);
            AddControlToCollection(GetChildControls(this), markerState);
            SetFormIcon(this, (Icon)GetResourceObject(resources, GetItemById(1434)));
            SetFormKeyPreview(this, true);
            MaximizeBox = false;
            SetFormMinimizeBox(this, false);
            SetControlName2(this, GetItemById(92470));
            SetControlText(this, ResourceStrings.GetString(31210));
            FormClosing += new FormClosingEventHandler(OnFormClosingHandler);
            Load += new EventHandler(ApplyToolbarLayout);
            AddKeyDownHandler(this, new KeyEventHandler(frmJunctionGeometry_KeyDown));

            ResumeControlLayout5(gridState, false);
            ResumeControlLayout5(rulerState, false);
            ResumeControlLayout5(layerState, false);
            ResumeControlLayout5(handleState, false);
            ResumeControlLayout5(GetBottomToolStripPanel(markerState), false);
            PerformControlLayout(GetBottomToolStripPanel(markerState));
            ResumeControlLayout5(markerState.ContentPanel, false);
            ((Control)GetTopToolStripPanel(markerState)).ResumeLayout(false);
            PerformControlLayout(GetTopToolStripPanel(markerState));
            ResumeControlLayout5(markerState, false);
            markerState.PerformLayout();
            ResumeControlLayout5(pathState, false);
            pathState.PerformLayout();
            ResumeControlLayout5(imageState, false);
            imageState.PerformLayout();
            ResumeControlLayout5(viewBar, false);
            PerformControlLayout(viewBar);
            ResumeControlLayout5(anchorBar, false);
            crossingMenu.ResumeLayout(false);
            defaultMenu.ResumeLayout(false);
            ResumeControlLayoutAlt(this, false);
        }
    }
}
