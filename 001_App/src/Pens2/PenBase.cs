using System;
using System.Drawing;

namespace Pens2
{
    /// <summary>
    /// Pen for graphics
    /// </summary>
    public abstract partial class PenBase : IDisposable
    {
        /// <summary>
        /// Line styles of a pen; Solid is 0, so HasDashStyle is true for every other style.
        /// </summary>
        public enum DashStyle2
        {
            Solid,
            Dash,
            DashDot
        }

        /// <summary>
        /// Dash and gap lengths, in pen-width units, shared by every pen; these arrays are public
        /// and mutable, so a change here affects every later pen.
        /// </summary>
        public static float[] DashPattern = new float[] { 26.6666f, 13.3333f };

        public static float[] DotPattern = new float[] { 1f, 1f };

        /// <summary>
        /// Colour of the pen
        /// </summary>
        private readonly Color colour;

        /// <summary>
        /// Width of the pen
        /// </summary>
        private readonly float width;

        /// <summary>
        /// Dash pen style
        /// </summary>
        private readonly DashStyle2 dashStyle;

        /// <summary>
        /// Initialises a new <see cref="PenBase" /> instance
        /// </summary>
        /// <param name="penColour">Colour of the pen</param>
        /// <param name="width">Pen width</param>
        /// <param name="dashStyle">Dash style</param>
        protected PenBase(in Color penColour, float width, DashStyle2 dashStyle = DashStyle2.Solid)
        {
            this.colour = penColour;
            this.width = width;
            this.dashStyle = dashStyle;
        }

        /// <summary>
        /// Colour of the pen
        /// </summary>
        public Color GetColour() => this.colour;

        /// <summary>
        /// Width of the pen
        /// </summary>
        public float GetWidth() => this.width;

        /// <summary>
        /// Dash pen style
        /// </summary>
        public DashStyle2 GetDashStyle() => this.dashStyle;

        /// <summary>
        /// Indicates if the pen is dashed
        /// </summary>
        public bool HasDashStyle() => this.dashStyle != 0;

        /// <summary>
        /// Nothing to release here; derived pens override this to free their native pens when
        /// disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>Releases all resources used by this instance.</summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Stops a finalizer on a derived class from running again once Dispose has already
            // done the cleanup.
            GC.SuppressFinalize(this);
        }
    }
}
