/*
 * Static helpers that read pipe and fitting geometry and parameters from Revit elements and link
 * pipe endpoints to export nodes. Size and length readers look up named parameters and treat an
 * element with both "高度" and "宽度" as rectangular. They multiply raw feet by ExportSetting.unit and
 * return 0, or -1 for the hole count, when a parameter is missing. GetEndPoint supplies the points
 * that FindsStaEndNode and JustFindsStaEndNode match against ExportSetting.pipeNodeDic and
 * ExportSetting.xujiedianDic within ExportSetting.pipeConnectDistance. ExportSetting.Init must
 * therefore have filled those fields and propRule first.
 */
using Autodesk.Revit.DB;
using WelviVio.Revit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace EvdeLio.PipeJson
{
    public class PipeBase
    {
        public string xitongfenlei;
        /// <summary>
        /// Subclasses override this to give their export fields; the base version returns an empty
        /// table.
        /// </summary>
        public virtual Hashtable GetJson()
        {
            return new Hashtable();
        }

        public static string GetLayType(Dictionary<string, string> data)
        {
            // A missing key and an empty value both fall back to "埋地".
            if (data.ContainsKey("敷设方式") && data["敷设方式"] != "")
            {
                return data["敷设方式"];
            }
            else
            {
                return "埋地";
            }
        }

        //取出管径--根据参数获取
        public static double GetNeijing(Element p)
        {
            // A rectangular element reports its "高度" in metres. Otherwise "内径" is preferred over
            // "外径", the reverse of GetWaijing. For example, 0.5 ft gives 0.1524 m, and with
            // neither parameter the result is 0.
            if (isFangguan(p))
            {
                var gaodu = p.LookupParameter("高度");
                if (gaodu != null)
                {
                    return gaodu.AsDouble() * ExportSetting.unit;
                }
                else
                    return 0;
            }
            else
            {
                var pipeWaijing = p.LookupParameter("外径");
                var pipeNeijing = p.LookupParameter("内径");
                var pam = pipeNeijing != null ? pipeNeijing : pipeWaijing;
                if (pam != null)
                {
                    return pam.AsDouble() * ExportSetting.unit;
                }
                else
                    return 0;
            }
        }

        //是否为井类型（排除异径管和弯头）
        public static bool isJingLeixing(Element element)
        {
            // An element with no value, or one that is not a FamilyInstance, is never counted.
            if (element == null)
            {
                return false;
            }

            FamilyInstance elementInstance = element as FamilyInstance;
            if (elementInstance == null)
            {
                return false;
            }

            if (elementInstance.MEPModel != null && elementInstance.MEPModel.ConnectorManager != null
                 && elementInstance.MEPModel.ConnectorManager.Connectors != null)
            {
                // More than two connectors, such as a three-way fitting, excludes the element. If
                // MEPModel or its connectors are null, this check is skipped and only the name
                // checks below apply.
                int conccetorSize = elementInstance.MEPModel.ConnectorManager.Connectors.Size;
                if (conccetorSize > 2)
                {
                    return false;
                }
            }

            // The category, family and type names must all be free of both "异径管" and "弯头" for the
            // element to count.
            if (!elementInstance.Category.Name.Contains("异径管") && !elementInstance.Category.Name.Contains("弯头"))
            {
                if (!elementInstance.Symbol.Family.Name.Contains("异径管") && !elementInstance.Symbol.Family.Name.Contains("弯头"))
                {
                    if (!elementInstance.Symbol.Name.Contains("异径管") && !elementInstance.Symbol.Name.Contains("弯头"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        //获取标准 管径
        public static double GetNormalDn(Element p)
        {
            // "直径" is tried before "工程直径". Only if both are missing does the size come from "高度"
            // for rectangular elements or from GetWaijing for others.
            var pam = p.LookupParameter("直径");
            if (pam == null)
            {
                pam = p.LookupParameter("工程直径");
            }

            if (pam != null)
            {
                return pam.AsDouble() * ExportSetting.unit;
            }
            else
            {
                if (isFangguan(p))
                {
                    // isFangguan has just confirmed that "高度" exists, so this lookup does not
                    // return null.
                    return p.LookupParameter("高度").AsDouble() * ExportSetting.unit;
                }
                else
                {
                    return GetWaijing(p);
                }
            }
        }

        //取出外径--根据参数获取
        public static double GetWaijing(Element p)
        {
            // "外径" is preferred over "内径" here. With neither parameter, the result is 0.
            if (isFangguan(p))
            {
                var gaodu = p.LookupParameter("高度");
                if (gaodu != null)
                {
                    return gaodu.AsDouble() * ExportSetting.unit;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                var pipeWaijing = p.LookupParameter("外径");
                var pipeNeijing = p.LookupParameter("内径");
                var pam = pipeWaijing != null ? pipeWaijing : pipeNeijing;
                if (pam != null)
                {
                    return pam.AsDouble() * ExportSetting.unit;
                }
                else
                    return 0;
            }
        }

        //获取宽度
        public static double GetGuankuan(Element p)
        {           
            if (p.LookupParameter("宽度") != null)
            {
                return p.LookupParameter("宽度").AsDouble() * ExportSetting.unit;
            }
            return 0;
        }

        //取出长度--根据参数获取
        public static double GetChangdu(Element p)
        {
            // Converts the raw feet from GetSrcChangdu to metres. For example, 10 ft gives 3.048
            // m.
            return GetSrcChangdu(p) * ExportSetting.unit;
        }

        //取出原始变量
        public static double GetSrcChangdu(Element p)
        {
            // The parameter name is the alias of "长度" under an empty class and group, or "长度"
            // itself when no rule exists. The value stays in feet because GetEndPoint adds it to a
            // Revit position.
            if (p.LookupParameter(ExportSetting.propRule.GetAlias("", "", "长度")) != null)
            {
                return p.LookupParameter(ExportSetting.propRule.GetAlias("", "", "长度")).AsDouble();
            }

            return 0;
        }

        public static int GetKongshu(Element p)
        {
            if (p.LookupParameter("孔数") != null)
            {
                return p.LookupParameter("孔数").AsInteger();
            }

            // -1 marks a missing "孔数", so 0 remains a valid hole count.
            return -1;
        }

        public static bool isYuanguan(Element p)
        {
            // Anything that lacks "高度" or "宽度" is treated as round.
            return !isFangguan(p);
        }

        //两点间坡度
        public static double GetPoDu(XYZ p1, XYZ p2)
        {
            // The result is rise over horizontal run. For example, (0,0,0) to (3,4,1) gives 1 / 5
            // = 0.2. Under double division, a purely vertical pair gives infinity and identical
            // points give NaN.
            double z = Math.Abs(p1.Z - p2.Z);
            XYZ newp1 = new XYZ(p1.X, p1.Y, 0);
            XYZ newp2 = new XYZ(p2.X, p2.Y, 0);
            double podu = z / newp1.DistanceTo(newp2);

            return podu;
        }

        /// <summary>
        /// Returns the name of the material element that the aliased "管材" parameter points to, or
        /// an empty string if either is absent.
        /// </summary>
        public static string GetGuancaiMing(Element p)
        {
            var pam = p.GetParameter(ExportSetting.propRule.GetAlias("", "", "管材"));
            if (pam != null && pam.AsElementId() != null)
            {
                var mat = ExportSetting.curDoc.GetElement(pam.AsElementId()) as Material;
                if (mat != null)
                {
                    return mat.Name;
                }
            }
            return "";
        }

        
        //判断是否方管
        public static bool isFangguan(Element p)
        {
            // Both parameters must exist; "高度" alone is not enough.
            return p.LookupParameter("高度") != null && p.LookupParameter("宽度") != null;
        }

        public static double GetGuangao(Element p)
        {           
            // Unlike GetNeijing, this reads "高度" whether or not the element is rectangular.
            if (p.LookupParameter("高度") != null)
            {
                return p.LookupParameter("高度").AsDouble() * ExportSetting.unit;
            }
            return 0;
        }
        
        

        //获取管道标高
        public static double GetElev(Element p, int index)
        {
            double elev = 0;
           
            // Uses the projected Z of the chosen endpoint, so index follows GetEndPoint: 0 is the
            // start and any other value the end.
            elev = Coordinate.GetProjOffXyzMi(GetEndPoint(p, index)).Z;
            return elev;
        }

        //平面距离
        public static double PlaneDistance(XYZ a, XYZ b)
        {
            // Z is dropped from both points, so (0,0,5) and (3,4,0) are 5 apart.
            XYZ na = new XYZ(a.X, a.Y, 0);
            XYZ nb = new XYZ(b.X, b.Y, 0);
            return na.DistanceTo(nb);
        }
        //根据管道几何求管道端点
        public static XYZ GetEndPoint(Element pipe, int index)
        {
            // A curve-based element returns its curve endpoint directly, so index must be 0 or 1
            // here.
            LocationCurve location = pipe.Location as LocationCurve;
            if (location != null)
            {
                return location.Curve.GetEndPoint(index);
            }

            LocationPoint point = pipe.Location as LocationPoint; //族实例是这个类型
            if (point == null)
            {
                return new XYZ(0, 0, 0);
            }

            if (index == 0)
            {
                return point.Point;
            }
            else
            {
                FamilyInstance fi = pipe as FamilyInstance;
                if (fi != null)
                {
                    // A point-based instance has no curve, so its end is found by moving its
                    // length in feet along the normalized HandOrientation. For example, a point at
                    // (2,0,0) with length 10 and hand (1,0,0) gives (12,0,0).
                    return point.Point + (fi.HandOrientation.Normalize() * (GetSrcChangdu(pipe)));
                }
            }

            // A point-located element that is not a FamilyInstance, or has no usable location,
            // falls back to the origin.
            return new XYZ(0, 0, 0);
        }

        //获取到开始结束节点
        public static void FindsStaEndNode(Element pipe, ref int stanode, ref int endnode, ref XYZ staNodePos, ref XYZ endNodePos, ref int xujiedianId, ref List<Hashtable> xujiedianDic)
        {
            // Both endpoints are handled the same way. Any node or xujiedianDic entry within
            // pipeConnectDistance in plan is a candidate, and the one nearest in 3D wins. If none
            // qualifies, a new entry is appended to the xujiedianDic parameter.
            XYZ staPoint = GetEndPoint(pipe, 0);
            XYZ endPoint = GetEndPoint(pipe, 1);
            for (int i = 0; i < 2; ++i)
            {
                bool isStart = (i == 0);
                var curPoint = isStart ? staPoint : endPoint;

                bool isCreateNode = false;
                double distance = double.MaxValue;
                NodePos sourcePos = new NodePos();
                // A planar filter and a 3D comparison mean a node directly above or below can
                // match, and the closest one by true distance is chosen.
                foreach (var nodePt in ExportSetting.pipeNodeDic)
                {
                    //计算是否是距离在范围内
                    double dist = PlaneDistance(curPoint, nodePt.pos);
                    if (dist <= ExportSetting.pipeConnectDistance)
                    {
                        double distPoint = curPoint.DistanceTo(nodePt.pos);
                        if (distPoint < distance)
                        {
                            distance = distPoint;
                            sourcePos = nodePt;
                        }
                        isCreateNode = true;
                    }
                }

                // Entries are checked after the nodes using the same running distance, so an entry
                // beats a node only if it is strictly closer.
                foreach (var xujiedian in ExportSetting.xujiedianDic)
                {
                    List<double> d = (List<double>)xujiedian["srcPt"];
                    XYZ xujiedianPos = new XYZ(d[0], d[1], d[2]);
                    //计算是否是距离在范围内
                    double dist = PlaneDistance(curPoint, xujiedianPos);
                    if (dist <= ExportSetting.pipeConnectDistance)
                    {

                        double distPoint = curPoint.DistanceTo(xujiedianPos);
                        if (distPoint < distance)
                        {
                            distance = distPoint;
                            sourcePos = new NodePos(xujiedian["id"].ToString().ToInt(), xujiedianPos);
                        }
                        isCreateNode = true;
                    }
                }

                if (isCreateNode)
                {
                    if (isStart)
                    {
                        stanode = sourcePos.nodeId.ToString().ToInt();
                        // The returned position is the pipe's own endpoint, not the matched node's
                        // position.
                        staNodePos = curPoint;
                    }
                    else
                    {
                        endnode = sourcePos.nodeId.ToString().ToInt();
                        endNodePos = curPoint;
                    }
                    continue;
                }
                //未发现节点,创建虚节点
                Hashtable hs = new Hashtable();
                hs["id"] = xujiedianId;
                hs["type"] = 0;
                hs["name"] = "";
                hs["srcPt"] = ExportCommonFunctions.XYZ2DoubleArray(curPoint);//原坐标
                XYZ newPoint = Coordinate.GetProjOffXyzMi(curPoint);
                hs["pt"] = ExportCommonFunctions.XYZ2DoubleArray(newPoint);//偏移后坐标
                xujiedianDic.Add(hs);
                if (isStart)
                {
                    stanode = xujiedianId;
                    staNodePos = staPoint;
                }
                else
                {
                    endnode = xujiedianId;
                    endNodePos = endPoint;
                }
                // Each new entry takes the next lower id. For example, a pipe with no matches and
                // xujiedianId at -1 uses -1 for its start and -2 for its end, leaving -3.
                xujiedianId--;
            }

        }

        //只找开始结束节点--不建虚节点
        public static void JustFindsStaEndNode(Element pipe, ref int stanode, ref int endnode)
        {
            // Runs the same nearest-node search as FindsStaEndNode, but only sets ids. An
            // unmatched end leaves its ref value unchanged and is only printed.
            List<Hashtable> xujiedianDic = ExportSetting.xujiedianDic;
            XYZ staPoint = GetEndPoint(pipe, 0);
            XYZ endPoint = GetEndPoint(pipe, 1);
            for (int i = 0; i < 2; ++i)
            {
                bool isStart = (i == 0);
                var curPoint = isStart ? staPoint : endPoint;

                bool isCreateNode = false;
                double distance = double.MaxValue;
                NodePos sourcePos = new NodePos();
                foreach (var nodePt in ExportSetting.pipeNodeDic)
                {
                    double dist = PlaneDistance(curPoint, nodePt.pos);
                    if (dist <= ExportSetting.pipeConnectDistance)
                    {

                        double distPoint = curPoint.DistanceTo(nodePt.pos);
                        if (distPoint < distance)
                        {
                            distance = distPoint;
                            sourcePos = nodePt;
                        }
                        isCreateNode = true;
                    }
                }

                foreach (var xujiedian in ExportSetting.xujiedianDic)
                {
                    List<double> d = (List<double>)xujiedian["srcPt"];
                    XYZ xujiedianPos = new XYZ(d[0], d[1], d[2]);
                    //计算是否是距离在范围内
                    double dist = PlaneDistance(curPoint, xujiedianPos);
                    if (dist <= ExportSetting.pipeConnectDistance)
                    {

                        double distPoint = curPoint.DistanceTo(xujiedianPos);
                        if (distPoint < distance)
                        {
                            distance = distPoint;
                            sourcePos = new NodePos(xujiedian["id"].ToString().ToInt(), xujiedianPos);
                        }
                        isCreateNode = true;
                    }
                }
                // A match skips to the next endpoint with continue, so the print below runs only
                // for an endpoint with no node in range.
                if (isCreateNode)
                {
                    if (isStart)
                        stanode = sourcePos.nodeId.ToString().ToInt();
                    else
                        endnode = sourcePos.nodeId.ToString().ToInt(); continue;
                }
                //未发现节点
                ExportCommonFunctions.dPrint(string.Format("管道id={0}没找到链接的节点!", pipe.Id));
            }

        }
    }
}
