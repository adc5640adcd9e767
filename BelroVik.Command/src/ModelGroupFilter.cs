/*
 * Selection filter that lets the user pick only groups whose stored data matches the kind of tag
 * named at construction. AllowElement reads the group's data through CommonModelSchemaManager,
 * maps the tag name to a keyword, and accepts the group when the data's "构筑物名称" entry contains
 * that keyword. References are never selectable.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using BelroVik.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelroVik.Command
{
    public class ModelGroupFilter : ISelectionFilter
    {
        /// <summary>
        /// Tag name chosen by the caller; the switch in AllowElement turns it into the keyword that
        /// is compared.
        /// </summary>
        private string modelName = "";
        public ModelGroupFilter(string name)
        {
            modelName = name;
        }
        #region ISelectionFilter 成员

        public bool AllowElement(Element element)
        {
            if (element is Group)
            {
                // A new manager is created on each call, so nothing is cached between the elements
                // Revit tests during a pick.
                CommonModelSchemaManager manager = new CommonModelSchemaManager();
                if (manager.CheckIsHaveNumData(element))
                {
                    //存在构筑物数据
                    Dictionary<string, string> dic = manager.GetData(element);
                    if (dic.ContainsKey("构筑物名称"))
                    {
                        //提取小部分构筑物模型标签模型属性 
                        string str = string.Empty;
                        // Several tag names share one keyword; for example, "隧道净空标记" maps to "隧道".
                        // A name not listed leaves str empty, and since every string contains the
                        // empty string, such a filter accepts any group that has a "构筑物名称" entry.
                        switch (modelName)
                        {
                            case "立交标记":
                            case "立交起点标记":
                            case "立交终点标记":
                                str = "立交";
                                break;
                            case "桥梁标记":
                            case "桥梁梁底标高标记":
                                str = "桥梁";
                                break;
                            case "隧道标记":
                            case "隧道起点标记":
                            case "隧道终点标记":
                            case "隧道底标高标记":
                            case "隧道净空标记":
                            case "隧道覆土标记":
                                str = "隧道";
                                break;
                            case "涵洞标记":
                            case "涵洞底标高标记":
                            case "涵洞覆土标记":
                            case "涵洞净空标记":
                                str = "涵洞";
                                break;
                            case "人行地道标记":
                            case "人行地道顶标高标记":
                            case "人行地道底标高标记":
                            case "人行地道覆土标记":
                            case "人行地道净空高度标记":
                                str = "人行地道";
                                break;
                            case "人行天桥标记":
                            case "人行天桥梁底标高标记":
                                str = "人行天桥";
                                break;
                        }
                        //数据和构筑物类型与标记对应则返回
                        if (dic.First(q=>q.Key == "构筑物名称").Value.Contains(str))
                        {
                            return true;
                        }
                    }

                }

            }
            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }

        #endregion
    }
}
