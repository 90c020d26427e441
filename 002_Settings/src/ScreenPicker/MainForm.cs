/*
 * Lets the user choose one monitor and start capture on it. On load, the combo box is filled with
 * screens sorted left to right. Each item keeps its original position in Screen.AllScreens. Start
 * hides the form and opens CaptureOverlayForm with that position, the same index the launcher
 * accepts on the command line. InitializeComponent builds the controls and wires the Load and
 * Click handlers.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App.Logging;
using ay;
using Forms;
using Metadata;

namespace ScreenPicker
{
	public partial class MainForm : global::System.Windows.Forms.Form
	{
		/// <summary>
		/// This field and the two below are filled only by Button1_Click; captureForm keeps the
		/// overlay that was shown.
		/// </summary>
		private global::System.Windows.Forms.Screen selectedScreen;

		private int screenIndex;

		private global::System.Windows.Forms.Form captureForm;

		private global::System.ComponentModel.IContainer components;

		public MainForm()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Combo order and index can differ. Example: if AllScreens is [B at x=1920, A at x=0], the
		/// list shows A (index 1) before B (index 0), and the stored index is what reaches the
		/// overlay.
		/// </summary>
		private void frmStartUp_Load(object sender, EventArgs e)
		{
			foreach (Screen screen in Screen.AllScreens.OrderBy(delegate(Screen s)
			{
				Rectangle bounds = s.Bounds;
				return bounds.Left;
			}))
			{
				// Recovers the screen's position in the unsorted AllScreens array, because the
				// overlay expects that index.
				int num = Array.FindIndex<Screen>(Screen.AllScreens, delegate(Screen s)
				{
					bool result;
					if (s.Equals(screen))
					{
						result = true;
					}
					else
					{
						result = false;
					}
					return result;
				});
				this.cboScreenToUse.Items.Add(new MainForm.ScreenItem(num, screen));
				Log.LogEntry(string.Format(ResourceStrings.aqv(1308), num, screen.Bounds, screen.WorkingArea), ViewOptions.GetLayout(), Log.LogLevel.DebugInformation, ResourceStrings.aqv(1378), ResourceStrings.aqv(1512), 29);
			}
			Log.LogEntry(string.Format(ResourceStrings.aqv(1546), Screen.PrimaryScreen.Bounds, Screen.PrimaryScreen.WorkingArea), ViewOptions.GetLayout(), Log.LogLevel.DebugInformation, ResourceStrings.aqv(1378), ResourceStrings.aqv(1512), 32);
			this.cboScreenToUse.DisplayMember = ResourceStrings.aqv(1610);
			// Preselects the leftmost screen; setting index 0 throws if no item was added.
			this.cboScreenToUse.SelectedIndex = 0;
		}

		/// <summary>
		/// Hides the form first. If no item is selected, the screen is null and the index falls
		/// back to 0, so no overlay opens and the form stays hidden.
		/// </summary>
		private void Button1_Click(object sender, EventArgs e)
		{
			base.Visible = false;
			MainForm.ScreenItem item = this.cboScreenToUse.SelectedItem as MainForm.ScreenItem;
			Screen screen;
			if (item == null)
			{
				screen = null;
			}
			else
			{
				screen = item.GetScreen();
			}
			this.selectedScreen = screen;
			this.screenIndex = (this.cboScreenToUse.SelectedItem as MainForm.ScreenItem)?.GetIndex() ?? 0;
			if (this.selectedScreen != null && this.screenIndex >= 0)
			{
				this.captureForm = new CaptureOverlayForm(this.screenIndex);
				this.captureForm.Show();
			}
		}

		/// <summary>
		/// Releases designer components only when disposing explicitly, then lets the base form
		/// dispose its controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.btnStartCapture = new global::System.Windows.Forms.Button();
			this.cboScreenToUse = new global::System.Windows.Forms.ComboBox();
			this.lbl_ComboBox_ListOfMonitorsAvailable = new global::System.Windows.Forms.Label();
			this.Label1 = new global::System.Windows.Forms.Label();
			this.Label2 = new global::System.Windows.Forms.Label();
			this.Label3 = new global::System.Windows.Forms.Label();
			this.lbl_ShortcutKeysToUse = new global::System.Windows.Forms.Label();
			this.lbl_ScreenInfo = new global::System.Windows.Forms.Label();
			base.SuspendLayout();
			this.cboScreenToUse.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboScreenToUse.FormattingEnabled = true;
			this.cboScreenToUse.Location = new global::System.Drawing.Point(165, 27);
			this.cboScreenToUse.Name = "cboScreenToUse";
			this.cboScreenToUse.Size = new global::System.Drawing.Size(172, 21);
			this.cboScreenToUse.TabIndex = 1;
			this.btnStartCapture.Location = new global::System.Drawing.Point(354, 14);
			this.btnStartCapture.Name = "btnStartCapture";
			this.btnStartCapture.Size = new global::System.Drawing.Size(111, 45);
			this.btnStartCapture.TabIndex = 2;
			this.btnStartCapture.Text = "Start";
			this.btnStartCapture.UseVisualStyleBackColor = true;
			this.btnStartCapture.Click += this.Button1_Click;
			this.lbl_ComboBox_ListOfMonitorsAvailable.AutoSize = true;
			this.lbl_ComboBox_ListOfMonitorsAvailable.Location = new global::System.Drawing.Point(23, 30);
			this.lbl_ComboBox_ListOfMonitorsAvailable.Name = "lbl_ComboBox_ListOfMonitorsAvailable";
			this.lbl_ComboBox_ListOfMonitorsAvailable.Size = new global::System.Drawing.Size(125, 13);
			this.lbl_ComboBox_ListOfMonitorsAvailable.TabIndex = 0;
			this.lbl_ComboBox_ListOfMonitorsAvailable.Text = "You have 1 monitor(s):";
			this.lbl_ShortcutKeysToUse.Location = new global::System.Drawing.Point(48, 73);
			this.lbl_ShortcutKeysToUse.Name = "lbl_ShortcutKeysToUse";
			this.lbl_ShortcutKeysToUse.Size = new global::System.Drawing.Size(363, 23);
			this.lbl_ShortcutKeysToUse.TabIndex = 3;
			this.lbl_ShortcutKeysToUse.Text = "Shortcut for capture: ";
			this.Label1.Location = new global::System.Drawing.Point(48, 96);
			this.Label1.Name = "Label1";
			this.Label1.Size = new global::System.Drawing.Size(363, 23);
			this.Label1.TabIndex = 4;
			this.Label1.Text = "Shortcut to capture on desktop without window: ";
			this.Label2.Location = new global::System.Drawing.Point(48, 119);
			this.Label2.Name = "Label2";
			this.Label2.Size = new global::System.Drawing.Size(414, 30);
			this.Label2.TabIndex = 5;
			this.Label2.Text = "Automatic output file strings available are:\r\n{0} = auto normal date format, {1} " +
				"= auto short date format, {2} = active window title, {3}\\n (smart dir create code)";
			this.Label3.Location = new global::System.Drawing.Point(48, 149);
			this.Label3.Name = "Label3";
			this.Label3.Size = new global::System.Drawing.Size(414, 30);
			this.Label3.TabIndex = 6;
			this.Label3.Text = "This tool will automatically output a directory and file for you. File type is au" +
				"tomatically PNG.";
			this.lbl_ScreenInfo.Location = new global::System.Drawing.Point(48, 179);
			this.lbl_ScreenInfo.Name = "LBL_ScreenInfo";
			this.lbl_ScreenInfo.Size = new global::System.Drawing.Size(414, 30);
			this.lbl_ScreenInfo.TabIndex = 7;
			this.lbl_ScreenInfo.Text = "This tool can capture a single monitor. Please select the monitor you want to be " +
				"captured in the list box above.";
			base.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new global::System.Drawing.Size(544, 211);
			base.Controls.Add(this.lbl_ScreenInfo);
			base.Controls.Add(this.Label3);
			base.Controls.Add(this.lbl_ShortcutKeysToUse);
			base.Controls.Add(this.Label2);
			base.Controls.Add(this.Label1);
			base.Controls.Add(this.lbl_ComboBox_ListOfMonitorsAvailable);
			base.Controls.Add(this.cboScreenToUse);
			base.Controls.Add(this.btnStartCapture);
			base.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmStartUp";
			this.Text = ResourceStrings.aqv(2714);
			base.Load += this.frmStartUp_Load;
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		internal global::System.Windows.Forms.ComboBox cboScreenToUse;

		internal global::System.Windows.Forms.Button btnStartCapture;

		internal global::System.Windows.Forms.Label lbl_ComboBox_ListOfMonitorsAvailable;

		internal global::System.Windows.Forms.Label lbl_ShortcutKeysToUse;

		internal global::System.Windows.Forms.Label Label1;

		internal global::System.Windows.Forms.Label Label2;

		internal global::System.Windows.Forms.Label Label3;

		internal global::System.Windows.Forms.Label lbl_ScreenInfo;

		private partial class ScreenItem
		{
			/// <summary>
			/// Position in Screen.AllScreens, not in the combo box.
			/// </summary>
			private readonly int index;

			private readonly Screen screen;

			public ScreenItem(int index, Screen screen)
			{
				this.index = index;
				this.screen = screen;
			}

			public int GetIndex()
			{
				return this.index;
			}

			public Screen GetScreen()
			{
				return this.screen;
			}

			/// <summary>
			/// Shows the index one-based. Example: index 0 on a 1920x1080 screen formats with 1,
			/// 1920 and 1080.
			/// </summary>
			public string ScreenNameText
			{
				get
				{
					Rectangle bounds = this.screen.Bounds;
					return string.Format(ResourceStrings.aqv(3248),
										this.index + 1, bounds.Width, this.screen.Bounds.Height);
				}
			}
		}
	}
}
