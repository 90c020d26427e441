/*
 * Builds a rotate operation on a SegmentEditor and, for a drag, records which point of the edited
 * geometry was grabbed. The mode chooses the reference point: the editor's own position, or the
 * start or end of the segment returned by CloneSegment. That point and the mouse point go into a
 * LoaderService, which GetGesture returns. The single-argument constructor leaves it null.
 */
using App.RotationTargets;
using Bootstrap;
using Geometry10;
using Geometry5;
using Loaders;
using Resources3;
using SegmentEditing;
using Selection;

namespace App.Input.Pointer
{
    public class PointerGesture : TargetedRotateOperation<SegmentEditor>
    {
        public PointerGesture(SegmentEditor editor) : base(editor, default(SelectionSet.HitKind), null)
        {
            PointerGesture.PrepareRuntime();
        }

        public PointerGesture(SegmentEditor editor, in PointD mousePoint, LoaderService.PageLoader mode) : base(editor, default(SelectionSet.HitKind), null)
        {
            PointerGesture.PrepareRuntime();
            // There is no default branch, so a mode other than these three leaves gesture null.
            switch (mode)
            {
                case LoaderService.PageLoader.Position:
                    this.gesture = new LoaderService(LoaderService.PageLoader.Position, in mousePoint, PointerGesture.GetPointerPosition(editor));
                    break;
                case LoaderService.PageLoader.Start:
                    // GetSourceHandle calls CloneSegment on each use. Only this branch or the End
                    // branch runs, so one call is made per construction.
                    this.gesture = new LoaderService(LoaderService.PageLoader.Start, in mousePoint, PointerGesture.GetStartPoint(PointerGesture.GetSourceHandle(editor)));
                    break;
                case LoaderService.PageLoader.End:
                    // The End case casts the handle inline instead of going through a helper like
                    // GetStartPoint. A result that is not a LineSegment throws
                    // InvalidCastException.
                    this.gesture = new LoaderService(LoaderService.PageLoader.End, in mousePoint, ((LineSegment)PointerGesture.GetSourceHandle(editor)).End);
                    break;
            }
        }

        public LoaderService GetGesture()
        {
            return (LoaderService)this.gesture;
        }

        static PointerGesture()
        {
            PointerGesture.InitializeStatics();
        }

        internal static void PrepareRuntime()
        {
            InitGuard.EnsureInitialized();
        }

        internal static bool IsInstanceMissing()
        {
            return PointerGesture.sharedInstance == null;
        }

        internal static PointerGesture GetInstance()
        {
            return (PointerGesture)PointerGesture.sharedInstance;
        }

        internal static PointD GetPointerPosition(object source)
        {
            return ((SegmentEditor)source).Position;
        }

        internal static object GetSourceHandle(object source)
        {
            return ((SegmentEditor)source).CloneSegment();
        }

        internal static PointD GetStartPoint(object segment)
        {
            return ((LineSegment)segment).Start;
        }

        internal static void InitializeStatics()
        {
            ResourceStrings.xhr();
        }

        private readonly object gesture;

        private static object sharedInstance;
    }
}
