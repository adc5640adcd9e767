/*
 * Command that loads an XML file of calculated results and writes them back into the current
 * document. It asks for the file, reduces the document title to its name without ".rvt", and loads
 * the records for that title together with the system type. CreateUpdater then picks the updater
 * subclass for that type, and UpdateElementInfo applies the records.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using WelviVio.Controls;

namespace WelviVio.Revit
{
    /// <summary>
    /// 更新图纸关联工程模型
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(RegenerationOption.Manual)]
    public class UpdateLinkedDocument : HYNoTranExternalCommand
    {
        /// <summary>
        /// Cancelling the dialog returns Cancelled. A failed update shows FailedString in an error
        /// box but still returns Succeeded; only an exception returns Failed.
        /// </summary>
        public override Result HYExecute()
        {
            try
            {
                string fullFilePath = string.Empty;

                System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
                openFileDialog1.Filter = "数据更新文件|*.xml";
                openFileDialog1.RestoreDirectory = true;
                openFileDialog1.FilterIndex = 1;

                if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    fullFilePath = openFileDialog1.FileName;
                    string docTitle = this.Doc.Title;
                    // Trimmed the same way as in UpdateElementInfo, so the loader and the updater
                    // compare titles in the same form.
                    if (docTitle.LastIndexOf(".rvt") > 0)
                    {
                        docTitle = docTitle.Substring(0, docTitle.LastIndexOf(".rvt"));
                    }

                    MajorSystemType majorSystemType = MajorSystemType.UndefinedSystem;
                    // majorSystemType is passed by reference for the loader to set. If it stays
                    // UndefinedSystem, the default branch of CreateUpdater picks the base updater.
                    List<HYUpdateElementInfo> listNodes = HYUpdateLinkedDocXML.LoadXMLToElementList(fullFilePath, docTitle, ref majorSystemType);

                    ElementsUpdater updater = CreateUpdater(majorSystemType, listNodes);
                    if (updater.UpdateElementInfo())
                    {
                        HYMessageBox.Information("更新数据成功！");
                    }
                    else
                    {
                        HYMessageBox.Error(string.Format("更新数据失败: {0}！", updater.FailedString));
                    }
                }
                else
                {
                    return Result.Cancelled;
                }
            }
            catch (Exception ex)
            {
                HYMessageBox.Show(ex.Message);
                return Result.Failed;
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Adds the floor plan, ceiling plan and 3D view types to FilterViewType before the base
        /// processing runs.
        /// </summary>
        public override void FilterProcess()
        {
            this.FilterViewType.Add(ViewType.FloorPlan);
            this.FilterViewType.Add(ViewType.CeilingPlan);
            this.FilterViewType.Add(ViewType.ThreeD);
            base.FilterProcess();
        }

        /// <summary>
        /// Maps each system type to its updater. Any other value, including UndefinedSystem, gets
        /// the base ElementsUpdater, which handles only pipe records.
        /// </summary>
        protected ElementsUpdater CreateUpdater(MajorSystemType type, List<HYUpdateElementInfo> nodes)
        {
            ElementsUpdater updater = null;
            switch (type)
            {
                case MajorSystemType.PlumbingSystem:
                    updater = new PlumbingSystemUpdater(this.Doc, nodes);
                    break;
                case MajorSystemType.DuctOfHVACSystem:
                    updater = new HVACDuctUpdater(this.Doc, nodes);
                    break;
                case MajorSystemType.PipeOfHVACSystem:
                    updater = new HVACPipeUpdater(this.Doc, nodes);
                    break;
                case MajorSystemType.VRVSystem:
                    updater = new VRVSystemUpdater(this.Doc, nodes);
                    break;
                default:
                    updater = new ElementsUpdater(this.Doc, nodes);
                    break;
            }
            return updater;
        }
    }
}
