namespace App.Dpi.Models
{
    public partial class DpiSettings
    {
        /// <summary>
        /// Each value is a horizontal and vertical pair.
        /// </summary>
        public (uint x, uint y) EffectiveDpi { get; }

        public (uint x, uint y) AngularDpi { get; }

        public (uint x, uint y) RawDpi { get; }
    }
}
