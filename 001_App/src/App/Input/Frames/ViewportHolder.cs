/*
 * Records a frame index together with a fixed offset vector taken when a drag starts, so later
 * code can read both back unchanged.
 */
using Bootstrap;
using Geometry.Vectors;
using Geometry5;
using Infrastructure;
using Resources3;

namespace App.Input.Frames
{
    public class ViewportHolder : SingletonBase
    {
        /// <summary>
        /// The vector is the grab offset from the mouse point to the frame anchor.
        /// </summary>
        public ViewportHolder(int frameIndex, in PointD mousePoint, PointD anchorPoint)
        {
            ViewportHolder.PrepareFrameRuntime();
            this.frameIndex = frameIndex;
            // Subtraction order matters: anchor (10,5) with mouse (4,2) gives (6,3), and adding
            // (6,3) to a later mouse point keeps the anchor at the same relative place.
            this.frameStyle = anchorPoint - mousePoint;
        }

        public int GetFrameIndex()
        {
            return this.frameIndex;
        }

        public Vector2D GetFrameStyle()
        {
            return this.frameStyle;
        }

        static ViewportHolder()
        {
            ResourceStrings.xhr();
        }

        /// <summary>
        /// Runs at the head of the constructor, before any field is set.
        /// </summary>
        internal static void PrepareFrameRuntime()
        {
            InitGuard.EnsureInitialized();
        }

        internal static bool IsFrameInstanceMissing()
        {
            return ViewportHolder.sharedInstance == null;
        }

        internal static ViewportHolder GetFrameInstance()
        {
            return (ViewportHolder)ViewportHolder.sharedInstance;
        }

        private readonly int frameIndex;

        private readonly Vector2D frameStyle;

        private static object sharedInstance;
    }
}
