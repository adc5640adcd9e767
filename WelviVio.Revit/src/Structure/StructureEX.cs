/*
 * Picks table text heights and stair rebar rotation by the running Revit version, and sets a
 * category's line pattern. Each method reads Application.VersionNumber and turns it into an int
 * with ToInt(0). The size and rotation methods then branch on whether that number is 2016, or
 * above or below it. Exceptions inside the try blocks are caught and turned into fixed fallback
 * results instead of being thrown to the caller.
 */
using System.Text;
namespace WelviVio.Revit.Structure
{
    public static class StructureEX
    {

        /// <summary>
        /// 获取表格的标题高度
        /// </summary> 
        public static double GetTableHeaderTxtSize(Autodesk.Revit.DB.Document doc)
        {
            try
            {
                // A version of 2016 or lower gives 4, so "2016" returns 4 and "2019" returns 3.5.
                int ver = doc.Application.VersionNumber.ToInt(0);
                if (ver <= 2016)
                {
                    return 4;
                }

                return 3.5;//2018以后
            }
            catch (System.Exception ex)
            {
                // Any exception falls back to 3.5, the value for versions above 2016.
                return 3.5;//2018以后
            }

        }
        /// <summary>
        /// 获取表格的文字高度
        /// </summary> 
        public static double GetTableTxtSize(Autodesk.Revit.DB.Document doc)
        {

            try
            {
                int ver = doc.Application.VersionNumber.ToInt(0);
                // This test is the reverse of the header check: above 2016 gives 2.7, and 2016 or
                // lower gives 3.5. So "2016" returns 3.5 and "2020" returns 2.7.
                if (ver > 2016)
                {
                    return 2.7;//2018以后
                }

                return 3.5;
            }
            catch (System.Exception ex)
            {

                // Errors fall back to 2.7, the value for versions above 2016.
                return 2.7;
            }
        }

        /// <summary>
        /// 旋转楼梯钢筋详图
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="axis"></param>
        /// <param name="dAngle"></param>
        public static void RotateStairRebarExDim(Autodesk.Revit.DB.Element elem, Autodesk.Revit.DB.Line axis, double dAngle)
        {
            try
            {
                Autodesk.Revit.DB.Document doc = elem.Document;
                int ver = doc.Application.VersionNumber.ToInt(0);
                // Only version 2016 rotates the element by dAngle about axis. Every other version,
                // and any exception, leaves the element unchanged.
                if (ver == 2016)
                {
                    //旋转k钢筋详图,如果旋转,则需要使用此函数,所有钢筋详图元素
                    Autodesk.Revit.DB.ElementTransformUtils.RotateElement(elem.Document, elem.Id, axis, dAngle);
                }
            }
            catch (System.Exception ex)
            {

            }
        }


        /// <summary>
        /// 设置专用线型
        /// </summary>
        /// <param name="category"></param>
        /// <param name="linePatternElem"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool SetLinePattern(ref Autodesk.Revit.DB.Category category, Autodesk.Revit.DB.Element linePatternElem, Autodesk.Revit.DB.GraphicsStyleType type)
        {

            try
            {
                // Returns false without changes when either argument is null, and true only once
                // SetLinePatternId has run without throwing.
                if (category == null || linePatternElem == null)
                    return false;
                int ver = linePatternElem.Document.Application.VersionNumber.ToInt(0);
                // Sets the pattern for the given graphics style type, such as projection or cut,
                // on the category passed by ref.
                category.SetLinePatternId(linePatternElem.Id, type);
                return true;
            }
            catch (System.Exception ex)
            {
                return false;
            }

        }

    }
}
