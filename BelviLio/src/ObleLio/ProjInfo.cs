/*
 * Reads project information parameters of the current document, builds a JSON text from them and
 * writes it to a file. GetGeneralProjParam fetches each field through GetProjParam, which maps a
 * logical key to the real parameter name through ExportSetting.propRule; GetParam then scans the
 * parameter set and reads values with GetPropInfo. Pipe rack, telecom and street lamp blocks are
 * added only when a parameter group with that label exists. A missing parameter makes the result
 * false, yet the JSON is still built with empty strings. GetRoadProjParam builds a smaller JSON
 * the same way; ExportProjInfoFile only uses the general form.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using BelroVik.Utility;

using EvdeLio;

using Newtonsoft.Json;
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Text;

using Transaction = Autodesk.Revit.DB.Transaction;

namespace ObleLio
{
    class ProjInfo
    {
        /// <summary>
        /// 输出项目信息至临时文件
        /// </summary>
        /// <param name="projFilePath"></param>
        public static bool ExportProjInfoFile(string projFilePath)
        {
            bool bOK = true;


            string paramJson = "";
            // On failure a dialog is shown and nothing is written, even though a JSON text was
            // still produced.
            if (!GetGeneralProjParam(ExportSetting.curDoc, out paramJson))
            {
                TaskDialog.Show("提示", "项目信息导出失败!");
                return false;
            }


            UTF8Encoding enc = new UTF8Encoding(true);
            // The file is opened for appending, so a second call with the same path adds another
            // JSON text after the first; the byte-order mark of UTF8Encoding(true) is written only
            // when the file starts out empty.
            StreamWriter sw = new StreamWriter(projFilePath, true, enc);
            sw.Write(ExportCommonFunctions.GetUft8(ExportCommonFunctions.ConvertToJson(paramJson)));
            sw.Close();
            return bOK;
        }


        /// <summary>
        /// 道路项目
        /// </summary>
        /// <param name="document"></param>
        /// <param name="paramJson"></param>
        /// <returns></returns>
        public static bool GetRoadProjParam(Document document, out string paramJson)
        {
            bool bOK = true;

            paramJson = "";

            ProjectInfo projInfo = document.ProjectInformation;


            string profession = "", roadNames = "", projectname = "";// 项目名;
            // The && chain stops at the first missing parameter, so the values after it are never
            // read and stay empty.
            if (GetProjParam(projInfo.Parameters, "专业类型", out profession)
                && GetProjParam(projInfo.Parameters, "道路名称", out roadNames)
                && GetProjParam(projInfo.Parameters, "项目名称", out projectname)
                )
            {

            }
            else
            {
                bOK = false;
            }

            // Built whether or not every lookup succeeded, so the caller gets a JSON with empty
            // fields together with false.
            Hashtable json = new Hashtable();
            json.Add("prjName", projectname);// 项目名称
            json.Add("sysName", profession);// 专业类型
            json.Add("roadNames", roadNames);// 道路名称

            paramJson = JsonConvert.SerializeObject(json);
            return bOK;
        }

        /// <summary>
        /// 其他项目
        /// </summary>
        /// <param name="document"></param>
        /// <param name="paramJson"></param>
        /// <returns></returns>
        public static bool GetGeneralProjParam(Document document, out string paramJson)
        {
            bool bOK = true;

            paramJson = "";
            ProjectInfo projInfo = document.ProjectInformation;


            string reportType = "";// 报建大类
            string reportItem = "";// 报建事项
            string prjName = "";// 项目名
            string prjCode = "";// 案件号
            string prjIdCode = "";// 项目编号
            string buildAddress = "";// 建设地址
            string buildCompany = "";// 建设单位

            // 设计单位
            string metername = "";// 机构名称
            string meterCode = "";// 组织机构代码
            string quality = "";// 设计资质
            string headName = "";// 项目负责人名
            string register = "";// 注册执业编号
            string contactphone = "";// 单位联系电话
            string mailaddress = "";// 单位联系邮箱

            bool hasPipeRack = false;//是否包括管廊
            bool hasTelecom = false;//是否包括通信
            bool hasLampPost = false;//是否包括路灯
            string piperack_type = "";// 管廊类型
            string piperack_size = "";// 断面尺寸
            string piperack_cabincount = "";// 舱室数量
            string telecomOwnerCompany = "";// 通信权属单位
            string lampPostOwnerCompany = "";// 路灯权属单位

            // The chain stops at the first missing parameter, leaving later fields empty and
            // skipping the three optional group checks entirely.
            if (GetProjParam(projInfo.Parameters, "报建大类", out reportType)
                && GetProjParam(projInfo.Parameters, "报建事项", out reportItem)
                && GetProjParam(projInfo.Parameters, "项目名称", out prjName)
                && GetProjParam(projInfo.Parameters, "案件号", out prjCode)
                && GetProjParam(projInfo.Parameters, "项目编号", out prjIdCode)
                && GetProjParam(projInfo.Parameters, "建设地址", out buildAddress)
                && GetProjParam(projInfo.Parameters, "建设单位", out buildCompany)

                && GetProjParam(projInfo.Parameters, "机构名称", out metername)
                && GetProjParam(projInfo.Parameters, "组织机构代码", out meterCode)
                && GetProjParam(projInfo.Parameters, "设计资质", out quality)
                && GetProjParam(projInfo.Parameters, "项目负责人名称", out headName)
                && GetProjParam(projInfo.Parameters, "执业资格", out register)
                && GetProjParam(projInfo.Parameters, "联系电话", out contactphone)
                && GetProjParam(projInfo.Parameters, "电子邮箱", out mailaddress))
            {

                //是否包括管廊
                if (HasGroup(projInfo.Parameters, "管廊数据"))
                {
                    hasPipeRack = true;

                    if (GetProjParam(projInfo.Parameters, "管廊类型", out piperack_type)
                    && GetProjParam(projInfo.Parameters, "断面尺寸", out piperack_size)
                    && GetProjParam(projInfo.Parameters, "舱室数量", out piperack_cabincount))
                    {

                    }
                    else
                    {
                        bOK = false;
                    }
                }

                //是否包括通信
                if (HasGroup(projInfo.Parameters, "通信数据"))
                {
                    hasTelecom = true;

                    if (GetProjParam(projInfo.Parameters, "权属单位", out telecomOwnerCompany))
                    {
                    }
                    else
                    {
                        bOK = false;
                    }
                }

                //是否包括路灯
                if (HasGroup(projInfo.Parameters, "路灯数据"))
                {
                    hasLampPost = true;

                    if (GetProjParam(projInfo.Parameters, "权属单位", out lampPostOwnerCompany))
                    {
                    }
                    else
                    {
                        bOK = false;
                    }
                }
            }
            else
            {
                bOK = false;
            }

            Hashtable json = new Hashtable();
            json.Add("reportType", reportType);
            json.Add("reportItem", reportItem);
            json.Add("prjName", prjName);// 项目名称
            json.Add("prjCode", prjCode);// 案件号

            json.Add("buildAddress", buildAddress);// 建设地址
            json.Add("buildCompany", buildCompany);// 建设单位


            // 设计单位
            Hashtable designCompany = new Hashtable();
            designCompany.Add("name", metername);// 机构名称
            designCompany.Add("code", meterCode);// 组织机构代码
            designCompany.Add("quality", quality);// 设计资质
            designCompany.Add("headName", headName);// 项目负责人名
            designCompany.Add("register", register);// 注册执业编号
            designCompany.Add("phone", contactphone);// 单位联系电话
            designCompany.Add("mailbox", mailaddress);//单位联系邮箱
            json.Add("designCompany", designCompany);

            // 管廊
            Hashtable piperack;
            // When the group is absent the key is left out entirely instead of being written
            // empty, so readers must treat these blocks as optional.
            if (hasPipeRack)
            {
                piperack = new Hashtable();
                piperack.Add("piperack_type", piperack_type);
                piperack.Add("piperack_size", piperack_size);
                piperack.Add("piperack_cabincount", piperack_cabincount);

                json.Add("piperack", piperack);
            }

            // 通信
            Hashtable telecom;
            if (hasTelecom)
            {
                telecom = new Hashtable();
                telecom.Add("ownerCompany", telecomOwnerCompany);

                json.Add("telecom", telecom);
            }

            // 路灯
            Hashtable lampPost;
            if (hasLampPost)
            {
                lampPost = new Hashtable();
                lampPost.Add("ownerCompany", lampPostOwnerCompany);

                // This uses the key "telecom" too. When both the telecom and street-lamp groups exist,
                // the street-lamp block replaces the telecom one; both hold the same 权属单位.
                json["telecom"] = lampPost;
            }

            // 坐标转换数据
            Hashtable coordPos;
            coordPos = new Hashtable();
            coordPos.Add("type", ExportSetting.coordinate.coordtype);
            // Each point is serialized on its own first, so in the final JSON pos1 and pos2 are
            // string values holding JSON arrays, not nested arrays.
            coordPos.Add("pos1", JsonConvert.SerializeObject(ExportCommonFunctions.XYZ2DoubleArray(ExportSetting.coordinate.referencePoint)));
            coordPos.Add("pos2", JsonConvert.SerializeObject(ExportCommonFunctions.XYZ2DoubleArray(ExportSetting.coordinate.realPoint)));
            json.Add("coordPos", coordPos);

            json.Add("designFileMD5", GlobalMembers.md5);

            paramJson = JsonConvert.SerializeObject(json);
            return bOK;
        }

        /// <summary>
        /// 判断是否存在指定分组
        /// </summary>
        /// <param name="paramSet"></param>
        /// <param name="groupName"></param>
        /// <returns></returns>
        public static bool HasGroup(ParameterSet paramSet, string groupName)
        {
            // Compares the display label of each parameter's group, which LabelUtils returns in
            // Revit's interface language; returns true at the first match and false for an empty
            // set.
            bool hasGroup = false;
            foreach (Parameter par in paramSet)
            {
                string groupTypeName = "";
                groupTypeName = LabelUtils.GetLabelFor(par.Definition.ParameterGroup);
                if (groupTypeName == groupName)
                {
                    hasGroup = true;

                    return hasGroup;
                }
            }
            return hasGroup;
        }

        /// <summary>
        /// 取得参数
        /// </summary>
        /// <param name="paramSet"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool GetProjParam(Autodesk.Revit.DB.ParameterSet paramSet, string key, out string val
            )
        {
            bool bOK = true;

            string stageType = null;//项目阶段中文名
            // The rule of group 其他 names the parameter; without one, the project-information rule
            // (no group) does, else the key itself. The out parameter overwrites this first value.
            string paramName = ExportSetting.propRule.GetAlias("项目信息", key);
            if (ExportSetting.propRule.GetAlias("项目信息", "其他", key, out stageType, out paramName))
            {

            }
            else
            {
                paramName = ExportSetting.propRule.GetProjAlias(key);
            }

            // The lookup uses the resolved parameter name, not the logical key, so a rule alias
            // pointing at a missing name fails even if a parameter named like the key exists.
            if (!GetParam(paramSet, paramName, out val))
            {
                bOK = false;
            }

            return bOK;
        }

        /// <summary>
        /// 获取ParameterSet 中参数
        /// </summary>
        /// <param name="paramSet"></param>
        /// <param name="key"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        public static bool GetParam(ParameterSet paramSet, string key, out string val)
        {
            // The first parameter whose name equals the key wins. GetPropInfo runs before the name
            // check, and if it throws for the matching parameter the error is only logged, so val
            // comes back empty with true.
            foreach (Parameter param in paramSet)
            {
                string paraName = param.Definition.Name; //参数名称
                string groupName = LabelUtils.GetLabelFor(param.Definition.ParameterGroup); //分组名称
                int type = 0;
                string value = "";
                string unit = "";
                try
                {
                    GetPropInfo(param, out type, out value, out unit);
                }
                catch (Exception e)
                {
                    Debug.WriteLine(e.Message + " name=" + paraName);
                }

                if (key == paraName)
                {
                    val = value;
                    return true;
                }
            }

            // No parameter with that name: an empty value and false.
            val = "";
            return false;
        }

        /// <summary>
        /// Yes/No integers become "true" or "false". Other types start from the display string: its
        /// first space-separated token is the value and the second the unit, e.g. a double shown as
        /// "1200 mm" gives value "1200", unit "mm", type Double; a token that does not parse makes
        /// the type String. A null or blank display falls back to the raw value.
        /// </summary>
        private static void GetPropInfo(Parameter p, out int type, out string value, out string unit)
        {
            // ReSharper disable once RedundantAssignment
            unit = string.Empty; //这个变量的原义应该是参数的单位
            //如果参数是Enum
            if (p.StorageType == StorageType.Integer && p.Definition.ParameterType == ParameterType.YesNo)
            {
                type = (int)PropType.Bool;
                value = p.AsInteger() == 1 ? "true" : "false";
            }
            else
            {
                //获取参数值
                value = p.AsValueString();
                switch (p.StorageType)
                {
                    case StorageType.None:
                        if (value == null) value = string.Empty;
                        type = (int)PropType.String;
                        break;
                    case StorageType.Integer:
                        if (value == null)
                        {
                            value = p.AsInteger().ToString();
                            type = (int)PropType.Int32;
                        }
                        else
                        {
                            // Tokens after the second are dropped, so a display of "3 x 2" yields
                            // value "3" and unit "x", and the type becomes Int32.
                            string[] split = value.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                            if (split.Length == 0)
                            {
                                value = p.AsInteger().ToString();
                                type = (int)PropType.Int32;
                            }
                            else
                            {
                                value = split[0];
                                if (split.Length > 1) unit = split[1];

                                int dt;
                                type = int.TryParse(value, out dt) ? (int)PropType.Int32 : (int)PropType.String;
                            }
                        }
                        break;
                    case StorageType.Double:
                        if (value == null)
                        {
                            // Invariant culture keeps "." as the decimal mark on any locale; the
                            // raw AsDouble value is in Revit's internal units, not the displayed
                            // ones.
                            value = p.AsDouble().ToString(System.Globalization.CultureInfo.InvariantCulture);
                            type = (int)PropType.Double;
                        }
                        else
                        {
                            string[] split = value.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                            if (split.Length == 0)
                            {
                                value = p.AsDouble().ToString(System.Globalization.CultureInfo.InvariantCulture);
                                type = (int)PropType.Double;
                            }
                            else
                            {
                                value = split[0];
                                if (split.Length > 1) unit = split[1];

                                double dt;
                                type = double.TryParse(value, out dt) ? (int)PropType.Double : (int)PropType.String;
                            }
                        }
                        break;
                    case StorageType.String:
                        if (value == null)
                        {
                            value = p.AsString();
                            if (value == null)
                            {
                                value = string.Empty;
                            }
                        }
                        else
                        {
                            // An empty display string falls back to the stored string, and a null
                            // stored string becomes empty, so value is never null here.
                            if (value.Length == 0)
                            {
                                value = p.AsString();
                                if (value == null)
                                {
                                    value = string.Empty;
                                }
                            }
                        }
                        type = (int)PropType.String;
                        break;
                    case StorageType.ElementId:
                        if (value == null) value = string.Empty;
                        type = (int)PropType.String;
                        break;
                    default:
                        // Any storage type not listed throws; GetParam catches it and logs it.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
