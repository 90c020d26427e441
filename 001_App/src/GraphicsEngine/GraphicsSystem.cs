/*
 * Keeps the process-wide renderer and the drawing method it was built for, all in static fields.
 * ResetGraphicsSystem records the requested method and builds a GDI or Direct2D renderer for it.
 * It falls back to GDI when Direct2D construction raises an SEH exception. The static constructor
 * runs resource and logging setup and hooks AppDomain.ProcessExit so that the current renderer is
 * disposed at exit. Before the first reset, GetRenderer returns null and both drawing-method
 * getters return GDI, the enum's zero value.
 */
using Microsoft.Win32;
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace kv
{
    public abstract class GraphicsSystem
    {
        /// <summary>
        /// The Description attributes hold the display text for each method. GDI is 0, so it is the
        /// value both static fields hold before any reset.
        /// </summary>
        public enum eVALTENOGraphicsDrawingMethod { [System.ComponentModel.Description("Software")] GDI = 0, [System.ComponentModel.Description("Hardware Accelerated")] SharpDX = 1 }
        private static eVALTENOGraphicsDrawingMethod activeDrawingMethod;
        /// <summary>
        /// Records the method of the renderer actually created, which differs from
        /// activeDrawingMethod after a fallback.
        /// </summary>
        private static eVALTENOGraphicsDrawingMethod fallbackDrawingMethod;
        static object renderer;

        static GraphicsSystem()
        {
            InitializeResources();
            InitializeLogging();
            SubscribeProcessExit(GetAppDomain(), new EventHandler(OnProcessExit));
        }
        public static eVALTENOGraphicsDrawingMethod GetActiveDrawingMethod() { return activeDrawingMethod; }

        public static eVALTENOGraphicsDrawingMethod GetFallbackDrawingMethod() { return fallbackDrawingMethod; }

        public static Rendering3.RendererBase GetRenderer() => renderer as Rendering3.RendererBase;

        /// <summary>
        /// activeDrawingMethod keeps the requested value even on fallback. A failed SharpDX request
        /// therefore leaves active as SharpDX and fallback as GDI.
        /// </summary>
        public static void ResetGraphicsSystem(eVALTENOGraphicsDrawingMethod preferredVALTENOGraphicsDrawingMethod)
        {
            activeDrawingMethod = preferredVALTENOGraphicsDrawingMethod;

            eVALTENOGraphicsDrawingMethod valteNoGraphicsDrawingMethod = activeDrawingMethod;
            if (valteNoGraphicsDrawingMethod == GraphicsSystem.eVALTENOGraphicsDrawingMethod.GDI)
            {
                renderer = new GdiRendering.GdiRenderer();
                fallbackDrawingMethod = eVALTENOGraphicsDrawingMethod.GDI;
            }
            else if (valteNoGraphicsDrawingMethod == eVALTENOGraphicsDrawingMethod.SharpDX)
            {

                try
                {
                    renderer = new Direct2DRendering.Direct2DGraphicsContext();

                    fallbackDrawingMethod = eVALTENOGraphicsDrawingMethod.SharpDX;
                }
                catch (System.Runtime.InteropServices.SEHException)
                {
                    ReportError(LookupString(146572), GetDirect2DMethod(), App.Logging.Engine.Logger.LogLevel.Error, LookupString(146734), LookupString(146870), 69);
                    fallbackDrawingMethod = eVALTENOGraphicsDrawingMethod.GDI;
                    renderer = new GdiRendering.GdiRenderer();
                }

                catch (System.Exception ex)
                {
                    // The caption is the exception's full type name. Application.Exit returns to
                    // this method, leaving renderer and fallbackDrawingMethod as they were before
                    // the call.
                    ShowMessage(ex.Message, GetExceptionType(ex).ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    ExitApplication();
                }

            }
            else
            {
                // Reached only for values other than GDI and SharpDX, such as an integer cast to
                // the enum.
                throw new InvalidOperationException(string.Format((string)LookupString(146912), activeDrawingMethod));
            }
        }

        /// <summary>
        /// The null check covers a process exit before any ResetGraphicsSystem call.
        /// </summary>
        private static void OnProcessExit(object sender, object e)
        {
            if (renderer != null)
            {
                DisposeRenderer(renderer);
            }
        }

        internal static void InitializeResources() =>
            Resources3.ResourceStrings.xhr();

        internal static void InitializeLogging() =>
            Bootstrap.InitGuard.EnsureInitialized();

        internal static object GetAppDomain() =>
            System.AppDomain.CurrentDomain;

        /// <summary>
        /// A first argument that is not an AppDomain becomes null through the as cast and throws
        /// NullReferenceException.
        /// </summary>
        internal static void SubscribeProcessExit(object a, object b) =>
            (a as System.AppDomain).ProcessExit += b as System.EventHandler;

        internal static bool IsInstanceNull() =>
            instance is null;

        internal static GraphicsSystem GetInstance() =>
            instance as GraphicsSystem;

        internal static object LookupString(int a) =>
            Resources3.ResourceStrings.xhw(a);

        internal static object GetDirect2DMethod() =>
            App.Rendering.RenderingOptions.Direct2D;

        internal static void ReportError(object a, object b, App.Logging.Engine.Logger.LogLevel c, object e, object i, int k) =>
            App.Logging.Engine.Logger.Log(a, b, c, e as string, i as string, k);

        internal static Type GetExceptionType(object a) =>
            (a as System.Exception).GetType();

        internal static DialogResult ShowMessage(object a, object b, MessageBoxButtons c, MessageBoxIcon e) =>
            System.Windows.Forms.MessageBox.Show(a as string, b as string, c, e);

        internal static void ExitApplication() =>
            System.Windows.Forms.Application.Exit();

        internal static void DisposeRenderer(object a) =>
            (a as Rendering3.RendererBase).Dispose();

        internal static object instance;
    }
}
