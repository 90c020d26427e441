using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace Workers
{
	internal class ProgressDialog : Form
	{
		private Licensing4.ActivationLicense license;

		private bool succeeded;

		private Stopwatch stopwatch;

		private System.ComponentModel.IContainer components = null;

		private Label statusLabel;

		private BackgroundWorker worker;

		static ProgressDialog()
		{
			Resources3.ResourceStrings.xhr();
		}

		internal bool IsSucceeded
		{
			get
			{
				return succeeded;
			}
		}

		internal ProgressDialog(Licensing4.ActivationLicense receiver)
		{
			Bootstrap.InitGuard.EnsureInitialized();
			InitializeComponent();
			license = receiver;
			succeeded = false;
			stopwatch = Stopwatch.StartNew();
			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
		}

		/// <summary>
		/// The check starts once the dialog is shown: its completion closes the dialog through
		/// DialogResult, which ShowDialog would reset had the check finished before it.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			worker.RunWorkerAsync();
		}

		private void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			// Runs on the worker thread; the result is read only through IsSucceeded after the
			// dialog closes.
			succeeded = license.IsServerReachable();
		}

		private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			stopwatch.Stop();
			int num = Convert.ToInt32(stopwatch.ElapsedMilliseconds);
			int num2 = 2000;
			if (num < num2)
			{
				// The sleep tops the elapsed time up to 2000 ms, so the dialog stays open at least
				// two seconds. It runs on the UI thread and blocks it for that time.
				System.Threading.Thread.Sleep(num2 - num);
			}
			Cursor.Current = System.Windows.Forms.Cursors.Default;
			base.DialogResult = DialogResult.OK;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			statusLabel = new System.Windows.Forms.Label();
			worker = new System.ComponentModel.BackgroundWorker();
			SuspendLayout();
			statusLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			statusLabel.Location = new System.Drawing.Point(13, 13);
			statusLabel.Name = Resources3.ResourceStrings.xhw(7778);
			statusLabel.Size = new System.Drawing.Size(284, 34);
			statusLabel.TabIndex = 0;
			statusLabel.Text = Resources3.ResourceStrings.xhw(154380);
			statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			worker.DoWork += new System.ComponentModel.DoWorkEventHandler(worker_DoWork);
			worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(309, 56);
			base.ControlBox = false;
			base.Controls.Add(statusLabel);
			Name = Resources3.ResourceStrings.xhw(154528);
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = Resources3.ResourceStrings.xhw(154588);
			ResumeLayout(performLayout: false);
		}
	}
}
