/*
 * Lets the user attach property sets to Revit elements (pipes, nodes, tunnel groups) and view or
 * edit them later, storing each set through CommonModelSchemaManager. The constructor captures the
 * selection, the document and the preselected elements. Each define method shows a
 * FormShowProperty dialog for the current elements when they qualify, then loops: it asks for a
 * new pick and re-derives the system names. The loop ends only when a pick or dialog throws, for
 * example when the user cancels, and the catch absorbs that. Every save adds a "数据类型" tag so that
 * later reads can tell pipe, node and tunnel data apart.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using BelroVik.Utility;
using Belrovik.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BelroVik.Command
{
    /// <summary>
    /// 指令：定义管道属性
    /// </summary>
    public class DefinePipingPropertyOperate
    {
        Selection selection = null;
        Document document = null;
        /// <summary>
        /// Starts as the preselection from the constructor. Each define method overwrites it with
        /// every new pick, so ElementsIsGroups and SetPropertyToElement always see the latest pick.
        /// </summary>
        List<Element> selectedElems = null;
        /// <summary>
        /// One manager instance serves every read and write this command makes.
        /// </summary>
        CommonModelSchemaManager commonModelSchemaManager = new CommonModelSchemaManager();

        public DefinePipingPropertyOperate(UIApplication uIApplication)
        {
            selection = uIApplication.ActiveUIDocument.Selection;
            document = uIApplication.ActiveUIDocument.Document;
            selectedElems = selection.GetElementIds().Select(id => document.GetElement(id)).ToList();
        }

        /// <summary>
        /// 系统名
        /// </summary>
        public static List<string> names = new List<string>() {"给水", "雨水", "污水", "燃气", "通信", "电力", "路灯", "供热", "热力", "长输管道", "工业", "综合管廊"}; // "热水" 不属于管道的范围

        public void DefinePipingProperty()
        {
            // Pipes are picked without "综合管廊"; the shared list keeps it for the other commands.
            List<string> pipeNames = names.Where(n => n != "综合管廊").ToList();

            // Holds the distinct non-blank system names of the current elements. Elements without
            // a system name drop out, so a mix of "给水" pipes and unnamed elements still gives a
            // count of 1. An empty preselection gives 0, which skips the dialog and goes straight
            // to picking.
            List<string> systemNames = GetElementsSystemNames(selectedElems);

            try
            {
                while (true)
                {
                    // 如果之前选择的是一种自定义系统，则直接定义，否则要求重选
                    if (systemNames.Count == 1)
                    {
                        // The dialog only opens when all named elements share one system, and that
                        // name is passed in for display.
                        FormShowProperty dlg = new FormShowProperty("定义管道属性", systemNames[0], false);
                        if (DialogResult.OK == dlg.ShowDialog())
                        {
                            var properties = dlg.Properties;
                            properties.Add("数据类型", "管道属性"); // 定义管道时，要添加此属性，好与其它类型区分
                            // The properties are written to every current element in one
                            // transaction.
                            SetPropertyToElement(selectedElems, properties);
                        }
                    }

                    // Only pipes whose system is in pipeNames can be picked. Pressing Esc throws
                    // OperationCanceledException, which the general catch turns into the end of
                    // the command.
                    IList<Reference> selectedElements = selection.PickObjects(ObjectType.Element, new SystemPipeElementFilter(document, pipeNames), "请选择要定义属性的管道实体：");

                    // Elements that are no longer valid are dropped before their system names are
                    // read.
                    selectedElems = selectedElements.Select(f => document.GetElement(f)).Where(e => e.IsValidObject).ToList();
                    systemNames = GetElementsSystemNames(selectedElems);
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 判断当前项目是否为管廊项目
        /// </summary>
        /// <returns></returns>
        public bool IsGuanglangXiangmu()
        {
            // The project counts as a tunnel project only when this project-information parameter
            // exists and its text is exactly "综合管廊". AsString is tried first and AsValueString is
            // the fallback.
            Parameter par = document.ProjectInformation.LookupParameter("报建事项");
            if (par == null) return false;
            string txt = par.AsString() ?? par.AsValueString();
            if (txt != null && txt == "综合管廊") return true;
            return false;
        }

        public bool ElementsIsGroups()
        {
            // An empty selection gives false. Otherwise the result is true only if every element
            // is a Group.
            if (selectedElems.Count == 0)
                return false;
            foreach (Element e in selectedElems)
            {
                if (!(e is Group))
                    return false;
            }

            return true;
        }

        public void DefineNodeProperty()
        {
            List<string> systemNames = GetElementsSystemNames(selectedElems);

            try
            {
                // Read once per command, before the loop, so the result is not re-read after each
                // pick.
                bool bGuanglang = IsGuanglangXiangmu();

                while (true)
                {
                    // 如果之前选择的是一种自定义系统，则直接定义，否则要求重选
                    if (systemNames.Count == 1 || (bGuanglang && ElementsIsGroups()))
                    {
                        FormShowProperty dlg = new FormShowProperty("定义节点属性", bGuanglang ? "综合管廊" : systemNames[0], true);
                        if (DialogResult.OK == dlg.ShowDialog())
                        {
                            var properties = dlg.Properties;
                            properties.Add("数据类型", "节点属性"); // 定义节点时，也要添加此属性，好与其它类型区分
                            SetPropertyToElement(selectedElems, properties);
                        }
                    }

                    // Unlike pipe picking, node picking uses the full names list, which includes
                    // "综合管廊".
                    IList<Reference> selectedElements = selection.PickObjects(ObjectType.Element, new SystemNodeElementFilter(document, names), "请选择要定义属性的节点实体：");

                    selectedElems = selectedElements.Select(f => document.GetElement(f)).Where(e => e.IsValidObject).ToList();
                    systemNames = GetElementsSystemNames(selectedElems);
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 查看管线属性
        /// </summary>
        public bool ShowProperty()
        {
            try
            {
                bool bGuangLang = IsGuanglangXiangmu();

                while (true)
                {
                    // Elements are picked one at a time. Esc ends the loop through the
                    // OperationCanceledException catch below.
                    var elemRef = selection.PickObject(ObjectType.Element, new SystemElementFilter(document, names), "请选择要查看的实体");
                    var element = document.GetElement(elemRef);

                    var properties = GetPropertyFromElement(element);
                    // 如果选择的实体没有属性或没有数据类型则不提示
                    if (properties == null || !properties.Keys.Contains("数据类型"))
                        continue;
                    // The stored data type decides whether the dialog shows node fields and is written back.
                    string dataType = properties["数据类型"];
                    // For example, a stored "节点属性" opens the dialog with node fields. "管道属性" or
                    // "管廊属性" open it without them.
                    bool bJiedian = dataType.Equals("节点属性");
                    FormShowProperty dlg = new FormShowProperty("查看修改属性", bGuangLang ? "综合管廊" : GetSystemName(element), properties, bJiedian);
                    // Cancel discards the edits for this element only; the loop keeps picking.
                    if (DialogResult.Cancel == dlg.ShowDialog())
                    {
                        // 点击取消退出本次操作
                        continue;
                    }

                    properties = dlg.Properties;
                    // The tag read before the dialog is put back, so saving never changes the
                    // element's kind.
                    properties.Add("数据类型", dataType);
                    SetPropertyToElement(new List<Element>() { element }, properties);
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // Esc counts as a normal finish and returns true. Any other exception returns
                // false.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void DefineTunnelProperty()
        {
            try
            {
                // Only the Group elements of the preselection are kept. If none remain, the dialog
                // is skipped and picking starts.
                selectedElems = selectedElems.Where(s => s is Group).ToList();

                while (true)
                {
                    // 如果选择了一种合法的对象，则直接定义
                    if (selectedElems.Count > 0)
                    {
                        FormShowProperty dlg = new FormShowProperty("定义管廊属性", "综合管廊", false);
                        if (DialogResult.OK == dlg.ShowDialog())
                        {
                            var properties = dlg.Properties;
                            properties.Add("数据类型", "管廊属性"); // 定义管廊时，要添加此属性，好与其它类型区分
                            SetPropertyToElement(selectedElems, properties);
                        }
                    }

                    // Tunnel picks pass only TunnelElementFilter. No system-name check is made, so
                    // every valid pick opens the dialog.
                    IList<Reference> selectedElements = selection.PickObjects(ObjectType.Element, new TunnelElementFilter(), "请选择要定义属性的管廊实体：");
                    selectedElems = selectedElements.Select(f => document.GetElement(f)).Where(e => e.IsValidObject).ToList();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 查看编辑管廊中心线属性
        /// </summary>
        public void ShowTunnelProperty()
        {
            try
            {
                while (true)
                {
                    var elemRef = selection.PickObject(ObjectType.Element, new TunnelElementFilter(), "请选择要编辑属性的管廊中心线");
                    var element = document.GetElement(elemRef);

                    // This can be null for an element with no stored data; it is passed to the
                    // dialog as is.
                    var properties = GetPropertyFromElement(element);
                    FormShowProperty dlg = new FormShowProperty("定义管廊属性", "综合管廊", properties, false);
                    if (DialogResult.OK == dlg.ShowDialog())
                    {
                        properties = dlg.Properties;
                        // The saved tag is always "管廊属性", whatever kind of data the element held
                        // before.
                        properties.Add("数据类型", "管廊属性");
                        SetPropertyToElement(new List<Element>() { element }, properties);
                    }

                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 设置属性到实体
        /// </summary>
        /// <param name="selectedElems"></param>
        private void SetPropertyToElement(List<Element> selectedElems, Dictionary<string, string> properties)
        {
            // 利用Trans存储数据
            using (Transaction trans = new Transaction(document, "定义属性"))
            {
                // One transaction covers all elements, so a multi-element save is a single undo
                // step. The message appears only after the commit.
                trans.Start();
                foreach (var elem in selectedElems)
                {
                    // The end marks of DefinePipingStreamOperate are not the panel's: they are kept.
                    var data = new Dictionary<string, string>(properties);
                    // Stored data is read before StoreData overwrites it, because the end marks
                    // must come from the old data.
                    var stored = GetPropertyFromElement(elem);
                    foreach (string key in new[] { "上游管道端点", "下游管道端点" })
                        if (stored != null && stored.ContainsKey(key)) data[key] = stored[key];
                    commonModelSchemaManager.StoreData(elem, data);
                }
                trans.Commit();
                WelviVio.Controls.HYMessageBox.Show("定义完成");
            }
        }
        /// <summary>
        /// 从实体读取属性
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private Dictionary<string, string> GetPropertyFromElement(Element element)
        {
            // 利用Schema读取数据
            return commonModelSchemaManager.GetData(element);
        }

        /// <summary>
        /// 获取实体名数组
        /// </summary>
        /// <param name="elements"></param>
        /// <returns></returns>
        private List<string> GetElementsSystemNames(List<Element> elements)
        {
            // GroupBy removes duplicates and keeps first-seen order. For example, "给水", "", "给水",
            // "污水" becomes "给水", "污水".
            return elements
                .Select(e => GetSystemName(e))
                .Where(n => !string.IsNullOrWhiteSpace(n))
                .GroupBy(n => n)
                .Select(g => g.Key).ToList();
        }

        /// <summary>
        /// 获取系统名,如:综合管廊-通信-桥架配线,只能管道获取"通信"，且只能管道使用
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static string GetSystemName(Element element)
        {
            Parameter sysNameParam = null;
            // Several parameters can share this name; the last one returned is used. With none,
            // the name is empty.
            var sysNames = element.GetParameters("系统类型");
            if (sysNames.Count == 0)
            {
                return "";
            }
            else
            {
                sysNameParam = sysNames[sysNames.Count - 1];
            }

            // The display value (AsValueString) is preferred, with the raw string as fallback.
            string systemDef = sysNameParam.AsValueString() ?? sysNameParam.AsString();
            if (systemDef == null) return "";
            // The text splits on both '-' and '—' and drops empty pieces. "综合管廊-通信-桥架配线" gives
            // "通信". "给水" gives "给水". Two or four pieces give the first piece.
            string[] defs = systemDef.Split(new char[] { '-', '—' }, StringSplitOptions.RemoveEmptyEntries);
            if (defs.Length == 0) return "";
            if (defs.Length == 3) // 大类-系统-专业
            {
                return defs[1];
            }
            return defs[0];
        }


    }
}
