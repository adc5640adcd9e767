/*
 * Defines Revit external commands that each run once per click, mostly handing their work to
 * helper operate classes or dialogs. Three of them (report settings, project information and
 * coordinate conversion) share one pattern: show a dialog, create any missing project-information
 * parameters in one ParameterOperate.AddSharedPara call, then write the dialog's values inside a
 * manual transaction. The piping, node and tunnel commands wrap DefinePipingPropertyOperate or
 * DefineTunnelCenterLineOperate calls, and most of them treat a user cancel as success. The
 * segmentation-flag command finds newly placed tag instances by comparing before-and-after
 * snapshots. The import command turns axis data read from a file into grouped model lines and
 * arcs, and it needs a coordinate-conversion point to be set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Assist;
using WelviVio.Controls;
using WelviVio.LIB;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using Belrovik.UI;

namespace BelroVik.Command
{
    /// <summary>
    /// 报建设置
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class BaoJianSetting : IExternalCommand
    {
        /// <summary>
        /// Shows the report-settings dialog built from project information, makes sure both report
        /// parameters exist, then stores the dialog's two strings in them. Closing the dialog
        /// without OK returns Failed, not Cancelled.
        /// </summary>
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            try
            {
                UIDocument uidoc = cmdData.Application.ActiveUIDocument;
                Document doc = uidoc.Document;

                FormBaoJianSetting frmBjsz = new FormBaoJianSetting(doc.ProjectInformation);
                if (frmBjsz.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    List<string> lstPara = new List<string>();
                    // Only names that LookupParameter cannot find are collected, so an existing
                    // parameter is never added again; if both exist the list stays empty and the
                    // shared-parameter step is skipped.
                    if (doc.ProjectInformation.LookupParameter("报建大类") == null)
                    {
                        lstPara.Add("报建大类");
                    }
                    if (doc.ProjectInformation.LookupParameter("报建事项") == null)
                    {
                        lstPara.Add("报建事项");
                    }
                    // flag records whether the parameters are available: AddSharedPara sets it
                    // when any were missing, and it is set to true when none were. If
                    // AddSharedPara returns false, no transaction is opened, no message is shown,
                    // and the method still reaches Result.Succeeded.
                    bool flag = false;
                    //先获取所需的属性
                    if (lstPara.Count > 0)
                    {
                        //批量添加项目属性
                        flag = ParameterOperate.AddSharedPara(cmdData.Application, doc, doc.ProjectInformation, lstPara, "报建设置");
                    }
                    else
                    {
                        flag = true;
                    }
                    if (flag == true)
                    {
                        // Parameter.Set needs an open transaction in Revit, so the writes happen
                        // between Start and Commit; the lookups are repeated here because the
                        // parameters may have only just been created.
                        Transaction setPara = new Transaction(doc, "set value");
                        try
                        {
                            setPara.Start();
                            Parameter bjdlPara = doc.ProjectInformation.LookupParameter("报建大类");
                            if (bjdlPara != null)
                            {
                                // Each Set result overwrites flag, so the message reflects the
                                // last parameter that was found and written; if the first Set
                                // returns false and the second true, the success message is shown.
                                flag = bjdlPara.Set(frmBjsz.StrBjdl);
                            }
                            Parameter bjsxPara = doc.ProjectInformation.LookupParameter("报建事项");
                            if (bjsxPara != null)
                            {
                                flag = bjsxPara.Set(frmBjsz.StrBjsx);
                            }                            
                            if (flag == true)
                            {
                                HYMessageBox.Show("报建信息设置成功");
                            }
                            else
                            {
                                HYMessageBox.Show("报建信息设置失败");
                            }
                            // The transaction commits whether or not the Set calls succeeded, so
                            // any value that was written stays.
                            setPara.Commit();
                        }
                        catch (Exception ex)
                        {
                            // Any exception rolls back both writes and is rethrown to the outer
                            // handler, which shows its message and returns Failed.
                            setPara.RollBack();
                            string str = ex.ToString();
                            throw ex;
                        }
                    }
                }
                else
                {
                    return Result.Failed;
                }
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                HYMessageBox.Error(ex.Message);
                return Result.Failed;
            }
        }
    }

    /// <summary>
    /// 项目信息设置
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class ProjectInfoSetting : IExternalCommand
    {
        /// <summary>
        /// Runs only after report settings have been made: the 报建事项 parameter must exist and hold a
        /// non-empty string, otherwise the user is told so and the command returns Cancelled.
        /// </summary>
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            try
            {
                UIDocument uidoc = cmdData.Application.ActiveUIDocument;
                Document doc = uidoc.Document;

                string strReport = "";
                Parameter baojianPara = doc.ProjectInformation.LookupParameter("报建事项");
                string strMessege = "在进行项目信息设置之前，请先进行报建设置";
                if (baojianPara == null)
                {
                    HYMessageBox.Show(strMessege);
                    return Result.Cancelled;
                }
                // AsString returns null for a parameter that does not store a string, and
                // IsNullOrEmpty treats that the same as an empty value.
                strReport = baojianPara.AsString();
                if (String.IsNullOrEmpty(strReport))
                {
                    HYMessageBox.Show(strMessege);
                    return Result.Cancelled;
                }                

                // The dialog receives the report item text and the project information; after OK,
                // DicPro maps each parameter name to the value to store.
                FormProjectInfoSetting frmBjsz = new FormProjectInfoSetting(strReport, doc.ProjectInformation);
                if (frmBjsz.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    List<string> lstPara = new List<string>();

                    // Names from DicPro that are not yet on project information are gathered so
                    // that AddSharedPara creates them all in one call.
                    foreach (KeyValuePair<string, string> kvp in frmBjsz.DicPro)
                    {
                        if (doc.ProjectInformation.LookupParameter(kvp.Key) == null)
                        {
                            lstPara.Add(kvp.Key);
                        }
                    }
                    bool flag = false;

                    //先获取所需的属性
                    if (lstPara.Count > 0)
                    {
                        //批量添加项目属性
                        flag = ParameterOperate.AddSharedPara(cmdData.Application, doc, doc.ProjectInformation, lstPara, "项目信息设置");
                        // Unlike report settings, a failed parameter creation ends this command
                        // with Failed before anything is written.
                        if (flag == false)
                        {
                            return Result.Failed;
                        }
                    }
                    else
                    {
                        flag = true;
                    }
                    if (flag == true)
                    {
                        Transaction setPara = new Transaction(doc, "set value");
                        try
                        {
                            setPara.Start();

                            // Every entry is tried even after a failure. Each failing key shows
                            // its own error box and clears flag, so one bad value gives that key's
                            // error followed by the overall failure message. Names still missing
                            // after creation are skipped without a message.
                            foreach (KeyValuePair<string, string> kvp in frmBjsz.DicPro)
                            {
                                Parameter perPara = doc.ProjectInformation.LookupParameter(kvp.Key);
                                if (perPara != null)
                                {
                                    if (!perPara.Set(kvp.Value))
                                    {
                                        HYMessageBox.Error(kvp.Key + "的属性值设置失败");
                                        flag = false;
                                    }
                                }
                            }
                            if (flag == true)
                            {
                                HYMessageBox.Show("项目信息设置成功");
                            }
                            else
                            {
                                HYMessageBox.Show("项目信息设置失败");
                            }
                            // Commits whatever flag says, keeping the values that were set
                            // successfully.
                            setPara.Commit();
                        }
                        catch (Exception ex)
                        {
                            setPara.RollBack();
                            string str = ex.ToString();
                            throw ex;
                        }
                    }
                }
                else
                {
                    return Result.Failed;
                }
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                HYMessageBox.Error(ex.Message);
                return Result.Failed;
            }
        }
    }

    /// <summary>
    /// 设置系统属性
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class DefinePipeSystemCmd : IExternalCommand
    {
        /// <summary>
        /// Hands system-property definition to DefinePipingPropertyOperate. An
        /// OperationCanceledException, which Revit raises when the user presses Esc during a pick,
        /// ends the command as Succeeded instead of showing an error.
        /// </summary>
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            try
            {
                DefinePipingPropertyOperate operate = new DefinePipingPropertyOperate(cmdData.Application);
                operate.DefinePipingProperty();
                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                HYMessageBox.Error(ex.Message);
                return Result.Failed;
            }
        }
    }

    /// <summary>
    /// 设置管点属性
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class DefineNoteCmd : IExternalCommand
    {
        /// <summary>
        /// Same shape as the system-property command, but calls DefineNodeProperty; a cancel also
        /// counts as Succeeded.
        /// </summary>
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            try
            {
                DefinePipingPropertyOperate operate = new DefinePipingPropertyOperate(cmdData.Application);
                operate.DefineNodeProperty();
                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                HYMessageBox.Error(ex.Message);
                return Result.Failed;
            }
        }
    }

    /// <summary>
    /// 设置管点属性检查
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class DefineNoteCheck : IExternalCommand
    {
        /// <summary>
        /// Opens the model-check dialog modally. The dialog is owned by an HYWindowHandle built
        /// from the current process's MainWindowHandle, which keeps it tied to the Revit main
        /// window.
        /// </summary>
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            try
            {
                UIApplication uiapp = cmdData.Application;
                FormModelQC frm = new FormModelQC(uiapp, (ushort)1);
                System.Diagnostics.Process currentProc = System.Diagnostics.Process.GetCurrentProcess();
                frm.ShowDialog(new HYWindowHandle(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle));
                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                HYMessageBox.Error(ex.Message);
                return Result.Failed;
            }
        }
    }

    /// <summary>
    /// 显示系统属性
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class ShowSystemInfoCmd : IExternalCommand
    {
        /// <summary>
        /// Calls ShowProperty with the same cancel-as-success handling as the other piping
        /// commands.
        /// </summary>
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            try
            {
                DefinePipingPropertyOperate operate = new DefinePipingPropertyOperate(cmdData.Application);
                operate.ShowProperty();
                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                HYMessageBox.Error(ex.Message);
                return Result.Failed;
            }
        }
    }

    /// <summary>
    /// 设置盾构中心线
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class DefineTunnelCenterLineCmd : IExternalCommand
    {
        /// <summary>
        /// Unlike its neighbours, this command has no separate OperationCanceledException handler,
        /// so a cancel during DefineTunnelCenterLine reaches the general handler, which shows the
        /// exception message and returns Failed.
        /// </summary>
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            try
            {
                DefineTunnelCenterLineOperate operate = new DefineTunnelCenterLineOperate(cmdData.Application);
                operate.DefineTunnelCenterLine();
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                HYMessageBox.Error(ex.Message);
                return Result.Failed;
            }
        }
    }

    /// <summary>
    /// 设置盾构管片属性
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class DefineTunnelCenterLinePropertyCmd : IExternalCommand
    {
        /// <summary>
        /// Calls DefineTunnelProperty; a cancel counts as Succeeded.
        /// </summary>
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            try
            {
                DefinePipingPropertyOperate operate = new DefinePipingPropertyOperate(cmdData.Application);
                operate.DefineTunnelProperty();
                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                HYMessageBox.Error(ex.Message);
                return Result.Failed;
            }
        }
    }

    /// <summary>
    /// 显示盾构管片属性
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class EditTunnelCenterLinePropertyCmd : IExternalCommand
    {
        /// <summary>
        /// Calls ShowTunnelProperty; a cancel counts as Succeeded.
        /// </summary>
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            try
            {
                DefinePipingPropertyOperate operate = new DefinePipingPropertyOperate(cmdData.Application);
                operate.ShowTunnelProperty();
                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                HYMessageBox.Error(ex.Message);
                return Result.Failed;
            }
        }
    }

    /// <summary>
    /// 坐标转换
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdCoordinateConversion : IExternalCommand
    {
        /// <summary>
        /// Writes the single 坐标转换 project parameter from the dialog's StrVector text, following the
        /// report-settings pattern: create the parameter if it is missing, then set it inside a
        /// transaction. Closing the dialog without OK returns Failed.
        /// </summary>
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            try
            {
                UIDocument uidoc = cmdData.Application.ActiveUIDocument;
                Document doc = uidoc.Document;

                FormCoordinateConversion frmBjsz = new FormCoordinateConversion(doc.ProjectInformation);
                if (frmBjsz.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    List<string> lstPara = new List<string>();
                    if (doc.ProjectInformation.LookupParameter("坐标转换") == null)
                    {
                        lstPara.Add("坐标转换");
                    }
                    bool flag = false;
                    //先获取所需的属性
                    if (lstPara.Count > 0)
                    {
                        //批量添加项目属性
                        flag = ParameterOperate.AddSharedPara(cmdData.Application, doc, doc.ProjectInformation, lstPara, "坐标转换");
                    }
                    else
                    {
                        flag = true;
                    }
                    if (flag == true)
                    {
                        Transaction setPara = new Transaction(doc, "set value");
                        try
                        {
                            setPara.Start();
                            Parameter bjdlPara = doc.ProjectInformation.LookupParameter("坐标转换");
                            // When the lookup returns null, flag keeps its true value from above
                            // and the success message is shown.
                            if (bjdlPara != null)
                            {
                                flag = bjdlPara.Set(frmBjsz.StrVector);
                            }
                            

                            if (flag == true)
                            {
                                HYMessageBox.Show("坐标转换向量设置成功");
                            }
                            else
                            {
                                HYMessageBox.Show("坐标转换向量设置失败");
                            }
                            setPara.Commit();
                        }
                        catch (Exception ex)
                        {
                            setPara.RollBack();
                            string str = ex.ToString();
                            throw ex;
                        }
                    }
                }
                else
                {
                    return Result.Failed;
                }
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                HYMessageBox.Error(ex.Message);
                return Result.Failed;
            }
        }
    }

    /// <summary>
    /// 增加分段标记信息
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdAddFragmentationFlag : IExternalCommand
    {
        /// <summary>
        /// Lets the user pick a road-centerline group, place any number of segmentation-flag
        /// annotation instances, and then attach extensible-storage data to each newly placed
        /// instance that links it to that group.
        /// </summary>
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            try
            {
                UIDocument uidoc = cmdData.Application.ActiveUIDocument;
                Document doc = uidoc.Document;

                // Taken before placement; comparing it with the snapshot taken afterwards picks
                // out exactly the instances placed during this command.
                List<Element> lstTagStart = this.GetAllTagInDoc(doc);

                // RoadCenterLineGroupFilter limits what can be picked. Pressing Esc here throws
                // OperationCanceledException, which the general handler reports as an error and
                // turns into Failed.
                Reference reference1 = uidoc.Selection.PickObject(ObjectType.Element, new RoadCenterLineGroupFilter(), "请选择一个道路中心线模型组");
                Group group = doc.GetElement(reference1) as Group;
                //载入族
                string strFilePath = Product.DataLocation + @"\Family\分段标记.rfa";
                // Loads the family from the product data folder, and FindSymbol then takes the
                // type named 分段标记 from it.
                LoadFamilyHelper loadHelper = new LoadFamilyHelper(strFilePath);
                Family fmTag = loadHelper.Load(doc);
                FamilySymbol fmSymbol = LoadFamilyHelper.FindSymbol(fmTag, "分段标记");
                try
                {
                    // PromptForFamilyInstancePlacement lets the user place repeated instances and
                    // ends by throwing OperationCanceledException when Esc is pressed; catching it
                    // here is what lets the code go on to tag what was placed.
                    uidoc.PromptForFamilyInstancePlacement(fmSymbol);
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                }

                List<Element> lstTagFinished = this.GetAllTagInDoc(doc);
                List<Element> differentList = this.GetDifferenceTag(lstTagStart, lstTagFinished);


                // Every new instance receives the same two entries, the tag type and the selected
                // group's id as text; a group with id 12345 stores "12345" under 关联Id.
                Dictionary<string, string> tagInfo = new Dictionary<string, string>();
                tagInfo.Add("标记类型", "分段标记");
                tagInfo.Add("关联Id",group.Id.ToString());
                // StoreData writes to elements, so all writes share one transaction; if nothing
                // was placed the list is empty and the transaction commits with no changes.
                Transaction trans = new Transaction(doc, "增加扩展数据");
                trans.Start();
                BelroVik.Utility.CommonModelSchemaManager schemaMgr = new BelroVik.Utility.CommonModelSchemaManager();
                //根据差集添加扩展数据
                foreach (Element el in differentList)
                {
                    schemaMgr.StoreData(el, tagInfo);
                }
                trans.Commit();

                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                HYMessageBox.Error(ex.Message);
                return Result.Failed;
            }
        }
        /// <summary>
        /// Collects generic-annotation family instances whose family name contains 分段标记. This
        /// includes instances placed by earlier runs and any other family whose name includes that
        /// text.
        /// </summary>
        private List<Element> GetAllTagInDoc(Document doc)
        {
            List<Element> allTag = new List<Element>();
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            IList<Element> lstTag = collector.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_GenericAnnotation).ToElements();
            foreach (Element element in lstTag)
            {
                FamilyInstance fmInstance = element as FamilyInstance;
                if (fmInstance == null)
                    continue;
                if (fmInstance.Symbol.Family.Name.Contains("分段标记"))
                {
                    allTag.Add(fmInstance);
                }
            }
            return allTag;
        }

        /// <summary>
        /// Returns the elements of lstEnd whose integer id appears nowhere in lstStart. Every pair
        /// is compared, so the cost grows with the product of both counts. For example, start ids
        /// {10, 11} and end ids {10, 11, 14, 15} give {14, 15}.
        /// </summary>
        private List<Element> GetDifferenceTag(List<Element> lstStart,List<Element> lstEnd)
        {
            List<Element> lstDifferent = new List<Element>();
            foreach (Element el in lstEnd)
            {
                bool sign = false;
                foreach (Element elStart in lstStart)
                {
                    if (el.Id.IntegerValue == elStart.Id.IntegerValue)
                    {
                        sign = true;
                        break;
                    }
                }
                if (sign == false)
                {
                    lstDifferent.Add(el);
                }
            }
            return lstDifferent;
        }
    }

    /// <summary>
    /// 新建标签
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdCreateTag : IExternalCommand
    {
        /// <summary>
        /// Returns whatever Result CreateOperate reports; an exception shows its message and
        /// returns Failed.
        /// </summary>
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            try
            {
                CreateTagOperate operate = new CreateTagOperate(cmdData.Application);
                return operate.CreateOperate();
            }
            catch (Exception ex)
            {
                HYMessageBox.Error(ex.Message);
                return Result.Failed;
            }
        }
    }


    /// <summary>
    /// 编辑标签
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdEditTag : IExternalCommand
    {
        /// <summary>
        /// Returns the Result of EditOperate, with the same exception handling as the create
        /// command.
        /// </summary>
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            try
            {
                CreateTagOperate operate = new CreateTagOperate(cmdData.Application);
                return operate.EditOperate();
            }
            catch (Exception ex)
            {
                HYMessageBox.Error(ex.Message);
                return Result.Failed;
            }
        }
    }

    /// <summary>
    /// 删除标签
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdDeleteTag : IExternalCommand
    {
        /// <summary>
        /// Returns the Result of DeleteOperate, with the same exception handling as the create
        /// command.
        /// </summary>
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            try
            {
                CreateTagOperate operate = new CreateTagOperate(cmdData.Application);
                return operate.DeleteOperate();
            }
            catch (Exception ex)
            {
                HYMessageBox.Error(ex.Message);
                return Result.Failed;
            }
        }
    }

    /// <summary>
    /// 导入道路中心线
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmsImportRoandCenterLine : IExternalCommand
    {
        /// <summary>
        /// Imports road centerlines from a file chosen through HYImportAxisCSharp. Each coordinate
        /// is converted with the project's conversion point, and each inner list of axis data
        /// becomes one group of model curves.
        /// </summary>
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            // Declared outside the try block so that the catch can roll back a transaction that
            // was started but not committed.
            Transaction trans = null;
            try
            {
                UIDocument uidoc = cmdData.Application.ActiveUIDocument;
                Document doc = uidoc.Document;
                XYZ conversionPoint = AxisDataHelper.GetProjectInfoCoordinateConversion(doc);
                // The import stops with Failed until a conversion point can be read from the
                // project.
                if (conversionPoint == null)
                {
                    HYMessageBox.Show("请先设置坐标转换的基准点");
                    return Result.Failed;
                }
                string strFilePath = "";
                string strFileName = "";
                bool flag = HYImportAxisCSharp.HYImportAxisCSharp.ImportAxisData(out strFilePath, out strFileName);
                // When ImportAxisData returns false, nothing is created and the command still
                // returns Succeeded.
                if (flag == true)
                {
                    List<List<AxisData>> axisList = AxisDataHelper.ReadJson(strFilePath);
                    // One transaction covers every group, so an exception in any curve undoes the
                    // whole import.
                    trans = new Transaction(doc, "创建模型线");
                    trans.Start();
                    foreach (List<AxisData> curveList in axisList)
                    {
                        ElementSet eleSet = new ElementSet();
                        foreach (AxisData axisData in curveList)
                        {
                            // Only the first two coordinates of start and end are read, and
                            // ConvertPoint combines them with the conversion point.
                            XYZ start = AxisDataHelper.ConvertPoint(axisData.start[0].ToDouble(0), Convert.ToDouble(axisData.start[1]), conversionPoint);
                            XYZ end = AxisDataHelper.ConvertPoint(axisData.end[0].ToDouble(0), Convert.ToDouble(axisData.end[1]), conversionPoint);
                            // The sketch plane's normal is the cross product of the two endpoint
                            // vectors measured from the origin. If the points are collinear with
                            // the origin, for example (1,0,0) and (2,0,0), the cross product is
                            // zero and another normal perpendicular to the segment is used.
                            XYZ normal = end.CrossProduct(start);
                            if (normal.IsZeroLength())
                                normal = (end - start).CrossProduct(XYZ.BasisZ);
                            if (normal.IsZeroLength())
                                normal = XYZ.BasisX;
                            // Every choice of normal above is perpendicular to end minus start, so
                            // the plane through start also contains end, and the straight line can
                            // be drawn on it.
                            Plane plane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(normal, start);
                            SketchPlane sketch = RevitVersionFuncs.NewSketchPlane(doc, plane);
                            Curve curve = null;
                            //直线
                            if (axisData.type == "0")
                            {
                                // Type "0" draws a straight model line on this sketch plane. Type
                                // "1" builds an arc through the converted on-arc point and creates
                                // it with CreatHYModelCurve, without passing the sketch plane. Any
                                // other type adds nothing to the group.
                                curve = start.HYGetBound(end);
                                ModelLine line = BradaDor.DrawModelLine(doc, curve, sketch);
                                if (line != null)
                                {
                                    eleSet.Insert(line);
                                }
                            }
                            //圆弧
                            else if (axisData.type == "1")
                            {
                                XYZ ptOnArc = AxisDataHelper.ConvertPoint(axisData.ptOnArc[0].ToDouble(0), Convert.ToDouble(axisData.ptOnArc[1]), conversionPoint);
                                curve = doc.CreatHYArc(start, end, ptOnArc);
                                ModelCurve line = doc.CreatHYModelCurve(curve);
                                if (line != null)
                                {
                                    eleSet.Insert(line);
                                }
                            }
                        }

                        // Only curves that were actually created were inserted into eleSet,
                        // because null results were left out above.
                        Group group = doc.CreatHYGroup(eleSet);
                        // The timestamp and group id make each group type name distinct within one import.
                        // Group type names must be unique in a document.
                        group.GroupType.Name = "道路中心线-" + DateTime.Now.ToBinary().ToString() + "-" + group.Id.IntegerValue.ToString();
                    }
                    trans.Commit();
                    HYMessageBox.Show("导入成功");
                }
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                // Every exception gets this same out-of-range message, whatever its cause, before
                // the rollback.
                HYMessageBox.Error("道路中心线坐标超出Revit 范围，请在坐标转换功能里设置合适的基准点");
                // Rolls back only when the transaction exists and has not committed; an exception
                // after Commit, such as one from the success message box, leaves the import in
                // place.
                if(trans != null && trans.GetStatus() != TransactionStatus.Committed)
                {
                    trans.RollBack();
                }
                return Result.Failed;
            }
        }      
    }

}
