/*
 * Runs the export steps that come before and after the common data export. It works through paths
 * and values shared in the static ExportSetting. OnStart backs up the current Revit file to the
 * output folder, exports a DWG, stores the MD5 of the backup and writes hc_proj.json. OnEnd writes
 * groups.json and the coordinate parameter file, adds a pipe or road spatial file depending on the
 * project category, and builds the self table. CleanDir deletes the whole temp folder, so it
 * belongs after everything written there has been used.
 */
using Autodesk.Revit.DB;
using BelviLio.Road;
using System;
using System.IO;
using EvdeLio;
using System.Windows.Forms;
using BelviLio.PipeJson;
using BelviLio.models;
using HashCheck;

namespace BelviLio
{
    class UnGeneralDataExport
    {
        String projFilePath;
        String bakRvtPath;
        String groupFilePath;
        String coordFilePath;

        /// <summary>
        /// Because of short-circuit evaluation, OnEnd runs only when OnStart returned true.
        /// </summary>
        public bool Run()
        {
            bool succ = true;

            if (!OnStart() || !OnEnd())
            {
                succ = false;
            }
            return succ;
        }

        //非通用数据导出的前置步骤
        public bool OnStart()
        {
            bool succ = true;

            //1.备份当前revit文件
            ExportCommonFunctions.dPrint("备份当前revit文件");
            // The backup keeps the current document's file extension under the export name. For
            // example, outdir "D:\out", njmName "A" and PathName "C:\m\x.rvt" give "D:\out\A.rvt".
            bakRvtPath = Path.Combine(ExportSetting.outdir, ExportSetting.njmName + Path.GetExtension(ExportSetting.curDoc.PathName));

            // A failed backup only shows a message, and the steps after it still run.
            if(!BelviLio.models.BakRvt.BakToPath(bakRvtPath))
            {
                MessageBox.Show("rvt文件备份失败");
            }
            // The DWG goes into a subfolder named after the project category, as
            // temp\category\category.dwg.
            ExportSetting.dwgDir = Path.Combine(ExportSetting.tempdir, ExportSetting.baojiandalei);
            Directory.CreateDirectory(ExportSetting.dwgDir); //创建dwg目录
            ExportSetting.dwgPath = Path.Combine(ExportSetting.dwgDir, ExportSetting.baojiandalei + ".dwg");
            try
            {
                ExportCommonFunctions.ExportDWG(ExportSetting.curDoc, ExportSetting.dwgPath);
            }
            catch (Exception e)
            {
                // Any exception from the DWG export ends OnStart with false.
                return false;
            }
            

            ExportCommonFunctions.dPrint("生成Revit文件md5");
            // The hash is taken from the backup copy, not from the open document, and is kept in
            // the shared GlobalMembers for later steps.
            GlobalMembers.md5 = Md5Gen.Create(bakRvtPath);
            ExportCommonFunctions.dPrint(GlobalMembers.md5);

            //2.导出project.json
            ExportCommonFunctions.dPrint("导出项目信息");
            projFilePath = Path.Combine(ExportSetting.tempdir, "hc_proj.json");
            if (!ObleLio.ProjInfo.ExportProjInfoFile(projFilePath))
                return false;

            return succ;
        }
        //非通用数据导出的后置步骤
        public bool OnEnd()
        {
            bool succ = true;
            //1.导出组关系
            groupFilePath = Path.Combine(ExportSetting.tempdir, "groups.json");
            if(!ModelGroup.ExportGroupFile(groupFilePath))
                return false;
            //2.保存坐标文件
            coordFilePath = Path.Combine(ExportSetting.tempdir, "param_" + ExportSetting.filename + ".json");

            if (!GenCoordFile.GenImportParamFile(coordFilePath))
                return false;
            //3.生成空间文件
            string projectType = ExportSetting.curDoc.ProjectInformation.LookupParameter("报建大类").AsString();
            if(projectType == "市政管线")
                PipeJsonExport.ExportPIpeFile();
            else if(projectType == "道路交通")
                RoadJsonExport.ExportRoadFile();

            //4.自身表
            if (!QuabeNixExportZiShenBiao.GenerateZishenbiao.GetZishenbiao())
                return false;
            return succ;
        }

        /// <summary>
        /// Removes the entire temp folder, including the DWG, JSON and coordinate files written by
        /// OnStart and OnEnd.
        /// </summary>
        public void CleanDir()
        {
            IOUtil.DeleteDirectory(ExportSetting.tempdir);
        }
    }
}
