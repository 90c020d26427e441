/*
 * Builds a rotate operation on an AdvancedStopLineLayer that can also carry a start marker, the
 * lane end that was hit, and an offset. The marker and the mode binding are created here only when
 * asked for, while the offset is taken as the caller built it. Parts that were not set read back
 * as null through their getters.
 */
using AdvancedStopLine;
using App.Input.Modes;
using App.Input.Offsets;
using App.RotationTargets;
using Bootstrap;
using Geometry5;
using Resources3;
using Selection;
using Services;

namespace App.Input.Selection
{
    public class SelectionGesture : TargetedRotateOperation<AdvancedStopLineLayer>
    {
        public SelectionGesture(AdvancedStopLineLayer layer) : base(layer, default(SelectionSet.HitKind), null)
        {
            SelectionGesture.PrepareSelectionRuntime();
        }

        public SelectionGesture(AdvancedStopLineLayer layer, in PointD mousePoint, bool withMarker, ModeBinding.DataAccessor accessor, OffsetSpan offset) : base(layer, default(SelectionSet.HitKind), null)
        {
            SelectionGesture.PrepareSelectionRuntime();
            if (withMarker)
            {
                // The marker pairs the mouse point with the layer's position at the moment the
                // gesture is built.
                this.startMarker = new DescriptorService(in mousePoint, SelectionGesture.GetSelectionPosition(layer));
            }
            // The test compares against the enum's zero member, Body. A body hit therefore creates
            // no ModeBinding, and GetModeSetting returns null.
            if (accessor != default(ModeBinding.DataAccessor))
            {
                this.modeSetting = new ModeBinding(accessor);
            }
            // Stored without a check, so a null offset is kept and GetOffsetValue returns null.
            this.offsetValue = offset;
        }

        public DescriptorService GetStartMarker()
        {
            return (DescriptorService)this.startMarker;
        }

        public ModeBinding GetModeSetting()
        {
            return (ModeBinding)this.modeSetting;
        }

        public OffsetSpan GetOffsetValue()
        {
            return (OffsetSpan)this.offsetValue;
        }

        static SelectionGesture()
        {
            SelectionGesture.InitializeSelectionStatics();
        }

        internal static void PrepareSelectionRuntime()
        {
            InitGuard.EnsureInitialized();
        }

        internal static bool IsSelectionInstanceMissing()
        {
            return SelectionGesture.sharedInstance == null;
        }

        internal static SelectionGesture GetSelectionInstance()
        {
            return (SelectionGesture)SelectionGesture.sharedInstance;
        }

        internal static PointD GetSelectionPosition(object source)
        {
            return ((AdvancedStopLineLayer)source).Position;
        }

        internal static void InitializeSelectionStatics()
        {
            ResourceStrings.xhr();
        }

        /// <summary>
        /// Typed object and cast in the getters, so a field left null casts to null rather than
        /// throwing.
        /// </summary>
        private readonly object startMarker;

        private readonly object modeSetting;

        private readonly object offsetValue;

        internal static object sharedInstance;
    }
}
