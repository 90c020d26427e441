/*
 * A track bar that never draws focus cues when it has keyboard focus.
 */
using System.Windows.Forms;

namespace TrackBars
{
	public class TrackBarControl : TrackBar
	{
		protected override bool ShowFocusCues
		{
			get
			{
				return false;
			}
		}
	}
}
