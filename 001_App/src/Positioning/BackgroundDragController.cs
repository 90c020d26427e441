namespace Positioning {
    public class BackgroundDragController : App.Tools.MouseTool {
        private readonly App.Drawing2.ImageElement image;
        private readonly Geometry5.PointD initialTranslation;
        private readonly Geometry.Vectors.Vector2D offsetFromMousePointToBackgroundImagePosition;
        /// <summary>
        /// The image translation is captured at construction, so it holds the position from before
        /// any drag moves it.
        /// </summary>
        public BackgroundDragController(App.Drawing2.ImageElement image, in Geometry.Vectors.Vector2D offsetFromMousePointToBackgroundImagePosition) {
            Bootstrap.InitGuard.EnsureInitialized();
            this.image = image;
            initialTranslation = image.GetTranslation();
            this.offsetFromMousePointToBackgroundImagePosition = offsetFromMousePointToBackgroundImagePosition;
            isActive = false;
        }
        /// <summary>
        /// Shifts the image so that its first corner keeps the grab offset from the mouse.
        /// </summary>
        public override void OnMouseMove(in Geometry5.PointD mousePoint) {
            target = null;
            // The cancellable undo operation opens on the first move, so a click with no movement
            // opens nothing.
            if (!isActive) {
                isActive = true;
                UndoCheckpoints.UndoManager undoManager = (UndoCheckpoints.UndoManager)Host.AppSettingsStore.GetViewSettings();
                undoManager.StartCancellableOperation((string)Resources3.ResourceStrings.GetString(MoveMessageId));
            }
            Geometry5.PointD corner = mousePoint + offsetFromMousePointToBackgroundImagePosition;
            image.SetTranslation(image.GetTranslation() + (corner - ((Geometry6.Polygon)image.GetGeometry()).GetVertex(0)));
            target = new App.Events2.FlagEventArgs(App.Events2.FlagEventArgs.GetFlagEight());
        }
        /// <summary>
        /// An undo checkpoint is recorded only when the image moved; otherwise any open
        /// cancellable operation is closed.
        /// </summary>
        public override void OnMouseDown(in Geometry5.PointD mousePoint) {
            target = null;
            UndoCheckpoints.UndoManager undoManager = (UndoCheckpoints.UndoManager)Host.AppSettingsStore.GetViewSettings();
            if (initialTranslation != image.GetTranslation()) {
                undoManager.CreateUndoCheckpoint((string)Resources3.ResourceStrings.GetString(MoveMessageId));
                target = new App.Events2.FlagEventArgs(App.Events2.FlagEventArgs.GetFlagEight());
            } else if (undoManager.HasPendingOperation()) {
                undoManager.EndCancellableOperation();
            }
            isActive = false;
        }
        /// <summary>
        /// Placeholder id of the hidden text that names a background move.
        /// </summary>
        private const int MoveMessageId = 92900;
        /// <summary>
        /// Resetting the tool commits any pending undo operation, so an interrupted drag keeps its
        /// change rather than leaving the operation open.
        /// </summary>
        public override void OnReset() {
            UndoCheckpoints.UndoManager undoManager = (UndoCheckpoints.UndoManager)Host.AppSettingsStore.GetViewSettings();
            if (undoManager.HasPendingOperation()) {
                undoManager.CommitPendingOperation();
            }
        }
        static BackgroundDragController() {
            Resources3.ResourceStrings.Initialize();
        }
    }
}
