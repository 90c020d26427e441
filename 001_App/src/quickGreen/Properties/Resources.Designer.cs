namespace quickGreen.Properties
{
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("quickGreen.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static global::System.Drawing.Bitmap allowBGSelectDefault
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("allowBGSelectDefault", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap allowBGSelectNew
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("allowBGSelectNew", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap allowBGSelectSimple
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("allowBGSelectSimple", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap auditLogView
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("auditLogView", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap calibrateBGNew
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("calibrateBGNew", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap calibrateBGSimple
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("calibrateBGSimple", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap clipboard
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("clipboard", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap crop
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("crop", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap deleteBGNew
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("deleteBGNew", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap deleteBGSimple
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("deleteBGSimple", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap delLane
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("delLane", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap delPed
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("delPed", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap delTurn
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("delTurn", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap editLane
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("editLane", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap editPed
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("editPed", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap editTurn
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("editTurn", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap intergreenMatrixView
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("intergreenMatrixView", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap junctionGeometryView
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("junctionGeometryView", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap junctionsAA
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("junctionsAA", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap laneConflictView
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("laneConflictView", resourceCulture))); }
        }

        internal static global::System.Drawing.Icon LaneDelete16
        {
            get { return ((global::System.Drawing.Icon)(ResourceManager.GetObject("LaneDelete16", resourceCulture))); }
        }

        internal static global::System.Drawing.Icon LaneEdit16
        {
            get { return ((global::System.Drawing.Icon)(ResourceManager.GetObject("LaneEdit16", resourceCulture))); }
        }

        internal static byte[] LaneEndMove
        {
            get { return ((byte[])(ResourceManager.GetObject("LaneEndMove", resourceCulture))); }
        }

        internal static byte[] LaneEndShiftDrag
        {
            get { return ((byte[])(ResourceManager.GetObject("LaneEndShiftDrag", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap LaneNew16
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("LaneNew16", resourceCulture))); }
        }

        internal static global::System.Drawing.Icon Main256
        {
            get { return ((global::System.Drawing.Icon)(ResourceManager.GetObject("Main256", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap New
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("New", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap newLane
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("newLane", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap newPed
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("newPed", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Open
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Open", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap openfile
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("openfile", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap pedCrossingsView
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("pedCrossingsView", resourceCulture))); }
        }

        internal static global::System.Drawing.Icon PedDelete16
        {
            get { return ((global::System.Drawing.Icon)(ResourceManager.GetObject("PedDelete16", resourceCulture))); }
        }

        internal static global::System.Drawing.Icon PedEdit16
        {
            get { return ((global::System.Drawing.Icon)(ResourceManager.GetObject("PedEdit16", resourceCulture))); }
        }

        internal static global::System.Drawing.Icon PedNew16
        {
            get { return ((global::System.Drawing.Icon)(ResourceManager.GetObject("PedNew16", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap phasesView
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("phasesView", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap pinned16
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("pinned16", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap QuickGreenDefaults
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("QuickGreenDefaults", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap quickGreenLogo256
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("quickGreenLogo256", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Redo
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Redo", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap reportView
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("reportView", resourceCulture))); }
        }

        internal static byte[] ResizePedCrossingCorner
        {
            get { return ((byte[])(ResourceManager.GetObject("ResizePedCrossingCorner", resourceCulture))); }
        }

        internal static byte[] ResizePedCrossingEdge
        {
            get { return ((byte[])(ResourceManager.GetObject("ResizePedCrossingEdge", resourceCulture))); }
        }

        internal static byte[] Rotate
        {
            get { return ((byte[])(ResourceManager.GetObject("Rotate", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Save
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Save", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap setBGFromClipboard
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("setBGFromClipboard", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap setBGFromFile
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("setBGFromFile", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap setBGFromScreen
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("setBGFromScreen", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap setBGNew
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("setBGNew", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap setBGSimple
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("setBGSimple", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap showGrid
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("showGrid", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap showImageCalibrationLine
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("showImageCalibrationLine", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap trafficPedConflictDistancesView
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("trafficPedConflictDistancesView", resourceCulture))); }
        }

        internal static byte[] TurnPathControlPointMove
        {
            get { return ((byte[])(ResourceManager.GetObject("TurnPathControlPointMove", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Undo
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Undo", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap UndoHistory
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("UndoHistory", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap unpinned16
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("unpinned16", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap XY
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("XY", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap zoomFitBG
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("zoomFitBG", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap zoomFitJunctionAlt
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("zoomFitJunctionAlt", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap zoomOption
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("zoomOption", resourceCulture))); }
        }
    }
}
