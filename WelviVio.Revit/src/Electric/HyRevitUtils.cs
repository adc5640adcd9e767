/*
 * Static helpers that create Revit electrical wires through Wire.Create, taking the type id from
 * wireType and the view id from view. The IList overload passes its vertices through unchanged.
 * The List overload first drops any end vertex that lies directly above or below a given
 * connector. The point-and-direction overload builds a short run from a start point at the panel
 * connector's height. No state is shared between calls.
 */
using System.Collections.Generic;

namespace WelviVio.Revit.Electric
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Electrical;

    /// <summary>
    /// HY工具类
    /// </summary>
    public class HyRevitUtils
    {
        public static IList<ElementId> GetGroupMemberIds(Autodesk.Revit.DB.Group group)
        {
            IList<ElementId> list = null;
            return list;
        }

        /// <summary>
        /// 创建导线
        /// </summary>
        /// <param name="document"></param>
        /// <param name="wireType"></param>
        /// <param name="view"></param>
        /// <param name="wiringType"></param>
        /// <param name="vertexPoints"></param>
        /// <param name="startConnectorTo"></param>
        /// <param name="endConnectorTo"></param>
        /// <returns></returns>
        public static Wire CreateWire(Document document, WireType wireType, View view, WiringType wiringType, IList<XYZ> vertexPoints, Connector startConnectorTo, Connector endConnectorTo)
        {
            Wire wire = null;
            // The vertex list reaches Wire.Create exactly as given, with no check on its count and
            // no pruning near the connectors.
            wire = Wire.Create(document, wireType.Id, view.Id, wiringType, vertexPoints, startConnectorTo, endConnectorTo);
            return wire;
        }

        /// <summary>
        /// 创建导线
        /// </summary>
        /// <param name="document"></param>
        /// <param name="wireType"></param>
        /// <param name="view"></param>
        /// <param name="wiringType"></param>
        /// <param name="vertexPoints"></param>
        /// <param name="startConnectorTo"></param>
        /// <param name="endConnectorTo"></param>
        /// <returns></returns>
        public static Wire CreateWire(Document document, WireType wireType, View view, WiringType wiringType, List<XYZ> vertexPoints, Connector startConnectorTo, Connector endConnectorTo)
        {
            Wire wire = null;

            // With fewer than two vertices there is no head and foot to test, so null is returned
            // and no wire is created.
            if (vertexPoints.Count < 2) return wire;

            // 自动避让连接件水平方向位置
            XYZ headPoint = vertexPoints[0];
            // Both end points are read before anything is removed, so the later checks still test
            // the original ends even after one has been taken out of the list.
            XYZ footPoint = vertexPoints[vertexPoints.Count-1];

            XYZ point = null;
            XYZ point2 = null;

            // 起点连接件
            if (startConnectorTo != null)
            {
                // Each end vertex is lifted to the connector's elevation, so the test compares
                // only X and Y. For example, head (10,5,0) with connector origin (10,5,3) gives
                // point (10,5,3), which matches, so the head vertex is removed and the wire starts
                // at the connector itself.
                point = new XYZ(headPoint.X, headPoint.Y, startConnectorTo.Origin.Z);

                point2 = new XYZ(footPoint.X, footPoint.Y, startConnectorTo.Origin.Z);

                if (point.IsAlmostEqualTo(startConnectorTo.Origin))
                {
                    vertexPoints.Remove(headPoint);
                }

                if (point2.IsAlmostEqualTo(startConnectorTo.Origin))
                {
                    vertexPoints.Remove(footPoint);
                }
            }

            // 终点连接件
            if(endConnectorTo != null)
            {

                // The same test runs against the end connector, using the original end points. If
                // a vertex was already removed above, List.Remove finds nothing and leaves the
                // list unchanged.
                point = new XYZ(headPoint.X, headPoint.Y, endConnectorTo.Origin.Z);

                point2 = new XYZ(footPoint.X, footPoint.Y, endConnectorTo.Origin.Z);

                if (point.IsAlmostEqualTo(endConnectorTo.Origin))
                {
                    vertexPoints.Remove(headPoint);
                }

                if (point2.IsAlmostEqualTo(endConnectorTo.Origin))
                {
                    vertexPoints.Remove(footPoint);
                }
            }

            // The caller's list has been changed in place, and it may now hold fewer than two
            // points.
            wire = Wire.Create(document, wireType.Id, view.Id, wiringType, vertexPoints, startConnectorTo, endConnectorTo);

            return wire;
        }

        /// <summary>
        /// 创建导线
        /// </summary>
        /// <param name="document"></param>
        /// <param name="wireType"></param>
        /// <param name="view"></param>
        /// <param name="wiringType"></param>
        /// <param name="start"></param>
        /// <param name="direction"></param>
        /// <param name="size"></param>
        /// <param name="panelConn"></param>
        /// <param name="endConnectorTo"></param>
        /// <returns></returns>
        public static Wire CreateWire(Document document, WireType wireType, View view, WiringType wiringType, XYZ start, XYZ direction, double size, Connector panelConn, Connector endConnectorTo)
        {
            Wire wire = null;

            List<XYZ> vertexPoints = new List<XYZ>();

            // panelConn must be non-null because its Origin sets the run's height, and it becomes
            // the wire's start connector. The start point is kept only when it differs from the
            // connector origin. For example, start (1,1,0), origin (0,0,4), direction (1,0,0) and
            // size 2 give vertices (1,1,4) and (3,1,4). With start (0,0,0), only (2,0,4) is kept.
            XYZ _start = new XYZ(start.X, start.Y, panelConn.Origin.Z);

            // The end lies size times the length of direction away from the lifted start, since
            // direction is used as given.
            XYZ _end = new XYZ(start.X, start.Y, panelConn.Origin.Z) + direction * size;

            if(!_start.IsAlmostEqualTo(panelConn.Origin)) vertexPoints.Add(_start);

            vertexPoints.Add(_end);

            wire = Wire.Create(document, wireType.Id, view.Id, wiringType, vertexPoints, panelConn, endConnectorTo);
            return wire;
        }
    }
}
