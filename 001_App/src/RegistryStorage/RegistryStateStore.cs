/*
 * Reads and writes an on/off flag for each report section under a current-user registry key, one
 * value per section id. Both methods walk the same descriptor list with the same key and
 * value-name prefix, so saved flags load back under matching names. Registry permission failures
 * show a message instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;

namespace RegistryStorage
{
    /// <summary>
    /// Loads and saves the per-section report flags in the registry.
    /// </summary>
    public static class RegistryStateStore
    {
        public static Dictionary<Reporting2.ReportSectionKind, bool> LoadStates()
        {
            var states = new Dictionary<Reporting2.ReportSectionKind, bool>();
            try
            {
                var key = Registry.CurrentUser.OpenSubKey(Resources3.ResourceStrings.xhw(40670));
                foreach (ReportSections2.ReportSectionDescriptor descriptor in Reporting.JunctionReport.CreateSectionDescriptors())
                {
                    object value = key?.GetValue(Resources3.ResourceStrings.xhw(40814) + descriptor.GetSectionId());
                    // A missing key or value counts as enabled, so every section starts on until a
                    // false is saved.
                    bool enabled = value == null || Convert.ToBoolean(value);
                    states.Add(descriptor.GetSectionId(), enabled);
                }

                return states;
            }
            catch (System.Security.SecurityException)
            {
                MessageBox.Show(Resources3.ResourceStrings.xhw(40832));
                // Callers get null rather than an empty dictionary when access is denied.
                return null;
            }
        }

        public static void SaveStates(Dictionary<Reporting2.ReportSectionKind, bool> states)
        {
            try
            {
                var registryKey = Registry.CurrentUser.CreateSubKey(Resources3.ResourceStrings.xhw(40670));
                foreach (ReportSections2.ReportSectionDescriptor descriptor in Reporting.JunctionReport.CreateSectionDescriptors())
                {
                    // States must hold every descriptor's section id, as LoadStates returns; a
                    // missing entry throws KeyNotFoundException, which is not caught here.
                    bool enabled = states[descriptor.GetSectionId()];
                    // Stored as DWord 1 or 0, which Convert.ToBoolean in LoadStates reads back as
                    // true or false.
                    registryKey?.SetValue(Resources3.ResourceStrings.xhw(40814) + descriptor.GetSectionId(), enabled ? 1 : 0, RegistryValueKind.DWord);
                }
            }
            catch (System.Security.SecurityException)
            {
                MessageBox.Show(Resources3.ResourceStrings.xhw(40832));
            }
        }
    }
}
