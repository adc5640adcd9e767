/*
 * Extension helpers that read ribbon-description attributes from XElements without throwing. A
 * missing attribute reads as an empty string. A missing or non-numeric Index reads as
 * int.MaxValue, so GetSortedChildElements places unindexed children last. Text attributes have
 * each literal backslash-n replaced with a real line break.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace WelviVio.Public
{
    internal static class XElementExternsion
    {
        public static string GetAttribute(this XElement elem, string attName)
        {
            try
            {
                // When the attribute is absent, Attribute returns null and Value throws. The catch
                // turns that into an empty string.
                return elem.Attribute(attName).Value;
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string GetName(this XElement elem)
        {
            return elem.GetAttribute("Name");
        }

        public static string GetText(this XElement elem)
        {
            return GetRibbonText(elem.GetAttribute("Text"));
        }

        public static string GetTooltip(this XElement elem)
        {
            return GetRibbonText(elem.GetAttribute("ToolTip"));
        }

        public static string GetExpandedContent(this XElement elem)
        {
            return GetRibbonText(elem.GetAttribute("ExpandedContent"));
        }

        public static string GetImage(this XElement elem)
        {
            return elem.GetAttribute("MenuImage");
        }

        public static string GetRibbonText(string text)
        {
            string ss = text;
            // Replaces a literal backslash followed by n, as written in the XML, with
            // Environment.NewLine. The text must not be null.
            ss = text.Replace("\\n", Environment.NewLine);
            return ss;

        }

        public static int GetIndex(this XElement elem)
        {
            try
            {
                // The explicit int conversion throws when the attribute is absent or not an
                // integer. For example, Index="a" gives int.MaxValue.
                return (int)elem.Attribute("Index");
            }
            catch
            {
                return int.MaxValue;
            }
        }

        public static XElement GetChildElementByName(this XElement elem, string name)
        {
            // Matches on the Name attribute, not the element tag, using a case-sensitive
            // comparison.
            IEnumerable<XElement> childElems = from XElement xe in elem.Elements()
                                               where xe.GetName().Equals(name)
                                               select xe;

            if (childElems == null || childElems.Count() == 0)
                return null;

            // If several children share the name, the first in document order is returned.
            return childElems.First<XElement>();
        }

        public static IEnumerable<XElement> GetSortedChildElements(this XElement elem)
        {
            IEnumerable<XElement> childElems = null;

            try
            {
                // An element with no children returns null, not an empty sequence.
                if (!elem.HasElements)
                    return null;

                // OrderBy is stable, so children with equal indexes keep their document order. The
                // query is deferred, so GetIndex runs during enumeration, after this try block has
                // exited.
                childElems = from XElement xe in elem.Elements()
                             orderby xe.GetIndex() ascending
                             select xe;
            }
            catch
            {
                return null;
            }

            return childElems;
        }
    }
}
