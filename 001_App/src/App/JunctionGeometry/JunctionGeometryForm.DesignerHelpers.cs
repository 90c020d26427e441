/*
 * Static helpers that receive controls and values typed as object, cast them to Control, string or
 * KeyEventHandler, and then set a control's name, attach a KeyDown handler, or resume or perform
 * layout. InitializeSharedState prepares the resource strings.
 */
namespace App.JunctionGeometry {
    public partial class JunctionGeometryForm : MdiPinning.PinnableMdiForm {
        /// <summary>
        /// Both casts throw InvalidCastException when the arguments have other types.
        /// </summary>
        internal static void SetControlName2(object control, object name) {
            ((System.Windows.Forms.Control)control).Name = (string)name;
        }
        internal static void AddKeyDownHandler(object control, object handler) {
            ((System.Windows.Forms.Control)control).KeyDown += (System.Windows.Forms.KeyEventHandler)handler;
        }
        /// <summary>
        /// ResumeControlLayoutAlt makes the same ResumeLayout call.
        /// </summary>
        internal static void ResumeControlLayout5(object control, bool performLayout) {
            ((System.Windows.Forms.Control)control).ResumeLayout(performLayout);
        }
        internal static void PerformControlLayout(object control) {
            ((System.Windows.Forms.Control)control).PerformLayout();
        }
        internal static void ResumeControlLayoutAlt(object control, bool performLayout) {
            ((System.Windows.Forms.Control)control).ResumeLayout(performLayout);
        }
        internal static void InitializeSharedState() {
            Resources3.ResourceStrings.Initialize();
        }
    }
}
