/*
 * Builds a list of every display monitor by having EnumDisplayMonitors call back into one of two
 * handlers, which append to a static list that CollectMonitors replaces before each enumeration.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using App.Dpi.Models;
using App.Monitors.Models;
using App.Native.Monitor;
using ou;

namespace App.Monitors.Internal
{
    internal abstract class MonitorEnumerator
    {
        private static List<MonitorRecord> monitors;

        internal static List<MonitorRecord> CollectMonitors(bool withDpi)
        {
            // The handlers only append, so a new list here keeps an earlier call's results out of
            // this one; callers hold on to the returned reference.
            monitors = new List<MonitorRecord>();
            if (withDpi)
            {
                // Zero device context and clip rectangle make the system visit all monitors,
                // calling the handler once per monitor before the call returns.
                NativeMonitor.EnumDisplayMonitors(IntPtr.Zero, IntPtr.Zero, AddMonitorWithDpi, IntPtr.Zero);
            }
            else
            {
                NativeMonitor.EnumDisplayMonitors(IntPtr.Zero, IntPtr.Zero, AddMonitor, IntPtr.Zero);
            }
            return monitors;
        }

        private static bool AddMonitor(nint monitor, nint hdc, ref NativeRect rect, nint data)
        {
            NativeMonitor.MonitorInfo info = new NativeMonitor.MonitorInfo();
            // GetMonitorInfo expects Size to hold the structure's byte size before the call.
            info.Size = (uint)Marshal.SizeOf(info);
            NativeMonitor.GetMonitorInfo(monitor, ref info);
            monitors.Add(new MonitorRecord(monitor, info, null));
            return true;
        }

        private static bool AddMonitorWithDpi(nint monitor, nint hdc, ref NativeRect rect, nint data)
        {
            NativeMonitor.MonitorInfo info = new NativeMonitor.MonitorInfo();
            info.Size = (uint)Marshal.SizeOf(info);
            NativeMonitor.GetMonitorInfo(monitor, ref info);
            DpiSettings settings = new DpiSettings(monitor);
            monitors.Add(new MonitorRecord(monitor, info, settings));
            return true;
        }
    }
}
