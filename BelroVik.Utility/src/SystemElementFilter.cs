/*
 * Selection filters for Revit picking that decide from an element's parameters whether it may be
 * chosen. The base filter reads the "系统类型" parameter and accepts the element when the system name
 * taken from that value is in the list given to the constructor. It also accepts any Group when
 * the project information's "报建事项" parameter reads "综合管廊". The pipe and node filters reuse the
 * system-name test and add checks on which length, offset and size parameters are present. For a
 * reference, each of these filters gives the same answer as for the referenced element.
 * TunnelElementFilter stands alone: it accepts any Group and rejects every reference.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelroVik.Utility
{
    public class SystemElementFilter : ISelectionFilter
    {
        public SystemElementFilter(Document document, List<string> names)
        {
            doc = document;
            systemNames = names;
        }
        /// <summary>
        /// Ready-made system names that a caller can pass in; the filters only test the list given
        /// to their constructor.
        /// </summary>
        public static List<string> pipeSystemNames = new List<string>() { "给水", "雨水", "污水", "燃气", "通信", "电力", "路灯", "供热", "热力", "长输管道", "工业" };

        public virtual bool AllowElement(Element elem)
        {
            return HasSystemName(elem) || (IsGuanglangXiangmu() && elem is Group);

        }
        public bool IsGuanglangXiangmu()
        {
            var param = doc.ProjectInformation.LookupParameter("报建事项");
            if (param == null) return false;
            // AsString is tried first, and AsValueString is the fallback when it returns null.
            if ((param.AsString() ?? param.AsValueString()) == "综合管廊") return true;
                return false;
        }

        protected bool HasSystemName(Element element)
        {
            var parames = element.GetParameters("系统类型");
            if (parames.Count == 0) return false;
            // When several parameters share the name, the last one returned is used.
            var param = parames[parames.Count - 1];
            var val = param.AsValueString() ?? param.AsString();

            if (val == null) return false;
            // Splits on either dash and drops empty parts. "X-给水-1" gives three parts, so its
            // middle part "给水" is tested, while "给水" or "给水-1" tests the first part. An empty
            // value leaves no parts, so null is tested.
            var splits = val.Split(new char[2] { '-', '—' }, StringSplitOptions.RemoveEmptyEntries);
            if (splits.Length == 3)
            {
                return systemNames.Contains(splits[1]);
            }
            return systemNames.Contains(splits.FirstOrDefault());
        }
        public virtual bool AllowReference(Reference reference, XYZ position)
        {
            var element = doc.GetElement(reference);
            return HasSystemName(element) || (IsGuanglangXiangmu() && element is Group);
        }

        protected List<string> systemNames = null;
        protected Document doc = null;
    }
    public class SystemPipeElementFilter : SystemElementFilter
    {
        public SystemPipeElementFilter(Document document, List<string> names) : base(document, names)
        {
        }
        public override bool AllowElement(Element elem)
        {
            return IsPipe(elem);
        }


        public bool IsPipe(Element element)
        {
            var ret = HasSystemName(element);
            // Unlike the base filter, groups are not accepted here; all three parameters must
            // exist and the system name must match.
            return element.LookupParameter("长度") != null &&
                   element.LookupParameter("开始偏移") != null &&
                   element.LookupParameter("端点偏移") != null &&
                   ret;
        }
        public override bool AllowReference(Reference reference, XYZ position)
        {
            return IsPipe(doc.GetElement(reference));
        }
    }
    public class SystemNodeElementFilter : SystemElementFilter
    {
        public SystemNodeElementFilter(Document document, List<string> names) : base(document, names)
        {
        }

        public override bool AllowElement(Element elem)
        {
            return IsNode(elem);
        }
        public bool IsNode(Element element)
        {
            var ret = HasSystemName(element);
            // Because && binds tighter than ||, a Group passes whenever the project check holds,
            // regardless of its parameters.
            return element.LookupParameter("开始偏移") == null &&
                   element.LookupParameter("端点偏移") == null &&
                    (
                        element.LookupParameter("直径") != null ||
                        element.LookupParameter("R") != null ||
                        (
                          element.LookupParameter("长度") != null &&
                          element.LookupParameter("宽度") != null
                        )
                     ) &&
                   ret || (IsGuanglangXiangmu() && element is Group);
        }
        public override bool AllowReference(Reference reference, XYZ position)
        {
            return IsNode(doc.GetElement(reference));
        }
    }
    public class TunnelElementFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return ElementIsTunnel(elem);
        }
        ///判断是否为隧道组
        private bool ElementIsTunnel(Element element)
        {
            return element is Group;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
