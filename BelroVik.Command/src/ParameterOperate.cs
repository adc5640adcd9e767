/*
 * Creates shared parameters in a shared parameter file and binds them to document categories as
 * instance parameters. InsertSharedParameter is the main path: it opens the file through
 * GetSharedParamFile and finds or creates the group and each definition. It then gets from
 * BindSharedParamterToInstance a binding that keeps any categories already bound, and inserts or
 * reinserts that binding. InsertSharedParameter starts no transaction, so binding changes need one
 * open in the caller. AddSharedPara is a separate route that wraps BradaDor.SetInstanceParameter
 * in its own transaction.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using WelviVio.LIB;
using WelviVio.Revit;

namespace BelroVik.Command
{
    public class ParameterOperate
    {
        /// <summary>
        /// Returns false without calling BradaDor when the data file does not exist. The category
        /// passed on is the element's own, cast from its integer id. Any exception rolls the
        /// transaction back and is thrown again to the caller.
        /// </summary>
        public static bool AddSharedPara(UIApplication uiApp, Document doc,Element element,List<string> listPro, string groupName)
        {
            var result = false;
            Transaction trans = new Transaction(doc, "add para");
            try
            {
                trans.Start();
                var sharePath =  Product.DataLocation + "\\BelroVikShareData.txt";
                if (File.Exists(sharePath))
                {
                    result = BradaDor.SetInstanceParameter(uiApp, sharePath, groupName, listPro, (BuiltInCategory)element.Category.Id.IntegerValue, true);
                }
                trans.Commit();
            }
            catch (Exception e)
            {
                trans.RollBack();
                e.ToString();
                throw e;
            }
            return result;
        }



        #region 新接口-------------------------------------------------

        /// <summary>
        /// 构建雨污管上下游的自定义参数
        /// </summary>
        /// <param name="doc"></param>
        public static void SetStraeamShareParameters(Document doc)
        {
            #region 为雨污管设置属性
            // Each tuple holds the name, the parameter type and the UserModifiable flag; both
            // entries here are text parameters that users cannot modify.
            var parameters = new List<Tuple<string, ParameterType, bool>>()
            {
                new Tuple<string, ParameterType, bool>("上游管道", ParameterType.Text, false),
                new Tuple<string, ParameterType, bool>("下游管道", ParameterType.Text, false),
            };
            InsertSharedParameter(doc, BuiltInCategory.OST_PipeCurves, "雨污管上下游", parameters, true);
            #endregion
        }

        /// <summary>
        /// 构建自定义参数
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="categoryType">参数应用的类别</param>
        /// <param name="groupName"></param>
        /// <param name="parameters"></param>
        /// <param name="visible"></param>
        /// <returns></returns>
        public static bool InsertSharedParameter(
            Document doc,
            BuiltInCategory categoryType,
            string groupName,
            List<Tuple<string, ParameterType, bool>> parameters,
            bool visible)
        {
            // If this path is rooted, Path.Combine in GetSharedParamFile returns it unchanged and
            // UserDataLocation plays no part.
            var sharedParamfile = Product.DataLocation + "\\BelroVikShareData.txt";
            var bSuccess = false;
            // A null doc, an empty group name or an empty list returns false. A null parameters
            // list with a valid doc and group name throws here, before the try.
            if (doc == null || string.IsNullOrEmpty(groupName) || !(parameters.Count > 0))
            {
                return bSuccess;
            }

            try
            {
                var definitionFile = GetSharedParamFile(doc, sharedParamfile);

                //参数组名称
                var groups = definitionFile.Groups;
                // The groups indexer gives null when no group has that name, so the group is
                // created on first use and reused on later calls; definitions below follow the
                // same pattern.
                var group = groups[groupName];
                if (group == null)
                {
                    group = groups.Create(groupName);
                }

                if (group == null)
                {
                    throw new Exception("Failed to get or create group: " + groupName);
                }

                foreach (var parameter in parameters)
                {
                    //参数名称
                    var definition = group.Definitions[parameter.Item1];
                    if (definition == null)
                    {
                        //创建实例参数
                        var options = new ExternalDefinitionCreationOptions(parameter.Item1, parameter.Item2)
                        {
                            Visible = visible,
                            UserModifiable = parameter.Item3
                        };
                        definition = group.Definitions.Create(options);
                    }

                    // A null binding, for example when the definition is already bound to this
                    // category or is bound as a type parameter, skips that parameter while success
                    // is still reported.
                    var instanceBinding = BindSharedParamterToInstance(doc, definition, categoryType);
                    if (instanceBinding == null)
                    {
                        continue;
                    }

                    // ReInsert replaces an existing binding with the widened category set; Insert
                    // adds the first binding.
                    if (doc.ParameterBindings.Contains(definition))
                    {
                        doc.ParameterBindings.ReInsert(definition, instanceBinding);
                    }
                    else
                    {
                        doc.ParameterBindings.Insert(definition, instanceBinding);
                    }
                }

                // True only when no exception occurred. An exception is written to Trace and
                // leaves the result false, but bindings made before it are not undone here.
                bSuccess = true;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }

            return bSuccess;
        }

        /// <summary>
        /// 设置样板共享参数文件
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="sharedParamfile"></param>
        /// <returns></returns>
        protected static DefinitionFile GetSharedParamFile(Document doc, string sharedParamfile)
        {
            //创建参数文件路径
            var sharedParamFilePath = Path.Combine(Product.UserDataLocation, sharedParamfile);
            // A missing file is created empty so Revit can open it; a failure to create it is
            // thrown again as a plain Exception naming the path.
            if (!File.Exists(sharedParamFilePath))
            {
                try
                {
                    var stream = File.CreateText(sharedParamFilePath);
                    stream.Close();
                }
                catch (Exception)
                {
                    throw new Exception("Can not create shared parameter file: " + sharedParamFilePath);
                }
            }

            //指定共享参数txt文档。读取共享参数文件的定义
            doc.Application.SharedParametersFilename = sharedParamFilePath;
            var definitionFile = doc.Application.OpenSharedParameterFile();
            if (definitionFile == null)
            {
                throw new Exception("Can not open shared parameter file!");
            }

            return definitionFile;
        }

        /// <summary>
        /// 绑定参数到项目
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="definition"></param>
        /// <param name="categoryType"></param>
        /// <returns></returns>
        protected static InstanceBinding BindSharedParamterToInstance(Document doc, Definition definition, BuiltInCategory categoryType)
        {
            if (doc == null || definition == null)
                return null;
            var category = doc.Settings.Categories[categoryType];
            if (category == null)
                return null;

            var categorySet = doc.Application.Create.NewCategorySet();
            var map = doc.ParameterBindings;
            //很重要：judge wether parameter is inserted or not
            if (map.Contains(definition))
            {
                var binding = map[definition] as ElementBinding;
                if (binding == null) { return null; }
                else
                {
                    // Only an existing instance binding is extended; a binding of another kind
                    // returns null and is left as it is.
                    if (binding.GetType() != typeof(InstanceBinding))
                        return null;
                    //binding to the category is exist already on this definition
                    if (binding.Categories.Contains(category))
                        return null;
                    //keep the already exist category
                    foreach (Category item in binding.Categories)
                    {
                        categorySet.Insert(item);
                    }
                }
            }

            // For example, a definition already bound to Doors and now requested for Pipes gets
            // the set {Doors, Pipes}, so ReInsert does not drop Doors.
            categorySet.Insert(category);
            var instanceBinding = doc.Application.Create.NewInstanceBinding(categorySet);
            return instanceBinding;
        }
        #endregion
    }
}
