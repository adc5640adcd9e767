/*
 * Shifts Revit points by the offset in the shared ExportSetting.coordinate.realPoint, optionally
 * scaling them by ExportSetting.unit first; when no offset is set, the point comes back unshifted.
 */
#region Namespaces
using Autodesk.Revit.DB;
#endregion

namespace EvdeLio
{
    public class Coordinate
    {
        public TYPE coordtype;
        public XYZ referencePoint;
        public XYZ realPoint;
        public enum TYPE {
            Base=1, Org
        }
        /// <param name="a"> 为了适应多种坐标系，简化运算形式, </param>
        public static XYZ GetProjOffXyz(XYZ a)    // 更改坐标系
        {
            XYZ xyz = ExportSetting.coordinate.realPoint;
            if (xyz == null)
                return a;
            return a + new XYZ(xyz[0], xyz[1], xyz[2]);
        }
        public static XYZ GetProjOffXyzMi(XYZ a)    // 更改坐标系-毫米
        {
            XYZ xyz = ExportSetting.coordinate.realPoint;            
            // Scaling comes before the offset, so the offset is in scaled units: with unit 2 and
            // offset (10,0,0), a=(1,0,0) gives (12,0,0).
            XYZ ax= new XYZ(a.X * ExportSetting.unit, a.Y * ExportSetting.unit, a.Z * ExportSetting.unit);
            if (xyz == null)
                return ax;
            return ax + new XYZ(xyz[0], xyz[1], xyz[2]);
        }
    
    }



}
