/*
 * Public entry points for monitor enumeration, either on the caller's thread or on a new thread
 * given its own DPI awareness.
 */
using System.Collections.Generic;
using App.Dpi;
using App.Monitors.Internal;
using App.Monitors.Models;
using App.Native.Dpi;
using pj;

namespace App.Monitors
{
    public static class MonitorQuery
    {
        public static List<MonitorRecord> EnumerateMonitors(bool withDpi)
        {
            return MonitorEnumerator.CollectMonitors(withDpi);
        }

        public static List<MonitorRecord> EnumerateMonitorsOnThread(DefaultsSet awareness, bool withDpi)
        {
            List<MonitorRecord> monitors = new List<MonitorRecord>();
            System.Threading.Thread th = new System.Threading.Thread(() =>
            {
                DpiNative.SetThreadDpiAwarenessContext(DpiAwarenessHelper.ToContext(awareness));
                monitors = MonitorEnumerator.CollectMonitors(withDpi);
            });
            th.Start();
            // Waits at most 10,000 ms; if the thread has not finished by then, the empty list
            // created above is returned instead of the enumeration result.
            th.Join(10_000);
            return monitors;
        }
    }
}
