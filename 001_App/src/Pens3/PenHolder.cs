using System.Drawing;

namespace Pens3
{
	public class PenHolder : Pens2.PenBase
	{
		private readonly Pen pen;

		[System.Runtime.CompilerServices.SpecialName]
		public Pen Pen()
		{
			return pen;
		}

		/// <summary>
		/// The pen is freed only on explicit disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				pen?.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
