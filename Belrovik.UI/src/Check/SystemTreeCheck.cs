/*
 * Groups the model's pipes into connected pipe systems and files one warning per system for manual
 * review. CheckSystemTree gathers pipes and family instances and keeps those the system-name
 * filter accepts as pipes. For each kept pipe not already inside a found system, it calls
 * SearchOneSystemElements to trace the whole system. Each traced system is remembered so its other
 * members are skipped, and one record listing every member's ID is added through
 * AddReportDataBase. DoCheck runs this for sub-item 1 with the same clear, run, export and message
 * cycle per sub-item.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using CommonMethod;
using WelviVio.Revit;
using BelroVik.Utility;
using Belrovik.UI.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belrovik.UI.Check
{
    public class SystemTreeCheck : CCheckBase
    {
        private Document m_doc;

        /// <summary>
        /// Cleared before each sub-item and exported after it, so it holds only the current
        /// sub-item's records.
        /// </summary>
        private List<ReportDataBase> m_lstDatas = new List<ReportDataBase>();

        public override bool DoCheck(Document doc)
        {
            this.SendMainCheckItemBeginMessage2MainForm(base.CheckItemID);
            this.m_doc = doc;
            base.DoCheck(doc);
            foreach (ushort ItemId in this.SubCheckItemIDs)
            {
                this.m_lstDatas.Clear();
                if (FormCheckMainDataUtil.MainDlgQuitState)
                {
                    break;
                }
                // 先清除历史记录
                Utils.ReportDataSqliteDbManage.ActiveReportDatabase(string.Empty).RemoveReportData(base.CheckItemID, ItemId, this.m_doc.PathName);
                LogManager.GetStartTime();
                this.SendBegainMessage2MainForm(ItemId);
                switch (ItemId)
                {
                    case 1:
                        this.CheckSystemTree(ItemId);
                        break;

                    case 2:
                        break;
                }
                this.ExportReportData(this.m_lstDatas);
                this.SendEndMessage2MainForm(ItemId);
                LogManager.WriteSubItemLogReport(base.CheckItemID, ItemId);
            }
            this.SendMainCheckItemEndMessage2MainForm(base.CheckItemID);
            return true;
        }

        public void CheckSystemTree(ushort checkid)
        {
            var eles0 = new FilteredElementCollector(m_doc).OfClass(typeof(Pipe)).ToElements().ToList();
            var eles1 = new FilteredElementCollector(m_doc).OfClass(typeof(FamilyInstance)).ToElements().ToList();
            // Family instances are only candidates here; the IsPipe test below decides which are
            // kept.
            var eles = eles0.Union(eles1).ToList();
            // A model with neither pipes nor family instances returns without any record.
            if (eles.Count < 1) return;
            List<List<Element>> allSys = new List<List<Element>>();
            foreach (Element ele in eles)
            {
                // The filter is built anew for each element; progress advances for every element
                // counted above.
                SendIncreaseProgressBar2MainForm(checkid, eles.Count);
                if (!new SystemPipeElementFilter(m_doc, SystemElementFilter.pipeSystemNames).IsPipe(ele))
                    continue;
                bool isCon = false;
                // Membership is compared by integer ID. The loop stops at the first system already
                // holding the element, so each system is traced and reported once, from the first
                // of its pipes met in the list.
                foreach (List<Element> tmp in allSys)
                {
                    isCon = tmp.Any(q => q.Id.IntegerValue == ele.Id.IntegerValue);
                    if (isCon) break;
                }
                if (isCon)
                    continue;
                List<Element> secEles = SearchOneSystemElements(ele);
                // A null result leaves the element out of allSys, so its system may be traced
                // again from a later member.
                if (secEles != null)
                {
                    allSys.Add(secEles);
                    // The record points at the starting pipe, while its secondary IDs carry the
                    // whole system for the double-click view.
                    AddReportDataBase(ele, secEles, ref m_lstDatas, "请双击查看该管道系统是否连通", "警告", checkid);
                }
            }
        }

        public List<Element> SearchOneSystemElements(Element selEle)
        {
            // The search runs in the active UI document, so that document must be the one being
            // checked.
            // SearchSystemFilter has no Pipes: ByName follows the connectors within the same pipe system.
            SearchSystem ss = new SearchSystem((UIApp as UIApplication).ActiveUIDocument, SearchSystemFilter.ByName);
            // A failed RunAll gives null rather than an empty list; the caller uses that to skip
            // the element.
            if (!ss.RunAll(selEle)) return null;
            List<Element> secEles = new List<Element>();
            foreach (SearchNode node in ss.Nodes)
                secEles.Add(node.Element);
            return secEles;
        }

        /// <summary>
        /// Holds the same fields as the plain record, plus ElemIdSec filled in the order the search
        /// produced its nodes.
        /// </summary>
        public void AddReportDataBase(Element joinedElement, List<Element> lstSec, ref List<ReportDataBase> lstDatas, string errorMsg, string errorType, ushort checkid)
        {
            ReportDataBase reportDataBase = new ReportDataBase(m_doc.PathName);
            reportDataBase.CheckTypeID = base.CheckItemID;
            reportDataBase.CheckSubTypeID = checkid;
            reportDataBase.ElemName = joinedElement.Name;
            reportDataBase.ElemID = joinedElement.Id;
            reportDataBase.Major = "道路交通";
            reportDataBase.WarningDescription = errorMsg;
            reportDataBase.SpecialWarningName = errorType;
            reportDataBase.ElemIdSec = new List<ElementId>();
            foreach (Element ele in lstSec) {
                reportDataBase.ElemIdSec.Add(ele.Id);
            }
            lstDatas.Add(reportDataBase);
        }
    }
}
