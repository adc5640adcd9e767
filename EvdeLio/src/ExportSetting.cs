/*
 * Holds the export run's shared state in static fields and builds it from the active Revit
 * document. Init must run first: it stores the application and document, sets dllDir, replaces the
 * node maps and lists, loads a PropRule from a JSON file beside the assembly, and reads the pipe
 * connection distances from an INI file in the same folder. It then checks project-information
 * parameters and sets the coordinate. PropRule maps family, group and property names to aliases
 * for the rest of the export, while NodePos, RoadLineType and the road-info classes carry data
 * between stages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BelroVik.Utility;
using System.Reflection;

namespace EvdeLio
{
    public class ExportSetting
    {
        /// <summary>
        /// Both maps are replaced with empty dictionaries on every Init call, so entries from an
        /// earlier run are dropped rather than merged.
        /// </summary>
        public static Dictionary<int, ElementId> Node_ElementId_dic;    //node--revit元素  
        public static Dictionary<ElementId, int> ElementId_Node_dic;    //revit元素----node

        /// <summary>
        /// Each Hashtable holds "id", "type", "name", "srcPt" and "pt". PipeBase's endpoint
        /// searches read "srcPt" as a List&lt;double&gt; of X, Y, Z and parse "id" as the node id.
        /// </summary>
        public static List<Hashtable> xujiedianDic;                     //虚节点dic,存放虚节点结果 
        //给管道之间连接做准备，
        public static List<NodePos> pipeNodeDic;                //解析界面json生成节点列表，每次做计算，就是统计节点

        /// <summary>
        /// Replaced by each SetCoordnate call and holds the reference point and converted real
        /// point passed to it.
        /// </summary>
        public static  Coordinate coordinate;
        public static string baojiandalei;  //报建大类
        public static string baojianshixiang;  //报建事项

        public static string outdir;
        public static string filename;
        public static string tempdir;
        public static string njmName;

        public static Document curDoc;
        public static string dllDir;     //梳理dll路径  

        public static string dwgPath;   //代码导出dwg路径  
        public static string dwgDir;    //导出dwg文件存储路径  

        public static PropRule propRule;

        /// <summary>
        /// Revit returns lengths in feet, so multiplying by 0.3048 gives metres and dividing turns
        /// a metre value into feet.
        /// </summary>
        public static double unit = 0.3048;                       //单位转换从feet--> m  

        public static UIApplication application;

        public static CommonModelSchemaManager commonSchemaManager;

        /// <summary>
        /// Both values are stored in feet because Init divides the INI metre values by unit.
        /// PipeBase's endpoint searches compare only the planar distance with pipeConnectDistance,
        /// so at 0 an endpoint matches only a node at the same X and Y.
        /// </summary>
        public static double pipeConnectDistance = 0;
        public static double pipeConnectHeightDistance = 0;

        /// <summary>
        /// Replaces any existing manager with a new one; Init does the same, so this is only needed
        /// to reset the manager without a full Init.
        /// </summary>
        public static bool InitCommonModelSchemaManager()
        {
            commonSchemaManager = new CommonModelSchemaManager();
            return true;
        }

        public static bool Init(ref UIApplication app)
        {
            // Must come first: it sets curDoc, which GetSystemType and the parameter checks below
            // read.
            ExportSetting.SetAppLication(ref app);
            // dllDir has to be set before new PropRule below, because the PropRule constructor
            // builds its JSON path from ExportSetting.dllDir.
            dllDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            Node_ElementId_dic = new Dictionary<int, ElementId>();
            ElementId_Node_dic = new Dictionary<ElementId, int>();
            ExportSetting.xujiedianDic = new List<Hashtable>();
            pipeNodeDic = new List<NodePos>();
            ExportSetting.propRule = new PropRule();
            commonSchemaManager = new CommonModelSchemaManager();
            // The INI value is read in metres and converted to feet. For example,
            // ConnectDistance=0.5 gives 0.5 / 0.3048 ≈ 1.64 ft.
            pipeConnectDistance = ExportCommonFunctions.GetPrivateProfileString1("Pipe", "ConnectDistance", dllDir + "\\QuabeNixExportSetting.ini").ToDouble(0) / unit;
            pipeConnectHeightDistance = ExportCommonFunctions.GetPrivateProfileString1("Pipe", "ConnectHeightDistance", dllDir + "\\QuabeNixExportSetting.ini").ToDouble(0) / unit;
            // Init returns true only if both 报建 parameters exist and the four project parameters
            // checked below are all present. On false, every field set above stays set.
            if (GetSystemType())
            {
                // SetCoordnate always returns true, so this branch depends only on GetSystemType
                // and the parameter lookups.
                if (SetCoordnate(Coordinate.TYPE.Org, new XYZ(0, 0, 0), ExportCommonFunctions.GetProjectInfoCoordinateConversion(app.ActiveUIDocument.Document)))
                {
                    if (curDoc.ProjectInformation.LookupParameter("坐标转换") != null &&
                        curDoc.ProjectInformation.LookupParameter("组织机构代码") != null &&
                        curDoc.ProjectInformation.LookupParameter("执业资格") != null &&
                        curDoc.ProjectInformation.LookupParameter("设计资质") != null)
                        return true;
                }
            }
            return false;
        }

        public static bool GetSystemType()
        {
            // Reads from curDoc, so SetAppLication must have run. If either parameter is missing,
            // it returns false and leaves baojiandalei and baojianshixiang at their previous
            // values.
            Parameter pam1 = curDoc.ProjectInformation.LookupParameter("报建大类");
            Parameter pam2 = curDoc.ProjectInformation.LookupParameter("报建事项");
            if (pam1 != null && pam2 != null)
            {
                ExportSetting.baojiandalei = pam1.AsString();
                ExportSetting.baojianshixiang = pam2.AsString();
            }
            else
                return false;
            return true;
        }

        public static bool SetCoordnate(Coordinate.TYPE coordtype, XYZ referPoint, XYZ realPoint)
        {
            // Each call builds a new Coordinate and discards the previous one, so the last call
            // wins.
            coordinate = new Coordinate();
            coordinate.coordtype = coordtype;
            coordinate.referencePoint = referPoint;
            coordinate.realPoint = realPoint;   //这里需要 传入坐标系转换后的实际点  
            return true;
        }
        public static void SetOutdir(string pm_outdir)
        {
            ExportSetting.outdir = pm_outdir;
            // The GUID "N" format is 32 hex digits without hyphens, so every call gives a new
            // subfolder path under outdir. Path.Combine only builds the string and does not create
            // the folder.
            ExportSetting.tempdir = Path.Combine(outdir, Guid.NewGuid().ToString("N"));  //不能重复
        }
        public static void SetAppLication(ref UIApplication app)
        {
            ExportSetting.application = app;
            // curDoc follows the active UI document at the time of the call, not any document
            // opened later.
            curDoc = app.ActiveUIDocument.Document;
        }
    }

    public class GlobalMembers
    {
        public static string md5;
    }


    /// <summary>
    /// As a struct, a default NodePos has nodeId 0 and a null pos.
    /// </summary>
    public struct NodePos
    {
        public int nodeId;
        public XYZ pos;
        public NodePos(int pnodeId, XYZ pPos)
        {
            nodeId = pnodeId;
            pos = pPos;
        }
    }

    public class RuleItem
    {
        public string className, propGroupName, propName,
                    propGroupOtherName, propOtherName;
    }

    public class PropRule
    {
        public Dictionary<string, RuleItem> propItems;
        public PropRule()
        {
            // Each call rebuilds propItems from the JSON file. A missing file makes the
            // StreamReader throw.
            propItems = new Dictionary<string, RuleItem>();
            string jsonFile = Path.Combine(ExportSetting.dllDir, "南京revit属性导出规则.json");
            Encoding encoding = new UTF8Encoding(true);
            string jsonStr = string.Empty;
            using (StreamReader sr = new StreamReader(jsonFile, encoding))
            {
                jsonStr = sr.ReadToEnd();
            }
            // The file must be a JSON object whose "propRules" array holds objects with the five
            // fields read below.
            Newtonsoft.Json.Linq.JObject jObj = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(jsonStr);
            Newtonsoft.Json.Linq.JArray jSubSysMapping = jObj["propRules"] as Newtonsoft.Json.Linq.JArray;
            foreach (Newtonsoft.Json.Linq.JToken subsys in jSubSysMapping)
            {
                Newtonsoft.Json.Linq.JObject propRule = (Newtonsoft.Json.Linq.JObject)subsys;
                RuleItem ruleItem = new RuleItem();
                // A rule without one of these fields makes the JObject indexer return null, and
                // ToString then throws.
                ruleItem.className = propRule["族名称"].ToString();
                ruleItem.propGroupName = propRule["属性组"].ToString();
                ruleItem.propName = propRule["属性名"].ToString();
                ruleItem.propGroupOtherName = propRule["属性组别名"].ToString();
                ruleItem.propOtherName = propRule["属性名别名"].ToString();
                // The key joins class, group and name with "-". For example, class "A", an empty
                // group and name "B" give "A--B", which is the form the two-argument GetAlias and
                // GetProjAlias look up.
                string key = ruleItem.className + "-" + ruleItem.propGroupName + "-" + ruleItem.propName;
                // The indexer overwrites, so a later rule with the same key replaces an earlier
                // one.
                propItems[key] = ruleItem;
            }
        }
        /// <summary>
        /// When no rule matches, the out values echo the inputs and the method returns false, so
        /// callers can still use the results and check whether an alias was found.
        /// </summary>
        public bool GetAlias(string className, string propGroupName, string propName, out string propGroupOtherName, out string propOtherName)
        {
            string key = className + "-" + propGroupName + "-" + propName;
            if (!propItems.ContainsKey(key))
            {
                propGroupOtherName = propGroupName;
                propOtherName = propName;
                return false;
            }
            propGroupOtherName = propItems[key].propGroupOtherName;
            propOtherName = propItems[key].propOtherName;
            return true;
        }
        /// <summary>
        /// Falls back to propName when no rule matches. PipeBase calls it with empty class and
        /// group, so the key becomes "--长度" or "--管材".
        /// </summary>
        public string GetAlias(string className, string propGroupName, string propName)
        {
            string propOtherName;
            string key = className + "-" + propGroupName + "-" + propName;
            if (!propItems.ContainsKey(key))
            {
                propOtherName = propName;
            }
            else
            {
                propOtherName = propItems[key].propOtherName;
            }
            return propOtherName;
        }
        /// <summary>
        /// Unlike the overload above, an unmatched key returns an empty string instead of the input
        /// name.
        /// </summary>
        public string GetAlias(string className, string propName)
        {
            string propOtherName;
            string key = className + "--" + propName;
            if (!propItems.ContainsKey(key))
            {
                return "";
            }
            else
            {
                propOtherName = propItems[key].propOtherName;
            }
            return propOtherName;
        }
        public string GetProjAlias(string propName)
        {
            string propOtherName;
            // Matches rules whose class is "项目信息" and whose group is empty; an unmatched name is
            // returned unchanged.
            string key = "项目信息--" + propName;
            if (!propItems.ContainsKey(key))
            {
                return propName;
            }
            else
            {
                propOtherName = propItems[key].propOtherName;
            }
            return propOtherName;
        }
    }

    public class RoadLineType
    {
        public enum Type
        {
            RoadLine,           //路线
            RoadArc             //圆弧
        }
        public Curve curve;
        public Type type;
        public XYZ sta, end;
        public XYZ onArc;
        public double len;
        public ElementId id;
        public RoadLineType()
        {
            // Each new instance is a straight road line until type is set to RoadArc.
            type = Type.RoadLine;
        }
        

    }

    //审查施工平面布置专业参数
    public class ShenChaRoadInfo
    {
        public List<FragmentationData> lstFragmentationData { get; set; } = new List<FragmentationData>();

        public string SaveToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        public void LoadJson(string jsonstr)
        {
            // The JSON is deserialized into a separate instance, and each public property is then
            // copied onto this one by reflection. That lets this instance load data in place, and
            // every property is overwritten, including lstFragmentationData.
            ShenChaRoadInfo shenCha = Newtonsoft.Json.JsonConvert.DeserializeObject<ShenChaRoadInfo>(jsonstr);
            System.Reflection.PropertyInfo[] listProp = shenCha.GetType().GetProperties();
            foreach (var prop in listProp)
            {
                prop.SetValue(this, prop.GetValue(shenCha), null);
            }
        }
    }

    public class FragmentationData
    {
        public string FragmentationName { get; set; }//分段名称
        public string RoadClass { get; set; }//道路等级
        public string DesignSpeed { get; set; }//设计速度
        public string CrossSectionStyle { get; set; }//横断面类型
        public string CheDaoType { get; set; }//车道布置方式
        public int CheDaoNum { get; set; }//车道数量
        public string FragProjectName { get; set; }//工程项目名称
        public string RoadGrade { get; set; }
        public int LaneNumber { get; set; }
        public double StandardWidth { get; set; }
    }
}
