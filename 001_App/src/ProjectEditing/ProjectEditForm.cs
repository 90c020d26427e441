/*
 * A dialog for editing a project's text fields: name, title, notes, location, user, organisation
 * and address. It works on a copy of the ProjectSettings passed in. Load fills the text boxes from
 * the copy, and each box's Validated handler writes a changed value back into the copy, sets
 * isDirty and enables Apply. OK and Apply copy the edited values into the caller's object and
 * record an undo checkpoint. Apply also tells the ConflictAnalyzer data root to refresh, and
 * Defaults reloads both objects from the junction defaults. Most property access goes through
 * small static helpers that cast object arguments to the WinForms or project types they need.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using App.Events2;
using Bootstrap;
using Host;
using JunctionDefaults;
using Metadata;
using ProjectInfo;
using Resources3;
using TrafficSignals.Conflicts;
using UndoCheckpoints;

namespace ProjectEditing
{
	public class ProjectEditForm : Form
	{
		/// <summary>
		/// The caller's settings object. It changes only through CopyFrom (OK, Apply) or
		/// LoadDefaults (Defaults), so closing with Cancel leaves it as it was, apart from any
		/// earlier Apply or Defaults.
		/// </summary>
		private readonly ProjectSettings originalSettings;

		/// <summary>
		/// A working copy made by the ProjectSettings copy constructor; every Validated handler
		/// writes into this object and never into originalSettings.
		/// </summary>
		private readonly ProjectSettings editedSettings;

		/// <summary>
		/// Set by any Validated handler that finds a difference and cleared only by Apply; OK and
		/// Apply copy values back only while it is true.
		/// </summary>
		private bool isDirty;

		private IContainer components;

		private ToolTip toolTip;

		private Panel pnlHeader;

		private TextBox txtNotes;

		private Label lblNotes;

		private TextBox txtTitle;

		private Label lblTitle;

		private TextBox txtName;

		private Label lblName;

		private Panel pnlNotes;

		private GroupBox grpSeparator;

		private TextBox txtLocation;

		private Label lblLocation;

		private Panel pnlDetails;

		private TextBox txtAddress;

		private Label lblAddress;

		private TextBox txtOrganisation;

		private Label lblOrganisation;

		private TextBox txtUser;

		private Label lblUser;

		private Panel pnlButtons;

		private Button btnApply;

		private Button btnOK;

		private Button btnCancel;

		private Button btnDefaults;

		/// <summary>
		/// Runs once before the first instance is built, so ResourceStrings is prepared before
		/// InitializeComponent reads control names and captions from it.
		/// </summary>
		static ProjectEditForm()
		{
			InitializeResources();
		}

		internal static void Bootstrap()
		{
			InitGuard.EnsureInitialized();
		}

		/// <summary>
		/// InitGuard runs before the controls are created, and the copy is taken only after they
		/// exist. The text boxes are not filled here; that waits for the Load event.
		/// </summary>
		public ProjectEditForm(ProjectSettings settings)
		{
			Bootstrap();
			InitializeComponent();
			originalSettings = settings;
			editedSettings = new ProjectSettings(settings);
			isDirty = false;
		}

		internal static object GetAppDataRoot()
		{
			return AppSettingsStore.DataRoot;
		}

		/// <summary>
		/// Casts the value of AppSettingsStore.DataRoot on every read, so an object of another type
		/// would throw InvalidCastException here rather than at startup.
		/// </summary>
		public ConflictAnalyzer DataRoot
		{
			get
			{
				return (ConflictAnalyzer)GetAppDataRoot();
			}
		}

		public bool IsDirty2()
		{
			return isDirty;
		}

		private void ProjectEditForm_Load(object sender, EventArgs e)
		{
			// EnableAllowFocusChange runs validation, and so the Validated handlers, whenever
			// focus leaves a box, while still letting focus move on if validation fails.
			SetAutoValidate(this, AutoValidate.EnableAllowFocusChange);
			LoadFields();
		}

		internal static void SetAutoValidate(object control, AutoValidate value)
		{
			((ContainerControl)control).AutoValidate = value;
		}

		/// <summary>
		/// Called from Load and again after Defaults. Setting Text in code does not raise
		/// Validated, so refilling the boxes never marks the form dirty.
		/// </summary>
		private void LoadFields()
		{
			SetControlText(txtName, GetProjectName(editedSettings));
			SetControlText(txtTitle, editedSettings.ProjectTitle);
			SetControlText(txtNotes, GetNotes(editedSettings));
			SetControlText(txtLocation, GetLocation(editedSettings));
			SetControlText(txtUser, GetUserName(editedSettings));
			txtOrganisation.Text = (string)GetOrganisationName(editedSettings);
			SetControlText(txtAddress, GetAddress(editedSettings));
		}

		internal static string GetProjectName(object settings)
		{
			return ((ProjectSettings)settings).ProjectName;
		}

		internal static void SetControlText(object control, object text)
		{
			((Control)control).Text = (string)text;
		}

		internal static string GetNotes(object settings)
		{
			return ((ProjectSettings)settings).Notes;
		}

		internal static string GetLocation(object settings)
		{
			return ((ProjectSettings)settings).Location;
		}

		internal static string GetUserName(object settings)
		{
			return ((ProjectSettings)settings).UserName;
		}

		internal static object GetOrganisationName(object settings)
		{
			return ((ProjectSettings)settings).OrganisationName;
		}

		internal static string GetAddress(object settings)
		{
			return ((ProjectSettings)settings).Address;
		}

		/// <summary>
		/// All seven Validated handlers follow this pattern: compare the stored value with the box
		/// text, and only on a difference store the text, set isDirty and enable Apply. For
		/// example, a stored name "J1" and box text "J1 " differ, so the copy becomes "J1 ".
		/// </summary>
		private void txtName_Validated(object sender, EventArgs e)
		{
			if (IsDifferentText(GetProjectName(editedSettings), txtName.Text))
			{
				SetProjectName(editedSettings, GetControlText(txtName));
				isDirty = true;
				SetControlEnabled(btnApply, true);
			}
		}

		/// <summary>
		/// Uses ordinal string inequality, so case changes count as edits. A TextBox returns ""
		/// rather than null, so a setting that is null compares as different from its empty box,
		/// and leaving that box stores "".
		/// </summary>
		internal static bool IsDifferentText(object first, object second)
		{
			return (string)first != (string)second;
		}

		internal static object GetControlText(object control)
		{
			return ((Control)control).Text;
		}

		internal static void SetProjectName(object settings, object value)
		{
			((ProjectSettings)settings).ProjectName = (string)value;
		}

		internal static void SetControlEnabled(object control, bool value)
		{
			((Control)control).Enabled = value;
		}

		private void txtNotes_Validated(object sender, EventArgs e)
		{
			if (IsDifferentText(GetNotes(editedSettings), GetControlText(txtNotes)))
			{
				SetNotes(editedSettings, GetControlText(txtNotes));
				isDirty = true;
				SetControlEnabled(btnApply, true);
			}
		}

		internal static void SetNotes(object settings, object value)
		{
			((ProjectSettings)settings).Notes = (string)value;
		}

		private void txtTitle_Validated(object sender, EventArgs e)
		{
			if (IsDifferentText(GetProjectTitle(editedSettings), GetControlText(txtTitle)))
			{
				editedSettings.ProjectTitle = (string)GetControlText(txtTitle);
				isDirty = true;
				SetControlEnabled(btnApply, true);
			}
		}

		internal static object GetProjectTitle(object settings)
		{
			return ((ProjectSettings)settings).ProjectTitle;
		}

		private void txtLocation_Validated(object sender, EventArgs e)
		{
			if (IsDifferentText(GetLocation(editedSettings), GetControlText(txtLocation)))
			{
				SetLocation(editedSettings, GetControlText(txtLocation));
				isDirty = true;
				SetControlEnabled(btnApply, true);
			}
		}

		internal static void SetLocation(object settings, object value)
		{
			((ProjectSettings)settings).Location = (string)value;
		}

		private void txtAddress_Validated(object sender, EventArgs e)
		{
			if (IsDifferentText(GetAddress(editedSettings), GetControlText(txtAddress)))
			{
				SetAddress(editedSettings, GetControlText(txtAddress));
				isDirty = true;
				btnApply.Enabled = true;
			}
		}

		internal static void SetAddress(object settings, object value)
		{
			((ProjectSettings)settings).Address = (string)value;
		}

		private void txtOrganisation_Validated(object sender, EventArgs e)
		{
			if ((string)GetOrganisationName(editedSettings) != txtOrganisation.Text)
			{
				SetOrganisationName(editedSettings, GetControlText(txtOrganisation));
				isDirty = true;
				SetControlEnabled(btnApply, true);
			}
		}

		internal static void SetOrganisationName(object settings, object value)
		{
			((ProjectSettings)settings).OrganisationName = (string)value;
		}

		private void txtUser_Validated(object sender, EventArgs e)
		{
			if (editedSettings.UserName != txtUser.Text)
			{
				SetUserName(editedSettings, txtUser.Text);
				isDirty = true;
				btnApply.Enabled = true;
			}
		}

		internal static void SetUserName(object settings, object value)
		{
			((ProjectSettings)settings).UserName = (string)value;
		}

		/// <summary>
		/// Validate forces validation of the focused control, so a box whose text was typed but not
		/// yet left still reaches its Validated handler and the working copy before the form
		/// closes.
		/// </summary>
		private void ProjectEditForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (!Validate())
			{
				SetCancelFlag(e, false);
			}
		}

		internal static void SetCancelFlag(object args, bool value)
		{
			((CancelEventArgs)args).Cancel = value;
		}

		private void txtName_Enter(object sender, EventArgs e)
		{
			txtName.SelectAll();
		}

		/// <summary>
		/// In the single-line boxes, Return moves focus to the next tab stop as Tab would, which
		/// also validates the box being left. Notes and Address are multiline and have no KeyDown
		/// handler, so Return stays in the box.
		/// </summary>
		private void txtName_KeyDown(object sender, KeyEventArgs e)
		{
			if (GetKeyCode(e) == Keys.Return)
			{
				SelectNextControl(txtName, true, true, true, true);
			}
		}

		internal static Keys GetKeyCode(object args)
		{
			return ((KeyEventArgs)args).KeyCode;
		}

		private void txtTitle_Enter(object sender, EventArgs e)
		{
			txtTitle.SelectAll();
		}

		private void txtTitle_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				SelectNextControl2(this, txtTitle, true, true, true, true);
			}
		}

		/// <summary>
		/// Wraps Control.SelectNextControl on the container and returns its result, which is false
		/// when no control accepted focus.
		/// </summary>
		internal static bool SelectNextControl2(object container, object control, bool forward, bool tabStopOnly, bool nested, bool wrap)
		{
			return ((Control)container).SelectNextControl((Control)control, forward, tabStopOnly, nested, wrap);
		}

		private void txtNotes_Enter(object sender, EventArgs e)
		{
			txtNotes.SelectAll();
		}

		private void txtLocation_Enter(object sender, EventArgs e)
		{
			txtLocation.SelectAll();
		}

		private void txtLocation_KeyDown(object sender, KeyEventArgs e)
		{
			if (GetKeyCode(e) == Keys.Return)
			{
				SelectNextControl2(this, txtLocation, true, true, true, true);
			}
		}

		private void txtUser_Enter(object sender, EventArgs e)
		{
			SelectAllText(txtUser);
		}

		internal static void SelectAllText(object textBox)
		{
			((TextBoxBase)textBox).SelectAll();
		}

		private void txtUser_KeyDown(object sender, KeyEventArgs e)
		{
			if (GetKeyCode(e) == Keys.Return)
			{
				SelectNextControl2(this, txtUser, true, true, true, true);
			}
		}

		private void txtOrganisation_Enter(object sender, EventArgs e)
		{
			SelectAllText(txtOrganisation);
		}

		private void txtOrganisation_KeyDown(object sender, KeyEventArgs e)
		{
			if (GetKeyCode(e) == Keys.Return)
			{
				SelectNextControl2(this, txtOrganisation, true, true, true, true);
			}
		}

		private void txtAddress_Enter(object sender, EventArgs e)
		{
			SelectAllText(txtAddress);
		}

		/// <summary>
		/// When dirty, copies the working values into the caller's object and records an undo
		/// checkpoint labelled from a resource string. It then closes whether or not anything
		/// changed. Unlike Apply, it does not call DataRoot.UpdateData and does not clear isDirty.
		/// </summary>
		private void btnOK_MouseClick(object sender, MouseEventArgs e)
		{
			if (isDirty)
			{
				CopyFromProject(originalSettings, editedSettings);
				CreateUndoCheckpoint4(GetUndoHost(), GetResourceString(43250));
			}
			CloseForm(this);
		}

		/// <summary>
		/// OK is wired through Click rather than MouseClick, so Enter or Space on the button also
		/// reach this path. The null MouseEventArgs is never read by the handler.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			btnOK_MouseClick(sender, null);
		}

		/// <summary>
		/// Copies values from source into target through ProjectSettings.CopyFrom; the form passes
		/// originalSettings as target.
		/// </summary>
		internal static void CopyFromProject(object target, object source)
		{
			((ProjectSettings)target).CopyFrom((ProjectSettings)source);
		}

		/// <summary>
		/// Returns the view settings object, which CreateUndoCheckpoint4 then casts to UndoManager.
		/// </summary>
		internal static object GetUndoHost()
		{
			return AppSettingsStore.GetViewSettings();
		}

		internal static object GetResourceString(int id)
		{
			return ResourceStrings.xhw(id);
		}

		internal static void CreateUndoCheckpoint4(object undoManager, object description)
		{
			((UndoManager)undoManager).CreateUndoCheckpoint((string)description);
		}

		internal static void CloseForm(object form)
		{
			((Form)form).Close();
		}

		/// <summary>
		/// Clearing isDirty and disabling Apply means a second click without new edits does
		/// nothing. The checkpoint is recorded before UpdateData, which passes every change flag so
		/// listeners refresh all data.
		/// </summary>
		private void btnApply_MouseClick(object sender, MouseEventArgs e)
		{
			if (isDirty)
			{
				CopyFromProject(originalSettings, editedSettings);
				isDirty = false;
				SetControlEnabled(btnApply, false);
				AppSettingsStore.GetViewSettings().CreateUndoCheckpoint((string)GetResourceString(43250));
				DataRoot.UpdateData(this, new FlagEventArgs(GetUpdateState()));
			}
		}

		internal static FlagEventArgs.ChangeFlags GetUpdateState()
		{
			return FlagEventArgs.GetAllFlags();
		}

		/// <summary>
		/// Runs whether or not the form is dirty, changing the caller's object at once. Both
		/// objects load the same defaults so they stay equal, and LoadFields then shows the new
		/// values. isDirty is left as it was. The checkpoint uses a different resource label from
		/// OK and Apply.
		/// </summary>
		private void btnDefaults_MouseClick(object sender, MouseEventArgs e)
		{
			ApplyProjectSnapshot(originalSettings, GetProjectSnapshot());
			ApplyProjectSnapshot(editedSettings, GetProjectSnapshot());
			SetControlEnabled(btnApply, true);
			LoadFields();
			CreateUndoCheckpoint4(GetUndoHost(), GetResourceString(43308));
			UpdateDataRoot(DataRoot, this, new FlagEventArgs(FlagEventArgs.GetAllFlags()));
		}

		/// <summary>
		/// Fetched on each call, so the two LoadDefaults calls in btnDefaults_MouseClick each
		/// receive whatever GetJunctionSettings returns at that moment.
		/// </summary>
		internal static object GetProjectSnapshot()
		{
			return AppSettingsStore.GetJunctionSettings();
		}

		internal static void ApplyProjectSnapshot(object settings, object defaults)
		{
			((ProjectSettings)settings).LoadDefaults((NewFileDefaults)defaults);
		}

		internal static void UpdateDataRoot(object dataRoot, object sender, object args)
		{
			((ConflictAnalyzer)dataRoot).UpdateData(sender, (FlagEventArgs)args);
		}

		/// <summary>
		/// Closes without copying anything; the button's DialogResult is Cancel, and the working
		/// copy is dropped with the form.
		/// </summary>
		private void btnCancel_MouseClick(object sender, MouseEventArgs e)
		{
			CloseForm(this);
		}

		/// <summary>
		/// The components container owns the ToolTip, so disposing it also releases the tooltip.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				DisposeObject(components);
			}
			base.Dispose(disposing);
		}

		internal static void DisposeObject(object value)
		{
			((IDisposable)value).Dispose();
		}

		/// <summary>
		/// Builds the four panels: header (name, title), notes, details (location, user,
		/// organisation, address, separator) and buttons. Layout is suspended on each panel and the
		/// form while properties are set and resumed at the end. Control names, tooltips and
		/// captions are read from ResourceStrings by numeric id, and the icon comes from the
		/// ComponentResourceManager.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources;
			components = new Container();
			resources = new ComponentResourceManager(GetTypeFromHandle(GetResourceHandle(33554492)));
			toolTip = new ToolTip(components);
			txtNotes = new TextBox();
			txtTitle = new TextBox();
			txtName = new TextBox();
			txtLocation = new TextBox();
			txtAddress = new TextBox();
			txtOrganisation = new TextBox();
			txtUser = new TextBox();
			pnlHeader = new Panel();
			lblTitle = new Label();
			lblName = new Label();
			lblNotes = new Label();
			pnlNotes = new Panel();
			grpSeparator = new GroupBox();
			lblLocation = new Label();
			pnlDetails = new Panel();
			lblAddress = new Label();
			lblOrganisation = new Label();
			lblUser = new Label();
			pnlButtons = new Panel();
			btnApply = new Button();
			btnOK = new Button();
			btnCancel = new Button();
			btnDefaults = new Button();
			pnlHeader.SuspendLayout();
			SuspendControlLayout(pnlNotes);
			SuspendControlLayout(pnlDetails);
			SuspendControlLayout(pnlButtons);
			SuspendLayout();
			// txtNotes
			SetAnchor(txtNotes, AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			SetControlLocation(txtNotes, new Point(179, 3));
			txtNotes.Multiline = true;
			SetControlName(txtNotes, GetResourceString(43388));
			SetScrollBars(txtNotes, ScrollBars.Vertical);
			SetControlSize(txtNotes, new Size(238, 118));
			SetTabIndex(txtNotes, 1);
			SetToolTipText(toolTip, txtNotes, GetResourceString(43416));
			AddEnterHandler(txtNotes, new EventHandler(txtNotes_Enter));
			AddValidatedHandler(txtNotes, new EventHandler(txtNotes_Validated));
			// txtTitle
			txtTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			SetControlLocation(txtTitle, new Point(178, 31));
			SetControlName(txtTitle, ResourceStrings.xhw(43478));
			txtTitle.Size = new Size(241, 20);
			SetTabIndex(txtTitle, 3);
			SetToolTipText(toolTip, txtTitle, ResourceStrings.xhw(43520));
			txtTitle.Enter += new EventHandler(txtTitle_Enter);
			AddKeyDownHandler(txtTitle, new KeyEventHandler(txtTitle_KeyDown));
			AddValidatedHandler(txtTitle, new EventHandler(txtTitle_Validated));
			// txtName
			SetAnchor(txtName, AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			SetControlLocation(txtName, new Point(178, 5));
			SetControlName(txtName, GetResourceString(43562));
			SetControlSize(txtName, new Size(241, 20));
			SetTabIndex(txtName, 1);
			SetToolTipText(toolTip, txtName, GetResourceString(43602));
			AddEnterHandler(txtName, new EventHandler(txtName_Enter));
			AddKeyDownHandler(txtName, new KeyEventHandler(txtName_KeyDown));
			AddValidatedHandler(txtName, new EventHandler(txtName_Validated));
			// txtLocation
			SetAnchor(txtLocation, AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			SetControlLocation(txtLocation, new Point(179, 9));
			SetControlName(txtLocation, GetResourceString(43642));
			txtLocation.Size = new Size(238, 20);
			txtLocation.TabIndex = 1;
			SetToolTipText(toolTip, txtLocation, GetResourceString(43676));
			AddEnterHandler(txtLocation, new EventHandler(txtLocation_Enter));
			AddKeyDownHandler(txtLocation, new KeyEventHandler(txtLocation_KeyDown));
			txtLocation.Validated += new EventHandler(txtLocation_Validated);
			// txtAddress
			txtAddress.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			SetControlLocation(txtAddress, new Point(179, 102));
			SetMultiline(txtAddress, true);
			SetControlName(txtAddress, GetResourceString(43750));
			SetScrollBars(txtAddress, ScrollBars.Vertical);
			SetControlSize(txtAddress, new Size(238, 74));
			SetTabIndex(txtAddress, 8);
			SetToolTipText(toolTip, txtAddress, GetResourceString(43782));
			AddEnterHandler(txtAddress, new EventHandler(txtAddress_Enter));
			AddValidatedHandler(txtAddress, new EventHandler(txtAddress_Validated));
			// txtOrganisation
			SetAnchor(txtOrganisation, AnchorStyles.Left | AnchorStyles.Right);
			txtOrganisation.Location = new Point(179, 76);
			SetControlName(txtOrganisation, GetResourceString(43870));
			SetControlSize(txtOrganisation, new Size(238, 20));
			SetTabIndex(txtOrganisation, 6);
			SetToolTipText(toolTip, txtOrganisation, GetResourceString(43920));
			AddEnterHandler(txtOrganisation, new EventHandler(txtOrganisation_Enter));
			AddKeyDownHandler(txtOrganisation, new KeyEventHandler(txtOrganisation_KeyDown));
			AddValidatedHandler(txtOrganisation, new EventHandler(txtOrganisation_Validated));
			// txtUser
			SetAnchor(txtUser, AnchorStyles.Left | AnchorStyles.Right);
			SetControlLocation(txtUser, new Point(179, 50));
			SetControlName(txtUser, GetResourceString(44002));
			SetControlSize(txtUser, new Size(238, 20));
			SetTabIndex(txtUser, 4);
			SetToolTipText(toolTip, txtUser, ResourceStrings.xhw(44036));
			txtUser.Enter += new EventHandler(txtUser_Enter);
			AddKeyDownHandler(txtUser, new KeyEventHandler(txtUser_KeyDown));
			txtUser.Validated += new EventHandler(txtUser_Validated);
			// pnlHeader
			SetAnchor(pnlHeader, AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			SetBackColor(pnlHeader, GetControlColor());
			AddControlTo(GetControlCollection(pnlHeader), txtTitle);
			pnlHeader.Controls.Add(lblTitle);
			AddControlTo(GetControlCollection(pnlHeader), txtName);
			AddControlTo(GetControlCollection(pnlHeader), lblName);
			SetControlLocation(pnlHeader, new Point(0, 29));
			SetControlName(pnlHeader, ResourceStrings.xhw(44070));
			pnlHeader.Size = new Size(431, 64);
			SetTabIndex(pnlHeader, 0);
			// lblTitle
			SetAutoSize(lblTitle, true);
			SetControlLocation(lblTitle, new Point(13, 34));
			SetControlName(lblTitle, GetResourceString(7690));
			SetControlSize(lblTitle, new Size(27, 13));
			SetTabIndex(lblTitle, 2);
			SetControlText(lblTitle, GetResourceString(44086));
			// lblName
			lblName.AutoSize = true;
			lblName.Location = new Point(13, 8);
			SetControlName(lblName, ResourceStrings.xhw(7778));
			SetControlSize(lblName, new Size(71, 13));
			SetTabIndex(lblName, 0);
			SetControlText(lblName, GetResourceString(44100));
			// lblNotes
			SetAutoSize(lblNotes, true);
			SetControlLocation(lblNotes, new Point(14, 6));
			SetControlName(lblNotes, GetResourceString(7602));
			SetControlSize(lblNotes, new Size(35, 13));
			lblNotes.TabIndex = 0;
			SetControlText(lblNotes, GetResourceString(44128));
			// pnlNotes
			SetAnchor(pnlNotes, AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			SetBackColor(pnlNotes, GetControlColor());
			pnlNotes.Controls.Add(lblNotes);
			pnlNotes.Controls.Add(txtNotes);
			SetControlLocation(pnlNotes, new Point(0, 90));
			SetControlName(pnlNotes, GetResourceString(44142));
			pnlNotes.Size = new Size(431, 131);
			pnlNotes.TabIndex = 1;
			// grpSeparator
			SetAnchor(grpSeparator, AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			SetBackColor(grpSeparator, GetControlColor());
			SetControlLocation(grpSeparator, new Point(27, 38));
			SetControlName(grpSeparator, GetResourceString(6486));
			grpSeparator.Size = new Size(381, 3);
			SetTabIndex(grpSeparator, 2);
			SetGroupTabStop(grpSeparator, false);
			// lblLocation
			SetAnchor(lblLocation, AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			SetAutoSize(lblLocation, true);
			lblLocation.Location = new Point(12, 12);
			lblLocation.Name = ResourceStrings.xhw(44158);
			SetControlSize(lblLocation, new Size(87, 13));
			SetTabIndex(lblLocation, 0);
			lblLocation.Text = ResourceStrings.xhw(44174);
			// pnlDetails
			SetAnchor(pnlDetails, AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			SetBackColor(pnlDetails, SystemColors.Control);
			AddControlTo(GetControlCollection(pnlDetails), txtAddress);
			AddControlTo(pnlDetails.Controls, lblAddress);
			pnlDetails.Controls.Add(txtLocation);
			AddControlTo(pnlDetails.Controls, grpSeparator);
			AddControlTo(GetControlCollection(pnlDetails), lblLocation);
			AddControlTo(GetControlCollection(pnlDetails), txtOrganisation);
			pnlDetails.Controls.Add(lblOrganisation);
			AddControlTo(GetControlCollection(pnlDetails), txtUser);
			AddControlTo(GetControlCollection(pnlDetails), lblUser);
			SetControlLocation(pnlDetails, new Point(0, 217));
			SetControlName(pnlDetails, GetResourceString(44212));
			SetControlSize(pnlDetails, new Size(431, 186));
			SetTabIndex(pnlDetails, 2);
			// lblAddress
			lblAddress.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			SetAutoSize(lblAddress, true);
			SetControlLocation(lblAddress, new Point(12, 105));
			SetControlName(lblAddress, GetResourceString(44228));
			SetControlSize(lblAddress, new Size(45, 13));
			SetTabIndex(lblAddress, 7);
			lblAddress.Text = (string)GetResourceString(44244);
			// lblOrganisation
			SetAnchor(lblOrganisation, AnchorStyles.Left | AnchorStyles.Right);
			SetAutoSize(lblOrganisation, true);
			SetControlLocation(lblOrganisation, new Point(12, 79));
			lblOrganisation.Name = ResourceStrings.xhw(44262);
			SetControlSize(lblOrganisation, new Size(156, 13));
			SetTabIndex(lblOrganisation, 5);
			lblOrganisation.Text = (string)GetResourceString(44278);
			// lblUser
			SetAnchor(lblUser, AnchorStyles.Left | AnchorStyles.Right);
			lblUser.AutoSize = true;
			SetControlLocation(lblUser, new Point(12, 53));
			SetControlName(lblUser, ResourceStrings.xhw(44338));
			SetControlSize(lblUser, new Size(80, 13));
			SetTabIndex(lblUser, 3);
			SetControlText(lblUser, GetResourceString(44354));
			// pnlButtons
			SetAnchor(pnlButtons, AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			SetBackColor(pnlButtons, GetControlColor());
			pnlButtons.Controls.Add(btnApply);
			AddControlTo(pnlButtons.Controls, btnOK);
			pnlButtons.Controls.Add(btnCancel);
			AddControlTo(GetControlCollection(pnlButtons), btnDefaults);
			SetControlLocation(pnlButtons, new Point(0, 405));
			SetControlName(pnlButtons, GetResourceString(44384));
			SetControlSize(pnlButtons, new Size(427, 32));
			SetTabIndex(pnlButtons, 3);
			// btnApply
			SetAnchor(btnApply, AnchorStyles.Bottom | AnchorStyles.Right);
			SetControlLocation(btnApply, new Point(267, 4));
			SetControlName(btnApply, ResourceStrings.xhw(41100));
			btnApply.Size = new Size(71, 23);
			SetTabIndex(btnApply, 2);
			btnApply.Text = (string)GetResourceString(37740);
			SetUseVisualStyleBackColor(btnApply, true);
			AddMouseClickHandler(btnApply, new MouseEventHandler(btnApply_MouseClick));
			// btnOK
			SetAnchor(btnOK, AnchorStyles.Bottom | AnchorStyles.Right);
			btnOK.DialogResult = DialogResult.OK;
			SetControlLocation(btnOK, new Point(190, 4));
			SetControlName(btnOK, GetResourceString(274));
			btnOK.Size = new Size(71, 23);
			SetTabIndex(btnOK, 1);
			SetControlText(btnOK, ResourceStrings.xhw(288));
			btnOK.UseVisualStyleBackColor = true;
			btnOK.Click += new EventHandler(btnOK_Click);
			// btnCancel
			SetAnchor(btnCancel, AnchorStyles.Bottom | AnchorStyles.Right);
			SetDialogResult(btnCancel, DialogResult.Cancel);
			btnCancel.Location = new Point(344, 4);
			SetControlName(btnCancel, GetResourceString(1840));
			SetControlSize(btnCancel, new Size(71, 23));
			btnCancel.TabIndex = 3;
			SetControlText(btnCancel, ResourceStrings.xhw(1862));
			btnCancel.UseVisualStyleBackColor = true;
			AddMouseClickHandler(btnCancel, new MouseEventHandler(btnCancel_MouseClick));
			// btnDefaults
			btnDefaults.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			SetControlLocation(btnDefaults, new Point(12, 4));
			SetControlName(btnDefaults, GetResourceString(37642));
			SetControlSize(btnDefaults, new Size(106, 23));
			SetTabIndex(btnDefaults, 0);
			SetControlText(btnDefaults, ResourceStrings.xhw(41034));
			SetUseVisualStyleBackColor(btnDefaults, true);
			AddMouseClickHandler(btnDefaults, new MouseEventHandler(btnDefaults_MouseClick));
			// ProjectEditForm
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			SetClientSize(this, new Size(439, 437));
			AddControlTo(GetFormControls(this), pnlButtons);
			AddControlTo(GetFormControls(this), pnlDetails);
			Controls.Add(pnlNotes);
			AddControlTo(GetFormControls(this), pnlHeader);
			SetIcon(this, (Icon)GetResourceObject(resources, GetResourceString(1434)));
			MaximizeBox = false;
			SetMinimizeBox(this, false);
			MinimumSize = new Size(396, 382);
			SetFormName(this, GetResourceString(44400));
			SizeGripStyle = SizeGripStyle.Show;
			SetStartPosition(this, FormStartPosition.CenterParent);
			SetControlText(this, GetResourceString(44448));
			AddFormClosingHandler(this, new FormClosingEventHandler(ProjectEditForm_FormClosing));
			Load += new EventHandler(ProjectEditForm_Load);
			ResumeLayoutWith(pnlHeader, false);
			PerformLayoutOf(pnlHeader);
			pnlNotes.ResumeLayout(false);
			PerformLayoutOf(pnlNotes);
			pnlDetails.ResumeLayout(false);
			PerformLayoutOf(pnlDetails);
			ResumeLayoutWith(pnlButtons, false);
			ResumeLayoutOf(this, false);
		}

		/// <summary>
		/// Resolves the numeric token through ModuleContext into a RuntimeTypeHandle, which
		/// InitializeComponent turns into the Type whose resources supply the form icon.
		/// </summary>
		internal static RuntimeTypeHandle GetResourceHandle(int token)
		{
			return ModuleContext.GetRuntimeTypeHandle(token);
		}

		internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
		{
			return Type.GetTypeFromHandle(handle);
		}

		internal static void SuspendControlLayout(object control)
		{
			((Control)control).SuspendLayout();
		}

		internal static void SetAnchor(object control, AnchorStyles value)
		{
			((Control)control).Anchor = value;
		}

		internal static void SetControlLocation(object control, Point value)
		{
			((Control)control).Location = value;
		}

		internal static void SetControlName(object control, object value)
		{
			((Control)control).Name = (string)value;
		}

		internal static void SetScrollBars(object textBox, ScrollBars value)
		{
			((TextBox)textBox).ScrollBars = value;
		}

		internal static void SetControlSize(object control, Size value)
		{
			((Control)control).Size = value;
		}

		internal static void SetTabIndex(object control, int value)
		{
			((Control)control).TabIndex = value;
		}

		internal static void SetToolTipText(object toolTip, object control, object text)
		{
			((ToolTip)toolTip).SetToolTip((Control)control, (string)text);
		}

		internal static void AddEnterHandler(object control, object handler)
		{
			((Control)control).Enter += (EventHandler)handler;
		}

		internal static void AddValidatedHandler(object control, object handler)
		{
			((Control)control).Validated += (EventHandler)handler;
		}

		internal static void AddKeyDownHandler(object control, object handler)
		{
			((Control)control).KeyDown += (KeyEventHandler)handler;
		}

		internal static void SetMultiline(object textBox, bool value)
		{
			((TextBoxBase)textBox).Multiline = value;
		}

		/// <summary>
		/// Returns SystemColors.Control, the back colour given to the header, notes and button
		/// panels and to the separator.
		/// </summary>
		internal static Color GetControlColor()
		{
			return SystemColors.Control;
		}

		internal static void SetBackColor(object control, Color value)
		{
			((Control)control).BackColor = value;
		}

		internal static object GetControlCollection(object control)
		{
			return ((Control)control).Controls;
		}

		/// <summary>
		/// Adds a control to a collection; InitializeComponent first obtains the collection through
		/// GetControlCollection or GetFormControls, or reads Controls directly.
		/// </summary>
		internal static void AddControlTo(object collection, object control)
		{
			((Control.ControlCollection)collection).Add((Control)control);
		}

		internal static void SetAutoSize(object control, bool value)
		{
			((Control)control).AutoSize = value;
		}

		internal static void SetGroupTabStop(object groupBox, bool value)
		{
			((GroupBox)groupBox).TabStop = value;
		}

		internal static void SetUseVisualStyleBackColor(object button, bool value)
		{
			((ButtonBase)button).UseVisualStyleBackColor = value;
		}

		internal static void AddMouseClickHandler(object control, object handler)
		{
			((Control)control).MouseClick += (MouseEventHandler)handler;
		}

		internal static void SetDialogResult(object button, DialogResult value)
		{
			((Button)button).DialogResult = value;
		}

		internal static void SetClientSize(object form, Size value)
		{
			((Form)form).ClientSize = value;
		}

		internal static object GetFormControls(object control)
		{
			return ((Control)control).Controls;
		}

		/// <summary>
		/// ResourceManager.GetObject returns null when the name is absent, and the cast to Icon in
		/// InitializeComponent passes that null through.
		/// </summary>
		internal static object GetResourceObject(object resourceManager, object name)
		{
			return ((ResourceManager)resourceManager).GetObject((string)name);
		}

		internal static void SetIcon(object form, object icon)
		{
			((Form)form).Icon = (Icon)icon;
		}

		internal static void SetMinimizeBox(object form, bool value)
		{
			((Form)form).MinimizeBox = value;
		}

		internal static void SetFormName(object control, object value)
		{
			((Control)control).Name = (string)value;
		}

		internal static void SetStartPosition(object form, FormStartPosition value)
		{
			((Form)form).StartPosition = value;
		}

		internal static void AddFormClosingHandler(object form, object handler)
		{
			((Form)form).FormClosing += (FormClosingEventHandler)handler;
		}

		/// <summary>
		/// Passing false resumes layout without an immediate pass; InitializeComponent follows it
		/// with PerformLayoutOf for the header panel to lay out its children once.
		/// </summary>
		internal static void ResumeLayoutWith(object control, bool performLayout)
		{
			((Control)control).ResumeLayout(performLayout);
		}

		internal static void PerformLayoutOf(object control)
		{
			((Control)control).PerformLayout();
		}

		internal static void ResumeLayoutOf(object control, bool performLayout)
		{
			((Control)control).ResumeLayout(performLayout);
		}

		/// <summary>
		/// Called only from the static constructor, so ResourceStrings.xhr runs before any
		/// GetResourceString lookup made by this form.
		/// </summary>
		internal static void InitializeResources()
		{
			ResourceStrings.xhr();
		}
	}
}
