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
