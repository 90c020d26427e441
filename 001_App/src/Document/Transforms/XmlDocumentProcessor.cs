/*
 * Rewrites an XML element tree in place and returns the same root. It first applies a fixed series
 * of renames, with names drawn from LookupString ids and turned into XNames by ToXName5.
 * Structural passes follow: they move child values into attributes, shift a layout position by an
 * embedded image's size, halve one value, and renumber two id-bearing lists to 1..n, remapping
 * references to the first list's new ids. TransformDocument fixes the order of all steps and
 * reaches the private passes through the internal Run* methods. The small internal helpers cast
 * their object arguments and forward to LINQ to XML, Convert or string.Format.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using App.Drawing2;
using Bootstrap;
using Resources3;

namespace Document.Transforms
{
    /// <summary>
    /// Abstract and, apart from its protected constructor, made only of static members, so callers
    /// use TransformDocument directly.
    /// </summary>
    public abstract class XmlDocumentProcessor : XmlTools.XmlElementEditor
    {
        /// <summary>
        /// The document must be an XElement, since it is cast to XContainer throughout and to
        /// XElement on return. Steps that use First() throw InvalidOperationException when no
        /// matching descendant exists, while FirstOrDefault steps pass null on to the callee.
        /// </summary>
        public static XElement TransformDocument(object document)
        {
            AssignValue(document, LookupString(47900), LookupString(47930));
            AssignValue(document, LookupString(47970), LookupString(47998));
            AssignValue(document, LookupString(48036), LookupString(48068));
            AssignValue(document, LookupString(48126), LookupString(48170));
            AssignValue(document, LookupString(48240), LookupString(48276));
            // The target element is queried afresh for each call rather than held in a variable.
            AssignValue(((XContainer)document).Descendants((XName)ToXName5(LookupString(48338))).First(), LookupString(48380), LookupString(48410));
            AssignValue(((XContainer)document).Descendants((XName)ToXName5(LookupString(48338))).First(), LookupString(44086), LookupString(48446));

            XElement sectionElement = ((XContainer)document).Descendants((XName)ToXName5(LookupString(48474))).FirstOrDefault();
            AssignValue(sectionElement, LookupString(48502), LookupString(48540));
            AssignValue(sectionElement, LookupString(48634), LookupString(48656));
            AssignValue(sectionElement, LookupString(48700), LookupString(48750));

            // Id 48830 is also the element whose children RenumberReferences later walks as
            // references.
            AssignValue(((XContainer)document).Descendants((XName)ToXName5(LookupString(48830))).FirstOrDefault(), LookupString(47790), LookupString(48852));

            XElement groupElement = ((XContainer)document).Descendants((XName)ToXName5(LookupString(47562))).FirstOrDefault();
            AssignValue(groupElement, LookupString(48938), LookupString(49044));
            RenameDescendants(groupElement, LookupString(49174), LookupString(49324));
            AssignValue(groupElement, LookupString(49454), LookupString(49502));

            AssignValue(((XContainer)document).Descendants((XName)ToXName5(LookupString(49570))).First(), LookupString(49598), LookupString(10410));
            // Id 49694, given here as the new name, is the element name ScaleFirstElement searches
            // for, so that pass relies on this call running first.
            AssignValue(((XContainer)document).Descendants((XName)ToXName5(LookupString(49570))).First(), LookupString(49634), LookupString(49694));
            AssignValue(((XContainer)document).Descendants((XName)ToXName5(LookupString(49570))).First(), LookupString(49738), LookupString(49798));
            AssignValue(((XContainer)document).Descendants((XName)ToXName5(LookupString(49570))).First(), LookupString(49852), LookupString(49892));
            AssignValue(((XContainer)document).Descendants((XName)ToXName5(LookupString(49570))).First(), LookupString(49916), LookupString(49968));
            AssignValue(((XContainer)document).Descendants((XName)ToXName5(LookupString(49570))).First(), LookupString(50004), LookupString(50062));
            AssignValue(((XContainer)document).Descendants((XName)ToXName5(LookupString(49570))).First(), LookupString(50104), LookupString(50164));
            AssignValue(((XContainer)document).Descendants((XName)ToXName5(LookupString(49570))).First(), LookupString(50208), LookupString(50262));
            AssignValue(((XContainer)document).Descendants((XName)ToXName5(LookupString(49570))).First(), LookupString(50316), LookupString(50408));

            // Parent id 47998 is the new name assigned by the second rename above, so these two
            // calls must stay after it.
            AssignValueIn(document, LookupString(47998), LookupString(50484), LookupString(50506));
            AssignValueIn(document, LookupString(47998), LookupString(50536), LookupString(50554));

            // If no element with id 50584 exists, null reaches RenumberElementList, and its cast
            // followed by Elements throws NullReferenceException.
            RunRenumberElementList(((XContainer)document).Descendants((XName)ToXName5(LookupString(50584))).FirstOrDefault());
            RunApplyLayoutMetrics(document);
            RunScaleFirstElement(document);
            RunRenumberReferences(document);
            RunRenumberSortedItems(document);
            return (XElement)document;
        }

        /// <summary>
        /// For each matching child, moves the value of its first 50650 descendant and its first
        /// 50722 descendant into attributes on the child, deleting those elements. It also runs one
        /// rename inside the child.
        /// </summary>
        private static void RenumberElementList(object list)
        {
            foreach (XElement item in ((XContainer)list).Elements((XName)ToXName5(LookupString(50618))))
            {
                // First() throws if a child lacks this descendant.
                XElement valueElement = item.Descendants((XName)ToXName5(LookupString(50650))).First();
                AddChild3(item, new XAttribute((XName)ToXName5(LookupString(50662)), (object)valueElement.Value));
                RemoveNode(valueElement);
                RenameDescendants(item, LookupString(7706), LookupString(50682));
                XElement keyElement = item.Descendants((XName)ToXName5(LookupString(50722))).First();
                // XElement.Add throws if the child already carries an attribute with this name.
                AddChild3(item, new XAttribute((XName)ToXName5(LookupString(50722)), GetElementValue(keyElement)));
                keyElement.Remove();
            }
        }

        /// <summary>
        /// Only the first matching element is adjusted. An empty list returns with nothing changed.
        /// </summary>
        private static void ApplyLayoutMetrics(object document)
        {
            List<XElement> elements = ((XContainer)document).Descendants((XName)ToXName5(LookupString(47528))).ToList();
            if (GetListCount(elements) == 0)
                return;

            XElement first = elements.First();

            object scaleAttribute = FindAttribute(first, ToXName5(LookupString(47228)));
            object scaleText = scaleAttribute != null ? GetAttributeValue2(scaleAttribute) : null;
            double scale = Convert.ToDouble((string)scaleText, (IFormatProvider)GetInvariantCulture());

            object xAttribute = FindAttribute(first, ToXName5(LookupString(47278)));
            string xText = xAttribute != null ? ((XAttribute)xAttribute).Value : null;
            double x = ParseDouble(xText, GetInvariantCulture());

            object yAttribute = FindAttribute(first, ToXName5(LookupString(47306)));
            object yText = yAttribute != null ? GetAttributeValue2(yAttribute) : null;
            double y = ParseDouble(yText, GetInvariantCulture());

            // Without an image child the method returns before writing anything.
            XElement imageElement = (XElement)FindChildElement(first, ToXName5(LookupString(47206)));
            if (imageElement == null)
                return;

            int width, height;
            // The base64 text is decoded into a Bitmap only to read its pixel width and height.
            using (MemoryStream stream = new MemoryStream((byte[])DecodeBase64(imageElement.Value)))
            {
                Bitmap bitmap = new Bitmap((Stream)stream);
                width = bitmap.Width;
                height = bitmap.Height;
            }

            // The offset is half the image size times GetScaleFactor times (1 − scale). For
            // example, width 200, a factor of 2 and scale 0.5 give 0.5·200·2·0.5 = 100, and scale
            // 1 gives 0.
            double offsetX = 0.5 * width * GetScaleFactor() * (1d - scale);
            double offsetY = 0.5 * height * GetScaleFactor() * (1d - scale);
            double newX = x + offsetX;
            // y is negated before the offset is added, so y = 30 with offsetY = 100 becomes 70.
            double newY = -y + offsetY;

            // New values are written back only when the attribute exists. A missing one is used as
            // 0 in the arithmetic but stays absent.
            XAttribute xTarget = first.Attribute((XName)ToXName5(LookupString(47278)));
            if (xTarget != null)
                SetAttributeText(xTarget, newX.ToString((string)LookupString(50742), (IFormatProvider)CultureInfo.InvariantCulture));

            object yTarget = FindAttribute(first, ToXName5(LookupString(47306)));
            if (yTarget != null)
                SetAttributeText(yTarget, newY.ToString((string)LookupString(50742), (IFormatProvider)CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Halves the numeric text of one child of the first element named by id 49694, and does
        /// nothing if no such element exists.
        /// </summary>
        private static void ScaleFirstElement(object document)
        {
            XElement element = ((XContainer)document).Descendants((XName)ToXName5(LookupString(49694))).ToList().FirstOrDefault();
            if (element == null)
                return;

            // If the child is absent, null reaches GetElementValue and reading Value throws
            // NullReferenceException.
            object valueElement = FindElement(element, ToXName5(LookupString(50752)));
            double value = ParseDouble(GetElementValue(valueElement), CultureInfo.InvariantCulture);
            // A value of 12.5 becomes 6.25, written back with format id 50742 in the invariant
            // culture.
            double halved = 0.5 * value;
            SetElementValue(valueElement, halved.ToString((string)LookupString(50742), (IFormatProvider)GetInvariantCulture()));
        }

        /// <summary>
        /// Reorders the children of the first 50764 element by their integer id attribute,
        /// renumbers them from 1, and rewrites both endpoints of every reference child under the
        /// first 48830 element to match.
        /// </summary>
        private static void RenumberReferences(object document)
        {
            SortedDictionary<int, XElement> sorted = new SortedDictionary<int, XElement>();
            XElement container = ((XContainer)document).Descendants((XName)ToXName5(LookupString(50764))).First();

            foreach (XElement item in container.Elements())
            {
                // A missing id attribute throws NullReferenceException and non-numeric text throws
                // FormatException. A duplicate id makes SortedDictionary.Add throw
                // ArgumentException.
                int id = ParseInt(GetAttributeText(FindAttribute(item, ToXName5(LookupString(50778)))));
                sorted.Add(id, item);
            }

            // Detaching the children first matters because XContainer.Add clones an element that
            // still has a parent, which would leave duplicates.
            container.Elements().Remove();

            Dictionary<int, int> newIds = new Dictionary<int, int>();
            int index = 1;
            // Ids 7, 3 and 12 are re-added in the order 3, 7, 12 and become 1, 2 and 3, and newIds
            // records 3→1, 7→2 and 12→3.
            foreach (KeyValuePair<int, XElement> entry in sorted)
            {
                SetAttributeString(FindAttribute(entry.Value, ToXName5(LookupString(50778))), index.ToString());
                AddChild3(container, entry.Value);
                newIds.Add(entry.Key, index);
                index++;
            }

            foreach (XElement reference in ((XContainer)document).Descendants((XName)ToXName5(LookupString(48830))).First().Elements())
            {
                int oldFrom = ParseInt(GetElementValue(FindChildElement(reference, ToXName5(LookupString(50788)))));
                // An endpoint id missing from the renumbered list throws KeyNotFoundException.
                int newFrom = newIds[oldFrom];
                ((XElement)FindChildElement(reference, ToXName5(LookupString(50788)))).Value = newFrom.ToString();

                int oldTo = ParseInt(GetElementValue(FindChildElement(reference, ToXName5(LookupString(50810)))));
                int newTo = newIds[oldTo];
                SetElementValue(FindChildElement(reference, ToXName5(LookupString(50810))), newTo.ToString());
            }
        }

        /// <summary>
        /// Sorts the children of the first 48474 element by their integer id attribute and re-adds
        /// them with ids 1..n, formatted through format id 15170.
        /// </summary>
        private static void RenumberSortedItems(object document)
        {
            XElement container = ((XContainer)document).Descendants((XName)ToXName5(LookupString(48474))).First();
            SortedDictionary<int, XElement> sorted = new SortedDictionary<int, XElement>();

            foreach (XElement item in container.Elements())
            {
                // A child without the id attribute throws NullReferenceException here.
                int id = ParseInt(item.Attribute((XName)ToXName5(LookupString(50778))).Value);
                sorted.Add(id, item);
            }

            container.Elements().Remove();

            Dictionary<int, int> newIds = new Dictionary<int, int>();
            int index = 1;
            foreach (KeyValuePair<int, XElement> entry in sorted)
            {
                entry.Value.Attribute((XName)ToXName5(LookupString(50778))).Value = (string)FormatText(LookupString(15170), (object)index);
                AddChild3(container, entry.Value);
                newIds.Add(entry.Key, index);
                index++;
            }
        }

        protected XmlDocumentProcessor()
        {
            // Every instance construction calls InitGuard.EnsureInitialized before anything else.
            InitGuard.EnsureInitialized();
        }

        static XmlDocumentProcessor()
        {
            // A static constructor runs before the first static member access, so
            // ResourceStrings.xhr is called before any LookupString call.
            ResourceStrings.xhr();
        }

        /// <summary>
        /// Returns object, so callers cast the result to string or pass it to ToXName5.
        /// </summary>
        internal static object LookupString(int id)
        {
            return ResourceStrings.xhw(id);
        }

        internal static void AssignValue(object target, object oldName, object newName)
        {
            RenameDescendants(target, oldName, newName);
        }

        /// <summary>
        /// Converts through string's implicit conversion to XName, so a non-string argument throws
        /// InvalidCastException.
        /// </summary>
        internal static object ToXName5(object name)
        {
            return (XName)(string)name;
        }

        internal static void AssignValueIn(object target, object parentName, object attributeName, object descendantName)
        {
            CopyAttributeToDescendants(target, parentName, attributeName, descendantName);
        }

        internal static void RunRenumberElementList(object list)
        {
            RenumberElementList(list);
        }

        internal static void RunApplyLayoutMetrics(object document)
        {
            ApplyLayoutMetrics(document);
        }

        internal static void RunScaleFirstElement(object document)
        {
            ScaleFirstElement(document);
        }

        internal static void RunRenumberReferences(object document)
        {
            RenumberReferences(document);
        }

        internal static void RunRenumberSortedItems(object document)
        {
            RenumberSortedItems(document);
        }

        /// <summary>
        /// XContainer.Add, so an XAttribute argument becomes an attribute and an XElement a child
        /// element.
        /// </summary>
        internal static void AddChild3(object parent, object child)
        {
            ((XContainer)parent).Add(child);
        }

        internal static void RemoveNode(object node)
        {
            ((XNode)node).Remove();
        }

        internal static object GetElementValue(object element)
        {
            return ((XElement)element).Value;
        }

        internal static int GetListCount(object list)
        {
            return ((List<XElement>)list).Count;
        }

        internal static object FindAttribute(object element, object name)
        {
            return ((XElement)element).Attribute((XName)name);
        }

        internal static object GetAttributeValue2(object attribute)
        {
            return ((XAttribute)attribute).Value;
        }

        internal static object GetInvariantCulture()
        {
            return CultureInfo.InvariantCulture;
        }

        internal static double ParseDouble(object text, object provider)
        {
            return Convert.ToDouble((string)text, (IFormatProvider)provider);
        }

        internal static object FindChildElement(object container, object name)
        {
            return ((XContainer)container).Element((XName)name);
        }

        internal static object DecodeBase64(object text)
        {
            return Convert.FromBase64String((string)text);
        }

        /// <summary>
        /// Supplies the multiplier ApplyLayoutMetrics applies to image pixel sizes.
        /// </summary>
        internal static double GetScaleFactor()
        {
            return ImageElement.GetReferenceLength();
        }

        internal static void SetAttributeText(object attribute, object value)
        {
            ((XAttribute)attribute).SetValue(value);
        }

        internal static object FindElement(object container, object name)
        {
            return ((XContainer)container).Element((XName)name);
        }

        internal static void SetElementValue(object element, object value)
        {
            ((XElement)element).Value = (string)value;
        }

        internal static object GetAttributeText(object attribute)
        {
            return ((XAttribute)attribute).Value;
        }

        /// <summary>
        /// Convert.ToInt32 returns 0 for null and parses with the current culture.
        /// </summary>
        internal static int ParseInt(object text)
        {
            return Convert.ToInt32((string)text);
        }

        internal static void SetAttributeString(object attribute, object value)
        {
            ((XAttribute)attribute).Value = (string)value;
        }

        /// <summary>
        /// Uses string.Format, so the format text must contain valid placeholders for the single
        /// argument.
        /// </summary>
        internal static object FormatText(object format, object argument)
        {
            return string.Format((string)format, argument);
        }
    }
}
