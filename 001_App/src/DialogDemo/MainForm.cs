/*
 * Shows a fixed dialog of four buttons whose click handlers each deliberately trigger a different
 * runtime failure; construction runs an initialization guard before building the controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace DialogDemo
{
	public class MainForm : System.Windows.Forms.Form
	{
		private IContainer components;

		private Button divideByZeroButton;

		private Button outOfMemoryButton;

		private Button stackOverflowButton;

		private Button nullReferenceButton;

		public MainForm()
		{
			// Called before InitializeComponent so its setup precedes creation of any control.
			Bootstrap.InitGuard.EnsureInitialized();
			InitializeComponent();
		}

		private void divideByZeroButton_Click(object sender, EventArgs e)
		{
			int divisor = 0;
			// Integer division by a zero-valued variable throws DivideByZeroException at run time.
			int result = 5 / divisor;
		}

		private void outOfMemoryButton_Click(object sender, EventArgs e)
		{
			List<byte[]> list = new List<byte[]>();
			// The list keeps every 4096-byte block reachable, so allocation continues until memory
			// runs out.
			while (true)
			{
				byte[] array = new byte[4096];
				list.Add(array);
			}
		}

		private void stackOverflowButton_Click(object sender, EventArgs e)
		{
			// Identity and Successor call each other with no base case, so the recursion ends only
			// in a stack overflow.
			Identity(0);
		}

		private void nullReferenceButton_Click(object sender, EventArgs e)
		{
			object value = null;
			value.GetType();
		}

		internal static int Successor(int value)
		{
			return Identity(value + 1);
		}

		internal static int Identity(int value)
		{
			return Successor(value);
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
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(MainForm));
			divideByZeroButton = new Button();
			outOfMemoryButton = new Button();
			stackOverflowButton = new Button();
			nullReferenceButton = new Button();
			SuspendLayout();
			divideByZeroButton.Location = new Point(12, 12);
			divideByZeroButton.Name = (string)qe.ResourceStrings.xhw(3830);
			divideByZeroButton.Size = new Size(95, 23);
			divideByZeroButton.TabIndex = 0;
			divideByZeroButton.Text = (string)qe.ResourceStrings.xhw(3864);
			divideByZeroButton.UseVisualStyleBackColor = true;
			divideByZeroButton.Click += divideByZeroButton_Click;
			outOfMemoryButton.Location = new Point(113, 12);
			outOfMemoryButton.Name = (string)qe.ResourceStrings.xhw(3896);
			outOfMemoryButton.Size = new Size(95, 23);
			outOfMemoryButton.TabIndex = 1;
			outOfMemoryButton.Text = (string)qe.ResourceStrings.xhw(3928);
			outOfMemoryButton.UseVisualStyleBackColor = true;
			outOfMemoryButton.Click += outOfMemoryButton_Click;
			stackOverflowButton.Location = new Point(12, 41);
			stackOverflowButton.Name = (string)qe.ResourceStrings.xhw(3958);
			stackOverflowButton.Size = new Size(95, 23);
			stackOverflowButton.TabIndex = 2;
			stackOverflowButton.Text = (string)qe.ResourceStrings.xhw(3994);
			stackOverflowButton.UseVisualStyleBackColor = true;
			stackOverflowButton.Click += stackOverflowButton_Click;
			nullReferenceButton.Location = new Point(113, 41);
			nullReferenceButton.Name = (string)qe.ResourceStrings.xhw(4026);
			nullReferenceButton.Size = new Size(95, 23);
			nullReferenceButton.TabIndex = 3;
			nullReferenceButton.Text = (string)qe.ResourceStrings.xhw(4062);
			nullReferenceButton.UseVisualStyleBackColor = true;
			nullReferenceButton.Click += nullReferenceButton_Click;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(221, 77);
			Controls.Add(nullReferenceButton);
			Controls.Add(stackOverflowButton);
			Controls.Add(outOfMemoryButton);
			Controls.Add(divideByZeroButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Icon = (Icon)componentResourceManager.GetObject((string)qe.ResourceStrings.xhw(1434));
			MaximizeBox = false;
			MinimizeBox = false;
			Name = (string)qe.ResourceStrings.xhw(4094);
			Text = (string)qe.ResourceStrings.xhw(4130);
			ResumeLayout(false);
		}

		static MainForm()
		{
			qe.ResourceStrings.xhr();
		}
	}
}
