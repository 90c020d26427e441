/*
 * Builds a rotate operation on a SignalPainter that can also carry up to three optional parts of a
 * drag: a pointer marker, a stage index and a frame grab. Each part is created only when its
 * constructor argument asks for it. The getters return null for any part that was left out. The
 * frame part takes its anchor from the painter's owner crossing, through the static helpers below.
 */
using App.Input.Frames;
using App.Input.Stages;
using App.RotationTargets;
using App.Signals2;
using Bootstrap;
using Geometry10;
using Geometry5;
using PedestrianCrossings;
using Resources3;
using Selection;
using Services;

namespace App.Input.Composite
{
    public class CompositeGesture : TargetedRotateOperation<SignalPainter>
    {
        public CompositeGesture(SignalPainter painter) : base(painter, default(SelectionSet.HitKind), null)
        {
            CompositeGesture.PrepareCompositeRuntime();
        }

        public CompositeGesture(SignalPainter painter, in PointD mousePoint, bool withMarker, int stageIndex, int frameIndex) : base(painter, default(SelectionSet.HitKind), null)
        {
            CompositeGesture.PrepareCompositeRuntime();
            // The marker pairs the mouse point with the painter's current position.
            if (withMarker)
            {
                this.pointerMarker = new DescriptorService(in mousePoint, painter.Position);
            }
            // A stage index of zero means no stage, so stage 0 itself can never be held here. Zero
            // means the same for frameIndex below.
            if (stageIndex != 0)
            {
                this.stage = new StageHolder(stageIndex);
            }
            if (frameIndex != 0)
            {
                int index = frameIndex;
                // The anchor is the midpoint of the crossing's stud span at frameIndex. The chain
                // throws InvalidCastException if the owner is not a PedCrossing or the span is not
                // a LineSegment.
                this.viewport = new ViewportHolder(index, in mousePoint, CompositeGesture.GetEndPoint(CompositeGesture.GetCellValue(CompositeGesture.GetHostSource(painter), frameIndex)));
            }
        }

        public DescriptorService GetPointerMarker()
        {
            return (DescriptorService)this.pointerMarker;
        }

        public StageHolder GetStage()
        {
            return (StageHolder)this.stage;
        }

        public ViewportHolder GetViewport()
        {
            return (ViewportHolder)this.viewport;
        }

        static CompositeGesture()
        {
            CompositeGesture.InitializeCompositeStatics();
        }

        internal static void PrepareCompositeRuntime()
        {
            InitGuard.EnsureInitialized();
        }

        internal static bool IsCompositeInstanceMissing()
        {
            return CompositeGesture.sharedInstance == null;
        }

        internal static CompositeGesture GetCompositeInstance()
        {
            return (CompositeGesture)CompositeGesture.sharedInstance;
        }

        internal static object GetHostSource(object painter)
        {
            return ((SignalPainter)painter).GetOwner();
        }

        internal static object GetCellValue(object crossing, int index)
        {
            return ((PedCrossing)crossing).GetStudSpanAt(index);
        }

        internal static PointD GetEndPoint(object segment)
        {
            return ((LineSegment)segment).Midpoint();
        }

        internal static void InitializeCompositeStatics()
        {
            ResourceStrings.xhr();
        }

        /// <summary>
        /// These fields are typed object and cast back in the getters, so a field left null reads
        /// back as null rather than throwing.
        /// </summary>
        private readonly object pointerMarker;

        private readonly object stage;

        private readonly object viewport;

        internal static object sharedInstance;
    }
}
