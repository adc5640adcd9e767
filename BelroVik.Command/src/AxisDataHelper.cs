/*
 * Reads project settings stored as text parameters on the Revit document's project information,
 * parses axis-group JSON into nested lists of AxisData, and converts plan coordinates relative to
 * a base point into Revit feet. The project-information readers share one pattern. They look up a
 * named parameter, treat a missing or empty value as "not set", and split comma-separated text on
 * both the ASCII and the full-width comma. Every member is static and the class holds no state.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BelroVik.Command
{
    public class AxisDataHelper
    {
        /// <summary>
        /// 解析轴网数据json
        /// </summary>
        /// <param name="strJson"></param>
        /// <returns></returns>
        public static List<List<AxisData>> ReadJson(string strJson)
        {
            // The cast needs the top-level JSON to be an array, and each element needs an
            // "AxisData" property. Each child of that property becomes one AxisData, so
            // [{"AxisData":[a,b]},{"AxisData":[c]}] yields two groups, holding two items and one
            // item.
            JArray jobjectArray = (JArray)JsonConvert.DeserializeObject(strJson);
            List<List<AxisData>> axisGroupList = new List<List<AxisData>>();
            foreach (var item in jobjectArray)
            {
                IList<JToken> list = item["AxisData"].Children().ToList();
                List<AxisData> axisgroup = new List<AxisData>();
                foreach (var item1 in list)
                {
                    AxisData sobject = JsonConvert.DeserializeObject<AxisData>(item1.ToString());
                    axisgroup.Add(sobject);
                }
                axisGroupList.Add(axisgroup);
            }
            return axisGroupList;
        }

        /// <summary>
        /// 平移转换
        /// </summary>
        /// <param name="startX"></param>
        /// <param name="startY"></param>
        /// <param name="basePoint"></param>
        /// <returns></returns>
        public static XYZ ConvertPoint(double startX, double startY, XYZ basePoint)
        {
            
            // Subtracts the base point, then divides by 0.3048 to turn metres into feet, Revit's
            // internal length unit. Z takes no input height and is always 0 minus the base Z.
            // Example: startX 10.3048 with base X 10 gives 1 foot.
            XYZ xyz = new XYZ((startX - basePoint.X)/0.3048, (startY - basePoint.Y) / 0.3048, (0 - basePoint.Z) / 0.3048);
            return xyz;
        }

        public static XYZ GetProjectInfoCoordinateConversion(Document doc)
        {
            string basePoint = "";
            XYZ BasePoint = null;
            Parameter p = doc.ProjectInformation.LookupParameter("坐标转换");
            if (p != null)
            {
                basePoint = p.AsString();
            }
            if(!string.IsNullOrEmpty(basePoint))
            {
                string[] strs= basePoint.Split(',','，');
                if(strs.Length == 3)
                {
                    double x= Convert.ToDouble(strs[0]);
                    double y = Convert.ToDouble(strs[1]);
                    double z = Convert.ToDouble(strs[2]);
                    BasePoint = new XYZ(x, y, z);
                }
            }
            return BasePoint;
        }

        public static string GetProjectInfoBjsx(Document doc)
        {
            // Stays an empty string when the "报建事项" parameter does not exist.
            string bjsx = "";
            Parameter p = doc.ProjectInformation.LookupParameter("报建事项");
            if (p != null)
            {
                bjsx = p.AsString();
            }
            return bjsx;
        }

        /// <summary>
        /// 获取项目信息中配置的道路名称列表
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<string> GetProjectInfoRoadName(Document doc)
        {
            string roadNames = "";
            List <string> roadList = null;
            Parameter p = doc.ProjectInformation.LookupParameter("道路名称");
            if (p != null)
            {
                roadNames = p.AsString();
            }
            // The result is null, not an empty list, when the parameter is missing or blank, so
            // callers check for both. Split keeps empty entries, so "A,,B" gives three names.
            if (!string.IsNullOrEmpty(roadNames))
            {
                roadList = roadNames.Split(',', '，').ToList();
            }
            return roadList;
        }

        /// <summary>
        /// 获取项目信息中配置的立交名称列表
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<string> GetProjectInfoLijiaoName(Document doc)
        {
            string names = "";
            List<string> nameList = null;
            Parameter p = doc.ProjectInformation.LookupParameter("立交名称");
            if (p != null)
            {
                names = p.AsString();
            }
            // Same rule as the road names: null when unset, otherwise split on either comma.
            if (!string.IsNullOrEmpty(names))
            {
                nameList = names.Split(',', '，').ToList();
            }
            return nameList;
        }

        //取到SystemType属性
        public static string GetSystemType(string str)
        {
            string systemType = "";
            //如果为空
            if (str.IsEmpty())
            {
                return systemType;
            }

            //分割字符
            String[] splits = str.Split('-');

            //如果长度为2的话执行第一个
            if (splits.Length == 2)
            {
                systemType = splits[0];
            }
            //如果为3的话执行性第二个
            else if (splits.Length == 3)
            {
                systemType = splits[1];
            }
            else
            {
                systemType = "";
            }
            return systemType;
        }
    }
}
