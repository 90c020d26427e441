/*
 * Rewrites an XML tree in place in a fixed order. It reads an integer from the first matching
 * container, then gives each entry element a new child holding either that integer or zero,
 * depending on the entry's boolean switch child. It then appends a flag child with value 1 to
 * every entry and deletes the detail elements under the first container. Element names are
 * resource strings looked up by numeric id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using XmlTools;
using static Resources3.ResourceStrings;
using static Bootstrap.InitGuard;

namespace App.Preprocessing;

public abstract class XmlPreprocessor : XmlElementEditor
{
    /// <summary>
    /// Root must be an XElement, because the same object is cast and returned. The count is read
    /// before ApplyCleanup deletes its source element.
    /// </summary>
    public static XElement ProcessElement(object root)
    {
        var count = GetCount(root);
        ApplyCount(root, count);
        ApplyFlags(root);
        ApplyCleanup(root);
        return (XElement)root;
    }

    private static int ReadCount(object root)
    {
        // With no container the count is 0. Otherwise only the first container in document order
        // is searched, and a missing count element falls back to resource 47272. Convert.ToInt32
        // throws on non-numeric text.
        List<XElement> containers = ((XContainer)root).Descendants((XName)ToXName4(LookupString(47562))).ToList();
        if (containers.Count == 0)
            return 0;

        var countElement = containers.First().Descendants((XName)(string)LookupString(47598)).ToList()
            .FirstOrDefault();

        var value = countElement != null ? GetElementValue(countElement) : null;
        if (value == null)
            value = xhw(47272);

        return ToInt(value);
    }

    private static void ApplyCount(object root, int count)
    {
        // Each entry's switch is read from its direct children before all switch elements in the
        // whole tree are removed after the loop.
        var entries = ((XContainer)root).Descendants((XName)ToXName4(xhw(47672))).ToList();
        foreach (var entry in entries)
        {
            var switchElement = entry.Elements((XName)(string)LookupString(47692)).ToList()
                .FirstOrDefault();

            var value = switchElement != null ? GetElementValue(switchElement) : null;
            if (value == null)
                value = LookupString(47730);

            // Both branches append the same element name and differ only in the value. For
            // example, with count 5, an entry whose switch is true gets 5 and any other entry gets
            // 0.
            if (ToBool(value))
                AddChild2(entry, new XElement((XName)ToXName4(LookupString(47744)), count));
            else
                entry.Add(new XElement((XName)ToXName4(LookupString(47744)), 0));
        }

        ((XContainer)root).Descendants((XName)ToXName4(LookupString(47692))).Remove();
    }

    private static void AddFlagElements(object root)
    {
        // Because this runs after ApplyCount, the flag element follows the count element in each
        // entry.
        var entries = ((XContainer)root).Descendants((XName)ToXName4(LookupString(47672))).ToList();
        foreach (var entry in entries)
            AddChild2(entry, new XElement((XName)ToXName4(LookupString(47790)), 1));
    }

    private static void RemoveCountDetails(object root)
    {
        var containers = ((XContainer)root).Descendants((XName)ToXName4(LookupString(47562))).ToList();
        if (!containers.Any())
            return;

        // Details under containers after the first are left in place.
        var details = containers.First().Descendants((XName)ToXName4(LookupString(47598))).ToList();
        if (!details.Any())
            return;

        details.Remove();
    }

    protected XmlPreprocessor()
    {
        InitializeStorage();
    }

    /// <summary>
    /// Runs once before the type's first use, so every resource lookup in the static methods
    /// happens after InitializeResources.
    /// </summary>
    static XmlPreprocessor()
    {
        InitializeResources();
    }

    internal static int GetCount(object root)
    {
        return ReadCount(root);
    }

    internal static void ApplyFlags(object root)
    {
        AddFlagElements(root);
    }

    internal static void ApplyCleanup(object root)
    {
        RemoveCountDetails(root);
    }

    internal static object LookupString(int id)
    {
        return xhw(id);
    }

    internal static object ToXName4(object value)
    {
        return (XName)(string)value;
    }

    internal static object GetElementValue(object element)
    {
        return ((XElement)element).Value;
    }

    internal static int ToInt(object value)
    {
        return Convert.ToInt32((string)value);
    }

    internal static bool ToBool(object value)
    {
        return Convert.ToBoolean((string)value);
    }

    internal static void AddChild2(object parent, object child)
    {
        ((XContainer)parent).Add(child);
    }

    internal static void InitializeStorage()
    {
        EnsureInitialized();
    }

    internal static void InitializeResources()
    {
        xhr();
    }
}
