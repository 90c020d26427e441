/*
 * Edits LINQ to XML trees by renaming matching descendants, renaming attributes on them, or
 * deleting them, and saves an element to a path read from a resource lookup. Public methods take
 * untyped objects, cast them to XContainer or XElement, and convert name strings through ToXName.
 * The static constructor runs InitializeLibrary before any member is used.
 */
using System.Linq;
using System.Xml.Linq;
using System;

namespace XmlTools
{
    public class XmlElementEditor
    {
        static XmlElementEditor()
        {
            InitializeLibrary();
        }

        public XmlElementEditor()
        {
            Bootstrap.InitGuard.EnsureInitialized();
        }

        public static void RenameDescendants(object a, object b, object c)
        {
            foreach (var element in ((XContainer)a).Descendants((XName)ToXName(b)))
                SetElementName(element, ToXName(c));
        }
        internal static object ToXName(object a)
        {
            return (XName)(string)a;
        }
        internal static void SetElementName(object a, object b)
        {
            ((XElement)a).Name = (XName)b;
        }

        public static void CopyAttributeToDescendants(object a, object b, object c, object e)
        {
            foreach (var element in ((XContainer)a).Descendants((XName)ToXName(b)))
            {
                // The attribute value is read before removal and re-added under the name in e on
                // the same element, so <x id="5"/> with c "id" and e "key" becomes <x key="5"/>.
                foreach (var attr in ((XElement)element).Attributes((XName)ToXName(c)))
                {
                    string s = (string)GetAttributeValue(attr);
                    RemoveAttribute(attr);
                    AddChild(element, new XAttribute((XName)ToXName(e), (object)s));
                }
            }
        }
        internal static object GetAttributeValue(object a)
        {
            return ((XAttribute)a).Value;
        }
        internal static void RemoveAttribute(object a)
        {
            ((XAttribute)a).Remove();
        }
        internal static void AddChild(object a, object b)
        {
            ((XContainer)a).Add(b);
        }

        public static void RemoveDescendants(object a, object b)
        {
            // The query is rerun after each removal instead of removing while enumerating, so
            // nested matches are also removed and the loop ends once none remain.
            while (true)
            {
                XElement element = ((XContainer)a).Descendants((XName)ToXName(b))
                .FirstOrDefault();
                if (element == null) return;
                (element).Remove();
            }
        }

        public static void SaveElement(Object a)
        {
            // The target path comes from the resource lookup, not from the caller.
            SaveXml(a, Resources3.ResourceStrings.xhw(51628));
        }
        internal static void SaveXml(object a, object b)
        {
            ((XElement)a).Save((string)b);
        }

        internal static void InitializeLibrary()
        {
            Resources3.ResourceStrings.xhr();
        }
    }
}
