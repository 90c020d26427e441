using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Events2;
using Junction.Drawing;
using TrafficSignals.Conflicts;

namespace SettingsEditor {
    public class SettingsForm : Form {
        private readonly object targetSettings;

        private readonly object editedSettings;

        private object components;

        private object defaultsButton;

        protected object SettingsGrid;

        private object okButton;

        private object cancelButton;

        private object applyButton;

        private object infoLabel;

        static SettingsForm() {
            InitializeResources();
        }

        public SettingsForm(JunctionDrawSettings settings) {
            InitializeRuntime();
            InitializeComponent();
            targetSettings = settings;
            editedSettings = new JunctionDrawSettings(settings);
        }

        public ConflictAnalyzer DataRoot {
            get {
                return (ConflictAnalyzer)GetDataRoot();
            }
        }

        private void SelectFirstRootItem() {
            var selectedItem = (GridItem)GetSelectedGridItem(SettingsGrid);
            while (GetParentGridItem(selectedItem) != null) {
                selectedItem = selectedItem.Parent;
            }
            SetSelectedGridItem(SettingsGrid, GetGridItem(selectedItem.GridItems, 0));
        }

        private void SettingsForm_Load(object sender, EventArgs e) {
            ((PropertyGrid)SettingsGrid).SelectedObject = editedSettings;
            RefreshControl(SettingsGrid);
            SelectFirstRootItem();
        }

        private void OkButton_Click(object sender, EventArgs e) {
            CopyDocument(targetSettings, editedSettings);
            SaveUserSettings();
            CloseForm(this);
        }

        private void ApplyButton_Click(object sender, EventArgs e) {
            ((JunctionDrawSettings)targetSettings).CopyFrom((JunctionDrawSettings)editedSettings);
            SaveUserSettings();
            UpdateDataRoot(DataRoot, this, new FlagEventArgs(FlagEventArgs.GetAllFlags()));
        }

        private void DefaultsButton_Click(object sender, EventArgs e) {
            CommitDocument(targetSettings);
            CommitDocument(editedSettings);
            RefreshControl(SettingsGrid);
            DataRoot.UpdateData(this, new FlagEventArgs(CreateUpdateState()));
        }

        private void CancelButton_Click(object sender, EventArgs e) {
            Close();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                DisposeObject(components);
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(ResolveType(GetTypeHandle(33554485)));
            defaultsButton = new Button();
            SettingsGrid = new PropertyGrid();
            okButton = new Button();
            cancelButton = new Button();
            applyButton = new Button();
            infoLabel = new Label();
            this.SuspendLayout();
            //
            // defaultsButton
            //
            ((Control)defaultsButton).Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            SetLocation(defaultsButton, new Point(12, 378));
            SetControlName(defaultsButton, GetResourceString(37642));
            SetSize(defaultsButton, new Size(106, 23));
            SetTabIndex(defaultsButton, 2);
            SetText(defaultsButton, GetResourceString(41034));
            SetVisualStyleBackColor(defaultsButton, true);
            AddClickHandler(defaultsButton, new EventHandler(DefaultsButton_Click));
            //
            // SettingsGrid
            //
            SetAnchor(SettingsGrid, AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            SetLocation(SettingsGrid, new Point(10, 28));
            SetControlName(SettingsGrid, GetResourceString(41072));
            SetSize(SettingsGrid, new Size(938, 332));
            ((Control)SettingsGrid).TabIndex = 1;
            ((PropertyGrid)SettingsGrid).ToolbarVisible = false;
            //
            // okButton
            //
            SetAnchor(okButton, AnchorStyles.Bottom | AnchorStyles.Right);
            SetDialogResult(okButton, DialogResult.OK);
            ((Control)okButton).Location = new Point(723, 378);
            SetControlName(okButton, GetResourceString(274));
            SetSize(okButton, new Size(71, 23));
            SetTabIndex(okButton, 3);
            SetText(okButton, GetResourceString(288));
            SetVisualStyleBackColor(okButton, true);
            AddClickHandler(okButton, new EventHandler(OkButton_Click));
            //
            // cancelButton
            //
            SetAnchor(cancelButton, AnchorStyles.Bottom | AnchorStyles.Right);
            SetDialogResult(cancelButton, DialogResult.Cancel);
            SetLocation(cancelButton, new Point(877, 378));
            SetControlName(cancelButton, GetResourceString(1840));
            ((Control)cancelButton).Size = new Size(71, 23);
            SetTabIndex(cancelButton, 5);
            SetText(cancelButton, GetResourceString(1862));
            ((ButtonBase)cancelButton).UseVisualStyleBackColor = true;
            AddClickHandler(cancelButton, new EventHandler(CancelButton_Click));
            //
            // applyButton
            //
            SetAnchor(applyButton, AnchorStyles.Bottom | AnchorStyles.Right);
            SetLocation(applyButton, new Point(800, 378));
            SetControlName(applyButton, GetResourceString(41100));
            SetSize(applyButton, new Size(71, 23));
            SetTabIndex(applyButton, 4);
            ((Control)applyButton).Text = (string)GetResourceString(37740);
            ((ButtonBase)applyButton).UseVisualStyleBackColor = true;
            AddClickHandler(applyButton, new EventHandler(ApplyButton_Click));
            //
            // infoLabel
            //
            SetAutoSize(infoLabel, true);
            ((Control)infoLabel).Location = new Point(13, 8);
            ((Control)infoLabel).Name = (string)GetResourceString(7778);
            SetSize(infoLabel, new Size(803, 13));
            SetTabIndex(infoLabel, 0);
            ((Control)infoLabel).Text = (string)GetResourceString(41722);
            //
            // SettingsForm
            //
            AcceptButton = (IButtonControl)okButton;
            SetAutoScaleDimensions(this, new SizeF(6F, 13F));
            SetAutoScaleMode(this, AutoScaleMode.Font);
            CancelButton = (IButtonControl)cancelButton;
            SetClientSize(this, new Size(960, 413));
            ((Control.ControlCollection)GetControls(this)).Add((Control)infoLabel);
            AddControl(GetControls(this), applyButton);
            ((Control.ControlCollection)GetControls(this)).Add((Control)okButton);
            AddControl(GetControls(this), cancelButton);
            ((Control.ControlCollection)GetControls(this)).Add((Control)defaultsButton);
            AddControl(GetControls(this), SettingsGrid);
            SetIcon(this, (Icon)GetResourceObject(resources, GetResourceString(1434)));
            SetMaximizeBox(this, false);
            MinimizeBox = false;
            SetMinimumSize(this, new Size(376, 260));
            this.Name = (string)GetResourceString(42072);
            SetShowInTaskbar(this, false);
            SetSizeGripStyle(this, SizeGripStyle.Show);
            SetStartPosition(this, FormStartPosition.CenterParent);
            SetText(this, GetResourceString(42124));
            AddLoadHandler(this, new EventHandler(SettingsForm_Load));
            this.ResumeLayout(false);
            PerformLayoutControl(this);
        }

        #endregion

        internal static void InitializeRuntime() {
            Bootstrap.InitGuard.EnsureInitialized();
        }

        internal static object GetDataRoot() {
            return Host.AppSettingsStore.DataRoot;
        }

        internal static object GetSelectedGridItem(object grid) {
            return ((PropertyGrid)grid).SelectedGridItem;
        }

        internal static object GetParentGridItem(object item) {
            return ((GridItem)item).Parent;
        }

        internal static object GetGridItem(object items, int index) {
            return ((GridItemCollection)items)[index];
        }

        internal static void SetSelectedGridItem(object grid, object item) {
            ((PropertyGrid)grid).SelectedGridItem = (GridItem)item;
        }

        internal static void RefreshControl(object control) {
            ((Control)control).Refresh();
        }

        internal static void CopyDocument(object target, object source) {
            ((JunctionDrawSettings)target).CopyFrom((JunctionDrawSettings)source);
        }

        internal static void SaveUserSettings() {
            Host.AppSettingsStore.SaveGraphicalUserSettingsToRegistry();
        }

        internal static void CloseForm(object form) {
            ((Form)form).Close();
        }

        internal static void UpdateDataRoot(object dataRoot, object sender, object args) {
            ((ConflictAnalyzer)dataRoot).UpdateData(sender, (FlagEventArgs)args);
        }

        internal static void CommitDocument(object settings) {
            ((JunctionDrawSettings)settings).ResetDefaults();
        }

        internal static FlagEventArgs.ChangeFlags CreateUpdateState() {
            return FlagEventArgs.GetAllFlags();
        }

        internal static void DisposeObject(object value) {
            ((IDisposable)value).Dispose();
        }

        internal static RuntimeTypeHandle GetTypeHandle(int token) {
            return Metadata.ModuleContext.GetRuntimeTypeHandle(token);
        }

        internal static Type ResolveType(RuntimeTypeHandle handle) {
            return Type.GetTypeFromHandle(handle);
        }

        internal static void SetLocation(object control, Point location) {
            ((Control)control).Location = location;
        }

        internal static void SetControlName(object control, object name) {
            ((Control)control).Name = (string)name;
        }

        internal static void SetSize(object control, Size size) {
            ((Control)control).Size = size;
        }

        internal static void SetTabIndex(object control, int tabIndex) {
            ((Control)control).TabIndex = tabIndex;
        }

        internal static object GetResourceString(int id) {
            return Resources3.ResourceStrings.xhw(id);
        }

        internal static void SetText(object control, object text) {
            ((Control)control).Text = (string)text;
        }

        internal static void SetVisualStyleBackColor(object button, bool value) {
            ((ButtonBase)button).UseVisualStyleBackColor = value;
        }

        internal static void AddClickHandler(object control, object handler) {
            ((Control)control).Click += (EventHandler)handler;
        }

        internal static void SetAnchor(object control, AnchorStyles anchor) {
            ((Control)control).Anchor = anchor;
        }

        internal static void SetDialogResult(object button, DialogResult result) {
            ((Button)button).DialogResult = result;
        }

        internal static void SetAutoSize(object control, bool value) {
            ((Control)control).AutoSize = value;
        }

        internal static void SetAutoScaleDimensions(object control, SizeF dimensions) {
            ((ContainerControl)control).AutoScaleDimensions = dimensions;
        }

        internal static void SetAutoScaleMode(object control, AutoScaleMode mode) {
            ((ContainerControl)control).AutoScaleMode = mode;
        }

        internal static void SetClientSize(object form, Size size) {
            ((Form)form).ClientSize = size;
        }

        internal static object GetControls(object control) {
            return ((Control)control).Controls;
        }

        internal static void AddControl(object controls, object control) {
            ((Control.ControlCollection)controls).Add((Control)control);
        }

        internal static object GetResourceObject(object resources, object name) {
            return ((System.Resources.ResourceManager)resources).GetObject((string)name);
        }

        internal static void SetIcon(object form, object icon) {
            ((Form)form).Icon = (Icon)icon;
        }

        internal static void SetMaximizeBox(object form, bool value) {
            ((Form)form).MaximizeBox = value;
        }

        internal static void SetMinimumSize(object control, Size size) {
            ((Control)control).MinimumSize = size;
        }

        internal static void SetShowInTaskbar(object form, bool value) {
            ((Form)form).ShowInTaskbar = value;
        }

        internal static void SetSizeGripStyle(object form, SizeGripStyle style) {
            ((Form)form).SizeGripStyle = style;
        }

        internal static void SetStartPosition(object form, FormStartPosition position) {
            ((Form)form).StartPosition = position;
        }

        internal static void AddLoadHandler(object form, object handler) {
            ((Form)form).Load += (EventHandler)handler;
        }

        internal static void PerformLayoutControl(object control) {
            ((Control)control).PerformLayout();
        }

        internal static void InitializeResources() {
            Resources3.ResourceStrings.xhr();
        }
    }
}
