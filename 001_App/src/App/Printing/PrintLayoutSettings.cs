/*
 * Holds the page setup used when printing: paper kind, orientation, X and Y offsets, margin and
 * title block widths, a scale denominator and two flags for automatic centring of the junction
 * layout. A new instance starts from the values in ResetDefaults, and the copy constructor goes
 * through CopyFrom, so both constructors fill every one of the nine fields. The properties read
 * and write the fields directly with no checks, so callers can set any value, including negative
 * widths or a zero scale denominator.
 */
namespace App.Printing
{
    using System.Drawing.Printing;

    public class PrintLayoutSettings
    {
        /// <summary>
        /// Exposed through the PaperKind property, not through a property of the same name.
        /// </summary>
        private PaperKind _mPaperSize;
        private bool _mAutoCentreJunctionLayout;
        private bool _mIncludeBackgroundInAutoJunctionCentring;
        /// <summary>
        /// The offsets are plain doubles; nothing here ties them to a unit or limits their range.
        /// </summary>
        private double _mXPrintOffset;
        private double _mYPrintOffset;
        private bool _mPaperOrientationIsLandscape;
        private double _mMarginWidth;
        private double _mTitleBlockWidth;
        private int _mPrintScaleDenom;

        /// <summary>
        /// Delegates to ResetDefaults, so a fresh instance matches one that has just been reset.
        /// </summary>
        public PrintLayoutSettings()
        {
            this.ResetDefaults();
        }

        /// <summary>
        /// Passing null makes CopyFrom throw a NullReferenceException when it reads the first field
        /// of f.
        /// </summary>
        public PrintLayoutSettings(PrintLayoutSettings f)
        {
            this.CopyFrom(f);
        }

        /// <summary>
        /// Overwrites all nine fields with those of f, so the two objects match field by field
        /// afterwards. A new field must be added both here and in ResetDefaults, or copies will
        /// keep whatever value the field already held.
        /// </summary>
        public void CopyFrom(PrintLayoutSettings f)
        {
            this._mPaperSize = f._mPaperSize;
            this._mXPrintOffset = f._mXPrintOffset;
            this._mYPrintOffset = f._mYPrintOffset;
            this._mAutoCentreJunctionLayout = f._mAutoCentreJunctionLayout;
            this._mIncludeBackgroundInAutoJunctionCentring = f._mIncludeBackgroundInAutoJunctionCentring;
            this._mPaperOrientationIsLandscape = f._mPaperOrientationIsLandscape;
            this._mMarginWidth = f._mMarginWidth;
            this._mTitleBlockWidth = f._mTitleBlockWidth;
            this._mPrintScaleDenom = f._mPrintScaleDenom;
        }

        public PaperKind PaperKind
        {
            get
            {
                return this._mPaperSize;
            }
            set
            {
                this._mPaperSize = value;
            }
        }

        public bool AutoCentreJunctionLayout
        {
            get
            {
                return this._mAutoCentreJunctionLayout;
            }
            set
            {
                this._mAutoCentreJunctionLayout = value;
            }
        }

        public bool IncludeBackgroundInAutoJunctionCentring
        {
            get
            {
                return this._mIncludeBackgroundInAutoJunctionCentring;
            }
            set
            {
                this._mIncludeBackgroundInAutoJunctionCentring = value;
            }
        }

        public double XPrintOffset
        {
            get
            {
                return this._mXPrintOffset;
            }
            set
            {
                this._mXPrintOffset = value;
            }
        }

        public double YPrintOffset
        {
            get
            {
                return this._mYPrintOffset;
            }
            set
            {
                this._mYPrintOffset = value;
            }
        }

        public bool PaperOrientationIsLandscape
        {
            get
            {
                return this._mPaperOrientationIsLandscape;
            }
            set
            {
                this._mPaperOrientationIsLandscape = value;
            }
        }

        public double MarginWidth
        {
            get
            {
                return this._mMarginWidth;
            }
            set
            {
                this._mMarginWidth = value;
            }
        }

        public double TitleBlockWidth
        {
            get
            {
                return this._mTitleBlockWidth;
            }
            set
            {
                this._mTitleBlockWidth = value;
            }
        }

        public int PrintScaleDenominator
        {
            get
            {
                return this._mPrintScaleDenom;
            }
            set
            {
                this._mPrintScaleDenom = value;
            }
        }

        /// <summary>
        /// Restores every field: A4 paper in landscape, no offsets, auto centring on with the
        /// background left out, margin 10, title block 25 and scale denominator 500. The default
        /// constructor calls it, and it can be called again later to discard edits.
        /// </summary>
        public void ResetDefaults()
        {
            this._mPaperSize = PaperKind.A4;
            this._mXPrintOffset = 0.0;
            this._mYPrintOffset = 0.0;
            this._mAutoCentreJunctionLayout = true;
            this._mIncludeBackgroundInAutoJunctionCentring = false;
            this._mPaperOrientationIsLandscape = true;
            this._mMarginWidth = 10.0;
            this._mTitleBlockWidth = 25.0;
            this._mPrintScaleDenom = 500;
        }
    }
}
