/*
 * Wraps ElementTransformUtils to rotate, move and mirror family instances, pipes, ducts, text
 * notes and other elements, returning a message string where empty means success. Rotations
 * convert degrees to radians and turn about a vertical axis through the instance's location or a
 * base point, or about an axis along a given vector. The field icElementId is shared state:
 * GetRotateFI fills it from the constructor's list, and some overloads replace it with a single
 * id. Several methods move an element by a vector and straight back, leaving its position
 * unchanged. Every call edits the model and needs an open transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    public class HYRotateFamilyInstance
    {
        /// <summary>
        /// Set only by the list-taking constructor; the parameterless constructor leaves it null,
        /// so RotateElem(doc, degree) depends on the other constructor.
        /// </summary>
        IList<Autodesk.Revit.DB.Element> listElement = null;
        /// <summary>
        /// Ids handed to RotateElements; GetRotateFI appends to it, and the single-instance
        /// overloads replace it.
        /// </summary>
        ICollection<ElementId> icElementId = new List<ElementId>();
        public HYRotateFamilyInstance()
        {

        }
        public HYRotateFamilyInstance(IList<Autodesk.Revit.DB.Element> IlistElem)
        {
            this.listElement = IlistElem;
        }

        /// <summary>
        /// 获取旋转实体中的族实例
        /// </summary>
        private Autodesk.Revit.DB.Element GetRotateFI()
        {
            Autodesk.Revit.DB.Element elem = null;
            // Every element's id is collected, not just the family instance's, so the whole
            // selection rotates together. If several family instances are present, the last one
            // found is returned.
            foreach (var item in listElement)
            {
                if (item is FamilyInstance)
                {
                    elem = item;
                }
                this.icElementId.Add(item.Id);
            }
            return elem;
        }

        /// <summary>
        /// 族实例的轴线
        /// </summary>
        private Autodesk.Revit.DB.Line GeElemettAxis(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Element elem)
        {
            Autodesk.Revit.DB.Line lineAxis = null;
            // Only family instances get an axis; others return null. CreatHYLine is given the
            // location point and direction (0,0,1), and the cast to LocationPoint assumes a
            // point-based instance.
            if (elem is Autodesk.Revit.DB.FamilyInstance)
            {
                Location location = elem.Location;
                LocationPoint point = location as LocationPoint;
                XYZ locationPnt = point.Point;
                lineAxis = doc.CreatHYLine(locationPnt, new XYZ(0, 0, 1), false);
            }
            return lineAxis;
        }

        /// <summary>
        /// 根据设置的实体、角度旋转模型
        /// </summary>
        public string RotateElem(Autodesk.Revit.DB.Document doc, double degree)
        {
            string errString = "";
            Element element = null;
            // Null means the list held no FamilyInstance, and nothing is rotated.
            element = GetRotateFI();
            if (null == element)
            {
                errString = "选择的旋转实体集合，\n其中必须包含一个族实例，\n且仅可有一个族实例！";
                return errString;
            }
            Autodesk.Revit.DB.Line lineAxis = GeElemettAxis(doc, element);
            // For example, 90 degrees becomes 90 / 180 × π ≈ 1.5708 radians, the unit
            // RotateElements expects.
            double angle = degree / 180 * System.Math.PI;
            ElementTransformUtils.RotateElements(doc, this.icElementId, lineAxis, angle);
            return errString;
        }

        /// <summary>
        /// 旋转图元
        /// </summary>
        public string RotateElem(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.FamilyInstance fi, double degree)
        {
            string errString = "";
            if (null == fi)
            {
                errString = "族实例不能为空！";
                return errString;
            }
            Autodesk.Revit.DB.Line lineAxis = GeElemettAxis(doc, fi);
            double angle = degree / 180 * System.Math.PI;
            // Replacing the collection ensures only this instance rotates, discarding any ids
            // gathered by GetRotateFI.
            this.icElementId = new List<ElementId>();
            this.icElementId.Add(fi.Id);
            ElementTransformUtils.RotateElements(doc, this.icElementId, lineAxis, angle);
            return errString;
        }

        /// <summary>
        ///  旋转图元
        /// </summary>
        public string RotateElem(Autodesk.Revit.DB.Document doc, ICollection<ElementId> icElemId, double degree, XYZ basePoint)
        {
            string errString = "";
            if (null == icElemId || icElemId.Count < 1)
            {
                errString = "旋转列表不能为空！";
                return errString;
            }
            // Builds a vertical segment from basePoint one unit up, which MakeUnBound turns into
            // the unbounded axis that is passed on.
            HYLine hyLineAxis = new HYLine(basePoint, basePoint.Add(new XYZ(0, 0, 1)));
            hyLineAxis.MakeUnBound();
            Autodesk.Revit.DB.Line lineAxis = hyLineAxis.Line;
            double angle = degree / 180 * System.Math.PI;
            ElementTransformUtils.RotateElements(doc, icElemId, lineAxis, angle);
            return errString;
        }
        /// <summary>
        /// Unlike the other overloads, the axis direction comes from vector, so any axis through
        /// basePnt can be used.
        /// </summary>
        public string RotateElem(Autodesk.Revit.DB.FamilyInstance fi, XYZ basePnt, XYZ vector, double degree)
        {
            if (null == fi) return "族实例不能为空！";
            Autodesk.Revit.DB.Document doc = fi.Document;
            Autodesk.Revit.DB.Line lineAxis = doc.CreatHYLine(basePnt, vector, false);
            double angle = degree / 180 * System.Math.PI;
            this.icElementId = new List<ElementId>();
            this.icElementId.Add(fi.Id);
            ElementTransformUtils.RotateElements(doc, this.icElementId, lineAxis, angle);
            return "";
        }


        /// <summary>
        /// Same rotation as the overload above, but it uses RotateElement on the single id and
        /// leaves the shared collection untouched.
        /// </summary>
        public string RotatesElem(Autodesk.Revit.DB.FamilyInstance fi, XYZ basePnt, XYZ vector, double degree)
        {
            if (null == fi) return "族实例不能为空！";
            Autodesk.Revit.DB.Document doc = fi.Document;
            Autodesk.Revit.DB.Line lineAxis = doc.CreatHYLine(basePnt, vector, false);
            double angle = degree / 180 * System.Math.PI;
            ElementTransformUtils.RotateElement(doc, fi.Id, lineAxis, angle);
            return "";
        }

        /// <summary>
        ///  移动实体 - 使用族实例的坐标原点作为移动基点
        /// </summary>
        public string MoveElem(Autodesk.Revit.DB.FamilyInstance fi, XYZ moveToPoint)
        {
            if (null == fi) return "族实例不能为空！";
            Autodesk.Revit.DB.Document doc = fi.Document;
            // The move vector is target minus current location. For example, location (1,2,0) and
            // target (4,6,0) give (3,4,0).
            XYZ locPoint = ((fi.Location as Autodesk.Revit.DB.LocationPoint).Point);
            Autodesk.Revit.DB.XYZ moveVector = moveToPoint.Subtract(locPoint);
            ElementTransformUtils.MoveElement(doc, fi.Id, moveVector);
            return "";
        }

        /// <summary>
        /// 移动元素 ，指定移动向量 通用的移动元素
        /// </summary>
        public string MoveElem(XYZ moveVector,Autodesk.Revit.DB.FamilyInstance fi)
        {
            if (null == fi) return "族实例不能为空！";
            Autodesk.Revit.DB.Document doc = fi.Document;
            ElementTransformUtils.MoveElement(doc, fi.Id, moveVector);
            return "";
        }

        /// <summary>
        ///  移动族实例
        /// </summary>
        public string MoveFamilyInstance(Autodesk.Revit.DB.FamilyInstance fi, XYZ moveToPoint)
        {
            if (null == fi) return "族实例不能为空！";
            Autodesk.Revit.DB.Document doc = fi.Document;
            // Despite its name, moveToPoint is used as a vector. The second move reverses the
            // first, so the net displacement is zero.
            ElementTransformUtils.MoveElement(doc, fi.Id, moveToPoint);
            ElementTransformUtils.MoveElement(doc, fi.Id, -1 * moveToPoint);
            return "";
        }

        public void MovePiping(Autodesk.Revit.DB.Plumbing.Pipe pipe)
        {
            Autodesk.Revit.DB.Document doc = pipe.Document;
            HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> hyPipe = new HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(pipe);
            // The direction is BasisX of the end connector's coordinate system, obtained through
            // HYPiping. The 0.001 step out and back leaves the pipe where it was.
            XYZ moveVector = hyPipe.EndConnector.Connector.CoordinateSystem.BasisX;
            ElementTransformUtils.MoveElement(doc, pipe.Id, 0.001 * moveVector);
            ElementTransformUtils.MoveElement(doc, pipe.Id, -0.001 * moveVector);

        }

        public void MovePiping(Autodesk.Revit.DB.Plumbing.Pipe pipe, XYZ baseVector)
        {
            Autodesk.Revit.DB.Document doc = pipe.Document;
            HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> hyPipe = new HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(pipe);
            ElementTransformUtils.MoveElement(doc, pipe.Id, 0.001 * baseVector);
            ElementTransformUtils.MoveElement(doc, pipe.Id, -0.001 * baseVector);
        }

        /// <summary>
        ///  移动管道
        /// </summary>
        /// <param name="duct">风管</param>
        public void MovePiping(Autodesk.Revit.DB.Mechanical.Duct duct)
        {
            Autodesk.Revit.DB.Document doc = duct.Document;
            HYPiping<Autodesk.Revit.DB.Mechanical.Duct> hyDuct = new HYPiping<Autodesk.Revit.DB.Mechanical.Duct>(duct);
            XYZ moveVector = hyDuct.EndConnector.Connector.CoordinateSystem.BasisX;
            ElementTransformUtils.MoveElement(doc, duct.Id, 0.001 * moveVector);
            ElementTransformUtils.MoveElement(doc, duct.Id, -0.001 * moveVector);
            // Regenerate runs after the duct's two moves; the pipe overloads do not call it.
            doc.Regenerate();
        }

        public void MovePiping(Autodesk.Revit.DB.Element elem,XYZ vector)
        {
            Autodesk.Revit.DB.Document doc = elem.Document;
            // Same out-and-back move for any element, by 0.001 × vector, followed by regeneration.
            ElementTransformUtils.MoveElement(doc, elem.Id, 0.001 * vector);
            ElementTransformUtils.MoveElement(doc, elem.Id, -0.001 * vector);
            doc.Regenerate();
        }

        /// <summary>
        ///  根据向量移动多个图元
        /// </summary>
        public void MoveElements(XYZ moveVector,IList<Element> listElem)
        {
            // The document is taken from the first element, so the list must hold at least one
            // element, and every element must belong to that document.
            Document doc = listElem[0].Document;
            List<ElementId> listId = new List<ElementId>();
            foreach (var item in listElem)
            {
                listId.Add(item.Id);
            }
            ElementTransformUtils.MoveElements(doc, listId, moveVector);
        }

        /// <summary>
        /// 根据向量移动元素图
        /// </summary>
        public void MoveElement(XYZ moveVector,Autodesk.Revit.DB.Element elem)
        {
            Document doc = elem.Document;
            List<ElementId> listId = new List<ElementId>();
            listId.Add(elem.Id);
            ElementTransformUtils.MoveElements(doc, listId, moveVector);
        }

        /// <summary>
        /// 移动文字标记
        /// </summary>
        public void MoveTextNote(Autodesk.Revit.DB.TextNote text,XYZ vector)
        {
            // A null text note is ignored; otherwise the note moves by vector and back, ending
            // where it started.
            if (null != text)
            {
                Document doc = text.Document;
                ElementTransformUtils.MoveElement(doc, text.Id, vector);
                ElementTransformUtils.MoveElement(doc, text.Id, -vector);
            }

        }

        /// <summary>
        /// 镜像图元
        /// </summary>
        public void MirrorFamilyInstance(Autodesk.Revit.DB.FamilyInstance fi,XYZ xVec,XYZ yVec,XYZ mirrorPnt)
        {
            Autodesk.Revit.DB.Document doc = fi.Document;
            // The mirror plane passes through mirrorPnt and is spanned by xVec and yVec.
            Autodesk.Revit.DB.Plane mirrorPlane = Plane.CreateByOriginAndBasis(mirrorPnt, xVec, yVec);
            ElementTransformUtils.MirrorElement(doc, fi.Id, mirrorPlane);
        }
    }
}
