/*
 * Collects generic-annotation family instances named "交叉口标记" and reports an error for each one
 * that no radius dimension is linked to. Tags with no extended data or no "交叉口类型" key are skipped,
 * and so are tags whose type is "立A类", "立B类" or "立C类". DoCheck loops over the sub-check ids and
 * calls CheckRadiusTag for id 1. CheckRadiusTag uses GetRightTag to match dimensions to a tag and
 * AddReportDataBase to add findings to the shared m_lstDatas list, which DoCheck exports after
 * each sub-check.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using BelroVik.Utility;
using Belrovik.UI.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.ExtensibleStorage;
using CommonMethod;


namespace Belrovik.UI.Check
{
    /// <summary>
    /// Checks that each at-grade intersection tag has a corner-radius dimension linked to it
    /// through extended data.
    /// </summary>
    public class RadiusTagCheck : CCheckBase
    {
        private Document m_doc;
        /// <summary>
        /// Holds findings for the current sub-check only; it is cleared at the top of each loop
        /// pass and passed to ExportReportData at the end of it.
        /// </summary>
        private List<ReportDataBase> m_lstDatas = new List<ReportDataBase>();

        /// <summary>
        /// For each sub-check the order is: clear the list, test the quit flag, delete the stored
        /// rows for this check, sub-check and document path, run the check, export, then log. Ids
        /// other than 1 export an empty list.
        /// </summary>
        public override bool DoCheck(Document doc)
        {
            SendMainCheckItemBeginMessage2MainForm(CheckItemID);
            m_doc = doc;
            base.DoCheck(doc);

            foreach (var checkid in SubCheckItemIDs)
            {
                //初始化
                m_lstDatas.Clear();
                // Checked after clearing, so a quit never re-exports the previous sub-check's
                // findings.
                if (FormCheckMainDataUtil.MainDlgQuitState)
                {
                    break;
                }

                //移除数据库已存在数据
                ReportDataSqliteDbManage.ActiveReportDatabase(string.Empty).RemoveReportData(CheckItemID, checkid, m_doc.PathName);

                LogManager.GetStartTime();
                SendBegainMessage2MainForm(checkid);

                switch (checkid)
                {
                    // 转弯红线半径标注检查
                    case 1:
                        CheckRadiusTag(checkid);
                        break;
                }

                ExportReportData(m_lstDatas);

                SendEndMessage2MainForm(checkid);

                LogManager.WriteSubItemLogReport(CheckItemID, checkid);
            }

            SendMainCheckItemEndMessage2MainForm(CheckItemID);

            return true;
        }


        /// <summary>
        /// 检查交叉口的标记中转弯红线标记是否 存在
        /// </summary>
        /// <param name="checkid"></param>
        public void CheckRadiusTag(ushort checkid)
        {
            CommonModelSchemaManager manager = new CommonModelSchemaManager();
            try
            {
                // Tags are picked by the family instance Name alone, so an annotation of another
                // family with that same name is picked up too.
                FilteredElementCollector jcTagCollector = new FilteredElementCollector(m_doc);
                //1 过滤出标记
                List<Element> lstTag = jcTagCollector.OfCategory(BuiltInCategory.OST_GenericAnnotation).OfClass(typeof(FamilyInstance)).ToElements().Where(r => r.Name == "交叉口标记").ToList();

                // Radius dimensions are those whose dimension type's family name contains
                // "半径尺寸标注"; other dimensions are never matched.
                FilteredElementCollector collector = new FilteredElementCollector(m_doc);
                //2 获取标注集合
                List<Element> listDimension = collector.OfCategory(BuiltInCategory.OST_Dimensions).OfClass(typeof(Dimension)).ToElements().ToList();
                //3 获取半径的标注
                List<Element> cornerDimensionList = listDimension.Where(q => (q as Dimension).DimensionType.FamilyName.Contains("半径尺寸标注")).ToList();
                foreach (var ele in lstTag)
                {
                    // Advances once per tag with the tag total, including tags that are skipped
                    // below.
                    SendIncreaseProgressBar2MainForm(checkid, lstTag.Count);
                    //校验交叉口标记
                    if (manager.CheckIsHaveNumData(ele))
                    {
                        // A tag with no extended data, or with no "交叉口类型" key, gets no finding at
                        // all.
                        Dictionary<string, string> data = manager.GetData(ele);
                        //检查交叉口类型是否含有数据值
                        if (data != null && data.ContainsKey("交叉口类型"))
                        {
                            string typeValue = data.First(q => q.Key == "交叉口类型").Value;
                            //这些情况下不需检查
                            if (typeValue == "立A类" || typeValue == "立B类" || typeValue == "立C类")
                            {
                                // For these three types a tag needs no radius dimension, so it is
                                // skipped.
                                continue;
                            }

                            // Matches dimensions whose linked intersection id equals this tag's
                            // element id as text.
                            var joinDimension = cornerDimensionList.Where(q => GetRightTag(q, manager, ele.Id.ToString())).ToList();
                            // Each tag rescans the whole radius-dimension list, and GetRightTag
                            // reads each dimension's data again. The cost grows with the number of
                            // tags times the number of dimensions.
                            if (joinDimension.Count == 0)
                            {
                                // A missing road name key leaves that name empty in the message.
                                var laneName = data.FirstOrDefault(q => q.Key == "道路名称").Value;
                                var joinLaneName = data.FirstOrDefault(q => q.Key == "相交道路名称").Value;
                                string errMessage = string.Format("{0}与{1}的交叉口没有设置转弯红线半径标注", laneName, joinLaneName);
                                AddReportDataBase(ele, ref m_lstDatas, errMessage, "错误", checkid);
                            }

                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception ends this sub-check quietly. Findings added before it stay in
                // m_lstDatas and are exported by DoCheck; tags after it are not checked.
                return;
            }

        }

        /// <summary>
        /// Returns true only when the dimension has extended data with a "标记类型" key, a "转角红线半径"
        /// value and a "关联交叉口ID" equal to id. If the ID key is missing, the lookup yields null,
        /// which never equals id.
        /// </summary>
        private bool GetRightTag(Element ele, CommonModelSchemaManager manager, string id)
        {
            if (manager.CheckIsHaveNumData(ele))
            {
                Dictionary<string, string> data = manager.GetData(ele);
                // ContainsValue checks all values, so "转角红线半径" may sit under any key, not only
                // "标记类型".
                if (data != null && data.ContainsKey("标记类型") && data.ContainsValue("转角红线半径"))
                {
                    //获取交叉口
                    if (data.FirstOrDefault(q => q.Key == "关联交叉口ID").Value == id)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 添加对应检查点数据
        /// </summary>
        /// <param name="joinedElement">要添加的对象</param>
        /// <param name="lstDatas">数据集合</param>
        /// <param name="errorMsg">问题描述</param>
        /// <param name="errorType">问题类型</param>
        /// <param name="checkid">检查点ID</param>
        public void AddReportDataBase(Element joinedElement, ref List<ReportDataBase> lstDatas, string errorMsg, string errorType, ushort checkid)
        {
            // The document path ties the row to the same file whose old rows DoCheck removed.
            // Every finding is filed under the "道路交通" discipline.
            ReportDataBase data = new ReportDataBase(m_doc.PathName);
            data.CheckTypeID = CheckItemID;
            data.CheckSubTypeID = checkid;
            data.ElemName = joinedElement.Name;
            data.ElemID = joinedElement.Id;
            data.Major = "道路交通";
            data.WarningDescription = errorMsg;
            data.SpecialWarningName = errorType;
            lstDatas.Add(data);
        }


    }
}
