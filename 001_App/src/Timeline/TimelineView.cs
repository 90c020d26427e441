/*
 * A scrollable WinForms control that lists the undo manager's checkpoints as rows, each showing a
 * creation time and a label, and lets the user click a row to roll the document back to that
 * checkpoint. LoadDocument copies the checkpoint summaries, reverses their order and sizes the
 * scroll area. OnPaint draws the rows in scrolled coordinates, with a red line at the current
 * checkpoint and a blue hover line, and then draws a fixed header on top. The mouse handlers track
 * the pointer in content coordinates. A click maps that position to a row, asks for confirmation,
 * calls UndoToCheckpoint, reloads the list and raises the activated delegate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Records;
using Resources3;
using UndoCheckpoints;

namespace Timeline
{
	public sealed partial class TimelineView : ScrollableControl
	{
		private IContainer components;

		/// <summary>
		/// Multicast delegate invoked after a confirmed rollback. It is changed only through the
		/// Add and Remove methods below.
		/// </summary>
		private ActivatedHandler activated;

		private readonly Brush textBrush;

		private readonly Brush futureTextBrush;

		private readonly Brush headerBrush;

		private readonly Brush backgroundBrush;

		private readonly Pen gridPen;

		private readonly Pen currentPen;

		private readonly Pen hoverPen;

		private readonly Font headerFont;

		private readonly Font itemFont;

		private UndoManager undoManager;

		/// <summary>
		/// Refers to the same Pen object as currentPen, so it is not disposed separately.
		/// </summary>
		private readonly Pen initialCurrentPen;

		private readonly object extraResource;

		/// <summary>
		/// Pointer position in content coordinates: client position plus the scroll offsets.
		/// </summary>
		private Point mouseLocation;

		private bool mouseInside;

		/// <summary>
		/// True while a confirmation box is open, so the hover line stays drawn even after the
		/// pointer leaves the control.
		/// </summary>
		private bool confirmationPending;

		private readonly List<LogEntry> entries;

		private bool locked;

		public TimelineView()
		{
			InitializeComponent();
			// Double buffering, together with the empty OnPaintBackground, avoids flicker because
			// OnPaint fills the whole client area itself.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			textBrush = new SolidBrush(SystemColors.WindowText);
			futureTextBrush = new SolidBrush(SystemColors.GrayText);
			headerBrush = new SolidBrush(SystemColors.Control);
			backgroundBrush = new SolidBrush(SystemColors.Window);
			gridPen = new Pen(SystemColors.ControlDark);
			currentPen = new Pen(Color.Red, 2f);
			hoverPen = new Pen(Color.Blue, 2f);
			initialCurrentPen = currentPen;
			headerFont = new Font(Font, FontStyle.Bold);
			itemFont = new Font(Font, FontStyle.Regular);
			entries = new List<LogEntry>();
		}

		private void InitializeComponent()
		{
			components = new Container();
		}

		public void AddActivatedHandler(ActivatedHandler handler)
		{
			ActivatedHandler current = activated;
			ActivatedHandler previous;
			// Lock-free add: the loop retries whenever another thread replaced the delegate
			// between the read and the CompareExchange.
			do
			{
				previous = current;
				ActivatedHandler combined = (ActivatedHandler)Delegate.Combine(previous, handler);
				current = Interlocked.CompareExchange(ref activated, combined, previous);
			}
			while (current != previous);
		}

		public void RemoveActivatedHandler(ActivatedHandler handler)
		{
			ActivatedHandler current = activated;
			ActivatedHandler previous;
			do
			{
				previous = current;
				ActivatedHandler remaining = (ActivatedHandler)Delegate.Remove(previous, handler);
				current = Interlocked.CompareExchange(ref activated, remaining, previous);
			}
			while (current != previous);
		}

		public void LoadDocument(UndoManager manager)
		{
			undoManager = manager;
			entries.Clear();
			if (undoManager == null)
			{
				return;
			}
			foreach (LogEntry entry in undoManager.GetCheckpointSummaries())
			{
				entries.Add(entry);
			}
			// Rows are 19 pixels high, below a 19-pixel header. For example, 3 entries give a
			// height of (3+1)*19+19 = 95.
			AutoScrollMinSize = new Size(100, (entries.Count + 1) * 19 + 19);
			entries.Reverse();
			Invalidate();
		}

		public void SetLocked(bool value)
		{
			locked = value;
			// Disabling the control also blocks mouse input, and OnPaint switches to the control
			// background colour while locked.
			Enabled = !locked;
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			mouseInside = true;
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			mouseInside = false;
			Invalidate();
			base.OnMouseLeave(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			mouseLocation = new Point(e.Location.X + HorizontalScroll.Value, e.Location.Y + VerticalScroll.Value);
			Invalidate();
			base.OnMouseMove(e);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			if (undoManager == null)
			{
				return;
			}
			int index = GetEntryIndexAt(mouseLocation.Y);
			if (index == -1)
			{
				return;
			}
			int checkpoint = entries[index].GetNumber();
			bool confirmed = false;
			bool isInitial = checkpoint == 0;
			// Set before the modal box opens, because repaints during the dialog still call
			// DrawHoverLine.
			confirmationPending = true;
			// Checkpoints before the current one, or after it (except checkpoint 0), ask for
			// confirmation. Clicking the current checkpoint never sets confirmed, so nothing
			// happens.
			if (IsBeforeCurrent(entries[index].GetNumber()))
			{
				confirmed = MessageBox.Show(GetString(118040), GetString(33286), MessageBoxButtons.YesNo) == DialogResult.Yes;
			}
			else if (IsAfterCurrent(entries[index].GetNumber()) && !isInitial)
			{
				confirmed = MessageBox.Show(GetString(118132), GetString(33286), MessageBoxButtons.YesNo) == DialogResult.Yes;
			}
			confirmationPending = false;
			if (confirmed)
			{
				undoManager.UndoToCheckpoint(checkpoint);
				// Reloading refreshes the entries and the current marker after the manager has
				// moved.
				LoadDocument(undoManager);
				ActivatedHandler handler = activated;
				if (handler != null)
				{
					handler(this, EventArgs.Empty);
				}
			}
			base.OnMouseClick(e);
		}

		protected override void OnScroll(ScrollEventArgs se)
		{
			base.OnScroll(se);
			Invalidate();
			Update();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics graphics = e.Graphics;
			if (locked)
			{
				graphics.FillRectangle(headerBrush, ClientRectangle);
			}
			else
			{
				graphics.FillRectangle(backgroundBrush, ClientRectangle);
			}
			graphics.DrawRectangle(gridPen, ClientRectangle);
			graphics.DrawLine(gridPen, 0, ClientRectangle.Top, 0, ClientRectangle.Bottom);
			graphics.DrawLine(gridPen, 50, ClientRectangle.Top, 50, ClientRectangle.Bottom);
			// Rows are drawn in content coordinates. The transform is reset before the header so
			// the header stays fixed while scrolling.
			graphics.TranslateTransform(-HorizontalScroll.Value, -VerticalScroll.Value);
			int y = 19;
			bool currentDrawn = false;
			foreach (LogEntry entry in entries)
			{
				Pen linePen = gridPen;
				if (IsCurrent(entry.GetNumber()))
				{
					linePen = currentPen;
					currentDrawn = true;
				}
				graphics.DrawLine(linePen, ClientRectangle.Left, y, ClientRectangle.Right, y);
				// An entry with a null label still gets its line drawn, but y does not advance, so
				// the next entry draws on the same line.
				if (entry.GetLabel() == null)
				{
					continue;
				}
				string label = entry.GetLabel();
				Brush brush = IsAfterCurrent(entry.GetNumber()) ? futureTextBrush : textBrush;
				graphics.DrawString(entry.GetCreated().ToShortTimeString(), itemFont, brush, 6f, y + 2);
				graphics.DrawString(label, itemFont, brush, 56f, y + 2);
				y += 19;
			}
			// If no entry matched the current checkpoint, the closing line is drawn in the current
			// colour instead.
			Pen endPen = currentDrawn ? gridPen : initialCurrentPen;
			graphics.DrawLine(endPen, ClientRectangle.Left, y, ClientRectangle.Right, y);
			DrawHoverLine(graphics);
			graphics.ResetTransform();
			// The text-coloured fill, overdrawn by a header fill inset by one pixel, leaves a
			// one-pixel border along the top and left.
			graphics.FillRectangle(textBrush, ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width, 19);
			graphics.FillRectangle(headerBrush, ClientRectangle.X + 1, ClientRectangle.Y + 1, ClientRectangle.Width, 18);
			graphics.DrawLine(gridPen, 50, 0, 50, 19);
			graphics.DrawString(GetString(118224), headerFont, textBrush, 6f, 2f);
			graphics.DrawString(GetString(118236), headerFont, textBrush, 56f, 2f);
		}

		private void SetRedraw(bool enabled)
		{
			// WM_SETREDRAW
			Message message = Message.Create(Handle, 11, new IntPtr(enabled ? 1 : 0), IntPtr.Zero);
			NativeWindow.FromHandle(Handle).DefWndProc(ref message);
		}

		protected override void WndProc(ref Message m)
		{
			int msg = m.Msg;
			// WM_HSCROLL, WM_VSCROLL, WM_MOUSEWHEEL
			if (msg == 276 || msg == 277 || msg == 522)
			{
				SetRedraw(false);
				base.WndProc(ref m);
				SetRedraw(true);
				Refresh();
				return;
			}
			base.WndProc(ref m);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		private bool IsBeforeCurrent(int checkpoint)
		{
			// True only for checkpoints within the manager's count that are lower than the current
			// checkpoint number.
			return checkpoint <= undoManager.GetCheckpointCount() && undoManager.GetCurrentCheckpointNumber() > checkpoint;
		}

		private bool IsAfterCurrent(int checkpoint)
		{
			return undoManager.GetCurrentCheckpointNumber() < checkpoint;
		}

		private bool IsCurrent(int checkpoint)
		{
			return undoManager.GetCurrentCheckpointNumber() == checkpoint;
		}

		private void DrawHoverLine(Graphics graphics)
		{
			if (!mouseInside && !confirmationPending)
			{
				return;
			}
			int y = GetLineY(mouseLocation.Y);
			int index = GetEntryIndexAt(mouseLocation.Y);
			if (index == -1)
			{
				return;
			}
			LogEntry entry = entries[index];
			bool isCurrent = IsCurrent(entry.GetNumber());
			graphics.DrawLine(isCurrent ? currentPen : hoverPen, ClientRectangle.Left, y, ClientRectangle.Right, y);
		}

		private int GetEntryIndexAt(int y)
		{
			// Snaps y to the nearest row line, where line i lies at 19 + 19*i. For example, y=48
			// gives 29, so row 1 with remainder 10 > 9, which returns index 2 (line at 57). y=40
			// gives 21, remainder 2, which returns index 1.
			y -= 19;
			if (y < 0)
			{
				// Above the first line, the result is 0, or -1 when there are no entries.
				return Math.Min(0, entries.Count - 1);
			}
			int row = (int)Math.Floor(y / 19d);
			int index = (y - row * 19 > 9) ? row + 1 : row;
			if (index >= entries.Count)
			{
				index = -1;
			}
			return Math.Min(index, entries.Count - 1);
		}

		private int GetLineY(int y)
		{
			int index = GetEntryIndexAt(y);
			if (index == -1)
			{
				return -1;
			}
			// Converts the index back to the y position of that row's line in content coordinates.
			return 19 + index * 19;
		}

		private static string GetString(int id)
		{
			return ResourceStrings.xhw(id);
		}

		protected override void Dispose(bool disposing)
		{
			// Drawing objects are released whether or not disposing is true, while the component
			// container is released only on an explicit Dispose.
			textBrush.Dispose();
			futureTextBrush.Dispose();
			headerBrush.Dispose();
			backgroundBrush.Dispose();
			gridPen.Dispose();
			currentPen.Dispose();
			hoverPen.Dispose();
			headerFont.Dispose();
			itemFont.Dispose();
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		static TimelineView()
		{
			ResourceStrings.xhr();
		}
	}

	public delegate void ActivatedHandler(object sender, EventArgs e);
}
