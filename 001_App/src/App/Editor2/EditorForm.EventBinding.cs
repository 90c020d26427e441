namespace App.Editor2 {
	using System.Windows.Forms;
	using FormSettings2;

	public partial class EditorForm : SettingsForm {

		/// <summary>
		/// These helpers take object and cast, so a wrong argument type throws InvalidCastException
		/// at the call rather than failing at compile time.
		/// </summary>
		internal static void BindDpiChanged(object form, object handler) {
			((Form)form).DpiChanged += (DpiChangedEventHandler)handler;
		}

		/// <summary>
		/// Form.DpiChanged is absent from Mono's WinForms: bound in a method of its own, the
		/// missing type fails only this call and InitializeComponent runs on.
		/// </summary>
		private void BindDpiChangedHandler() {
			BindDpiChanged(this, new DpiChangedEventHandler(this.HandleDpiChanged));
		}

		internal static void BindDragDrop(object control, object handler) {
			((Control)control).DragDrop += (DragEventHandler)handler;
		}

		internal static void BindDragEnter(object control, object handler) {
			((Control)control).DragEnter += (DragEventHandler)handler;
		}

		internal static void BindKeyDown(object control, object handler) {
			((Control)control).KeyDown += (KeyEventHandler)handler;
		}

		internal static void BindKeyUp(object control, object handler) {
			((Control)control).KeyUp += (KeyEventHandler)handler;
		}

		/// <summary>
		/// Pass true to lay out at once; false leaves pending layout until the next PerformLayout.
		/// </summary>
		internal static void ResumeControlLayout(object control, bool performLayout) {
			((Control)control).ResumeLayout(performLayout);
		}

		internal static void PerformControlLayout(object control) {
			((Control)control).PerformLayout();
		}
	}
}
