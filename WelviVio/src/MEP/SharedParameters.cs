/*
 * Helpers that set up one Revit shared parameter and bind it to a category as an instance
 * parameter. DefineSharedParameters chains them: open or create the shared parameter file, get or
 * create a group named sharedParamsGroupName, get or create a definition of that same name in it,
 * and bind it to the category in the active document through a SubTransaction. The file and group
 * steps show a TaskDialog and return null on failure, and DefineSharedParameters stops at either
 * null. Because the binding uses a SubTransaction, the caller must already have a transaction open
 * on the active document.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.IO;

namespace WelviVio.MEP
{
    #region ****CLASSES_创建共享参数****

    public class SharedParameters
    {
        /// <summary>
        /// 创建共享参数
        /// </summary>
        /// <param name="app">Revit应用</param>
        /// <param name="sharedParamsPath">共享参数文件路径</param>
        /// <returns></returns>
        public DefinitionFile CreateSharedParams(Autodesk.Revit.ApplicationServices.Application app, string sharedParamsPath)
        {
            string sharedParamFileName = app.SharedParametersFilename;
            // An empty file is written at sharedParamsPath when no shared parameter file is
            // configured or that path does not exist; StreamWriter truncates an existing file, and
            // when another file is already configured and this path exists, the configured file is
            // kept.
            if (sharedParamFileName.Length == 0 || !File.Exists(sharedParamsPath))
            {
                StreamWriter sw = new StreamWriter(sharedParamsPath);
                sw.Close();
                app.SharedParametersFilename = sharedParamsPath;
                sharedParamFileName = app.SharedParametersFilename;
            }
            DefinitionFile spFile;
            try
            {
                // Returns null after showing the error; callers must check for null before
                // calling GetOrCreateSharedParamsGroup.
                spFile = app.OpenSharedParameterFile();
            }
            catch (Exception ex)
            {
                TaskDialog.Show("Revit", ex.Message);
                spFile = null;
            }
            return spFile;
        }
        /// <summary>
        /// 创建组
        /// </summary>
        /// <param name="sharedParamsFile">定义文件</param>
        /// <param name="sharedParamsGroupName">定义文件组名</param>
        public DefinitionGroup GetOrCreateSharedParamsGroup(DefinitionFile sharedParamsFile, string sharedParamsGroupName)
        {
            #region ****若存在则获取，若不存在则创建****
            // Groups[name] is null for an absent group, which triggers creation; a failed creation
            // is shown and reported as null.
            DefinitionGroup sharedGroup = sharedParamsFile.Groups[sharedParamsGroupName];
            if (sharedGroup == null)
            {
                try
                {
                    sharedGroup = sharedParamsFile.Groups.Create(sharedParamsGroupName);
                }
                catch (Exception ex)
                {
                    TaskDialog.Show("Revit", ex.Message);
                    sharedGroup = null;
                }
            }
            return sharedGroup;
            #endregion
        }
        /// <summary>
        /// 创建定义文件中的参数定义
        /// </summary>
        /// <param name="sharedGroup">组</param>
        /// <param name="sharedGroupType">组类型</param>
        /// <param name="sharedGroupName">组名</param>
        /// <param name="visible">是否可见</param>
        public Definition GetOrCreateSharedParamsDefinition(DefinitionGroup sharedGroup, ParameterType sharedGroupType, string sharedGroupName, bool visible)
        {
            Definition sharedParamDefinition = sharedGroup.Definitions[sharedGroupName];

            // An existing definition is returned unchanged, so sharedGroupType only matters when a
            // definition is created.
            if (null == sharedParamDefinition)
            {
                ExternalDefinitionCreationOptions option = new ExternalDefinitionCreationOptions(sharedGroupName, sharedGroupType);
                option.Visible = false;
                sharedParamDefinition = sharedGroup.Definitions.Create(option);
            }
            return sharedParamDefinition;
        }
        /// <summary>
        /// 绑定参数的Category
        /// </summary>
        /// <param name="uiApp">uiApp</param>
        /// <param name="category">Category</param>
        /// <param name="sharedParamDefinition">参数定义</param>
        public void BindParametersToCategory(UIApplication uiApp, Category category, Definition sharedParamDefinition)
        {
            Document doc = uiApp.ActiveUIDocument.Document;

            CategorySet cateSet = uiApp.Application.Create.NewCategorySet();

            // If the category cannot be inserted, the error is shown and binding continues with
            // the set as it is.
            try
            {
                cateSet.Insert(category);
            }
            catch (Exception ex)
            {
                TaskDialog.Show("Revit", ex.Message);
            }

            // A SubTransaction can only start inside an already open transaction on doc.
            using (SubTransaction sub = new SubTransaction(doc))
            {
                sub.Start();
                try
                {
                    //创建绑定//代码创建各类模型的共享参数
                    InstanceBinding inb = uiApp.Application.Create.NewInstanceBinding(cateSet);
                    // Insert returns false rather than throwing when the definition is already
                    // bound, so a repeat call leaves the existing binding unchanged.
                    doc.ParameterBindings.Insert(sharedParamDefinition, inb);
                }
                catch (Exception ex)
                {
                    TaskDialog.Show("Revit", ex.Message);
                    // After this rollback the status is none of Started, Error or Proceed, so the
                    // finally block does nothing more.
                    sub.RollBack();
                }
                finally
                {
                    TransactionStatus status = sub.GetStatus();
                    // A successful insert leaves the sub-transaction Started, so it is committed
                    // here.
                    if (status == TransactionStatus.Started)
                    {
                        sub.Commit();
                    }
                    else if (status == TransactionStatus.Error || status == TransactionStatus.Proceed)
                        sub.RollBack();
                }
            }
        }
        /// <summary>
        /// 定义共享参数
        /// </summary>
        /// <param name="uiApp">uiApp</param>
        /// <param name="sharedParamsPath">参数文件路径</param>
        /// <param name="category">类型</param>
        /// <param name="sharedParamsGroupName">组名称</param>
        /// <param name="sharedParamsGroupType">参数类型</param>
        public void DefineSharedParameters(UIApplication uiApp, string sharedParamsPath, Category category, string sharedParamsGroupName, ParameterType sharedParamsGroupType)
        {
            Autodesk.Revit.ApplicationServices.Application app = uiApp.Application;
            Document doc = uiApp.ActiveUIDocument.Document;
            //创建Shared参数文件
            DefinitionFile sharedParamsFile = CreateSharedParams(app, sharedParamsPath);
            // The helper has already shown its error, so a null result simply ends the setup.
            if (sharedParamsFile == null)
                return;
            //创建组
            DefinitionGroup sharedGroup = GetOrCreateSharedParamsGroup(sharedParamsFile, sharedParamsGroupName);
            if (sharedGroup == null)
                return;
            bool bool_Visiable = category.AllowsBoundParameters;
            //创建定义
            Definition sharedParamDefinition = GetOrCreateSharedParamsDefinition(sharedGroup, sharedParamsGroupType, sharedParamsGroupName, bool_Visiable);
            //绑定参数
            BindParametersToCategory(uiApp, category, sharedParamDefinition);
        }
    }
    #endregion


}
