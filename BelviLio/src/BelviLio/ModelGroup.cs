/*
 * Exports the Revit groups of the current document as JSON. ExportModelGroup walks every Group
 * element and skips those whose stored user data marks terrain. It turns each remaining group into
 * a table holding its id, its name, type fields chosen by the project's category parameter, and
 * its member ids. ExportGroupFile calls it and writes the result to a file only when it reports
 * success. Member node ids come from ExportSetting.ElementId_Node_dic, so that map must be filled
 * before export for members to get their model ids.
 */
using System.Collections.Generic;
using System.Collections;
using System.IO;
using EvdeLio;
using Autodesk.Revit.DB;
using Newtonsoft.Json;
using System.Text;
using Autodesk.Revit.DB.ExtensibleStorage;
using BelroVik.Utility;

namespace BelviLio
{
    class ModelGroup
    {
        /// <summary>
        /// Returns false and leaves any existing file untouched when ExportModelGroup fails;
        /// otherwise the file's content is replaced.
        /// </summary>
        public static bool ExportGroupFile(string groupFilePath)
        {
            bool succ = true;

            // 根据规则，构建Hashtable对象
            string groupsStr;
            if (!ExportModelGroup(out groupsStr))
                succ = false;
            else
            {
                // 向字符串中写入数据
                UTF8Encoding encoding = new UTF8Encoding(true);
                StreamWriter sw;
                // Opens in overwrite mode, so writing to an existing file replaces its content.
                sw = new StreamWriter(groupFilePath, false, encoding);
                sw.Write(ExportCommonFunctions.GetUft8(ExportCommonFunctions.ConvertToJson(groupsStr)));
                //关闭此文件
                sw.Close();
            }

            return succ;
        }

        /// <summary>
        /// 解析出模型组
        /// </summary>
        public static bool ExportModelGroup(out string groupsStr)
        {
            bool succ = true;

            // 获取项目组
            FilteredElementCollector coll = new FilteredElementCollector(ExportSetting.curDoc);
            //筛选设计内容中的组
            ICollection<Element> eles = coll.OfClass(typeof(Group)).ToElements();

            // 构建字符串
            Hashtable groupTb = new Hashtable();

            //Revit Group与node节点映射
            List<Hashtable> listGroup = new List<Hashtable>();

            // One schema manager is reused to read the user data stored on every group.
            CommonModelSchemaManager commonModelSchemaManager = new CommonModelSchemaManager();

            //对每个组
            foreach (Element groupEle in eles)
            {
                Group eachGroup = groupEle as Group;

                Hashtable groupHash = new Hashtable();

                //组ID
                ElementId groupId = eachGroup.Id;

                //组名称
                string groupName = eachGroup.Name;
                // The table is filled before the terrain check, so a skipped group's entries are
                // simply dropped.
                groupHash.Add("groupId", groupId.IntegerValue);
                groupHash.Add("groupName", groupName);

                // 1.加载用户填写的属性信息
                // 1.1 获取属性Schema
                Dictionary<string, string> userDataOfGroup = commonModelSchemaManager.GetData(groupEle);


                //对于地形不为其建组
                if (userDataOfGroup != null && userDataOfGroup.ContainsKey("中心线类型"))
                {
                    continue; //跳过地形的组
                }
                else
                {
                    // 1.2 获取组的类型（道路 结构 板块 通用组件）
                    Parameter baojianType = ExportSetting.curDoc.ProjectInformation.LookupParameter(ExportSetting.propRule.GetProjAlias("报建大类"));
                    string sBaojiandalei = baojianType.AsString();


                    if (sBaojiandalei == "道路交通")
                    {

                        // Road groups without user data get no classType or groupType at all, only
                        // id, name and nodes.
                        if (userDataOfGroup != null)
                        {
                            //道路名称
                            if (userDataOfGroup.ContainsKey("道路名称"))
                                groupHash.Add("roadName", userDataOfGroup["道路名称"]);

                            if (userDataOfGroup.ContainsKey("板块类型"))
                            {
                                // classType is 1 for plate groups, 2 for structure groups and 0
                                // when neither key is present.
                                groupHash.Add("classType", 1);
                                // groupType and plateType both hold the plate type value; the
                                // plate type wins when a group has both plate and structure keys.
                                groupHash.Add("groupType", userDataOfGroup["板块类型"]);
                                groupHash.Add("plateType", userDataOfGroup["板块类型"]); //板块类型
                            }
                            else if (userDataOfGroup.ContainsKey("结构类型"))
                            {
                                groupHash.Add("classType", 2);
                                groupHash.Add("groupType", userDataOfGroup["结构类型"]);
                                groupHash.Add("structureType", userDataOfGroup["结构类型"]);//结构类型

                                if (userDataOfGroup.ContainsKey("构筑物名称"))
                                    groupHash.Add("structureName", userDataOfGroup["构筑物名称"]);      //构筑物名称
                            }
                            else
                            {
                                groupHash.Add("classType", 0);

                            }
                        }

                    }
                    else
                    {
                        // For non-road projects without user data, no groupType is written at all.
                        if (userDataOfGroup != null)
                        {
                            // Node type takes precedence over data type; a group with neither, or
                            // with a data type other than 廊体, gets an empty groupType.
                            if (userDataOfGroup.ContainsKey("节点类型"))
                                groupHash.Add("groupType", "附属物");
                            else if (userDataOfGroup.ContainsKey("数据类型") && userDataOfGroup["数据类型"] == "廊体")
                                groupHash.Add("groupType", "廊体");
                            else
                                groupHash.Add("groupType", "");
                        }
                    }

                    // 2.生成该Group的成员关系
                    List<Hashtable> listMember = new List<Hashtable>();
                    foreach (ElementId memberId in eachGroup.GetMemberIds())
                    {
                        Hashtable memberHash = new Hashtable();
                        //记录Revit原始ElementId
                        int NodeIntId = memberId.IntegerValue;
                        //再通过Id找到模型对应的ElementId，若存在，利用ElementId.IntegerValue判断KeyElementId存在则赋真值进listmap
                        int ModelIntId = ExportSetting.ElementId_Node_dic.ContainsKey(memberId) ? ExportSetting.ElementId_Node_dic[memberId] : memberId.IntegerValue;
                        // For example, member 1234 mapped to 56 gives nodeId 56 and revitId 1234,
                        // while an unmapped member gives 1234 for both.
                        memberHash.Add("nodeId", ModelIntId);  // NodeId
                        memberHash.Add("revitId", NodeIntId);  // RevitId
                        listMember.Add(memberHash);

                    }

                    groupHash.Add("nodes", listMember);
                    listGroup.Add(groupHash);
                }
            }


            // The result is one object whose groups array holds one table per exported group, each
            // ending in its nodes array; a document with no groups gives an empty groups array.
            groupTb.Add("groups", listGroup);

            //对Hashtable序列化，得到json数据
            groupsStr = JsonConvert.SerializeObject(groupTb);

            if (groupsStr.Length == 0)
                succ = false;
            return succ;
        }
    }
}
