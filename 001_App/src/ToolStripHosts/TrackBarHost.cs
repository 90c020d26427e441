/*
 * Hosts a track bar in a ToolStrip or StatusStrip and turns its raw events into two. ValueChanged
 * fires on every user scroll. ValueCommitted fires once when the mouse or a key is released after
 * scrolling. The IsDragging flag links them: Scroll sets it, and the release handler clears it
 * before raising the commit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ToolStripHosts
{
	[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
	[DesignerCategory("code")]
	public class TrackBarHost : ToolStripControlHost
	{
		public TrackBars.TrackBarControl TrackBar
		{
			get
			{
				return base.Control as TrackBars.TrackBarControl;
			}
		}

		public bool IsDragging
		{
			get
			{
				return this.isDragging;
			}
			set
			{
				this.isDragging = value;
			}
		}

		protected override Size DefaultSize
		{
			get
			{
				return new Size(200, 16);
			}
		}

		/// <summary>
		/// The track bar is made in a static helper because it is passed to the base constructor
		/// before this instance exists.
		/// </summary>
		public TrackBarHost() : base(CreateTrackBar())
		{
		}

		private static System.Windows.Forms.Control CreateTrackBar()
		{
			TrackBars.TrackBarControl trackBar = new TrackBars.TrackBarControl();
			// AutoSize is turned off so the 16-pixel height matches DefaultSize rather than the
			// track bar's own preferred height.
			trackBar.AutoSize = false;
			trackBar.Height = 16;
			return trackBar;
		}

		protected override void OnSubscribeControlEvents(Control c)
		{
			base.OnSubscribeControlEvents(c);

			(c as TrackBars.TrackBarControl).Scroll += new System.EventHandler(this.OnTrackBarScroll);
			(c as TrackBars.TrackBarControl).MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnTrackBarMouseUp);
			(c as TrackBars.TrackBarControl).KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnTrackBarKeyUp);
		}

		protected override void OnUnsubscribeControlEvents(Control c)
		{
			base.OnUnsubscribeControlEvents(c);

			(c as TrackBars.TrackBarControl).Scroll -= this.OnTrackBarScroll;
			(c as TrackBars.TrackBarControl).MouseUp -= this.OnTrackBarMouseUp;
			(c as TrackBars.TrackBarControl).KeyUp -= this.OnTrackBarKeyUp;
		}

		private void OnTrackBarScroll(object obj, EventArgs eventArgs)
		{
			this.IsDragging = true;
			EventHandler eventHandler = this.ValueChanged;
			if (eventHandler != null)
			{
				// The sender passed on is the inner track bar, not this host.
				eventHandler(obj, eventArgs);
			}
		}

		public event EventHandler ValueChanged;

		private void OnTrackBarMouseUp(object obj, EventArgs eventArgs)
		{
			if (this.IsDragging)
			{
				this.IsDragging = false;
				EventHandler eventHandler = this.ValueCommitted;
				if (eventHandler != null)
				{
					eventHandler(obj, eventArgs);
				}
			}
		}

		private void OnTrackBarKeyUp(object obj, EventArgs eventArgs)
		{
			if (this.IsDragging)
			{
				this.IsDragging = false;
				EventHandler eventHandler = this.ValueCommitted;
				if (eventHandler != null)
				{
					eventHandler(obj, eventArgs);
				}
			}
		}

		public event EventHandler ValueCommitted;

		[DefaultValue(0)]
		public int Value
		{
			get
			{
				return this.TrackBar.Value;
			}
			// Assigns first, then raises anything below 1 to 1; setting 0 leaves Value at 1.
			// TrackBar itself throws for values outside its Minimum to Maximum range.
			set
			{
				this.TrackBar.Value = value;

				if (value < 1)
				{
					this.TrackBar.Value = 1;
				}
			}
		}

		private bool isDragging;
	}
}
