/*
 * Runs licence activation inside a modal wait dialog once the dialog appears. The Shown event
 * starts a 500 ms timer, and the first tick stops that timer, calls Activate on the UI thread,
 * then sets DialogResult to OK, which closes the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Bootstrap;
using Licensing5;
using LicenseManager = Licensing5.LicenseManager;
using Resources3;

namespace LicenseUi
{
	internal class StatusDialog : Form
	{
		private object licenseManager;

		private object components;

		private object messageLabel;

		private object checkTimer;

		internal StatusDialog(LicenseManager manager)
		{
			InitGuard.EnsureInitialized();
			InitializeComponent();
			licenseManager = manager;
		}

		private void OnShown(object sender, EventArgs e)
		{
			((Timer)checkTimer).Interval = 500;
			((Timer)checkTimer).Start();
		}

		/// <summary>
		/// Stopped first so the activation runs only once per showing.
		/// </summary>
		private void OnTimerTick(object sender, EventArgs e)
		{
			((Timer)checkTimer).Stop();
			((LicenseManager)licenseManager).Activate(false, this);
			DialogResult = DialogResult.OK;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				((IDisposable)components).Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			messageLabel = new Label();
			checkTimer = new Timer((IContainer)components);
			SuspendLayout();
			((Control)messageLabel).Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			((Control)messageLabel).Location = new Point(12, 9);
			((Control)messageLabel).Name = ResourceStrings.GetString(156088);
			((Control)messageLabel).Size = new Size(306, 50);
			((Control)messageLabel).TabIndex = 0;
			((Control)messageLabel).Text = ResourceStrings.GetString(156128);
			((Label)messageLabel).TextAlign = ContentAlignment.MiddleCenter;
			((Timer)checkTimer).Interval = 500;
			((Timer)checkTimer).Tick += new EventHandler(OnTimerTick);
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(330, 68);
			ControlBox = false;
			Controls.Add((Control)messageLabel);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = ResourceStrings.GetString(156214);
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = ResourceStrings.GetString(156254);
			Shown += new EventHandler(OnShown);
			ResumeLayout(false);
		}

		/// <summary>
		/// Initialises ResourceStrings before any instance is built, because InitializeComponent
		/// reads its label and title strings from it.
		/// </summary>
		static StatusDialog()
		{
			ResourceStrings.Initialise();
		}
	}
}
