/*
 * Places, edits and removes review-tag annotations, which are instances of one tag family whose
 * key/value data is kept on the element through CommonModelSchemaManager. The constructor captures
 * the active document and selection, so an instance works against the document active when it was
 * built. Placing a tag follows a fixed sequence. A dialog chooses the tag type, and a
 * type-specific step may first pick a related element. A property dialog then produces the data
 * dictionary, and LayTag loads the family type, asks for a point and writes the instance and its
 * data in one transaction. Creating and editing both require road names in the project information
 * first.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Belrovik.UI;
using BelroVik.Command;
using BelroVik.Utility;
using Belrovik.UI.Utils;
using WelviVio.LIB;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;

namespace BelroVik.Command
{
    internal class CreateTagOperate
    {
        private Autodesk.Revit.UI.Selection.Selection selection = null;
        private Document doc = null;
        private List<Element> selectedElems = null;
        /// <summary>
        /// One schema manager shared by create, edit, delete and placement for reading and writing
        /// tag data on elements.
        /// </summary>
        private CommonModelSchemaManager commonModelSchemaManager = new CommonModelSchemaManager();

        public CreateTagOperate(UIApplication uIApplication)
        {
            this.selection = uIApplication.ActiveUIDocument.Selection;
            this.doc = uIApplication.ActiveUIDocument.Document;
            this.selectedElems = selection.GetElementIds().Select(id => doc.GetElement(id)).ToList();
            DocUntil.SetUiDoc(uIApplication.ActiveUIDocument);
        }

        //同一文档范围添加审查标记
        public Result CreateOperate()
        {
            try
            {
                FormLayShenChaTag frm = new FormLayShenChaTag();
                // Cancel returns before any project check or placement; any other result proceeds
                // with the chosen TagName.
                if (frm.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                {
                    return Result.Cancelled;
                }
                string tagName = frm.TagName;
                FormTagPropertySetting setDlg = null;
                //项目信息信息参数
                List<string> roadNames = AxisDataHelper.GetProjectInfoRoadName(doc);
                List<string> lijiaoNames = AxisDataHelper.GetProjectInfoLijiaoName(doc);
                // Only road names are required. The 立交 names may be null and go on only to the
                // 立交标记 branch.
                if (roadNames == null || roadNames.Count < 1)
                {
                    WelviVio.Controls.HYMessageBox.Information("没有设置项目信息，请先设置项目信息！");
                    return Result.Cancelled;
                }
                // A tag name not listed below matches no case, places nothing and still reports
                // Succeeded.
                switch (tagName)
                {
                    case "标准断面标记":
                    case "沿线单位开口标记":
                    case "非标准断面标记":
                    case "出入口标记":
                    case "交叉口标记":
                    case "相交基础设施标记":
                    case "公交站台标记":
                    case "铁路穿越标记":
                        // These tag types need only the road names and the property dialog, with
                        // no related element picked first.
                        LayRoadModelTag(setDlg, tagName, roadNames);
                        break;
                    case "立交标记":
                        LayLijiaoModelTag(setDlg, tagName, roadNames, lijiaoNames);
                        break;
                    case "进口道标记":
                    case "出口道标记":
                        //布置进出口道标记,读取交叉口标记的关联ID
                        LayImportRoadTag(setDlg, tagName, roadNames);
                        break;
                    case "桥梁标记":
                    case "桥梁梁底标高标记":
                    case "隧道标记":
                    case "隧道起点标记":
                    case "隧道终点标记":
                    case "隧道底标高标记":
                    case "隧道净空标记":
                    case "隧道覆土标记":
                    case "涵洞标记":
                    case "涵洞底标高标记":
                    case "涵洞覆土标记":
                    case "涵洞净空标记":
                    case "人行地道标记":
                    case "人行地道顶标高标记":
                    case "人行地道底标高标记":
                    case "人行地道覆土标记":
                    case "人行地道净空高度标记":
                    case "人行天桥标记":
                    case "人行天桥梁底标高标记":
                        // Structure tags first pick a model group to read its stored structure
                        // name.
                        LayBuildModelTag(setDlg, tagName, roadNames);
                        break;
                    case "立交起点标记":
                    case "立交终点标记":
                        // Start and end tags first pick an existing 立交 tag and take its names as
                        // presets.
                        LayLijiaoStaEndRoadTag(setDlg, tagName, roadNames);
                        break;

                }
                return Result.Succeeded;
            }
            catch (Exception)
            {
                // Any exception from the dialogs and picks in the branches lands here, including
                // the one Revit raises when a pick is aborted, so aborting during placement
                // reports Failed.
                return Result.Failed;
            }

        }

        //单个审查标记编辑操作
        public Result EditOperate()
        {
            try
            {
                List<string> roadNames = AxisDataHelper.GetProjectInfoRoadName(doc);
                if (roadNames == null || roadNames.Count < 1)
                {
                    WelviVio.Controls.HYMessageBox.Information("没有设置项目信息，请先设置项目信息！");
                    return Result.Cancelled;
                }
                // Esc during this pick throws, and the catch below turns that into Failed.
                Reference rEle = selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, new ShenChaTagFilter(), "请选择一个审查标记");
                if (rEle != null)
                {
                    Element element = doc.GetElement(rEle);
                    // Only elements that already carry data can be edited. Others get a message,
                    // and the method still returns Succeeded.
                    if (commonModelSchemaManager.CheckIsHaveNumData(element))
                    {
                        // First throws when the stored data has no "审查标记类型" key, and the catch
                        // turns that into Failed. An empty value also returns Failed.
                        var temp = commonModelSchemaManager.GetData(element).First(q => q.Key == "审查标记类型");
                        if (string.IsNullOrEmpty(temp.Value))
                        {
                            return Result.Failed;
                        }
                        string tagType = temp.Value;
                        // The true flag and the current data open the dialog in edit mode, filled
                        // with the stored values.
                        FormTagPropertySetting setDlg = new FormTagPropertySetting(tagType, roadNames, true, commonModelSchemaManager.GetData(element));
                        if (setDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // Data is written only on OK, inside a transaction because Revit
                            // rejects document changes outside one.
                            using (Transaction t = new Transaction(doc, "插入标记并写入扩展数据"))
                            {
                                t.Start();
                                commonModelSchemaManager.StoreData(element, setDlg.dicData);
                                t.Commit();
                            }
                        }
                    }
                    else
                    {
                        WelviVio.Controls.HYMessageBox.Show("该审查标记没有定义数据");
                    }
                }
                return Result.Succeeded;
            }
            catch (Exception)
            {
                return Result.Failed;
            }

        }

        //批量删除审查标记
        public Result DeleteOperate()
        {
            try
            {
                // The loop ends only through an exception. A cancelled pick raises
                // OperationCanceledException, which maps to Succeeded; any other error maps to
                // Failed.
                while (true)
                {
                    Reference rEle = selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, new ShenChaTagFilter(), "请选择一个审查标记");
                    if (rEle != null)
                    {
                        Element element = doc.GetElement(rEle);
                        if (commonModelSchemaManager.CheckIsHaveNumData(element))
                        {
                            // Each removal commits on its own, so tags handled before the user
                            // stops stay changed. Only DeleteData is called, and the tag element
                            // itself is not deleted from the model.
                            using (Transaction t = new Transaction(doc, "删除模型参数"))
                            {
                                t.Start();
                                commonModelSchemaManager.DeleteData(element);
                                t.Commit();
                                WelviVio.Controls.HYMessageBox.Show("删除成功");
                            }
                        }
                        else
                        {
                            WelviVio.Controls.HYMessageBox.Show("该审查标记没有定义数据");
                        }
                    }

                }

            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Succeeded;
            }
            catch (Exception)
            {
                return Result.Failed;
            }

        }

        private string GetModelOrGroupName(string tagName)
        {
            string name = "";
            try
            {
                //获取模型
                Reference rEle = selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, new ModelGroupFilter(tagName), "请选择一个构筑物模型组用于插入" + tagName);
                Element element = doc.GetElement(rEle);
                CommonModelSchemaManager commonModelSchemaManager = new CommonModelSchemaManager();
                Dictionary<string, string> dicData = commonModelSchemaManager.GetData(element);
                var temp = dicData.First(q => q.Key == "构筑物名称");
                name = temp.Value;
            }
            catch (Exception)
            {
                name = "未获取到构筑物名称";
            }
            return name;
        }
        private string GetLijiaoSectionTag(out string lijiaomingcheng, out string daolumingchng)
        {
            //获取立交标记
            Reference rEle = selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, new LijiaoTagFilter(), "请选择一个立交标记进行关联");
            Element element = doc.GetElement(rEle);
            CommonModelSchemaManager commonModelSchemaManager = new CommonModelSchemaManager();
            Dictionary<string, string> dicData = commonModelSchemaManager.GetData(element);
            lijiaomingcheng = dicData.First(q => q.Key == "立交名称").Value;
            daolumingchng = dicData.First(q => q.Key == "道路名称").Value;
            // The picked 立交 tag's element id, as text, becomes the link stored by the new start or
            // end tag's dialog.
            return element.Id.IntegerValue.ToString();
        }
        //获取交叉口关联构建物ID
        private string GetRelationIdOfIntersectionTag()
        {
            Reference rEle = selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, new IntersectionTagFilter(), "请选择一个交叉口标记进行关联");
            Element element = doc.GetElement(rEle);
            // The picked intersection tag's id, as text, is handed to the property dialog as the
            // relation of an entry or exit tag.
            return element.Id.IntegerValue.ToString();
        }

        //获得路段的审查标记arry
        private Dictionary<string, string> GetRoadTag(FormTagPropertySetting setDlg, string tagName, List<string> roadNames)
        {
            // The setDlg argument is replaced by a new dialog here, and the caller's variable is
            // not updated. Null comes back when the dialog is not closed with OK, and LayTag then
            // places nothing.
            setDlg = new FormTagPropertySetting(tagName, roadNames);
            if (setDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return setDlg.dicData;
            }
            return null;
        }

        //获得路段的审查标记arry
        private Dictionary<string, string> GetRoadTag(FormTagPropertySetting setDlg, string tagName, List<string> roadNames, List<string> lijiaoNames)
        {
            // This overload also passes the 立交 name list and is used only for 立交标记.
            setDlg = new FormTagPropertySetting(tagName, roadNames, lijiaoNames);
            if (setDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return setDlg.dicData;
            }
            return null;
        }

        //获得立交的审查标记
        private Dictionary<string, string> GetLijiaoTag(FormTagPropertySetting setDlg, string tagName, List<string> roadNames)
        {
            string lijiaomingcheng;
            string daolumingchng;
            //标记的立交编号和立交名称
            string sectionTag = GetLijiaoSectionTag(out lijiaomingcheng, out daolumingchng);
            // The dialog receives the picked tag's id and its two names as presets.
            setDlg = new FormTagPropertySetting(tagName, roadNames, sectionTag, lijiaomingcheng, daolumingchng);
            if (setDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return setDlg.dicData;
            }
            return null;
        }

        //获得进出口道的审查标记arry
        private Dictionary<string, string> GetImportRoadTag(FormTagPropertySetting setDlg, string tagName, List<string> roadNames)
        {
            //取得交叉口ID关联
            string tagId = GetRelationIdOfIntersectionTag();
            setDlg = new FormTagPropertySetting(tagName, roadNames, tagId);
            if (setDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return setDlg.dicData;
            }
            return null;
        }


        //获得构建物
        private Dictionary<string, string> GetBuildTag(FormTagPropertySetting setDlg, string tagName, List<string> roadNames, string modelName)
        {
            // modelName may be the fallback text when the structure pick failed.
            setDlg = new FormTagPropertySetting(tagName, roadNames, modelName);
            if (setDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return setDlg.dicData;
            }
            return null;
        }

        private void LayTag(string tagName, Dictionary<string, string> dic)
        {
            // Null means the property dialog was not confirmed, so no family is loaded and no
            // point is picked.
            if (dic == null)
            {
                return;
            }
            // The family file sits under the product data folder, and each tag name is looked up
            // as a type name in it.
            string path = Product.DataLocation + @"\Family\审查标记.rfa";
            LoadFamilyHelper loadFamilyHelper = new LoadFamilyHelper(path);
            Family family = loadFamilyHelper.Load(doc);
            // A family loaded earlier may lack this type (an older family file): the type alone is
            // then loaded from the file. Without it nothing can be placed.
            FamilySymbol familySymbol = family == null ? null : LoadFamilyHelper.FindSymbol(family, tagName);
            if (familySymbol == null)
            {
                using (Transaction load = new Transaction(doc, "LoadFamilySymbol"))
                {
                    load.Start();
                    // Committed only when the file provides a type with this name; otherwise the
                    // load is rolled back and the check below reports the missing type.
                    if (doc.LoadFamilySymbol(path, tagName, out familySymbol))
                        load.Commit();
                    else
                        load.RollBack();
                }
            }
            if (familySymbol == null)
            {
                WelviVio.Controls.HYMessageBox.Show("审查标记族中没有“" + tagName + "”类型");
                return;
            }
            // The point is picked before the transaction opens, so cancelling it throws out of
            // LayTag before anything is created.
            XYZ point = selection.PickPoint("请选取一个布置点插入标记");
            using (Transaction t = new Transaction(doc, "插入标记并写入扩展数据"))
            {
                t.Start();
                // Revit requires an inactive family type to be activated before an instance of it
                // can be placed.
                if (!familySymbol.IsActive)
                {
                    familySymbol.Activate();
                }
                // This overload places a view-specific instance in the active view.
                FamilyInstance familyInstance = doc.Create.NewFamilyInstance(point, familySymbol, doc.ActiveView);
                // Parameter "A", when the family has it, receives the tag name.
                Parameter p = familyInstance.LookupParameter("A");
                if (p != null)
                {
                    p.Set(tagName);
                }

                // The data is stored in the same transaction as the placement, so the instance and
                // its data are committed together.
                commonModelSchemaManager.StoreData(familyInstance, dic);
                t.Commit();
            }
        }

        //布置路段标记
        private void LayRoadModelTag(FormTagPropertySetting setDlg, string tagName, List<string> roadNames)
        {
            // Each Lay* method pairs one data-gathering step with LayTag; setDlg always arrives
            // null from CreateOperate.
            Dictionary<string, string> dic = GetRoadTag(setDlg, tagName, roadNames);
            LayTag(tagName, dic);
        }

        private void LayLijiaoModelTag(FormTagPropertySetting setDlg, string tagName, List<string> roadNames, List<string> lijiaoNames)
        {
            Dictionary<string, string> dic = GetRoadTag(setDlg, tagName, roadNames, lijiaoNames);
            LayTag(tagName, dic);
        }

        //构建物标记
        private void LayBuildModelTag(FormTagPropertySetting setDlg, string tagName, List<string> roadNames)
        {
            //获取构筑物名称
            string modelName = GetModelOrGroupName(tagName);
            Dictionary<string, string> dic = GetBuildTag(setDlg, tagName, roadNames, modelName);
            LayTag(tagName, dic);
        }

        //布置立交起终点标记
        private void LayLijiaoStaEndRoadTag(FormTagPropertySetting setDlg, string tagName, List<string> roadNames)
        {
            // The 立交 tag pick happens first, and cancelling it throws past LayTag.
            Dictionary<string, string> dic = GetLijiaoTag(setDlg, tagName, roadNames);
            LayTag(tagName, dic);
        }

        //布置进出口道标记
        private void LayImportRoadTag(FormTagPropertySetting setDlg, string tagName, List<string> roadNames)
        {
            // The intersection tag is picked before the property dialog opens.
            Dictionary<string, string> dic = GetImportRoadTag(setDlg, tagName, roadNames);
            LayTag(tagName, dic);
        }

    }
}
