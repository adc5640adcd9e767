/*
 * Geometry and placement helpers for a Revit MEP add-in. Static methods check and correct how
 * connectors and terminals face a duct, find connection points on a duct, and measure or create
 * text notes. Instance methods create family instances and compute grids of placement points,
 * either in internal units or from millimetre inputs snapped to a modulus N. A last group builds
 * connection parameters for elements along a duct or pipe, sorts and numbers them, classifies
 * their position and moves elements into line. The class has no fields, so these methods share no
 * state; they pass data only through the AutoConnectParameter and FanCoilParameter objects they
 * fill in and read back. That is why OrderByDistanceOfEnd must run on the results of InitHYElement
 * before PositionAssign or IsElementAlign, which read the DistanceOfEnd values it writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using FamilyInstanceCreationData = Autodesk.Revit.Creation.FamilyInstanceCreationData;

namespace WelviVio.Revit
{
    /// <summary>
    /// 关于连接的自动连接扩展方法
    /// </summary>
    public class ConnectHelper
    {
        /// <summary>
        /// 通过判断两个链接件扣入口方向是否一致与重合，而进行不同的逻辑修正
        /// </summary>
        /// <param name="connBase">方管的链接件</param>
        /// <param name="conn">底盘链接件</param>
        /// <returns>0:两个扣入口方向一致 1:方管链接件扣是朝上的  2:方管链接件扣是朝下的 3:其他情况</returns>
        public static int  CheckPositionBetweenElement(Connector connBase, Connector conn)
        {
            // Returns 0 when connBase's BasisZ points straight up or down toward conn. Otherwise
            // it classifies connBase's own direction: 1 for +Z, 2 for -Z, and 3 for any other
            // direction, wherever conn lies.
            int positionCase = 0;
            // X and Y are zeroed for both origins, so only the vertical offset between the
            // connectors takes part in the first test. For example, connBase at Z=1 and conn at
            // Z=3 give v1 = (0,0,1).
            XYZ p1 = new XYZ(0, 0, connBase.Origin.Z);
            XYZ p2 = new XYZ(0, 0, conn.Origin.Z);
            XYZ v1 = (p2 - p1).Normalize();
            // Continuing the example, a connBase BasisZ of (0,0,1) matches v1 and returns 0. A
            // BasisZ of (0,0,-1) fails this test and then returns 2 below.
            if (connBase.CoordinateSystem.BasisZ.Normalize().IsAlmostEqualTo(v1))
                positionCase = 0;
            else
            {
                // These comparisons use the default IsAlmostEqualTo tolerance and the raw BasisZ.
                // A sloped connector direction therefore always lands in case 3.
                if (connBase.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0, 0, 1)))
                    positionCase = 1;
                else if (connBase.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0, 0, -1)))
                    positionCase = 2;
                else
                    positionCase = 3;
            }
            return positionCase;
        }

        /// <summary>
        /// 检查设备扣入口是否背离管道
        /// </summary>
        /// <param name="terminalConn">设备链接件</param>
        /// <param name="ductConnector">管道的链接件</param>
        /// <returns></returns>
        public static int CheckTerminalLocation(Connector terminalConn,Connector ductConnector)
        {
            //设备连接件基准点的方向
            XYZ terminalConnVector = terminalConn.CoordinateSystem.BasisZ;

            // Only a connector whose BasisZ is nearly horizontal (|Z| below 0.01) is tested.
            // Vertical and steeply sloped connectors take the else branch and report 0, meaning no
            // correction is needed.
            if (Math.Abs(terminalConnVector.Z) < 0.01)
            {
                // ductConnector's owner is cast with 'as', so ductConnector is expected to belong
                // to a Duct. The terminal's connector origin is then compared against the point
                // GetProject returns for it on that duct.
                XYZ origin = terminalConn.Origin;
                Duct duct = ductConnector.Owner as Duct;
                HYPiping<Duct> ductHy = new HYPiping<Duct>(duct);
                XYZ ptOnDuct = ductHy.GetProject(origin);
                // vOut is the unit vector from the duct point out to the terminal connector. It is
                // the direction a connector facing away from the duct would have.
                XYZ vOut = (origin - ptOnDuct).Normalize();
                // Returns 1 when BasisZ matches vOut within 0.01. For example, with a duct along X
                // at Y=0 and a terminal origin at Y=2, BasisZ (0,1,0) returns 1, while BasisZ
                // (0,-1,0), facing the duct, returns 0.
                if (terminalConnVector.IsAlmostEqualTo(vOut,0.01))
                    return 1;
            }
            else
            {
                //垂直方向
                return 0;
            }
            return 0;
        }

        /// <summary>
        /// 通过旋转来修正扣入口的方向
        /// </summary>
        /// <param name="terminalConn">设备链接件</param>
        public static void RotateTerminal(Connector terminalConn)
        {
            // The connector's owner must be a FamilyInstance with a point location, because the
            // rotation axis passes through that location point.
            Document doc = terminalConn.Owner.Document;
            FamilyInstance fi = terminalConn.Owner as FamilyInstance;
            XYZ locationTerminalPoint = (fi.Location as LocationPoint).Point;

            // The axis of the half-turn must be perpendicular to the connector direction vOut, so
            // that rotating by π reverses vOut. It is built as a cross product with vOut, using
            // the facing orientation where possible.
            XYZ axis = fi.FacingOrientation.Normalize();
            XYZ vOut = terminalConn.CoordinateSystem.BasisZ;


            XYZ vAxis = new XYZ();
            // When the facing orientation is parallel or antiparallel to vOut, their cross product
            // would be zero. In that case the hand orientation supplies the second vector instead.
            if (axis.IsAlmostEqualTo(vOut, 0.001) || axis.IsAlmostEqualTo(-vOut, 0.001) )
            {
                //当成员的朝向方向与扣入口的方向重合时
                var handOrientation = fi.HandOrientation.Normalize();
                vAxis = handOrientation.CrossProduct(vOut).Normalize();
            }
            else
            {
                //成员的朝向方向与扣入口的方向不重合时
                vAxis = axis.CrossProduct(vOut).Normalize();
            }
            // Example: facing (0,1,0) and vOut (1,0,0) give vAxis = (0,0,-1), a vertical axis. A
            // half-turn about it turns the connector to (-1,0,0). The axis line is one unit long
            // through the location point.
            Line lineAxis = Line.CreateBound(locationTerminalPoint, locationTerminalPoint + vAxis);
            // RotateElement changes the model, so the caller must have a transaction open.
            ElementTransformUtils.RotateElement(doc, fi.Id, lineAxis, Math.PI);
            // The document is regenerated so that connector origins and coordinate systems read
            // after this call reflect the rotation.
            doc.Regenerate();
        }

        /// <summary>
        /// 将在管道上的点投影垂直到管道的中心线上
        /// </summary>
        /// <param name="duct">管道</param>
        /// <param name="pickPoint">点击面板拾取的点</param>
        /// <param name="connFace">拾取点的面</param>
        /// <param name="connType">类型</param>
        /// <param name="faceVector">面的法向量</param>
        /// <returns></returns>
        public static XYZ GetConnPointOnDuct(Duct duct, XYZ pickPoint, PlanarFace connFace, int connType, ref XYZ faceVector)
        {
            // ptOnDuct stays null for any connType other than 11, 22 or 33, and faceVector is then
            // left as the caller passed it.
            XYZ ptOnDuct =null;
            HYPiping<Duct> ductHy = new HYPiping<Duct>(duct);
            double deviation = 0.0001;
            switch (connType)
            {
                //断开面
                case 11:
                    // For connType 11 the returned point is the face origin itself, not a
                    // projection of pickPoint.
                    ptOnDuct = connFace.Origin;
                    // The duct's start and end connector origins are moved to the face origin's
                    // height. After that, only their XY positions decide which end the face
                    // belongs to.
                    XYZ ptStart = ductHy.StartConnector.Origin;
                    XYZ ptEnd = ductHy.EndConnector.Origin;
                    ptStart = new XYZ(ptStart.X, ptStart.Y, ptOnDuct.Z);
                    ptEnd = new XYZ(ptEnd.X, ptEnd.Y, ptOnDuct.Z);
                    // The start connector's BasisZ is chosen only when the face origin coincides
                    // with the lowered start point within 0.0001. Every other face origin is
                    // assigned the end connector's direction.
                    if (ptOnDuct.IsAlmostEqualTo(ptStart,deviation))
                        faceVector = ductHy.StartConnector.Connector.CoordinateSystem.BasisZ;
                    else
                        faceVector = ductHy.EndConnector.Connector.CoordinateSystem.BasisZ;
                    break;
                //水平面 垂直面
                case 22:
                case 33:
                    // For connType 22 and 33, pickPoint is projected onto the line through the
                    // duct's location-curve endpoints. The face's own normal becomes faceVector.
                    Curve ductCurve = ductHy.GetLocationCurve();
                    HYLine ductLine = new HYLine(ductCurve.GetEndPoint(0),ductCurve.GetEndPoint(1));
                    ptOnDuct = ductLine.GetProject(pickPoint);
                    faceVector = connFace.FaceNormal();
                    break;
            }

            return ptOnDuct;
        }

        /// <summary>
        /// 通过基准点和距离计算摆放点
        /// </summary>
        /// <param name="basePoint">基准点</param>
        /// <param name="vector">方向</param>
        /// <param name="distance">距离</param>
        /// <returns>摆放点</returns>
        public static XYZ CalLayPoint(XYZ basePoint, XYZ vector, double distance)
        {
            XYZ layPoint = null;
            // distance is given in millimetres and converted to internal units before the offset.
            // vector is used as given, so it must be unit length for the result to lie exactly
            // that far away. Example: distance 500 with vector (1,0,0) moves basePoint 500 mm
            // along X.
            distance = UnitConvert.CovertToAPI(distance, DisplayUnitType.DUT_MILLIMETERS);
            layPoint = basePoint.Add(distance * vector);
            return layPoint;
        }

        /// <summary>
        /// 创建标签
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="textNoteStr">标签内容</param>
        /// <param name="layPoint">标签的插入点</param>
        /// <returns>标签</returns>
        public static TextNote CreatTextNote(Document doc, string textNoteStr, XYZ layPoint)
        {
            TextNote newTextNote = null;
            // GetTextNodeType may add a new text type to the document, so CreatTextNote also needs
            // an open transaction.
            TextNoteType textNoteType = GetTextNodeType(doc);
            newTextNote = UnifiedModified.HYCreatTextNote(doc, textNoteStr, layPoint, textNoteType);
            return newTextNote;
        }
        /// <summary>
        /// 获取标签的文字宽度与高度
        /// </summary>
        /// <param name="tagText">标签的内容</param>
        /// <param name="doc">文档</param>
        /// <param name="width">文字的宽度</param>
        /// <param name="height">文字的高度</param>
        public static void GetTagTextWidthAndHeight(string tagText, Document doc, ref double width, ref double height)
        {
            // The text is measured by creating a temporary note inside a SubTransaction and
            // rolling it back, so the document is left unchanged. A SubTransaction can only start
            // inside a Transaction that is already open.
            SubTransaction trans = new SubTransaction(doc);
            try
            {
                trans.Start();
                // The note is placed at the origin because only its size is read. It is discarded
                // by the rollback at the end.
                XYZ xyz = new XYZ(0, 0, 0);
                TextNoteType textNoteType = GetTextNodeType(doc);
                TextNote newTextNote = UnifiedModified.HYCreatTextNote(doc, tagText, xyz, textNoteType);
                // The document is regenerated so the new note's size is available before width and
                // height are read.
                doc.Regenerate();
                // Height is multiplied by the active view's scale and by 304.8 (feet to
                // millimetres), while width is multiplied only by 304.8. Example: a Height of 0.01
                // at view scale 100 gives 0.01 × 100 × 304.8 = 304.8.
                double dScale = doc.ActiveView.Scale * 304.8;
                //获取文字宽度与高度
                width = UnifiedModified.GetTextNoteWidth(doc, newTextNote) * 304.8;
                height = newTextNote.Height * dScale;

                // The rollback removes the temporary note. Only the measured width and height
                // written into the ref parameters survive.
                trans.RollBack();
            }
            catch (Exception ex)
            {
                string exStr = ex.Message;
                // On any exception the sub-transaction is rolled back if it is still started, and
                // the error is not rethrown. width and height then keep whatever values the caller
                // passed in.
                if (trans != null && trans.GetStatus() == TransactionStatus.Started)
                    trans.RollBack();
            }
        }

        /// <summary>
        /// 获取标签样式
        /// </summary>
        /// <param name="doc">文档</param>
        /// <returns>标签样式</returns>
        private static TextNoteType GetTextNodeType(Document doc)
        {
            // Looks for a text note type by name first and duplicates one only when neither
            // accepted name exists. Repeated calls therefore reuse the same type instead of
            // creating more.
            FilteredElementCollector fec = new FilteredElementCollector(doc);
            ICollection<Element> notesTypeCollection = fec.OfClass(typeof(TextNoteType)).ToElements();

            // The first type whose name equals either of the two accepted names is returned, in
            // collector order.
            foreach (Element noteType in notesTypeCollection)
            {
                if (noteType.Name.Equals("HY-仿宋-3.0-0.7") || noteType.Name.Equals("HY-仿宋-3-0.7"))
                    return noteType as TextNoteType;
            }

            // When no type matches, the first TextNoteType in the document is duplicated under the
            // first name. The copy takes that type's settings. First() throws when the document
            // has no text note types, and Duplicate needs an open transaction.
            string newTextTypeName = "HY-仿宋-3.0-0.7";
            TextNoteType textNoteType = notesTypeCollection.First() as TextNoteType;
            var newTextNoteType = textNoteType.Duplicate(newTextTypeName) as TextNoteType;

            return newTextNoteType;
        }
        #region 修复Revit插件中误差，不皆为方向在左边或右边的BUG
        /// <summary>
        /// 检验设置的偏移值是否合理，两个管道连接点间的距离是否小于等于偏移值 
        /// </summary>
        /// <param name="xyzs">两个管道连接点</param>
        /// <param name="offSet">偏移值</param>
        /// <param name="angle">角度</param>
        /// <returns></returns>
        public static bool CheckOffSet(IList<XYZ> xyzs, double offSet, double angle)
        {
            // Returns false when fewer than two points are given. Only the first two points are
            // compared; any further points are ignored.
            bool isoffSet = true;
            if (xyzs == null || xyzs.Count < 2)
            {
                return false;
            }

            // angle is in radians, as Math.Tan expects. dValue becomes the horizontal length
            // |offSet / tan(angle)| that corresponds to offSet at that angle.
            double ang = Math.Tan(angle);
            // Any tangent below 0.0001, including every negative tangent, is treated as zero.
            // dValue then stays 0, and the check passes for any two distinct points.
            if (ang < 0.0001)
            {
                ang = 0;
            }
            double dValue = 0;

            if (ang != 0)
            {
                dValue = Math.Abs(offSet / ang);
            }
            if (Math.Abs(dValue) < 0.0001)
            {
                dValue = 0;
            }
            // The check fails when twice that length reaches the distance between the two points.
            // Example: offSet 1 at angle π/4 gives tan 1 and dValue 1, so points 2 apart fail and
            // points 2.5 apart pass.
            if (dValue * 2 >= xyzs[0].DistanceTo(xyzs[1]))
            {
                isoffSet = false;
            }
            return isoffSet;
        }
        #endregion

        #region 布置方面
        /// <summary>
        /// 布置族 根据布置类型
        /// </summary>
        /// <param name="dataList"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public ElementSet LayFamilyInstance(List<FamilyInstanceCreationData> dataList, Document doc)
        {
            // Every instance is created in one batch call. The Level-based and dictionary-based
            // overloads below end up here once they have built their creation data.
            ElementSet listEleNew = UnifiedModified.HYNewFamilyInstances(doc, dataList);
            return listEleNew;
        }

        /// <summary>
        /// 布置族
        /// </summary>
        /// <param name="xyzList">摆放点的集合</param>
        /// <param name="familySymbol">摆放族</param>
        /// <param name="structuralType">类型</param>
        /// <param name="doc">文档类型</param>
        /// <returns></returns>
        public ElementSet LayFamilyInstance(List<XYZ> xyzList, FamilySymbol familySymbol, StructuralType structuralType, Document doc)
        {
            var dataList = new List<FamilyInstanceCreationData>();
            ElementSet listEle = new ElementSet();
            // Each point is placed by its own NewFamilyInstance call, using
            // StructuralType.NonStructural.
            foreach (XYZ pt in xyzList)
            {
                // The symbol is activated before placement if it is inactive, because Revit will
                // not create instances of an inactive symbol. After the first pass this check no
                // longer does anything.
                if (!familySymbol.IsActive)
                {
                    familySymbol.Activate();
                }
                // A null result is skipped, so the returned set can hold fewer elements than
                // xyzList has points.
                var famliy = doc.Create.NewFamilyInstance(pt, familySymbol, StructuralType.NonStructural);
                if (famliy != null)
                {
                    listEle.Insert(famliy);
                }
            }

            if (listEle != null || listEle.Size > 0)
                return listEle;
            else return null;
        }

        /// <summary>
        /// 布置族
        /// </summary>
        /// <param name="xyzList">摆放点的集合</param>
        /// <param name="familySymbol">摆放族</param>
        /// <param name="level">族的标高</param>
        /// <param name="structuralType">类型</param>
        /// <param name="doc">文档类型</param>
        /// <returns></returns>
        public ElementSet LayFamilyInstance(List<XYZ> xyzList, FamilySymbol familySymbol, Level level, StructuralType structuralType, Document doc)
        {
            var dataList = new List<FamilyInstanceCreationData>();
            foreach (XYZ pt in xyzList)
            {
                // Null points are dropped. If every point is null the method returns null and
                // creates nothing.
                if (pt != null)
                {
                    FamilyInstanceCreationData creationData = new FamilyInstanceCreationData(pt, familySymbol, level, structuralType);
                    if (creationData != null)
                    {
                        dataList.Add(creationData);
                    }
                }
            }
            // Creation happens only when at least one point survived. The batch overload returns
            // whatever elements it created.
            if (dataList.Count > 0)
            {
                ElementSet listEle = LayFamilyInstance(dataList, doc);
                return listEle;
            }
            return null;
        }

        /// <summary>
        /// 摆放布置点和布置族不同的族
        /// </summary>
        /// <param name="dic">布置点与族类型</param>
        /// <param name="level">标高对象</param>
        /// <param name="structuralType">布置类型</param>
        /// <param name="doc">文档类型</param>
        /// <returns>摆放完的族集合</returns>
        public ElementSet LayFamilyInstance(Dictionary<XYZ, FamilySymbol> dic, Level level, StructuralType structuralType, Document doc)
        {
            var dataList = new List<FamilyInstanceCreationData>();
            // Each dictionary key is one placement point with its own symbol, so a point can
            // appear only once. Entries are read in the dictionary's enumeration order.
            foreach (KeyValuePair<XYZ, FamilySymbol> keyValue in dic)
            {
                FamilyInstanceCreationData creationData = new FamilyInstanceCreationData(keyValue.Key, keyValue.Value, level, structuralType);
                if (creationData != null)
                {
                    dataList.Add(creationData);
                }
            }
            if (dataList.Count > 0)
            {
                ElementSet listEle = LayFamilyInstance(dataList, doc);
                return listEle;
            }

            return null;
        }

        /// <summary>
        /// 摆放面布置点和布置族相同的族
        /// </summary>
        /// <param name="xyzList">摆放点的集合</param>
        /// <param name="face">面</param>
        /// <param name="familySymbol">摆放族</param>
        /// <param name="doc">文档类型</param>
        /// <returns>摆放完的族集合</returns>
        public ElementSet LayFamilyInstance(List<XYZ> xyzList, Reference face, FamilySymbol familySymbol, Document doc)
        {
            // Face-hosted placement: each instance is attached to the referenced face at its
            // point. The method returns an empty set, not null, when nothing is created.
            ElementSet listEle = new ElementSet();
            List<FamilyInstanceCreationData> dataList = new List<FamilyInstanceCreationData>();
            XYZ xyzASide = new XYZ(1, 0, 0);
            foreach (XYZ pt in xyzList)
            {
                // The symbol is activated before every placement rather than only once.
                UnifiedModified.ActivateFamilySymbol(familySymbol);
                // (1,0,0) is passed as the reference direction, so each instance's X side follows
                // that direction wherever the face allows.
                var elem = doc.Create.NewFamilyInstance(face, pt, xyzASide, familySymbol);
                if (elem != null)
                {
                    listEle.Insert(elem);
                }
            }
            // Only non-null instances are added to the set that is returned.
            return listEle;
        }

        /// <summary>
        /// 摆放面布置点和布置族相同的族
        /// </summary>
        /// <param name="xyz">摆放点</param>
        /// <param name="face">面</param>
        /// <param name="familySymbol">摆放族</param>
        /// <param name="doc">文档类型</param>
        /// <returns>摆放完的族集合</returns>
        public ElementSet LayFamilyInstance(XYZ xyz, Reference face, FamilySymbol familySymbol, Document doc)
        {
            // Single-point form of the face-hosted placement above, with the same reference
            // direction and activation.
            ElementSet listEle = new ElementSet();
            XYZ xyzASide = new XYZ(1, 0, 0);
            UnifiedModified.ActivateFamilySymbol(familySymbol);
            // The returned set holds at most one element.
            var elem = doc.Create.NewFamilyInstance(face, xyz, xyzASide, familySymbol);
            if (elem != null)
            {
                listEle.Insert(elem);
            }
            return listEle;
        }

        /// <summary>
        /// 根据面来计算点，计算阵列摆放矩形区域内摆放族的坐标集合--by电气 分行数 分列数摆放
        /// </summary>
        /// <param name="min">方形面的一点</param>
        /// <param name="max">方形面的另一点</param>
        /// <param name="rowDistance">行距</param>
        /// <param name="colDistance">列距</param>
        /// <param name="offSet">偏移标高</param>
        /// <returns>阵列坐标集合</returns>
        public List<XYZ> CalculateLayFamilyInstanceXYZ(XYZ min, XYZ max, double rowDistance, double colDistance, double offSet)
        {
            double offsetLevel = offSet;
            List<XYZ> listXYZ = new List<XYZ>();
            // Invalid input throws rather than returning an empty list. Callers must catch the
            // exception to show its message.
            if (min == null || max == null || rowDistance <= 0 || colDistance <= 0)
                throw new Exception("布置参数有错误");
            double spaceRowDistance = 0;
            double spaceColDistance = 0;
            // Row and column spacings come in millimetres. Dividing by 1000 gives metres, which
            // LengthToStd converts to the internal length that min and max use.
            double rowSpace = UnitConvert.LengthToStd(rowDistance / 1000);
            double colSpace = UnitConvert.LengthToStd(colDistance / 1000);
            //设置的行距 列距 
            if (Math.Abs(max.X - min.X) < colSpace || Math.Abs(max.Y - min.Y) < rowSpace)
                throw new Exception("选择区域过小");
            double xLength = 0;
            double yLength = 0;
            int rowCount = 0;
            int colCount = 0;
            xLength = max.X - min.X;
            yLength = max.Y - min.Y;
            // Counts are rounded up, and the span left over is split evenly as the two margins.
            // Example: width 10 ft and spacing 3 ft give colCount = ceil(3.33) = 4. The grid spans
            // 3 × 3 = 9 ft, leaving a 0.5 ft margin, so x = 0.5, 3.5, 6.5 and 9.5 past min.X.
            rowCount = (int)Math.Ceiling(Math.Abs(yLength / rowSpace));
            colCount = (int)Math.Ceiling(Math.Abs(xLength / colSpace));
            // The margin uses the signed length max.X - min.X, so min must be the corner with the
            // smaller X and Y for the margins to come out as in the example.
            spaceColDistance = (xLength - (colCount - 1) * colSpace) / 2;
            spaceRowDistance = (yLength - (rowCount - 1) * rowSpace) / 2;

            double x = min.X;
            double y = min.Y;
            // Every point's Z is offSet itself, not min.Z plus an offset.
            double z = offsetLevel;
            // The i == 0 and j == 0 branches give the same values as the general formulas with i
            // or j set to 0. Row i sits at min.Y + margin + i × spacing.
            for (int i = 0; i < rowCount; i++)
            {
                if (i == 0)
                {
                    y = min.Y + spaceRowDistance;
                }
                else
                {
                    y = min.Y + rowSpace * i + spaceRowDistance;
                }

                for (int j = 0; j < colCount; j++)
                {
                    if (j == 0)
                    {
                        x = min.X + spaceColDistance;
                    }
                    else
                    {
                        x = min.X + colSpace * j + spaceColDistance;
                    }
                    listXYZ.Add(new XYZ(x, y, z));
                }
            }

            return listXYZ;
        }

        /// <summary>
        /// 根据面来计算点，计算矩形区域内菱形阵列的坐标集合 行数列数+比例尺
        /// </summary>
        /// <param name="min">内部矩形一点</param>
        /// <param name="max">内部矩形另一点</param>
        /// <param name="rowCount">行数</param>
        /// <param name="colCount">列数</param>
        /// <param name="ratio">间距与边距的比例尺</param>
        /// <param name="offSet">标高</param>
        /// <param name="N">间距取整的模数（毫米）</param>
        /// <returns>阵列坐标集合</returns>
        public List<XYZ> CalculateLayFamilyInstanceForLingXingXYZ(XYZ min, XYZ max, int rowCount, int colCount, double ratio, double offSet, int N)
        {
            double offsetLevel = offSet;
            List<XYZ> listXYZ = new List<XYZ>();
            // Unlike the other grid methods, invalid input returns an empty list instead of
            // throwing.
            if (min == null || max == null || rowCount < 1 || colCount < 1 || ratio < 0)
                return listXYZ;
            double spaceRowDistance = 0;
            double spaceColDistance = 0;
            double rowDis = 0;
            double colDis = 0;
            double xLength = 0;
            double yLength = 0;
            xLength = max.X - min.X;
            yLength = max.Y - min.Y;
            // With one column, the single point sits at xLength × ratio from min.X. For example,
            // ratio 0.5 centres it.
            if (colCount == 1)
            {
                spaceColDistance = xLength * ratio;
                colDis = 0;
            }
            else
            {
                // The width is split into (colCount - 1) spacings plus one margin of ratio ×
                // spacing. Example: xLength 10, 3 columns and ratio 0.5 give colDis = 10 / 2.5 = 4
                // and a margin of 2.
                spaceColDistance = xLength * ratio / (colCount - 1 + ratio);
                colDis = xLength / (colCount - 1 + ratio);
                // With N > 0, colDis is trimmed down to a whole multiple of N millimetres,
                // expressed in feet as N / 304.8. Example: 4 ft is 1219.2 mm; with N = 100 the
                // remainder is 19.2 mm, leaving 1200 mm.
                if (N > 0)
                {
                    double gcdN = N / 304.8;
                    var leftN = colDis % gcdN;
                    colDis -= leftN;
                    // After trimming, the margin becomes all the width left over by the (colCount
                    // - 1) trimmed spacings.
                    spaceColDistance = xLength - (colCount - 1) * colDis;
                }
            }
            if (rowCount == 1)
            {
                spaceRowDistance = yLength * ratio;
                rowDis = 0;
            }
            else
            {
                // Rows use a margin on both sides: yLength is split into (rowCount - 1) spacings
                // plus two margins of ratio × spacing. Example: yLength 10, 3 rows and ratio 0.5
                // give spacing 10/3 with rows at 1.67, 5 and 8.33.
                spaceRowDistance = yLength * ratio / (rowCount - 1 + ratio * 2);
                rowDis = yLength / (rowCount - 1 + ratio * 2);
                if (N > 0)
                {
                    double gcdN = N / 304.8;
                    var leftN = rowDis % gcdN;
                    rowDis -= leftN;
                    // After snapping to N, the leftover length is split evenly so the rows stay
                    // centred.
                    spaceRowDistance = (yLength - (rowCount - 1) * rowDis) / 2;
                }
            }
            double x = min.X;
            double y = min.Y;
            double z = offsetLevel;
            for (int i = 0; i < rowCount; i++)
            {
                if (i == 0)
                {
                    y = min.Y + spaceRowDistance;
                }
                else
                {
                    y = min.Y + rowDis * i + spaceRowDistance;
                }
                for (int j = 0; j < colCount; j++)
                {
                    // Rows alternate between two column offsets to form the diamond: even rows
                    // start at a quarter of the margin and odd rows at three quarters. Example:
                    // colDis 4 and margin 2 give even-row x = 0.5, 4.5, 8.5 and odd-row x = 1.5,
                    // 5.5, 9.5.
                    if (i == 0 || i % 2 == 0)
                    {
                        x = min.X + colDis * j + spaceColDistance / 4;
                    }
                    else
                    {
                        x = min.X + colDis * j + spaceColDistance * 3 / 4;
                    }
                    listXYZ.Add(new XYZ(x, y, z));
                }
            }

            return listXYZ;
        }

        /// <summary>
        /// 根据面来计算点，计算阵列摆放矩形区域内摆放族的坐标集合 by机械
        /// </summary>
        /// <param name="min">方形面的一点</param>
        /// <param name="max">方形面的另一点</param>
        /// <param name="rowCount">行数</param>
        /// <param name="colCount">列数</param>
        /// <param name="ratio">间距与边距的比例尺：间距：边距 例如：1:0.5 比例尺为0.5</param>
        /// <param name="offSet">偏移标高</param>
        /// <param name="N">间距取整的模数（毫米）</param>
        /// <returns>阵列坐标集合</returns>
        public List<XYZ> CalculateLayFamilyInstanceXYZ(XYZ min, XYZ max, int rowCount, int colCount, double ratio, double offSet, int N)
        {
            // The same evenly spaced grid, but with a margin on both sides on both axes. Invalid
            // input throws here.
            double offsetLevel = offSet;
            List<XYZ> listXYZ = new List<XYZ>();
            if (min == null || max == null || rowCount < 1 || colCount < 1 || ratio < 0)
                throw new Exception("布置参数有错误");
            double spaceRowDistance = 0;
            double spaceColDistance = 0;
            double rowDis = 0;
            double colDis = 0;
            double xLength = 0;
            double yLength = 0;
            xLength = max.X - min.X;
            yLength = max.Y - min.Y;

            // A single column is placed at xLength × ratio from min.X rather than centred, unless
            // ratio is 0.5.
            if (colCount == 1)
            {
                spaceColDistance = xLength * ratio;
                colDis = 0;
            }
            else
            {
                // The width is split into (colCount - 1) spacings plus two margins of ratio ×
                // spacing. Example: xLength 12, 3 columns and ratio 0.5 give a spacing of 12 / 3 =
                // 4 and a margin of 2, so x = 2, 6 and 10.
                spaceColDistance = xLength * ratio / (colCount - 1 + ratio * 2);
                colDis = xLength / (colCount - 1 + ratio * 2);
                // With N > 0 the spacing is trimmed to a whole multiple of N millimetres. The
                // remaining width is then halved into the two margins, keeping the grid centred.
                if (N > 0)
                {
                    double gcdN = N / 304.8;
                    var leftN = colDis % gcdN;
                    colDis -= leftN;
                    spaceColDistance = (xLength - (colCount - 1) * colDis) / 2;
                }
            }
            // Rows follow the same rule as columns, using yLength and rowCount.
            if (rowCount == 1)
            {
                spaceRowDistance = yLength * ratio;
                rowDis = 0;
            }
            else
            {
                // Example: yLength 9, 4 rows and ratio 1 give a spacing of 9 / 5 = 1.8 and a
                // margin of 1.8, so rows fall at 1.8, 3.6, 5.4 and 7.2.
                spaceRowDistance = yLength * ratio / (rowCount - 1 + ratio * 2);
                rowDis = yLength / (rowCount - 1 + ratio * 2);
                if (N > 0)
                {
                    double gcdN = N / 304.8;
                    var leftN = rowDis % gcdN;
                    rowDis -= leftN;
                    spaceRowDistance = (yLength - (rowCount - 1) * rowDis) / 2;
                }
            }
            double x = min.X;
            double y = min.Y;
            double z = offsetLevel;
            // Points are produced row by row. Within each row, x rises with j.
            for (int i = 0; i < rowCount; i++)
            {
                if (i == 0)
                {
                    y = min.Y + spaceRowDistance;
                }
                else
                {
                    y = min.Y + rowDis * i + spaceRowDistance;
                }
                for (int j = 0; j < colCount; j++)
                {
                    if (j == 0)
                    {
                        x = min.X + spaceColDistance;
                    }
                    else
                    {
                        x = min.X + colDis * j + spaceColDistance;
                    }
                    listXYZ.Add(new XYZ(x, y, z));
                }
            }

            return listXYZ;
        }

        /// <summary>
        /// 根据面来计算点，计算阵列摆放矩形区域内摆放族的坐标集合 by机械 for管道矩阵
        /// </summary>
        /// <param name="min">方形面的一点</param>
        /// <param name="max">方形面的另一点</param>
        /// <param name="rowCount">行数</param>
        /// <param name="colCount">列数</param>
        /// <param name="ratio">间距与边距的比例尺：间距：边距 例如：1:0.5 比例尺为0.5</param>
        /// <param name="offSet">偏移标高</param>
        /// <returns>阵列坐标集合</returns>
        public List<XYZ> CalculateLayFamilyInstanceXYZ(XYZ min, XYZ max, int rowCount, int colCount, double ratio, double offSet)
        {
            // The same grid as the N overload, without snapping spacings to a modulus. The
            // edge-margin overload calls it with ratio 0, which puts the outermost points exactly
            // on the rectangle's edges.
            double offsetLevel = offSet;
            List<XYZ> listXYZ = new List<XYZ>();
            if (min == null || max == null || rowCount < 1 || colCount < 1 || ratio < 0)
                throw new Exception("布置参数有错误");
            double spaceRowDistance = 0;
            double spaceColDistance = 0;
            double rowDis = 0;
            double colDis = 0;
            double xLength = 0;
            double yLength = 0;
            xLength = max.X - min.X;
            yLength = max.Y - min.Y;

            // With ratio 0 and one column, the margin is 0 and the column sits on min.X.
            if (colCount == 1)
            {
                spaceColDistance = xLength * ratio;
                colDis = 0;
            }
            else
            {
                spaceColDistance = xLength * ratio / (colCount - 1 + ratio * 2);
                colDis = xLength / (colCount - 1 + ratio * 2);

            }
            if (rowCount == 1)
            {
                spaceRowDistance = yLength * ratio;
                rowDis = 0;
            }
            else
            {
                spaceRowDistance = yLength * ratio / (rowCount - 1 + ratio * 2);
                rowDis = yLength / (rowCount - 1 + ratio * 2);

            }
            double x = min.X;
            double y = min.Y;
            double z = offsetLevel;
            for (int i = 0; i < rowCount; i++)
            {
                if (i == 0)
                {
                    y = min.Y + spaceRowDistance;
                }
                else
                {
                    y = min.Y + rowDis * i + spaceRowDistance;
                }
                for (int j = 0; j < colCount; j++)
                {
                    if (j == 0)
                    {
                        x = min.X + spaceColDistance;
                    }
                    else
                    {
                        x = min.X + colDis * j + spaceColDistance;
                    }
                    listXYZ.Add(new XYZ(x, y, z));
                }
            }

            return listXYZ;
        }

        /// <summary>
        /// 根据 3个点来计算点 方向点，起始点，对应方向的移动方向的点--电气选取管道平面图
        /// </summary>
        /// <param name="pt1">方向点</param>
        /// <param name="pt2">起始点</param>
        /// <param name="pt3">对应方向的移动方向的点</param>
        /// <param name="rowCount">行数</param>
        /// <param name="colCount">列数</param>
        /// <param name="ratio">间距与边距的比例尺</param>
        /// <param name="offSet">偏移标高</param>
        /// <returns></returns>
        public List<XYZ> CalculateLayFamilyInstanceXYZ(XYZ pt1, XYZ pt2, XYZ pt3, int rowCount, int colCount, double ratio, double offSet)
        {
            // pt1 and pt2 set the grid direction and its length. pt3 sets which side the rows grow
            // toward and how far they reach.
            List<XYZ> listXYZ = new List<XYZ>();
            if (pt1 == null || pt2 == null || pt3 == null || rowCount < 1 || colCount < 1 || ratio < 0)
                throw new Exception("布置参数有错误");
            double spaceRowDistance = 0;
            double spaceColDistance = 0;
            double rowDis = 0;
            double colDis = 0;
            double xLength = 0;
            double yLength = 0;
            // xyzDir runs from pt1 to pt2 and columns step along it. xyzCross, the horizontal
            // perpendicular (Z × direction), is the direction rows step along.
            XYZ xyzDir = (pt2 - pt1).Normalize();
            XYZ xyzZ = new XYZ(0, 0, 1);
            XYZ xyzCross = xyzZ.CrossProduct(xyzDir).Normalize();
            // A line through pt3 parallel to xyzDir is built and left unbounded. pt2's projection
            // onto it gives a point straight across from pt2.
            HYLine line = new HYLine(pt3, pt3 + 100 * xyzDir);
            line.MakeUnBound();
            pt3 = line.GetProject(pt2);
            // xLength is the pt1–pt2 distance, and yLength is pt2's perpendicular distance to
            // pt3's line.
            xLength = pt1.DistanceTo(pt2);
            yLength = pt3.DistanceTo(pt2);
            // xyzCross is reversed when it points away from pt3, so rows always grow toward the
            // pt3 side.
            var crossP = pt2 + xyzCross * yLength;
            if ((crossP - pt2).AngleTo((pt3 - pt2)) > Math.PI / 2)
            {
                xyzCross = -xyzCross;
            }
            pt3 = pt2 + yLength * xyzCross;
            // Both counts share the two-margin split of the min/max overload with ratio. Example:
            // xLength 12, 3 columns and ratio 0.5 give points 2, 6 and 10 along xyzDir.
            if (colCount == 1)
            {
                spaceColDistance = xLength * ratio;
                colDis = 0;
            }
            else
            {
                spaceColDistance = xLength * ratio / (colCount - 1 + ratio * 2);
                colDis = xLength / (colCount - 1 + ratio * 2);
            }
            if (rowCount == 1)
            {
                spaceRowDistance = yLength * ratio;
                rowDis = 0;
            }
            else
            {
                spaceRowDistance = yLength * ratio / (rowCount - 1 + ratio * 2);
                rowDis = yLength / (rowCount - 1 + ratio * 2);
            }

            XYZ xyzRow = null;
            // Rows are offset from pt1 along xyzCross and columns along xyzDir, so the grid starts
            // at pt1, not at pt2.
            for (int i = 0; i < rowCount; i++)
            {
                if (i == 0)
                {
                    xyzRow = pt1 + spaceRowDistance * xyzCross;
                }
                else
                {
                    xyzRow = pt1 + (rowDis * i + spaceRowDistance) * xyzCross;
                }

                for (int j = 0; j < colCount; j++)
                {
                    XYZ xyz = null;
                    if (j == 0)
                    {
                        xyz = xyzRow + spaceColDistance * xyzDir;
                    }
                    else
                    {
                        xyz = xyzRow + (colDis * j + spaceColDistance) * xyzDir;
                    }
                    // Each point keeps its computed X and Y, but Z is replaced by offSet.
                    listXYZ.Add(new XYZ(xyz.X, xyz.Y, offSet));
                }
            }

            return listXYZ;
        }

        /// <summary>
        /// 根据 3个点来计算点 方向点，起始点，对应方向的移动方向的点--暖通管道阵列
        /// </summary>
        /// <param name="pt1">方向点</param>
        /// <param name="pt2">起始点</param>
        /// <param name="pt3">对应方向的移动方向的点</param>
        /// <param name="colDistance">列距</param>
        /// <param name="rowDistance">行距</param>
        /// <param name="rowDistanceSide">边距</param>
        /// <param name="colDistanceSide">边距</param>
        /// <param name="offSet">偏移标高</param>
        /// <returns></returns>
        public List<XYZ> CalculateLayFamilyInstanceXYZ(XYZ pt1, XYZ pt2, XYZ pt3, double colDistance, double rowDistance, double rowDistanceSide, double colDistanceSide, double offSet)
        {
            double offsetLevel = offSet;
            List<XYZ> listXYZ = new List<XYZ>();
            // Here spacings and margins are fixed in millimetres and the counts are derived from
            // them, which is the reverse of the ratio overloads.
            if (pt1 == null || pt2 == null || pt3 == null || rowDistance <= 0 || colDistance <= 0)
                throw new Exception("布置参数有错误");
            // All four millimetre values pass through /1000 and LengthToStd so they match the
            // internal length of pt1, pt2 and pt3.
            double rowSpace = UnitConvert.LengthToStd(rowDistance / 1000);
            double colSpace = UnitConvert.LengthToStd(colDistance / 1000);
            double rowSpaceSide = UnitConvert.LengthToStd(rowDistanceSide / 1000);
            double colSpaceSide = UnitConvert.LengthToStd(colDistanceSide / 1000);
            int rowCount = 0;
            int colCount = 0;
            double xLength = 0;//方向轴长度
            double yLength = 0;//垂直方向轴长度
            // The same direction, perpendicular and pt3-side correction as in the ratio-based
            // three-point overload.
            XYZ xyzDir = (pt2 - pt1).Normalize();
            XYZ xyzZ = new XYZ(0, 0, 1);
            XYZ xyzCross = xyzZ.CrossProduct(xyzDir).Normalize();
            HYLine line = new HYLine(pt3, pt3 + 100 * xyzDir);
            line.MakeUnBound();
            pt3 = line.GetProject(pt2);
            xLength = pt1.DistanceTo(pt2);
            yLength = pt3.DistanceTo(pt2);
            var crossP = pt2 + xyzCross * yLength;
            if ((crossP - pt2).AngleTo((pt3 - pt2)) > Math.PI / 2)
            {
                xyzCross = -xyzCross;
            }
            pt3 = pt2 + yLength * xyzCross;
            // A spacing of 0.01 or less, in internal units, gives a single point on that axis
            // instead of dividing by the spacing.
            if (colSpace <= 0.01)
                colCount = 1;
            else
                colCount = Convert.ToInt32(Math.Floor((yLength - colSpaceSide) / colSpace + 1));
            // Only the start margin is subtracted, so the last point may reach the far edge
            // exactly.
            if (rowSpace <= 0.01)
                rowCount = 1;
            else
                rowCount = Convert.ToInt32(Math.Floor((xLength - rowSpaceSide) / rowSpace + 1));
            // A count falls below 1 only when the margin exceeds its length. The method then
            // returns null rather than an empty list.
            if (rowCount < 1 || colCount < 1)
            {
                return null;
            }
            XYZ xyzRow = null;
            // Rows step from pt1 along xyzDir and columns along xyzCross, matching how the counts
            // were derived.
            for (int i = 0; i < rowCount; i++)
            {
                if (i == 0)
                {
                    xyzRow = pt1 + rowSpaceSide * xyzDir;
                }
                else
                {
                    xyzRow = pt1 + (rowSpace * i + rowSpaceSide) * xyzDir;
                }

                for (int j = 0; j < colCount; j++)
                {
                    XYZ xyz = null;
                    if (j == 0)
                    {
                        xyz = xyzRow + colSpaceSide * xyzCross;
                    }
                    else
                    {
                        xyz = xyzRow + (colSpace * j + colSpaceSide) * xyzCross;
                    }
                    listXYZ.Add(new XYZ(xyz.X, xyz.Y, offsetLevel));
                }
            }

            return listXYZ;
        }

        /// <summary>
        /// 根据面来计算点,选取面得到边界计算阵列摆放矩形区域内摆放族的坐标集合
        /// </summary>
        /// <param name="min">方形面的一点</param>
        /// <param name="max">方形面的另一点</param>
        /// <param name="rowDistance">行间距</param>
        /// <param name="colDistance">列间距</param>
        /// <param name="rowDistanceSide">边距</param>
        /// <param name="colDistanceSide">边距</param>
        /// <param name="offSet">偏移标高</param>
        /// <returns>阵列坐标集合</returns>
        public List<XYZ> CalculateLayFamilyInstanceXYZ(XYZ min, XYZ max, double rowDistance, double colDistance, double rowDistanceSide, double colDistanceSide, double offSet)
        {
            double offsetLevel = offSet;
            List<XYZ> listXYZ = new List<XYZ>();
            // min and max must lie at the same height within 0.001, because the grid is computed
            // as a flat rectangle.
            if (min == null || max == null || rowDistance <= 0 || colDistance <= 0 ||
                Math.Abs(min.Z - max.Z) > 0.001)
                throw new Exception("布置参数有错误");
            double rowSpace = UnitConvert.LengthToStd(rowDistance / 1000);
            double colSpace = UnitConvert.LengthToStd(colDistance / 1000);
            double rowSpaceSide = UnitConvert.LengthToStd(rowDistanceSide / 1000);
            double colSpaceSide = UnitConvert.LengthToStd(colDistanceSide / 1000);
            int rowCount = 0;
            int colCount = 0;
            // Absolute lengths keep the counts independent of which corner min and max are.
            double xLength = Math.Abs(max.X - min.X);
            double yLength = Math.Abs(max.Y - min.Y);
            // count = floor((length - margin) / spacing + 1). Example: length 10, margin 1 and
            // spacing 3 give 4.
            if (colSpace <= 0.01)
                colCount = 1;
            else
                colCount = Convert.ToInt32(Math.Floor((xLength - colSpaceSide) / colSpace + 1));
            if (rowSpace <= 0.01)
                rowCount = 1;
            else
                rowCount = Convert.ToInt32(Math.Floor((yLength - rowSpaceSide) / rowSpace + 1));
            // When max lies at the lower X or Y, the spacing and margin change sign, so points
            // still run from min toward max. Example: min.X 10, max.X 0, margin 1 and spacing 3
            // give x = 9, 6, 3 and 0.
            if (max.X - min.X < 0)
            {
                colSpace = -colSpace;
                colSpaceSide = -colSpaceSide;
            }
            if (max.Y - min.Y < 0)
            {
                rowSpace = -rowSpace;
                rowSpaceSide = -rowSpaceSide;
            }
            double x = min.X;
            double y = min.Y;
            double z = offsetLevel;
            // null is returned when a margin is larger than its length, leaving a count below 1.
            if (rowCount < 1 || colCount < 1)
                return null;
            // Row and column loops follow the same pattern as the other grids, starting at min
            // plus the signed margin.
            for (int i = 0; i < rowCount; i++)
            {
                if (i == 0)
                {
                    y = min.Y + rowSpaceSide;
                }
                else
                {
                    y = min.Y + rowSpace * i + rowSpaceSide;
                }

                for (int j = 0; j < colCount; j++)
                {
                    if (j == 0)
                    {
                        x = min.X + colSpaceSide;
                    }
                    else
                    {
                        x = min.X + colSpace * j + colSpaceSide;
                    }
                    listXYZ.Add(new XYZ(x, y, z));
                }
            }

            return listXYZ;
        }

        /// <summary>
        /// 根据面来计算点，按上下左右边距缩小区域后计算阵列摆放矩形区域内摆放族的坐标集合
        /// </summary>
        /// <param name="min">方形面的一点</param>
        /// <param name="max">方形面的另一点</param>
        /// <param name="rowCount">行数</param>
        /// <param name="colCount">列数</param>
        /// <param name="leftDistance">左边距</param>
        /// <param name="rightDistance">右边距</param>
        /// <param name="topDistance">上边距</param>
        /// <param name="bottomDistance">下边距</param>
        /// <param name="offSet">偏移标高</param>
        /// <returns>阵列坐标集合</returns>
        public List<XYZ> CalculateLayFamilyInstanceXYZ(XYZ min, XYZ max, int rowCount, int colCount, double leftDistance, double rightDistance, double topDistance, double bottomDistance, double offSet)
        {
            List<XYZ> listXYZ = new List<XYZ>();
            // Negative margins throw. The margins come in millimetres and are converted like the
            // spacings elsewhere.
            if (topDistance < 0 || bottomDistance < 0 || leftDistance < 0 || rightDistance < 0)
                throw new Exception("布置参数有错误");
            double leftSpace = UnitConvert.LengthToStd(leftDistance / 1000);
            double rightSpace = UnitConvert.LengthToStd(rightDistance / 1000);
            double topSpace = UnitConvert.LengthToStd(topDistance / 1000);
            double bottomSpace = UnitConvert.LengthToStd(bottomDistance / 1000);
            XYZ newMin = null;
            XYZ newMax = null;
            // The margins must leave more than 0.0001 of width and height, or the method throws.
            if (Math.Abs(max.X - min.X) - leftSpace - rightSpace < 0.0001 || Math.Abs(max.Y - min.Y) - topSpace - bottomSpace < 0.0001)
                throw new Exception("选择区域过小");
            // The rectangle shrinks inward in whichever corner order min and max come. Left and
            // right apply to the smaller and larger X, bottom and top to the smaller and larger Y.
            // Example: min (0,0), max (10,8), left 1, right 2 and top and bottom 1 give (1,1) and
            // (8,7).
            if (max.X > min.X)
            {
                if (max.Y > min.Y)
                {
                    newMax = new XYZ(max.X - rightSpace, max.Y - topSpace, max.Z);
                    newMin = new XYZ(min.X + leftSpace, min.Y + bottomSpace, min.Z);
                }
                else
                {
                    newMax = new XYZ(max.X - rightSpace, max.Y + bottomSpace, max.Z);
                    newMin = new XYZ(min.X + leftSpace, min.Y - topSpace, min.Z);
                }
            }
            else
            {
                if (max.Y > min.Y)
                {
                    newMax = new XYZ(max.X + leftSpace, max.Y - topSpace, max.Z);
                    newMin = new XYZ(min.X - rightSpace, min.Y + bottomSpace, min.Z);
                }
                else
                {
                    newMax = new XYZ(max.X + leftSpace, max.Y + bottomSpace, max.Z);
                    newMin = new XYZ(min.X - rightSpace, min.Y - topSpace, min.Z);
                }
            }
            // The call passes ratio 0, so the outermost points sit exactly on the shrunken edges.
            // Invalid rowCount or colCount make the callee throw.
            listXYZ = CalculateLayFamilyInstanceXYZ(newMin, newMax, rowCount, colCount, 0.0, offSet);
            return listXYZ;
        }

        /// <summary>
        /// 计算矩形区域内喷头的布置坐标集合（距离单位为毫米）
        /// </summary>
        /// <param name="min">方形面的一点</param>
        /// <param name="max">方形面的另一点</param>
        /// <param name="rowDistance">最大行距</param>
        /// <param name="colDistance">最大列距</param>
        /// <param name="rowDistanceSide">最大行边距</param>
        /// <param name="colDistanceSide">最大列边距</param>
        /// <param name="lessDistance">最小间距</param>
        /// <param name="offSet">偏移标高</param>
        /// <param name="N">间距取整的模数</param>
        /// <returns>布置坐标集合</returns>
        public List<XYZ> CalculateLaySprinklersXYZ(XYZ min, XYZ max, double rowDistance, double colDistance, double rowDistanceSide, double colDistanceSide, double lessDistance, double offSet, int N)
        {
            // Everything here is done in whole millimetres: lengths are truncated to int mm,
            // spacings and margins arrive in mm, and values are divided by 304.8 to get feet only
            // when the points are built.
            List<XYZ> listXYZ = new List<XYZ>();
            double rowSpace = rowDistance;
            double colSpace = colDistance;
            double rowSpaceSide = rowDistanceSide;
            double colSpaceSide = colDistanceSide;
            // The length between min and max, converted from feet to millimetres and truncated to
            // whole mm.
            double yLength = (int)(Math.Abs(min.Y - max.Y) * 304.8);
            double xLength = (int)(Math.Abs(min.X - max.X) * 304.8);
            // These first counts use the margin as the step. They serve only the check on the next
            // line, because every branch that sets rowFound or colFound also resets the count.
            int rowCount = (int)Math.Ceiling((yLength - rowSpaceSide * 2) / rowSpaceSide) + 1;
            int colCount = (int)Math.Ceiling((xLength - colSpaceSide * 2) / colSpaceSide) + 1;
            // A count of 0 or less means the length is no larger than the margin, so the method
            // throws.
            if (rowCount <= 0 || colCount <= 0)
                throw new Exception("参数设置错误，可能是边距设置过大或过小");
            bool rowFound = false;
            bool colFound = false;
            //行方向
            if (N > 0)
            {
                // Tries spacings from rowDistance downward in steps of N, but no lower than
                // lessDistance, and keeps the first that fits.
                for (int space = (int)rowDistance; space >= lessDistance; space -= N)
                {
                    // First case: the inner length between the two maximum margins divides
                    // exactly. Example: length 7200, margin 600 and spacing 3000 leave 6000,
                    // giving 3 rows 3000 apart with 600 margins.
                    if ((yLength - rowSpaceSide * 2) % space == 0)
                    {
                        rowCount = (int)Math.Ceiling((yLength - rowSpaceSide * 2) / space) + 1;
                        rowFound = true;
                        rowSpace = space;
                        break;
                    }
                    if ((yLength - rowSpaceSide * 2) % space > 0)
                    {
                        // Otherwise the inner length is rounded up to whole spans, and the margin
                        // becomes half of what is left over. It is accepted only between 100 mm
                        // and the maximum margin. Example: length 7000, margin 600 and spacing
                        // 3000 give 2 spans and a 500 mm margin.
                        int spanCount = (int)Math.Ceiling((yLength - rowSpaceSide * 2) / space);
                        if (yLength - spanCount * space > 0)
                        {
                            // If the leftover is 0 or negative, or its half lies outside 100 mm to
                            // the maximum margin, the next smaller spacing is tried.
                            if ((yLength - spanCount * space) / 2 <= rowSpaceSide && (yLength - spanCount * space) / 2 >= 100)
                            {
                                rowFound = true;
                                rowSpace = space;
                                rowSpaceSide = (yLength - spanCount * space) / 2;
                                rowCount = spanCount + 1;
                                // Each further step of N shortens every span by N, adding
                                // spanCount × N / 2 to each margin. This continues while the
                                // margin stays within the maximum. In the example, 500 + 100 = 600
                                // is allowed, giving spacing 2900; the next 700 is not.
                                for (int smallerSpace = space - N; smallerSpace >= lessDistance; smallerSpace -= N)
                                {
                                    // spanCount × N / 2 is integer division, so an odd product is
                                    // rounded down. For example, 3 × 25 / 2 gives 37.
                                    if (spanCount * N / 2 + rowSpaceSide <= rowDistanceSide)
                                    {
                                        rowSpaceSide = spanCount * N / 2 + rowSpaceSide;
                                        rowSpace = smallerSpace;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                // The search stops at the first accepted spacing. If none is
                                // accepted, rowFound stays false and the method throws below.
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Without a modulus the spacing is not searched. An exact fit keeps rowDistance;
                // otherwise the inner length is spread evenly over the rounded-up span count.
                if ((yLength - rowSpaceSide * 2) % rowDistance == 0)
                {
                    rowCount = (int)Math.Ceiling((yLength - rowSpaceSide * 2) / rowDistance) + 1;
                    rowFound = true;
                    rowSpace = rowDistance;
                }
                else
                {
                    // Example: length 7000, margin 600 and rowDistance 3000 give 2 spans of 5800 /
                    // 2 = 2900 mm with the margins kept at 600.
                    int spanCount = (int)Math.Ceiling((yLength - rowSpaceSide * 2) / rowDistance);
                    rowFound = true;
                    rowSpaceSide = rowDistanceSide;
                    rowCount = spanCount + 1;
                    // This spacing can fall below lessDistance, which is checked only in the N > 0
                    // search.
                    rowSpace = (yLength - rowSpaceSide * 2) / spanCount;
                }
            }
            //列方向
            if (N > 0)
            {
                // Columns repeat the row search using xLength, colDistance and colDistanceSide.
                for (int space = (int)colDistance; space >= lessDistance; space -= N)
                {
                    if ((xLength - colSpaceSide * 2) % space == 0)
                    {
                        colCount = (int)Math.Ceiling((xLength - colSpaceSide * 2) / space) + 1;
                        colFound = true;
                        colSpace = space;
                        break;
                    }
                    if ((xLength - colSpaceSide * 2) % space > 0)
                    {
                        int spanCount = (int)Math.Ceiling((xLength - colSpaceSide * 2) / space);
                        if (xLength - spanCount * space > 0)
                        {
                            if ((xLength - spanCount * space) / 2 <= colSpaceSide && (xLength - spanCount * space) / 2 >= 100)
                            {
                                colFound = true;
                                colSpace = space;
                                colSpaceSide = (xLength - spanCount * space) / 2;
                                colCount = spanCount + 1;
                                for (int smallerSpace = space - N; smallerSpace >= lessDistance; smallerSpace -= N)
                                {
                                    if (spanCount * N / 2 + colSpaceSide <= colDistanceSide)
                                    {
                                        colSpaceSide = spanCount * N / 2 + colSpaceSide;
                                        colSpace = smallerSpace;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                if ((xLength - colSpaceSide * 2) % colDistance == 0)
                {
                    colCount = (int)Math.Ceiling((xLength - colSpaceSide * 2) / colDistance) + 1;
                    colFound = true;
                    colSpace = colDistance;
                }
                else
                {
                    int spanCount = (int)Math.Ceiling((xLength - colSpaceSide * 2) / colDistance);
                    colFound = true;
                    colSpaceSide = colDistanceSide;
                    colCount = spanCount + 1;
                    colSpace = (xLength - colSpaceSide * 2) / spanCount;
                }
            }
            // Points are produced only when both axes found a layout. Otherwise the method throws.
            if (rowFound & colFound)
            {
                double x = min.X;
                double y = min.Y;
                double z = offSet;
                // Negative spacings and margins make the grid run from min toward max when max
                // lies at a smaller X or Y.
                if (max.X - min.X < 0)
                {
                    colSpace = -colSpace;
                    colSpaceSide = -colSpaceSide;
                }
                if (max.Y - min.Y < 0)
                {
                    rowSpace = -rowSpace;
                    rowSpaceSide = -rowSpaceSide;
                }
                // Spacings and margins are converted from millimetres to feet only now, after all
                // the millimetre arithmetic.
                rowSpace /= 304.8;
                colSpace /= 304.8;
                rowSpaceSide /= 304.8;
                colSpaceSide /= 304.8;
                // Each point starts at min plus the margin, then adds i or j spacings. Z is
                // offSet.
                for (int i = 0; i < rowCount; i++)
                {
                    if (i == 0)
                    {
                        y = min.Y + rowSpaceSide;
                    }
                    else
                    {
                        y = min.Y + rowSpace * i + rowSpaceSide;
                    }
                    for (int j = 0; j < colCount; j++)
                    {
                        if (j == 0)
                        {
                            x = min.X + colSpaceSide;
                        }
                        else
                        {
                            x = min.X + colSpace * j + colSpaceSide;
                        }
                        listXYZ.Add(new XYZ(x, y, z));
                    }
                }
            }
            else
            {
                throw new Exception("参数设置错误，可能是边距设置过大或过小");
            }
            return listXYZ;
        }

        /// <summary>
        /// 沿两点所在直线方向（Y向）单排布置喷头（距离单位为毫米）
        /// </summary>
        /// <param name="min">起点</param>
        /// <param name="max">终点</param>
        /// <param name="end">确定方向的点</param>
        /// <param name="rowDistance">最大间距</param>
        /// <param name="rowDistanceSide">最大边距</param>
        /// <param name="lessDistance">最小间距</param>
        /// <param name="offSet">偏移标高</param>
        /// <param name="N">间距取整的模数</param>
        /// <returns>布置坐标集合</returns>
        public List<XYZ> CalculateVerticalLaySprinklers(XYZ min, XYZ max, XYZ end, double rowDistance, double rowDistanceSide, double lessDistance, double offSet, int N)
        {
            // Places a single line of points from min along +Y or -Y. The direction comes from the
            // sign of max.Y - min.Y, while the length is the full min–max distance in whole
            // millimetres.
            List<XYZ> listXYZ = new List<XYZ>();
            double rowSpace = rowDistance;
            double rowSpaceSide = rowDistanceSide;
            // The distance between min and max in whole millimetres.
            double length = (int)(min.DistanceTo(max) * 304.8);
            // When N > 0 and no spacing in the search fits, this count stays in use together with
            // rowSpace = rowDistance.
            int rowCount = (int)Math.Ceiling((length - rowSpaceSide * 2) / rowSpaceSide) + 1;
            XYZ xyzDir = new XYZ();
            // The direction is pure Y even if min and max also differ in X.
            if (max.Y - min.Y > 0)
            {
                xyzDir = new XYZ(0, 1, 0);
            }
            else
            {
                xyzDir = new XYZ(0, -1, 0);
            }
            // The same descending spacing search as the rectangle method, without a found flag.
            // Example: length 7000, margin 600, spacing 3000 and N 100 end at spacing 2900 with
            // 600 margins and 3 points.
            if (N > 0)
            {
                for (int space = (int)rowDistance; space >= lessDistance; space -= N)
                {
                    if ((length - rowSpaceSide * 2) % space == 0)
                    {
                        rowCount = (int)Math.Ceiling((length - rowSpaceSide * 2) / space) + 1;
                        rowSpace = space;
                        break;
                    }
                    if ((length - rowSpaceSide * 2) % space > 0)
                    {
                        int spanCount = (int)Math.Ceiling((length - rowSpaceSide * 2) / space);
                        if (length - spanCount * space > 0)
                        {
                            if ((length - spanCount * space) / 2 <= rowSpaceSide && (length - spanCount * space) / 2 >= 100)
                            {
                                rowSpace = space;
                                rowSpaceSide = (length - spanCount * space) / 2;
                                rowCount = spanCount + 1;
                                for (int smallerSpace = space - N; smallerSpace >= lessDistance; smallerSpace -= N)
                                {
                                    if (spanCount * N / 2 + rowSpaceSide <= rowDistanceSide)
                                    {
                                        rowSpaceSide = spanCount * N / 2 + rowSpaceSide;
                                        rowSpace = smallerSpace;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                if ((length - rowSpaceSide * 2) % rowDistance == 0)
                {
                    rowCount = (int)Math.Ceiling((length - rowSpaceSide * 2) / rowDistance) + 1;
                    rowSpace = rowDistance;
                }
                else
                {
                    int spanCount = (int)Math.Ceiling((length - rowSpaceSide * 2) / rowDistance);
                    rowSpaceSide = rowDistanceSide;
                    rowCount = spanCount + 1;
                    rowSpace = (length - rowSpaceSide * 2) / spanCount;
                }
            }
            // The start margin is rounded to the nearest multiple of N before the points are
            // placed.
            AdjustmentDistance(ref rowSpaceSide, N);
            // A single point is centred at half the length.
            if (rowCount == 1)
            {
                rowSpaceSide = length / 2;
            }
            // Points start from min, not from the midpoint of min and max.
            XYZ basePoint = min;
            for (int i = 0; i < rowCount; i++)
            {
                XYZ xyz = null;
                if (i == 0)
                {
                    xyz = basePoint + rowSpaceSide / 304.8 * xyzDir;
                }
                else
                {
                    xyz = basePoint + (rowSpace / 304.8 * i + rowSpaceSide / 304.8) * xyzDir;
                }
                listXYZ.Add(new XYZ(xyz.X, xyz.Y, offSet));
            }
            return listXYZ;
        }

        /// <summary>
        /// 区域宽度不足时在中线上单排布置喷头（距离单位为毫米）
        /// </summary>
        /// <param name="min">区域的一点</param>
        /// <param name="max">区域的另一点</param>
        /// <param name="end">确定方向的点</param>
        /// <param name="rowDistance">最大行距</param>
        /// <param name="colDistance">最大列距</param>
        /// <param name="rowDistanceSide">最大行边距</param>
        /// <param name="colDistanceSide">最大列边距</param>
        /// <param name="lessDistance">最小间距</param>
        /// <param name="offSet">偏移标高</param>
        /// <param name="N">间距取整的模数</param>
        /// <param name="type">0:沿Y向布置 1:沿X向布置</param>
        /// <returns>布置坐标集合</returns>
        public List<XYZ> CalculateWidthLessLaySprinklers(XYZ min, XYZ max, XYZ end, double rowDistance, double colDistance, double rowDistanceSide, double colDistanceSide, double lessDistance, double offSet, int N, int type)
        {
            // Places one line of points on the centre line of an area that is too narrow for a
            // grid. type 0 runs along Y and type 1 along X; any other type returns an empty list.
            List<XYZ> listXYZ = new List<XYZ>();
            double rowSpace = rowDistance;
            double colSpace = colDistance;
            double rowSpaceSide = rowDistanceSide;
            double colSpaceSide = colDistanceSide;
            XYZ xyzDir = new XYZ();
            // Both lengths are in whole millimetres. xLength is the max–min distance and yLength
            // is the max–end distance.
            double xLength = (int)(max.DistanceTo(min) * 304.8);
            double yLength = (int)(max.DistanceTo(end) * 304.8);
            // For type 0, the direction sign comes from end versus min in Y, and the length used
            // is yLength.
            if (type == 0)
            {
                if (end.Y - min.Y > 0)
                {
                    xyzDir = new XYZ(0, 1, 0);
                }
                else
                {
                    xyzDir = new XYZ(0, -1, 0);
                }
                // The same search and fallback as CalculateVerticalLaySprinklers, applied to
                // yLength.
                int rowCount = (int)Math.Ceiling((yLength - rowSpaceSide * 2) / rowSpaceSide) + 1;
                if (N > 0)
                {
                    for (int space = (int)rowDistance; space >= lessDistance; space -= N)
                    {
                        if ((yLength - rowSpaceSide * 2) % space == 0)
                        {
                            rowCount = (int)Math.Ceiling((yLength - rowSpaceSide * 2) / space) + 1;
                            rowSpace = space;
                            break;
                        }
                        if ((yLength - rowSpaceSide * 2) % space > 0)
                        {
                            int spanCount = (int)Math.Ceiling((yLength - rowSpaceSide * 2) / space);
                            if (yLength - spanCount * space > 0)
                            {
                                if ((yLength - spanCount * space) / 2 <= rowSpaceSide && (yLength - spanCount * space) / 2 >= 100)
                                {
                                    rowSpace = space;
                                    rowSpaceSide = (yLength - spanCount * space) / 2;
                                    rowCount = spanCount + 1;
                                    for (int smallerSpace = space - N; smallerSpace >= lessDistance; smallerSpace -= N)
                                    {
                                        if (spanCount * N / 2 + rowSpaceSide <= rowDistanceSide)
                                        {
                                            rowSpaceSide = spanCount * N / 2 + rowSpaceSide;
                                            rowSpace = smallerSpace;
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if ((yLength - rowSpaceSide * 2) % rowDistance == 0)
                    {
                        rowCount = (int)Math.Ceiling((yLength - rowSpaceSide * 2) / rowDistance) + 1;
                        rowSpace = rowDistance;
                    }
                    else
                    {
                        int spanCount = (int)Math.Ceiling((yLength - rowSpaceSide * 2) / rowDistance);
                        rowSpaceSide = rowDistanceSide;
                        rowCount = spanCount + 1;
                        rowSpace = (yLength - rowSpaceSide * 2) / spanCount;
                    }
                }
                // The margin is rounded to the nearest multiple of N.
                AdjustmentDistance(ref rowSpaceSide, N);
                // The line starts at the midpoint of min and max, which puts it on the area's
                // centre line.
                XYZ basePoint = (min + max) / 2;
                for (int i = 0; i < rowCount; i++)
                {
                    XYZ xyz = null;
                    if (i == 0)
                    {
                        xyz = basePoint + rowSpaceSide / 304.8 * xyzDir;
                    }
                    else
                    {
                        xyz = basePoint + (rowSpace / 304.8 * i + rowSpaceSide / 304.8) * xyzDir;
                    }
                    listXYZ.Add(new XYZ(xyz.X, xyz.Y, offSet));
                }
            }
            // For type 1, points run along ±X over xLength. The direction sign comes from end
            // versus min in X.
            if (type == 1)
            {
                if (end.X - min.X > 0)
                {
                    xyzDir = new XYZ(1, 0, 0);
                }
                else
                {
                    xyzDir = new XYZ(-1, 0, 0);
                }
                int colCount = (int)Math.Ceiling((xLength - colSpaceSide * 2) / colSpaceSide) + 1;
                if (N > 0)
                {
                    for (int space = (int)colDistance; space >= lessDistance; space -= N)
                    {
                        if ((xLength - colSpaceSide * 2) % space == 0)
                        {
                            colCount = (int)Math.Ceiling((xLength - colSpaceSide * 2) / space) + 1;
                            colSpace = space;
                            break;
                        }
                        if ((xLength - colSpaceSide * 2) % space > 0)
                        {
                            int spanCount = (int)Math.Ceiling((xLength - colSpaceSide * 2) / space);
                            if (xLength - spanCount * space > 0)
                            {
                                if ((xLength - spanCount * space) / 2 <= colSpaceSide && (xLength - spanCount * space) / 2 >= 100)
                                {
                                    colSpace = space;
                                    colSpaceSide = (xLength - spanCount * space) / 2;
                                    colCount = spanCount + 1;
                                    for (int smallerSpace = space - N; smallerSpace >= lessDistance; smallerSpace -= N)
                                    {
                                        if (spanCount * N / 2 + colSpaceSide <= colDistanceSide)
                                        {
                                            colSpaceSide = spanCount * N / 2 + colSpaceSide;
                                            colSpace = smallerSpace;
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if ((xLength - colSpaceSide * 2) % colDistance == 0)
                    {
                        colCount = (int)Math.Ceiling((xLength - colSpaceSide * 2) / colDistance) + 1;
                        colSpace = colDistance;
                    }
                    else
                    {
                        int spanCount = (int)Math.Ceiling((xLength - colSpaceSide * 2) / colDistance);
                        colSpaceSide = colDistanceSide;
                        colCount = spanCount + 1;
                        colSpace = (xLength - colSpaceSide * 2) / spanCount;
                    }
                }
                AdjustmentDistance(ref colSpaceSide, N);
                // The start point is the midpoint of min and (min.X, end.Y), so the line runs
                // along X through that midpoint.
                XYZ endOnMinX = new XYZ(min.X, end.Y, end.Z);
                XYZ basePoint = (min + endOnMinX) / 2;
                for (int j = 0; j < colCount; j++)
                {
                    XYZ xyz = null;
                    if (j == 0)
                    {
                        xyz = basePoint + colSpaceSide / 304.8 * xyzDir;
                    }
                    else
                    {
                        xyz = basePoint + (colSpace / 304.8 * j + colSpaceSide / 304.8) * xyzDir;
                    }
                    listXYZ.Add(new XYZ(xyz.X, xyz.Y, offSet));
                }
            }
            return listXYZ;
        }

        /// <summary>
        /// 根据 3个点计算喷头的布置坐标集合：起点，方向点，对应方向的移动方向的点（距离单位为毫米）
        /// </summary>
        /// <param name="min">起点</param>
        /// <param name="max">方向点</param>
        /// <param name="end">对应方向的移动方向的点</param>
        /// <param name="rowDistance">最大行距</param>
        /// <param name="colDistance">最大列距</param>
        /// <param name="rowDistanceSide">最大行边距</param>
        /// <param name="colDistanceSide">最大列边距</param>
        /// <param name="lessDistance">最小间距</param>
        /// <param name="offSet">偏移标高</param>
        /// <param name="N">间距取整的模数</param>
        /// <param name="bl">行数或列数为0时是否沿方向单排布置</param>
        /// <returns>布置坐标集合</returns>
        public List<XYZ> CalculateLaySprinklersXYZ(XYZ min, XYZ max, XYZ end, double rowDistance, double colDistance, double rowDistanceSide, double colDistanceSide, double lessDistance, double offSet, int N, bool bl)
        {
            // min and max set the column direction and its length. end sets which side the rows
            // lie on and how far they reach. All distances are in millimetres, as in the rectangle
            // method.
            List<XYZ> listXYZ = new List<XYZ>();
            double rowSpace = rowDistance;
            double colSpace = colDistance;
            double rowSpaceSide = rowDistanceSide;
            double colSpaceSide = colDistanceSide;
            HYLine line = new HYLine(min, max);
            line.MakeUnBound();
            // The lengths are in whole millimetres. yLength is end's perpendicular distance from
            // the unbounded min–max line.
            double xLength = (int)(min.DistanceTo(max) * 304.8);//方向轴长度
            // When end lies on the min–max line, yLength is 0.
            double yLength = (int)(line.GetProject(end).DistanceTo(end) * 304.8);//垂直方向轴长度
            int rowCount = (int)Math.Ceiling((yLength - rowSpaceSide * 2) / rowSpaceSide) + 1;
            int colCount = (int)Math.Ceiling((xLength - colSpaceSide * 2) / colSpaceSide) + 1;
            // Columns step along xyzDir, from min toward max. Rows step along the horizontal
            // perpendicular xyzCross.
            XYZ xyzDir = (max - min).Normalize();
            XYZ xyzZ = new XYZ(0, 0, 1);
            XYZ xyzCross = xyzZ.CrossProduct(xyzDir).Normalize();
            // Only the direction of crossP - max matters to AngleTo. The perpendicular is reversed
            // when it points away from end, so rows grow toward end.
            var crossP = max + xyzCross * yLength;
            if ((crossP - max).AngleTo(end - max) > Math.PI / 2)
            {
                xyzCross = -xyzCross;
            }
            //行方向
            if (N > 0)
            {
                for (int space = (int)rowDistance; space >= lessDistance; space -= N)
                {
                    if ((yLength - rowSpaceSide * 2) % space == 0)
                    {
                        rowCount = (int)Math.Ceiling((yLength - rowSpaceSide * 2) / space) + 1;
                        rowSpace = space;
                        break;
                    }
                    if ((yLength - rowSpaceSide * 2) % space > 0)
                    {
                        int spanCount = (int)Math.Ceiling((yLength - rowSpaceSide * 2) / space);
                        if (yLength - spanCount * space > 0)
                        {
                            if ((yLength - spanCount * space) / 2 <= rowSpaceSide && (yLength - spanCount * space) / 2 >= 100)
                            {
                                rowSpace = space;
                                rowSpaceSide = (yLength - spanCount * space) / 2;
                                rowCount = spanCount + 1;
                                for (int smallerSpace = space - N; smallerSpace >= lessDistance; smallerSpace -= N)
                                {
                                    if (spanCount * N / 2 + rowSpaceSide <= rowDistanceSide)
                                    {
                                        rowSpaceSide = spanCount * N / 2 + rowSpaceSide;
                                        rowSpace = smallerSpace;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                if ((yLength - rowSpaceSide * 2) % rowDistance == 0)
                {
                    rowCount = (int)Math.Ceiling((yLength - rowSpaceSide * 2) / rowDistance) + 1;
                    rowSpace = rowDistance;
                }
                else
                {
                    int spanCount = (int)Math.Ceiling((yLength - rowSpaceSide * 2) / rowDistance);
                    rowSpaceSide = rowDistanceSide;
                    rowCount = spanCount + 1;
                    rowSpace = (yLength - rowSpaceSide * 2) / spanCount;
                }
            }
            //列方向
            if (N > 0)
            {
                for (int space = (int)colDistance; space >= lessDistance; space -= N)
                {
                    if ((xLength - colSpaceSide * 2) % space == 0)
                    {
                        colCount = (int)Math.Ceiling((xLength - colSpaceSide * 2) / space) + 1;
                        colSpace = space;
                        break;
                    }
                    if ((xLength - colSpaceSide * 2) % space > 0)
                    {
                        int spanCount = (int)Math.Ceiling((xLength - colSpaceSide * 2) / space);
                        if (xLength - spanCount * space > 0)
                        {
                            if ((xLength - spanCount * space) / 2 <= colSpaceSide && (xLength - spanCount * space) / 2 >= 100)
                            {
                                colSpace = space;
                                colSpaceSide = (xLength - spanCount * space) / 2;
                                colCount = spanCount + 1;
                                for (int smallerSpace = space - N; smallerSpace >= lessDistance; smallerSpace -= N)
                                {
                                    if (spanCount * N / 2 + colSpaceSide <= colDistanceSide)
                                    {
                                        colSpaceSide = spanCount * N / 2 + colSpaceSide;
                                        colSpace = smallerSpace;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                if ((xLength - colSpaceSide * 2) % colDistance == 0)
                {
                    colCount = (int)Math.Ceiling((xLength - colSpaceSide * 2) / colDistance) + 1;
                    colSpace = colDistance;
                }
                else
                {
                    int spanCount = (int)Math.Ceiling((xLength - colSpaceSide * 2) / colDistance);
                    colSpaceSide = colDistanceSide;
                    colCount = spanCount + 1;
                    colSpace = (xLength - colSpaceSide * 2) / spanCount;
                }
            }
            XYZ xyzRow = null;
            // Both margins are rounded to the nearest multiple of N before the points are placed.
            AdjustmentDistance(ref rowSpaceSide, N);
            AdjustmentDistance(ref colSpaceSide, N);
            // A single row or column is centred at half its length.
            if (rowCount == 1)
            {
                rowSpaceSide = yLength / 2;
            }
            if (colCount == 1)
            {
                colSpaceSide = xLength / 2;
            }
            // When bl is set and a count is 0, a single line is laid from min along xyzDir. The
            // main loop below produces nothing in that case, so this line is the whole result.
            if (bl)
            {
                if (rowCount == 0)
                {
                    xyzRow = min;
                    for (int j = 0; j < colCount; j++)
                    {
                        XYZ xyz = null;
                        if (j == 0)
                        {
                            xyz = xyzRow + colSpaceSide / 304.8 * xyzDir;
                        }
                        else
                        {
                            xyz = xyzRow + (colSpace / 304.8 * j + colSpaceSide / 304.8) * xyzDir;
                        }
                        listXYZ.Add(new XYZ(xyz.X, xyz.Y, offSet));
                    }
                }
                if (colCount == 0)
                {
                    xyzRow = min;
                    for (int i = 0; i < rowCount; i++)
                    {
                        XYZ xyz = null;
                        if (i == 0)
                        {
                            xyz = xyzRow + rowSpaceSide / 304.8 * xyzDir;
                        }
                        else
                        {
                            xyz = xyzRow + (rowSpace / 304.8 * i + rowSpaceSide / 304.8) * xyzDir;
                        }
                        listXYZ.Add(new XYZ(xyz.X, xyz.Y, offSet));
                    }
                }
            }
            // Grid rows step from min along xyzCross, and each row steps along xyzDir. Z is
            // offSet.
            for (int i = 0; i < rowCount; i++)
            {
                if (i == 0)
                {
                    xyzRow = min + rowSpaceSide / 304.8 * xyzCross;
                }
                else
                {
                    xyzRow = min + (rowSpace / 304.8 * i + rowSpaceSide / 304.8) * xyzCross;
                }
                for (int j = 0; j < colCount; j++)
                {
                    XYZ xyz = null;
                    if (j == 0)
                    {
                        xyz = xyzRow + colSpaceSide / 304.8 * xyzDir;
                    }
                    else
                    {
                        xyz = xyzRow + (colSpace / 304.8 * j + colSpaceSide / 304.8) * xyzDir;
                    }
                    listXYZ.Add(new XYZ(xyz.X, xyz.Y, offSet));
                }
            }
            return listXYZ;
        }

        /// <summary>
        /// 将距离按模数就近取整
        /// </summary>
        /// <param name="dValue">距离</param>
        /// <param name="n">模数</param>
        private void AdjustmentDistance(ref double dValue, int n)
        {
            // Rounds to the nearest multiple of n, with exact halves going down. Example: with n
            // 100, 537 becomes 500, 551 becomes 600 and 550 becomes 500.
            if (n == 0)
                return;
            // The value is truncated to an int first, so fractions of a millimetre are lost even
            // when no rounding happens. When n is 0, the value is returned untouched, fraction
            // included.
            int value = (int)dValue;
            int remainder = value % n;
            // For a negative value the remainder is negative and never exceeds n / 2, so it is
            // always removed. For example, -537 becomes -500.
            if (remainder > n / 2)
            {
                value += n - remainder;
            }
            else
            {
                value -= remainder;
            }
            dValue = value;
        }

        /// <summary>
        /// 计算矩形区域内喷头菱形布置的坐标集合（距离单位为毫米）
        /// </summary>
        /// <param name="min">方形面的一点</param>
        /// <param name="max">方形面的另一点</param>
        /// <param name="rowDistance">最大行距</param>
        /// <param name="colDistance">最大列距</param>
        /// <param name="rowDistanceSide">最大行边距</param>
        /// <param name="colDistanceSide">最大列边距</param>
        /// <param name="lessDistance">最小间距</param>
        /// <param name="offSet">偏移标高</param>
        /// <param name="N">间距取整的模数</param>
        /// <returns>布置坐标集合</returns>
        public List<XYZ> CalculateLaySprinklersForLingXingXYZ(XYZ min, XYZ max, double rowDistance, double colDistance, double rowDistanceSide, double colDistanceSide, double lessDistance, double offSet, int N)
        {
            // Diamond version of the rectangle method. Odd rows shift sideways by half the column
            // margin, so only one combined column margin is subtracted from the width.
            List<XYZ> listXYZ = new List<XYZ>();
            double rowSpace = rowDistance;
            double colSpace = colDistance;
            double rowSpaceSide = rowDistanceSide;
            // The column margin is scaled by 4/3. Even rows start at a quarter of it and odd rows
            // at three quarters, so the wider end gap equals colDistanceSide. Example: 600 becomes
            // 800, giving end gaps of 200 and 600.
            double colSpaceSide = colDistanceSide * 4 / 3;
            double yLength = (int)(Math.Abs(min.Y - max.Y) * 304.8);
            double xLength = (int)(Math.Abs(min.X - max.X) * 304.8);
            // Initial counts use the maximum spacings. If the search finds nothing, they are
            // discarded along with the empty result.
            int rowCount = (int)Math.Ceiling((yLength - rowSpaceSide * 2) / rowDistance) + 1;
            int colCount = (int)Math.Ceiling((xLength - colSpaceSide) / colDistance) + 1;
            // Invalid counts return an empty list here instead of throwing.
            if (rowCount <= 0 || colCount <= 0)
                return listXYZ;
            bool rowFound = false;
            bool colFound = false;
            //行方向
            if (N > 0)
            {
                for (int space = (int)rowDistance; space >= lessDistance; space -= N)
                {
                    if ((yLength - rowSpaceSide * 2) % space == 0)
                    {
                        rowCount = (int)Math.Ceiling((yLength - rowSpaceSide * 2) / space) + 1;
                        rowFound = true;
                        rowSpace = space;
                        break;
                    }
                    if ((yLength - rowSpaceSide * 2) % space > 0)
                    {
                        int spanCount = (int)Math.Ceiling((yLength - rowSpaceSide * 2) / space);
                        if (yLength - spanCount * space > 0)
                        {
                            if ((yLength - spanCount * space) / 2 <= rowSpaceSide && (yLength - spanCount * space) / 2 >= 100)
                            {
                                rowFound = true;
                                rowSpace = space;
                                rowSpaceSide = (yLength - spanCount * space) / 2;
                                rowCount = spanCount + 1;
                                for (int smallerSpace = space - N; smallerSpace >= lessDistance; smallerSpace -= N)
                                {
                                    if (spanCount * N / 2 + rowSpaceSide <= rowDistanceSide)
                                    {
                                        rowSpaceSide = spanCount * N / 2 + rowSpaceSide;
                                        rowSpace = smallerSpace;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                if ((yLength - rowSpaceSide * 2) % rowDistance == 0)
                {
                    rowCount = (int)Math.Ceiling((yLength - rowSpaceSide * 2) / rowDistance) + 1;
                    rowFound = true;
                    rowSpace = rowDistance;
                }
                else
                {
                    int spanCount = (int)Math.Ceiling((yLength - rowSpaceSide * 2) / rowDistance);
                    rowFound = true;
                    rowSpaceSide = rowDistanceSide;
                    rowCount = spanCount + 1;
                    rowSpace = (yLength - rowSpaceSide * 2) / spanCount;
                }
            }
            //列方向
            if (N > 0)
            {
                for (int space = (int)colDistance; space >= lessDistance; space -= N)
                {
                    // Rows search exactly as in the rectangle method. For columns, a single margin
                    // is subtracted from xLength instead of two.
                    if ((xLength - colSpaceSide) % space == 0)
                    {
                        colCount = (int)Math.Ceiling((xLength - colSpaceSide) / space) + 1;
                        colFound = true;
                        colSpace = space;
                        break;
                    }
                    if ((xLength - colSpaceSide) % space > 0)
                    {
                        int spanCount = (int)Math.Ceiling((xLength - colSpaceSide) / space);
                        // The leftover becomes the whole margin. It is accepted when it is at most
                        // the scaled margin and a quarter of it is at least 100 mm.
                        if (xLength - spanCount * space <= colSpaceSide && (xLength - spanCount * space) / 4 >= 100)
                        {
                            colFound = true;
                            colSpace = space;
                            colSpaceSide = xLength - spanCount * space;
                            colCount = spanCount + 1;
                            for (int smallerSpace = space - N; smallerSpace >= lessDistance; smallerSpace -= N)
                            {
                                // Each step of N adds spanCount × N to the single margin. The step
                                // is taken while the margin stays within colDistanceSide × 4/3.
                                if (spanCount * N + colSpaceSide <= colDistanceSide * 4 / 3)
                                {
                                    colSpaceSide = spanCount * N + colSpaceSide;
                                    colSpace = smallerSpace;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                // Without a modulus, an exact fit keeps colDistance. Otherwise the inner width is
                // spread over the rounded-up span count, with the scaled margin unchanged.
                if ((xLength - colSpaceSide) % colDistance == 0)
                {
                    colCount = (int)Math.Ceiling((xLength - colSpaceSide) / colDistance) + 1;
                    colFound = true;
                    colSpace = colDistance;
                }
                else
                {
                    int spanCount = (int)Math.Ceiling((xLength - colSpaceSide) / colDistance);
                    colFound = true;
                    colSpace = (xLength - colSpaceSide) / spanCount;
                    colCount = spanCount + 1;
                }
            }
            // If either axis finds no layout, the list comes back empty rather than throwing.
            if (rowFound & colFound)
            {
                double x = min.X;
                double y = min.Y;
                double z = offSet;
                if (max.X - min.X < 0)
                {
                    colSpace = -colSpace;
                    colSpaceSide = -colSpaceSide;
                }
                if (max.Y - min.Y < 0)
                {
                    rowSpace = -rowSpace;
                    rowSpaceSide = -rowSpaceSide;
                }
                rowSpace /= 304.8;
                colSpace /= 304.8;
                // Margins are rounded to multiples of N while still in millimetres and after their
                // sign is set. Spacings were already converted to feet and are not rounded.
                AdjustmentDistance(ref rowSpaceSide, N);
                AdjustmentDistance(ref colSpaceSide, N);
                rowSpaceSide /= 304.8;
                colSpaceSide /= 304.8;
                for (int i = 0; i < rowCount; i++)
                {
                    if (i == 0)
                    {
                        y = min.Y + rowSpaceSide;
                    }
                    else
                    {
                        y = min.Y + rowSpace * i + rowSpaceSide;
                    }
                    for (int j = 0; j < colCount; j++)
                    {
                        // Even rows start at a quarter of the margin and odd rows at three
                        // quarters, which staggers neighbouring rows by half the margin.
                        if (i == 0 || i % 2 == 0)
                        {
                            x = min.X + colSpace * j + colSpaceSide / 4;
                        }
                        else
                        {
                            x = min.X + colSpace * j + colSpaceSide * 3 / 4;
                        }
                        listXYZ.Add(new XYZ(x, y, z));
                    }
                }
            }
            return listXYZ;
        }

        /// <summary>
        /// 扩展方法将点投影到线上
        /// </summary>
        /// <param name="point">需要投影的点</param>
        /// <param name="curve">需要投影到的线</param>
        /// <param name="deviation">偏差值,点距离开端点距离小于的时候返回null</param>
        /// <returns>返回投影的点</returns>
        public XYZ Project(XYZ point, Curve curve, double deviation = 0.0001)
        {
            // Returns the closest point on curve, or null when there is none or, for a bound
            // curve, when that point lies within deviation of either end.
            IntersectionResult ir = new IntersectionResult();
            ir = curve.Project(point);
            // For a bound curve, the closest point to a point beyond an end is the end itself.
            // Such points are therefore also treated as not on the curve.
            if (ir != null && ir.XYZPoint != null)
            {
                //如果是绑定线的话
                if (curve.IsBound)
                {
                    // Example: with deviation 0.0001, a point whose projection lands on the start
                    // of a bound duct returns null.
                    if (curve.GetHYEndPoint(0).DistanceTo(ir.XYZPoint) < deviation || curve.GetHYEndPoint(1).DistanceTo(ir.XYZPoint) < deviation)
                        return null;
                }
                return ir.XYZPoint;
            }
            return null;
        }

        #endregion

        #region 根据基准点自动排序连接相关方法

        /// <summary>
        /// 初始化HYElement
        /// </summary>
        /// <param name="duct">管道系统</param>
        /// <param name="listElement">风机盘管htm的集合</param>
        /// <returns>自动连接的属性集合</returns>
        public IList<AutoConnectParameter> InitHYElement(Duct duct, IList<Element> listElement)
        {
            // For each element this records its connector and location point. It also records
            // where the location projects onto the duct, and a point at the element's XY but at
            // the height of the duct's first end connector.
            IList<AutoConnectParameter> listParam = new List<AutoConnectParameter>();
            // The duct must have at least one End connector, because only the first one is read,
            // and only for its height.
            var deviceConnectors = GetDuctConnectorEnd(duct);
            var connector1 = deviceConnectors[0];
                    foreach (var elem in listElement)
                    {
                        var autoParam = new AutoConnectParameter();
                        autoParam.ElementId = elem.Id;
                        autoParam.Connector = BradaDor.GetElementConnector(Domain.DomainHvac, elem);
                        autoParam.LocationPoint = GetLocationPoint(elem);
                        // With a 0.33 tolerance the projection is null for elements at or beyond a
                        // duct end. The element must have a point location.
                        autoParam.PointOnDuct = GetProjectOnDuct(duct, elem, 0.33);
                        // PointOnFace uses the element's XY at the duct connector's height.
                        // VectorToDuct is measured from that point to the projection.
                        autoParam.PointOnFace = new XYZ(autoParam.LocationPoint.Point.X, autoParam.LocationPoint.Point.Y, connector1.Origin.Z);
                        // VectorToDuct is set only when a projection exists. PositionAssign later
                        // treats a null vector as lying outside the duct.
                        if (autoParam.PointOnDuct != null)
                        {
                            autoParam.VectorToDuct = autoParam.PointOnDuct - autoParam.PointOnFace;
                        }
                        listParam.Add(autoParam);
                    }
            return listParam;
        }

        /// <summary>
        /// Pipe version without a duct: each element contributes its first connector, and the
        /// projection tolerance at the pipe's ends is 0.03.
        /// </summary>
        public IList<AutoConnectParameter> InitHYElement(Pipe pipe, IList<Element> listElement)
        {
            IList<AutoConnectParameter> listParam = new List<AutoConnectParameter>();
            var connectors = GetPipeConnectorEnd(pipe);
                var connector1 = connectors[0];
                foreach (var elem in listElement)
                    {
                        var autoParam = new AutoConnectParameter();
                        autoParam.ElementId = elem.Id;
                        autoParam.Connector = GetHYElementConnector(elem);
                        autoParam.LocationPoint = GetLocationPoint(elem);
                        // The projection starts from the element's location point, not from its
                        // connector.
                        autoParam.PointOnDuct = GetProjectOnPipe(pipe, elem, 0.03);
                        autoParam.PointOnFace = new XYZ(autoParam.LocationPoint.Point.X, autoParam.LocationPoint.Point.Y, connector1.Origin.Z);
                        if (autoParam.PointOnDuct != null)
                        {
                            autoParam.VectorToDuct = autoParam.PointOnDuct - autoParam.PointOnFace;
                        }
                        listParam.Add(autoParam);
                    }
            return listParam;
        }

        /// <summary>
        /// 初始化HYElement
        /// </summary>
        /// <param name="pipe">水管道系统</param>
        /// <param name="listElement">族元件的集合</param>
        /// <param name="pinoutLength">延长线的距离</param>
        /// <returns>自动连接的属性集合</returns>
        public IList<AutoConnectParameter> InitHYElement(Pipe pipe, IList<Element> listElement,double pinoutLength)
        {
            // Elements with no free piping connector that matches the pipe's system type are
            // skipped, so the result can be shorter than listElement.
            IList<AutoConnectParameter> listParam = new List<AutoConnectParameter>();
            //遍历管道的扣入口
            var connectors = GetPipeConnectorEnd(pipe);
                var connector1 = connectors[0];
                //将族元件转换成链接的集合
                foreach (var elem in listElement)
                {
                    var autoParam = new AutoConnectParameter();
                    //根据管道的链接件与族元件的链接件类型来判断匹配

                    var cGroup = GetMatchedConnector(connector1, elem as FamilyInstance);
                // Elements that are not FamilyInstances yield no connectors and are skipped here
                // as well.
                if (cGroup == null)
                    continue;
                    autoParam.ElementId = elem.Id;
                    autoParam.Connector = cGroup;
                    autoParam.LocationPoint = GetLocationPoint(elem);
                    // The connector origin is projected onto the unbounded pipe line. Points
                    // beyond the pipe's ends still get a projection.
                    autoParam.PointOnDuct = GetProjectOnPipe(pipe, cGroup.Origin);
                    autoParam.PointOnFace = new XYZ(cGroup.Origin.X, cGroup.Origin.Y, connector1.Origin.Z);
                    if (autoParam.PointOnDuct != null)
                    {
                        autoParam.VectorToDuct = autoParam.PointOnDuct - autoParam.PointOnFace;
                    }
                    // ExtendPoint lies pinoutLength out from the connector along the connector's
                    // own direction.
                    autoParam.ExtendPoint = (cGroup.CoordinateSystem.BasisZ) * pinoutLength + cGroup.Origin;
                    autoParam.ExtendPointOnDuct = GetProjectOnPipe(pipe, autoParam.ExtendPoint);
                    // 0 means the connector points along the pipe, 1 means it is perpendicular to
                    // it, and 2 covers any other direction.
                    autoParam.ReDirection = RelativeDirectionOfPipeAndConn(pipe, cGroup);
                    listParam.Add(autoParam);
                }
            return listParam;
        }

        /// <summary>
        /// 初始化HYElement
        /// </summary>
        /// <param name="pipe">水管道系统</param>
        /// <param name="listElement">风机盘管htm的集合</param>
        /// <param name="pinoutLength">延长线的距离</param>
        /// <returns>自动连接的属性集合</returns>
        public IList<FanCoilParameter> InitHYElement(Pipe pipe, double pinoutLength, IList<Element> listElement)
        {
            // Builds the fan coil parameters used by the FanCoilParameter overloads. Each stores
            // the connector, a point pinoutLength out from it, and that point's projection onto
            // the pipe line, split into a horizontal and a vertical leg.
            IList<FanCoilParameter> listParam = new List<FanCoilParameter>();
            //遍历管道的扣入口
            var connectors = GetPipeConnectorEnd(pipe);
                var connector1 = connectors[0];
            //将族元件转换成链接的集合
            foreach (var elem in listElement)
                {
                    var fcparam = new FanCoilParameter();
                    //根据管道的链接件与族元件的链接件类型来判断匹配
                    var cGroup = GetMatchedConnector(connector1, elem as FamilyInstance);
                    // Connectors that are already connected are skipped as well as unmatched ones,
                    // so connecting twice does not reuse a connector.
                    if (cGroup == null || cGroup.IsConnected)
                        continue;
                    fcparam.ElementId = elem.Id;
                    fcparam.Connector = cGroup;
                    fcparam.ConnPoint = cGroup.Origin;
                    // Example: a connector at (0,0,3) with BasisZ (1,0,0) and pinoutLength 1 gives
                    // ExtendPoint (1,0,3).
                    fcparam.ExtendPoint = (cGroup.CoordinateSystem.BasisZ) * pinoutLength + cGroup.Origin;
                    // Continuing the example with a pipe along Y at X 5 and Z 2, the projection is
                    // (5,0,2).
                    fcparam.PointOnPipe = GetProjectOnPipe(pipe, fcparam.ExtendPoint);
                    // PointOnFace (5,0,3) is the pipe point lifted to the connector's height. It
                    // is where the horizontal leg ends.
                    fcparam.PointOnFace = new XYZ(fcparam.PointOnPipe.X, fcparam.PointOnPipe.Y, cGroup.Origin.Z);
                    // The horizontal leg is (4,0,0) and the vertical leg is (0,0,-1). The first is
                    // horizontal only when ExtendPoint lies at the connector's height.
                    fcparam.HorizontalVector = fcparam.PointOnFace.Subtract(fcparam.ExtendPoint);
                    fcparam.VerticalVector = fcparam.PointOnPipe.Subtract(fcparam.PointOnFace);
                    fcparam.ReDirection = RelativeDirectionOfPipeAndConn(pipe, cGroup);
                    listParam.Add(fcparam);
                }
            return listParam;
        }

        /// <summary>
        /// 初始化pipe的参数
        /// </summary>
        /// <param name="pipe">管道系统</param>
        /// <param name="listElement">pipe管道集合</param>
        /// <returns>自动连接的属性集合</returns>
        public IList<AutoConnectParameter> InitHYPipe(Pipe pipe, IList<Element> listElement)
        {
            // Each element must be a Pipe, acting as a branch. Its first connector and its
            // midpoint stand in for a family connector and a location point.
            IList<AutoConnectParameter> listParam = new List<AutoConnectParameter>();
            var connector = GetPipeConnectorEnd(pipe)[0];
            foreach (var elem in listElement)
            {
                var autoParam = new AutoConnectParameter();
                autoParam.ElementId = elem.Id;
                // Only the first connector the iterator yields is kept, whichever end of the
                // branch pipe that is.
                var iter = (elem as Pipe).ConnectorManager.Connectors.ForwardIterator();
                while (iter.MoveNext())
                {
                    var conn = iter.Current as Connector;
                    autoParam.Connector = conn;
                    break;
                }
                //用管道的一点作为支管的替代点
                var pipeelem = elem as Pipe;
                var pipeHy = new HYPiping<Pipe>(pipeelem);
                // PipePoint is the midpoint between the branch's two end connectors.
                // OrderByDistanceOfEnd uses it when there is no location point.
                autoParam.PipePoint = (pipeHy.StartConnector.Origin + pipeHy.EndConnector.Origin) / 2;
                
                var catt = (pipe.Location as LocationCurve).Curve;
                // The branch connector is projected onto the main pipe's location curve with
                // tolerance 0.03, giving null at or beyond the pipe's ends.
                autoParam.PointOnDuct = Project(autoParam.Connector.Origin, catt, 0.03);
                autoParam.PointOnFace = new XYZ(autoParam.Connector.Origin.X, autoParam.Connector.Origin.Y, connector.Origin.Z);
                if (autoParam.PointOnDuct != null)
                {
                    autoParam.VectorToDuct = autoParam.PointOnDuct - autoParam.PointOnFace;
                }
                listParam.Add(autoParam);
            }
            return listParam;
        }

        /// <summary>
        /// 将族元件投影到所属的管道上
        /// </summary>
        /// <param name="duct">管道的对象</param>
        /// <param name="elem">族元件的对象</param>
        /// <param name="deviation">调平误差</param>
        /// <returns>返回投影在管道上的点</returns>
        public XYZ GetProjectOnDuct(Duct duct, Element elem, double deviation = 0.0001)
        {
            // The element must have a point location. The result is null when its projection falls
            // within deviation of a duct end.
            LocationCurve lc = duct.Location as LocationCurve;
            LocationPoint lp = GetLocationPoint(elem);
            return  Project(lp.Point, lc.Curve, deviation);
        }

        /// <summary>
        /// 将族元件投影到所属的管道上
        /// </summary>
        /// <param name="pipe">管道的对象</param>
        /// <param name="point">点</param>
        /// <param name="deviation">调平误差</param>
        /// <returns>返回投影在管道上的点</returns>
        public XYZ GetProjectOnPipe(Pipe pipe, XYZ point, double deviation = 0.001)
        {
            // The pipe must be curve-based. The result is null when the point projects within
            // deviation of either pipe end.
            LocationCurve lc = pipe.Location as LocationCurve;
            return Project(point, lc.Curve, deviation);
        }

        /// <summary>
        /// 返回匹配类型的链接件
        /// </summary>
        /// <param name="pipeConn">管道的链接件</param>
        /// <param name="fi">族元件</param>
        /// <returns>链接件</returns>
        public Connector GetMatchedConnector(Connector pipeConn, FamilyInstance fi)
        {
            // Picks the first free piping connector of fi, in iterator order, whose system type
            // matches the pipe connector's.
            Connector result = null;
            var con = GetHYElementConnector(fi, Domain.DomainPiping);
            foreach(var c in con)
            {
                // An OtherPipe connector also matches, unless the pipe is supply or return
                // hydronic. Connected connectors never match. A null fi yields no connectors and
                // returns null.
                if ((c.PipeSystemType ==  pipeConn.PipeSystemType 
                    || (c.PipeSystemType == PipeSystemType.OtherPipe 
                    && pipeConn.PipeSystemType != PipeSystemType.SupplyHydronic 
                    && pipeConn.PipeSystemType != PipeSystemType.ReturnHydronic)) && !c.IsConnected)
                {
                    result = c;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Compares the connector direction with the pipe's horizontal direction, giving 0 when
        /// they are parallel, 1 when perpendicular and 2 otherwise.
        /// </summary>
        private int RelativeDirectionOfPipeAndConn(Pipe pipe, Connector conn)
        {
            int result = 0;
            HYPiping<Pipe> pipeHy = new HYPiping<Pipe>(pipe);
            // p1 is the end connector's XY at the start connector's height, so v1 is the
            // horizontal direction from the end toward the start.
            XYZ p1 = new XYZ(pipeHy.EndConnector.Origin.X, pipeHy.EndConnector.Origin.Y, pipeHy.StartConnector.Origin.Z);
            XYZ p2 = pipeHy.StartConnector.Origin;
            XYZ v1 = p2.Subtract(p1).Normalize();
            XYZ v2 = conn.CoordinateSystem.BasisZ;
            // AngleTo gives an angle between 0 and π. Both directions along the pipe therefore
            // fall in the first case.
            double num = v1.AngleTo(v2);
            // Example: for a pipe along X, a connector facing (0,1,0) and one facing straight down
            // (0,0,-1) are both perpendicular and return 1.
            if (num  <= 0.0001 || Math.Abs(num - Math.PI)<= 0.0001)
            {
                result = 0;
            }
            else if (Math.Abs(num - Math.PI / 2) <= 0.0001 || Math.Abs(num - Math.PI * 3 / 2) <= 0.0001 )
            {
                result = 1;
            }
            else
            {
                result = 2;
            }
            return result;
        }

        /// <summary>
        /// 将族元件投影到所属的管道上
        /// </summary>
        /// <param name="pipe">管道的对象</param>
        /// <param name="elem">族元件的对象</param>
        /// <param name="deviation">调平误差</param>
        /// <returns>返回投影在管道上的点</returns>
        public XYZ GetProjectOnPipe(Pipe pipe, Element elem, double deviation = 0.0001)
        {
            LocationCurve lc = pipe.Location as LocationCurve;
            LocationPoint lp = GetLocationPoint(elem);
            return Project(lp.Point, lc.Curve, deviation);
        }

        /// <summary>
        /// 将族元件投影到所属的管道上
        /// </summary>
        /// <param name="pipe">管道的对象</param>
        /// <param name="connPoint">链接件扣入口的坐标</param>
        /// <returns>返回投影在管道上的点</returns>
        public XYZ GetProjectOnPipe(Pipe pipe, XYZ connPoint)
        {
            // Projects onto the unbounded line through the pipe's two connector origins. Unlike
            // Project, this never returns null for points beyond the ends.
            LocationCurve lc = pipe.Location as LocationCurve;
            HYPiping<Pipe> pipeHy = new HYPiping<Pipe>(pipe);
            // The line runs through the connector origins rather than the location curve, which is
            // fetched above but not needed for the projection.
            HYLine lineOfPipe = new HYLine(pipeHy.StartConnector.Origin, pipeHy.EndConnector.Origin);
            lineOfPipe.MakeUnBound();
            return lineOfPipe.GetProject(connPoint);
        }

        /// <summary>
        /// 获取族元件的定位点
        /// </summary>
        /// <param name="elem">元素</param>
        /// <returns>点</returns>
        public LocationPoint GetLocationPoint(Element elem)
        {
            // Returns null for elements without a point location, such as curve-based elements.
            return elem.Location as LocationPoint;
        }

        /// <summary>
        /// 获取族元件的连接头 1.默认只有一个连接件的情况
        /// </summary>
        /// <param name="elem">族元件</param>
        /// <returns>连接件</returns>
        public Connector GetHYElementConnector(Element elem)
        {
            // Returns the first connector of a FamilyInstance, ignoring its domain. For any other
            // element it returns null.
            ConnectorSetIterator ie = null;
            Connector conn = null;
            if (elem is FamilyInstance)
            {
                ie = (elem as FamilyInstance).MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (ie.MoveNext())
                {
                    Connector conn1 = ie.Current as Connector;
                    if (conn1 != null)
                    {
                        conn = conn1;
                        break;
                    }
                }
            }
            return conn;
        }

        /// <summary>
        /// 获取族元件的连接件
        /// </summary>
        /// <param name="elem">族元件</param>
        /// <param name="domain">连接件的专业类型</param>
        /// <returns>连接件</returns>
        public IList<Connector> GetHYElementConnector(FamilyInstance elem,Domain domain)
        {
            // Collects all connectors of the given domain in iterator order. A null instance gives
            // an empty list.
            ConnectorSetIterator ie = null;
            IList<Connector> connList = new List<Connector>();
            if (elem != null)
            {
                ie = elem.MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (ie.MoveNext())
                {
                    Connector conn1 = ie.Current as Connector;
                    if (conn1 != null)
                    {
                        if (conn1.Domain == domain)
                        {
                            connList.Add(conn1);
                        }
                    }
                }
            }
            return connList;
        }

        /// <summary>
        /// 获取三通 四通 弯头等的主连接件 
        /// </summary>
        /// <param name="fi">元素</param>
        /// <returns>连接件</returns>
        public Connector GetTeeMainConnector(FamilyInstance fi)
        {
            // Returns the connector whose BasisZ is (-1,0,0) in world coordinates, so only
            // fittings whose main connector faces -X are found. When several match, the last one
            // wins, because the loop does not stop.
            ConnectorSetIterator ie = null;
            Connector conn = null;
            if (fi != null)
            {
                ie = fi.MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (ie.MoveNext())
                {
                    // Null entries from the iterator are skipped.
                    Connector conn1 = ie.Current as Connector;
                    if (conn1 != null)
                    {
                        //判断公用件向量方向
                        if (conn1.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(-1, 0, 0)))
                        {
                            conn = conn1;
                        }
                    }
                }
            }
            return conn;
        }

        /// <summary>
        /// 获取三通 四通 弯头等的任一方向的支管连接件 
        /// </summary>
        /// <param name="fi">元素</param>
        /// <param name="vector">方向</param>
        /// <returns>连接件</returns>
        public Connector GetTeeOutConnector(FamilyInstance fi, XYZ vector)
        {
            // Returns the connector facing opposite to vector. When several match, the last one
            // wins.
            ConnectorSetIterator ie = null;
            Connector conn = null;
            if (fi != null)
            {
                ie = fi.MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (ie.MoveNext())
                {
                    Connector conn1 = ie.Current as Connector;
                    if (conn1 != null)
                    {
                        //判断支连接件向量方向
                        if (conn1.CoordinateSystem.BasisZ.IsAlmostEqualTo(-vector))
                        {
                            conn = conn1;
                        }
                    }
                }
            }
            return conn;
        }

        /// <summary>
        /// 获取三通 四通 弯头等除了主链接件外的边方向的支管连接件（主要用于四通和弯头等非对称管件）
        /// </summary>
        /// <param name="fi">族的Familyinstance</param>
        /// <param name="vector">主方向的方向向量的负向量</param>
        /// <returns>返回连接件</returns>
        public Connector GetTeeSideConnector(FamilyInstance fi, XYZ vector)
        {
            // Returns a connector that is neither parallel nor antiparallel to vector, such as the
            // branch of a tee whose run lies along vector. With several such connectors, the last
            // one iterated wins.
            ConnectorSetIterator ie = null;
            Connector conn = null;
            if (fi != null)
            {
                ie = fi.MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (ie.MoveNext())
                {
                    Connector conn1 = ie.Current as Connector;
                    if (conn1 != null)
                    {
                        //判断支连接件向量方向
                        if (!conn1.CoordinateSystem.BasisZ.IsAlmostEqualTo(-vector)
                            && !conn1.CoordinateSystem.BasisZ.IsAlmostEqualTo(vector))
                        {
                            conn = conn1;
                        }
                    }
                }
            }
            return conn;
        }

        /// <summary>
        /// 获取三通 四通 弯头等离给定正扣最近链接件 
        /// </summary>
        /// <param name="fi">元素</param>
        /// <param name="connector">给定的连接件</param>
        /// <returns>连接件</returns>
        public Connector GetNearConnector(FamilyInstance fi, Connector connector)
        {
            // Returns fi's connector closest to the given connector's origin. Ties keep the
            // earlier one, and a null connector gives null.
            ConnectorSetIterator ie = null;
            Connector conn = null;
            if (fi != null)
            {
                ie = fi.MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (ie.MoveNext())
                {
                    Connector connFI = ie.Current as Connector;
                    if (connFI != null && connector!= null)
                    {
                        if (conn != null)
                        {
                            // Only strictly closer connectors replace the current choice.
                            if (connFI.Origin.DistanceTo(connector.Origin) < conn.Origin.DistanceTo(connector.Origin))
                                conn = connFI;
                        }
                        else
                        {
                            conn = connFI;
                        }
                    }
                }
            }
            return conn;
        }

        /// <summary>
        /// 通过扣入口的位置为依据排序链接的族元件，已经循环按族元件链接状态分组互相排序
        /// </summary>
        /// <param name="point">链接件扣入口点</param>
        /// <param name="endPoint">管道末端</param> 
        /// <param name="listParam">HYElement的集合</param>
        /// <returns>HYElement的集合</returns>
        public IList<AutoConnectParameter> OrderByDistanceOfEnd(XYZ point, XYZ endPoint, IList<AutoConnectParameter> listParam)
        {

            // Fills DistanceOfEnd with the distance from point to each parameter's projection on
            // the line. Parameters without a projection are projected here, which also writes
            // PointOnDuct and VectorToDuct back into them.
            foreach (var param in listParam)
            {
                if (param.PointOnDuct != null)
                {
                    param.DistanceOfEnd = param.PointOnDuct.DistanceTo(point);
                }
                else
                {
                    XYZ xyz = null;
                    if (param.LocationPoint != null)
                    {
                        xyz = param.LocationPoint.Point;
                    }
                    else
                    {
                        xyz = param.PipePoint;
                    }
                    // The fallback projects onto the unbounded line from point to endPoint, using
                    // the location point or, for branch pipes, PipePoint. DistanceOfEnd is
                    // therefore always set.
                    HYLine line = new HYLine(point, endPoint);
                    line.MakeUnBound();
                    param.PointOnDuct = line.GetProject(xyz);
                    param.DistanceOfEnd = param.PointOnDuct.DistanceTo(point);
                    if (param.PointOnFace != null && param.PointOnDuct != null)
                    {
                        param.VectorToDuct = param.PointOnDuct - param.PointOnFace;
                    }
                }
            }
            //根据距离管道起始端的距离排序
            IList<AutoConnectParameter> listParamOrdered = listParam.OrderBy(c => c.DistanceOfEnd).ToList();
            //循环分配index
            int index = 1;
            // After sorting by distance, neighbours less than 0.33 apart share an index. Example:
            // distances 1.0, 1.2, 1.6 and 3.0 get indices 1, 1, 2 and 3. Because each value is
            // compared with the previous one, 1.0, 1.3 and 1.6 would all share index 1.
            for (int i = 0; i < listParamOrdered.Count(); i++)
            {
                if (i == 0)
                {
                    listParamOrdered[i].IndexOfDuct = index;
                }
                else
                {
                    //误差修正
                    if (Math.Abs(listParamOrdered[i].DistanceOfEnd - listParamOrdered[i - 1].DistanceOfEnd) < 0.33)
                    {
                        listParamOrdered[i].IndexOfDuct = index;
                    }
                    else
                    {
                        index++;
                        listParamOrdered[i].IndexOfDuct = index;
                    }
                }
            }
            return listParamOrdered;
        }

        /// <summary>
        /// 通过扣入口的位置为依据排序链接的族元件
        /// </summary>
        /// <param name="point">链接件扣入口点</param>
        /// <param name="listParam">HYElement的集合</param>
        /// <returns>HYElement的集合</returns>
        public IList<FanCoilParameter> OrderByDistanceOfEnd(XYZ point, IList<FanCoilParameter> listParam)
        {

            // Only parameters that have a pipe projection get a new DistanceOfEnd. Others keep
            // their existing value and still take part in the sort.
            foreach (var param in listParam)
            {
                if (param.PointOnPipe != null)
                {
                    param.DistanceOfEnd = param.PointOnPipe.DistanceTo(point);
                }
            }
            //根据距离管道起始端的距离排序
            IList<FanCoilParameter> listParamOrdered = listParam.OrderBy(c => c.DistanceOfEnd).ToList();
            //循环分配index
            int index = 1;
            // Neighbours closer than the fixed tolerance share an IndexOfPipe, using the same
            // chained comparison as the duct version.
            for (int i = 0; i < listParamOrdered.Count(); i++)
            {
                if (i == 0)
                {
                    listParamOrdered[i].IndexOfPipe = index;
                }
                else
                {
                    //误差修正
                    if (Math.Abs(listParamOrdered[i].DistanceOfEnd - listParamOrdered[i - 1].DistanceOfEnd) < 0.03280839895013123)
                    {
                        listParamOrdered[i].IndexOfPipe = index;
                    }
                    else
                    {
                        index++;
                        listParamOrdered[i].IndexOfPipe = index;
                    }
                }
            }
            return listParamOrdered;
        }

        /// <summary>
        /// 以管道为依据对齐族
        /// </summary>
        /// <param name="point">管道的始端</param>
        /// <param name="endPoint">管道的末端</param>
        /// <param name="elem">族元件</param>
        /// <returns>成功</returns>
        public bool AlignElement(XYZ point,XYZ endPoint,Element elem) {
            // Moves a point-based element horizontally onto the line from point to endPoint,
            // measuring at the line's height. Returns true only when it was more than 0.001 away
            // and was moved.
            bool reulst = false;
            HYLine line = new HYLine(point, endPoint);
            Location location = elem.Location;
            var elempoint = (location as LocationPoint).Point;
            // The element's location is lowered or raised to the line's height so only the
            // sideways offset is measured. For a horizontal line, the move has no vertical part.
            var pointFix = new XYZ(elempoint.X, elempoint.Y, point.Z);
            line.MakeUnBound();
            //族元件的定位点投影到管道上
            var ptOnDuct = line.GetProject(pointFix);
            var distance = line.GetDistance(pointFix);
            if (distance > 0.001)
            {
                // The move vector equals the distance times the unit vector toward the projection,
                // which is the offset to the line itself.
                XYZ vector = distance * (ptOnDuct - pointFix).Normalize();
                location.Move(vector);
                reulst = true;
            }
            return reulst;
        }

        /// <summary>
        /// 以管道为依据对齐族
        /// </summary>
        /// <param name="point">管道的始端</param>
        /// <param name="endPoint">管道的末端</param>
        /// <param name="fcParam">fcParam族元件族群信息</param>
        /// <param name="doc">文档</param>
        /// <returns>成功</returns>
        public bool AlignElement(XYZ point, XYZ endPoint, FanCoilParameter fcParam,Document doc)
        {
            // Same as the element overload, but the element is looked up by fcParam.ElementId. Its
            // ExtendPoint, not its location point, is brought onto the line.
            bool reulst = false;
            HYLine line = new HYLine(point, endPoint);
            Location location = RevitDocumentExtension.GetElementById(doc,fcParam.ElementId).Location;
            //超出依据端的末端一端
            var elempoint = fcParam.ExtendPoint;
            // ExtendPoint is taken at the line's height. Example: an ExtendPoint 0.5 to the side
            // of a horizontal line moves the whole element 0.5 sideways.
            var pointFix = new XYZ(elempoint.X, elempoint.Y, point.Z);
            line.MakeUnBound();
            //族元件的定位点投影到管道上
            var ptOnPipe = line.GetProject(pointFix);
            var distance = line.GetDistance(pointFix);
            if (distance > 0.001)
            {
                // fcParam.ExtendPoint is not updated after the move, so it still holds the point
                // from before the element was moved.
                XYZ vector = distance * (ptOnPipe - pointFix).Normalize();
                location.Move(vector);
                reulst = true;
            }
            return reulst;
        }

        /// <summary>
        /// 以管道为依据对齐族
        /// </summary>
        /// <param name="point">管道的始端</param>
        /// <param name="endPoint">管道的末端</param>
        /// <param name="elem">族元件</param>
        /// <param name="elem2">族元件作为基准点的族元件</param>
        /// <returns>成功</returns>
        public bool AlignElement(XYZ point, XYZ endPoint, Element elem,Element elem2)
        {
            // Slides elem along the line until its projection coincides with elem2's projection.
            // elem2 stays put, and the method reports true without checking the distance.
            bool reulst = false;
            HYLine line = new HYLine(point, endPoint);
            Location location = elem.Location;
            var elempoint = (location as LocationPoint).Point;
            var pointFix = new XYZ(elempoint.X, elempoint.Y, point.Z);

            Location location2 = elem2.Location;
            var elempoint2 = (location2 as LocationPoint).Point;
            var pointFix2 = new XYZ(elempoint2.X, elempoint2.Y, point.Z);
            line.MakeUnBound();
            //族元件的定位点投影到管道上
            var ptOnDuct = line.GetProject(elempoint);
            // Both projections use the raw location points, so any height difference has no effect
            // on the move.
            var ptOnDuct2 = line.GetProject(elempoint2);
            var distance = ptOnDuct.DistanceTo(ptOnDuct2);
                // Example: with projections 3 and 5 units along the line, elem moves 2 units
                // toward elem2.
                XYZ vector = distance * (ptOnDuct2 - ptOnDuct).Normalize();
                location.Move(vector);
                reulst = true;
            return reulst;
        }

        /// <summary>
        /// 以族元件中的一个为依据对齐族
        /// </summary>
        /// <param name="point">管道的始端</param>
        /// <param name="endPoint">管道的末端</param>
        /// <param name="elems">族元件组的集合，以第一个为依据</param>
        /// <returns>成功</returns>
        public bool AlignElement(XYZ point, XYZ endPoint, List<Element> elems)
        {
            // Uses the first element as the reference and slides every other element along the
            // line so its projection matches the reference's. Fewer than two elements returns
            // false with nothing moved.
            bool reulst = false;
            if (elems == null || elems.Count < 2)
                return reulst;
            HYLine line = new HYLine(point, endPoint);
            line.MakeUnBound();
            Location location = elems[0].Location;
            XYZ elempoint = new XYZ();
            // Curve-based elements are supported when their curve is a Line. That line's Origin
            // stands in for a location point.
            if (location as LocationPoint==null)
            {
                elempoint = ((location as LocationCurve).Curve as Line).Origin;
            }
            else
            {
                elempoint = (location as LocationPoint).Point;
            }
            var pointFix = new XYZ(elempoint.X, elempoint.Y, point.Z);
            // Each element is moved by the difference between the two projections. Sideways
            // offsets from the line are left as they are.
            for (int i = 1;i<elems.Count; i++)
            { 

                    Location location2 = elems[i].Location;
                XYZ elempoint2 = new XYZ();
                if (location2 as LocationPoint == null)
                {
                    elempoint2 = ((location2 as LocationCurve).Curve as Line).Origin;
                }
                else
                {
                    elempoint2 = (location2 as LocationPoint).Point;
                }
                    var pointFix2 = new XYZ(elempoint2.X, elempoint2.Y, point.Z);
                    //族元件的定位点投影到管道上
                    var ptOnDuct = line.GetProject(elempoint);
                    var ptOnDuct2 = line.GetProject(elempoint2);
                    var distance = ptOnDuct.DistanceTo(ptOnDuct2);
                    // The reference projection is recomputed for each element but is the same
                    // every time, because the reference never moves.
                    XYZ vector = distance * (ptOnDuct-ptOnDuct2).Normalize();
                    location2.Move(vector);
                }
                reulst = true;


            return reulst;
        }

        /// <summary>
        /// 以族元件组中的一个为依据对齐族
        /// </summary>
        /// <param name="point">管道的始端</param>
        /// <param name="endPoint">管道的末端</param>
        /// <param name="fcParams">族元件组的集合，以第一个为依据</param>
        /// <param name="doc">文档</param>
        /// <returns>成功</returns>
        public bool AlignElement(XYZ point, XYZ endPoint, List<FanCoilParameter> fcParams,Document doc)
        {
            // Fan coil version of the group alignment: every element after the first is slid along
            // the line so its ExtendPoint's projection matches the first one's.
            bool reulst = false;
            if (fcParams == null || fcParams.Count < 2)
                return reulst;
            HYLine line = new HYLine(point, endPoint);
            line.MakeUnBound();
            Location location = RevitDocumentExtension.GetElementById(doc, fcParams[0].ElementId).Location;
            //超出依据端的末端一端
            var elempoint = fcParams[0].ExtendPoint;
            var pointFix = new XYZ(elempoint.X, elempoint.Y, point.Z);
            for (int i = 1; i < fcParams.Count; i++)
            {

                // Each element is looked up by its stored ElementId, so the parameters must come
                // from the same document.
                Location location2 = RevitDocumentExtension.GetElementById(doc, fcParams[i].ElementId).Location;
                XYZ elempoint2 = fcParams[i].ExtendPoint;
                var pointFix2 = new XYZ(elempoint2.X, elempoint2.Y, point.Z);
                //族元件的定位点投影到管道上
                var ptOnDuct = line.GetProject(elempoint);
                var ptOnDuct2 = line.GetProject(elempoint2);
                var distance = ptOnDuct.DistanceTo(ptOnDuct2);
                // Only the elements move. The ExtendPoint values stored in fcParams still describe
                // the positions from before the move.
                XYZ vector = distance * (ptOnDuct - ptOnDuct2).Normalize();
                location2.Move(vector);
            }
            reulst = true;


            return reulst;
        }

        /// <summary>
        /// 获取风管的所有方向连接件
        /// </summary>
        /// <param name="duct">风管</param>
        /// <returns>风管的所有方向连接件</returns>
        public IList<Connector> GetDuctConnector(Duct duct)
        {
            // Returns every connector of the duct in iterator order, whatever its type.
            IList<Connector> result = new List<Connector>();
            ConnectorSetIterator ie = duct.ConnectorManager.Connectors.ForwardIterator();
            while (ie.MoveNext())
            {
                var conn = ie.Current as Connector;
                if (conn != null)
                {
                    result.Add(conn);
                }
            }
            return result;
        }

        /// <summary>
        /// 获取风管的主方向连接件
        /// </summary>
        /// <param name="duct"></param>
        /// <returns>风管的主方向连接件</returns>
        public IList<Connector> GetDuctConnectorEnd(Duct duct)
        {
            // Keeps only End connectors, the duct's two ends, in iterator order. Callers use index
            // 0 as a reference point for height.
            IList<Connector> result = new List<Connector>();
            ConnectorSetIterator ie = duct.ConnectorManager.Connectors.ForwardIterator();
            while (ie.MoveNext())
            {
                var conn = ie.Current as Connector;
                if (conn != null)
                {
                    if(conn.ConnectorType == ConnectorType.End)
                        result.Add(conn);
                }
            }
            return result;
        }

        /// <summary>
        /// 获取可排伸金属软管的主方向连接件
        /// </summary>
        /// <param name="flexDuct"></param>
        /// <returns>软管的主方向连接件</returns>
        public IList<Connector> GetFlexDuctConnectorEnd(FlexDuct flexDuct)
        {
            // Same filter as for rigid ducts, applied to a flexible duct.
            IList<Connector> result = new List<Connector>();
            ConnectorSetIterator ie = flexDuct.ConnectorManager.Connectors.ForwardIterator();
            while (ie.MoveNext())
            {
                var conn = ie.Current as Connector;
                if (conn != null)
                {
                    if (conn.ConnectorType == ConnectorType.End)
                        result.Add(conn);
                }
            }
            return result;
        }

        /// <summary>
        /// 获取管道的主方向连接件
        /// </summary>
        /// <param name="pipe">管道</param>
        /// <returns></returns>
        public IList<Connector> GetPipeConnectorEnd(Pipe pipe)
        {
            // Same filter for pipes. The InitHYElement overloads index [0], so a pipe must have an
            // End connector.
            IList<Connector> result = new List<Connector>();
            ConnectorSetIterator ie = pipe.ConnectorManager.Connectors.ForwardIterator();
            while (ie.MoveNext())
            {
                var conn = ie.Current as Connector;
                if (conn != null)
                {
                    if (conn.ConnectorType == ConnectorType.End)
                        result.Add(conn);
                }
            }
            return result;
        }

        /// <summary>
        /// 按到管道的方向向量分组排序
        /// </summary>
        /// <param name="listParam">族元件的集合</param>
        /// <returns>族元件的集合</returns>
        public IList<AutoConnectParameter> OrderByOfVector(IList<AutoConnectParameter> listParam)
        {
            // Groups parameters by the direction of VectorToDuct and orders each group longest
            // vector first. Each group stays together, in the order its direction first appears.
            // Parameters without a vector are dropped from the result.
            IList<AutoConnectParameter> listSort = new List<AutoConnectParameter>();
            XYZ xyz = new XYZ();
            double dis = 0;
            foreach (var param in listParam)
            {
                if (param.VectorToDuct != null)
                {
                    bool isAdded = false;
                    xyz = param.VectorToDuct.Normalize();
                    dis = param.VectorToDuct.GetLength();
                    // The first parameter with a vector starts the list.
                    if (listSort.Count < 1)
                    {
                        listSort.Add(param);
                        isAdded = true;
                    }
                    else
                    {
                        AutoConnectParameter lastParam = null;
                        // A new parameter goes before the first entry in its direction that is
                        // shorter than it. Otherwise it goes after the last entry in that
                        // direction, or at the end for a new direction. Example: (3,0,0), (1,0,0),
                        // (0,2,0) and (2,0,0) end up as 3x, 2x, 1x, 2y.
                        foreach (var sortedParam in listSort)
                        {
                            if (sortedParam.VectorToDuct.Normalize().IsAlmostEqualTo(xyz))
                            {
                                if (sortedParam.VectorToDuct.GetLength() < dis)
                                {
                                    listSort.Insert(listSort.IndexOf(sortedParam), param);
                                    isAdded = true;
                                    break;
                                }
                                lastParam = sortedParam;
                            }
                        }
                        // Equal lengths do not count as shorter, so a later parameter of the same
                        // length goes after the earlier ones.
                        if (!isAdded)
                        {
                            if (lastParam == null)
                            {
                                listSort.Add(param);
                            }
                            else
                            {
                                listSort.Insert(listSort.IndexOf(lastParam)+1, param);
                            }
                        }
                    }
                }

            }
            // IndexOfElement counts up within a direction group and restarts at 1 when the
            // direction changes. In the example above, the order 3x, 2x, 1x, 2y is numbered 1, 2,
            // 3, 1.
            int indexOfElement = 1;
            for (int i = 0; i < listSort.Count; i++)
            {
                if (i == 0)
                {
                    listSort[i].IndexOfElement = indexOfElement;
                }
                else if (i > 0)
                {
                    if (listSort[i].VectorToDuct != null)
                    {
                        if (  listSort[i].VectorToDuct.Normalize().IsAlmostEqualTo(listSort[i - 1].VectorToDuct.Normalize()))
                        {
                            listSort[i].IndexOfElement = indexOfElement;
                        }
                        else
                        {
                            indexOfElement = 1;
                            listSort[i].IndexOfElement = indexOfElement;
                        }
                    }
                }
                // The counter increases after every assignment, so the element after a restart
                // gets 2.
                indexOfElement++;
            }
            return listSort;
        }

        /// <summary>
        /// 优先级按key排序
        /// </summary>
        /// <param name="listParam">排序对象</param>
        /// <returns>排完序的对象</returns>
        public IList<FanCoilParameter> OrderByOfVector(IList<FanCoilParameter> listParam)
        {
            // Same ordering and numbering as the AutoConnectParameter version, but based on
            // HorizontalVector. Parameters with a null vector are dropped.
            IList<FanCoilParameter> listSort = new List<FanCoilParameter>();
            XYZ xyz = new XYZ();
            double dis = 0;
            foreach (var param in listParam)
            {
                if (param.HorizontalVector != null)
                {
                    bool isAdded = false;
                    xyz = param.HorizontalVector.Normalize();
                    dis = param.HorizontalVector.GetLength();
                    if (listSort.Count < 1)
                    {
                        listSort.Add(param);
                        isAdded = true;
                    }
                    else
                    {
                        FanCoilParameter lastParam = null;
                        foreach (var sortedParam in listSort)
                        {
                            if (sortedParam.HorizontalVector.Normalize().IsAlmostEqualTo(xyz))
                            {
                                if (sortedParam.HorizontalVector.GetLength() < dis)
                                {
                                    listSort.Insert(listSort.IndexOf(sortedParam), param);
                                    isAdded = true;
                                    break;
                                }
                                lastParam = sortedParam;
                            }
                        }
                        if (!isAdded)
                        {
                            if (lastParam == null)
                            {
                                listSort.Add(param);
                            }
                            else
                            {
                                listSort.Insert(listSort.IndexOf(lastParam) + 1, param);
                            }
                        }
                    }
                }

            }
            int indexOfElement = 1;
            for (int i = 0; i < listSort.Count; i++)
            {
                if (i == 0)
                {
                    listSort[i].IndexOfElement = indexOfElement;
                }
                else if (i > 0)
                {
                    if (listSort[i].HorizontalVector != null)
                    {
                        if (listSort[i].HorizontalVector.Normalize().IsAlmostEqualTo(listSort[i - 1].HorizontalVector.Normalize()))
                        {
                            listSort[i].IndexOfElement = indexOfElement;
                        }
                        else
                        {
                            indexOfElement = 1;
                            listSort[i].IndexOfElement = indexOfElement;
                        }
                    }
                }
                indexOfElement++;
            }
            return listSort;
        }

        /// <summary>
        ///  级连按风机盘管的级顺序排序
        /// </summary>
        /// <param name="listParam">排序对象</param>
        /// <returns>排完序的对象</returns>
        public IList<List<FanCoilParameter>> OrderByFanCoilOfVector(IList<FanCoilParameter> listParam)
        {
            //不同方向的判断
            IList<List<FanCoilParameter>> listSorts = new List<List<FanCoilParameter>>();
            // Splits fan coils into at most two lists: those whose horizontal leg points the same
            // way as the first one, and all the rest. Each list is ordered longest leg first.
            XYZ xyz = null;
            double dis = 0;
            List<FanCoilParameter> listSort1 = new List<FanCoilParameter>();
            List<FanCoilParameter> listSort2 = new List<FanCoilParameter>();
            foreach (var param in listParam)
            {
                bool isAdded = false;
                if (param.HorizontalVector == null)
                {
                    continue;
                }
                // The reference direction comes from the first parameter that has a vector, and
                // that parameter goes straight into the first list.
                if (xyz == null )
                {
                    xyz = param.HorizontalVector.Normalize();
                }
                dis = param.HorizontalVector.GetLength();
                if (listSort1.Count < 1)
                {
                    listSort1.Add(param);
                }
                else
                {
                    //方向相同
                    if (xyz.IsAlmostEqualTo(param.HorizontalVector.Normalize(), 0.01))
                    {
                        // The direction must match within 0.01. The parameter goes before the
                        // first entry with a shorter leg. Example: lengths 2, 5 and 3 end up as 5,
                        // 3, 2.
                        foreach (var sortedParam in listSort1)
                        {
                            if (sortedParam.HorizontalVector.GetLength() < dis)
                            {
                                listSort1.Insert(listSort1.IndexOf(sortedParam), param);
                                isAdded = true;
                                break;
                            }
                        }
                        if (!isAdded)
                        {
                            listSort1.Add(param);
                        }
                    }
                    //不同方向按级数分开
                    else
                    {
                        // Every other direction goes into the second list, even directions that
                        // differ from each other, using the same longest-first rule.
                        if (listSort2.Count < 1)
                        {
                            listSort2.Add(param);
                        }
                        else
                        {
                            foreach (var sortedParam in listSort2)
                            {
                                if (sortedParam.HorizontalVector.GetLength() < dis)
                                {
                                    listSort2.Insert(listSort2.IndexOf(sortedParam), param);
                                    isAdded = true;
                                    break;
                                }
                            }

                            if (!isAdded)
                                listSort2.Add(param);
                        }
                    }

                }

            }
            // Each list is numbered from 1 upward in its sorted order.
            int indexOfElement = 1;
            for (int i = 0; i < listSort1.Count; i++)
            {
                listSort1[i].IndexOfElement = indexOfElement;
                indexOfElement++;
            }
            indexOfElement = 1;
            for (int j = 0; j < listSort2.Count; j++)
            {
                listSort2[j].IndexOfElement = indexOfElement;
                indexOfElement++;
            }
            // Empty lists are left out, so the result holds zero, one or two lists.
            if (listSort1.Count > 0)
                listSorts.Add(listSort1);
            if (listSort2.Count > 0)
                listSorts.Add(listSort2);
            return listSorts;
        }

        /// <summary>
        /// 位置赋值
        /// </summary>
        /// <param name="listParam">参数列表</param>
        /// <param name="point">管道的始端</param>
        /// <param name="endPoint">管道的末端</param>
        /// <returns>修改完的参数列表</returns>
        public IList<AutoConnectParameter> PositionAssign(IList<AutoConnectParameter> listParam, XYZ point, XYZ endPoint)
        {
            // Flag 2 means the vector is missing or the element sits at a line end, 1 means on the
            // line, and 3 means off to the side. DistanceOfEnd must already be set by
            // OrderByDistanceOfEnd.
            var lineHeight = point.DistanceTo(endPoint);
            foreach (var param in listParam)
            {
                //如果投影到管道上的点不存在的话 将位置赋值为无
                if (param.VectorToDuct == null)
                {
                    param.PositionFlag = 2;
                }
                else if (param.VectorToDuct.GetLength() < 0.33)
                {
                    //如果族元件投影到管道上的点与定位点的距离小于0.33说明就在管道上
                    param.PositionFlag = 1;
                    //再判断是否是末端设备
                    if (param.DistanceOfEnd < 0.33 || Math.Abs(param.DistanceOfEnd - lineHeight) < 0.33)
                        param.PositionFlag = 2;
                }
                else
                {
                    //其他情况为横向设备
                    param.PositionFlag = 3;
                }

            }
            return listParam;
        }

        /// <summary>
        /// 位置赋值
        /// </summary>
        /// <param name="listParam">参数列表</param>
        /// <param name="point">管道的始端</param>
        /// <param name="endPoint">管道的末端</param>
        /// <returns>修改完的参数列表</returns>
        public IList<FanCoilParameter> PositionAssign(IList<FanCoilParameter> listParam, XYZ point, XYZ endPoint)
        {
            // Within 20 mm of horizontal distance (20 / 304.8 ft) the flag is 1. It becomes 2 when
            // DistanceOfEnd is within 50 mm of either end. HorizontalVector must not be null here.
            var lineHeight = point.DistanceTo(endPoint);
            foreach (var param in listParam)
            {
                //PositionFlag标记为1:该位置居管道上
                //PositionFlag标记为2:该位置居管道以外
                //PositionFlag标记为3:该位置居办管道上，其他位置
                if (param.HorizontalVector.GetLength() < 20 / 304.8)
                {
                    //如果族元件投影到管道上的点与定位点的水平距离小于20毫米说明就在管道上
                    param.PositionFlag = 1;
                    //再判断是否是末端设备
                    if (param.DistanceOfEnd < 50 / 304.8 || Math.Abs(param.DistanceOfEnd - lineHeight) < 50 / 304.8)
                        param.PositionFlag = 2;
                }
                else
                {
                    //其他情况为横向设备
                    if (param.DistanceOfEnd < 50 / 304.8 || Math.Abs(param.DistanceOfEnd - lineHeight) < 50 / 304.8)
                        param.PositionFlag = 2;
                    param.PositionFlag = 3;
                }

            }
            return listParam;
        }

        /// <summary>
        /// 是否族对齐
        /// </summary>
        /// <param name="listParam">族集合</param>
        /// <returns>对齐结果</returns>
        public bool IsElementAlign(IList<AutoConnectParameter> listParam)
        {
            // Checks whether all DistanceOfEnd values agree within 0.0001, using the largest
            // pairwise difference. An empty or one-element list counts as aligned.
            bool result = true;
            double center = 0;
            for (int i = 0; i < listParam.Count; i++)
            {
                if (!(i + 1 < listParam.Count))
                {
                    break;
                }
                // Every pair is compared. Example: values 2.0, 2.00005 and 2.0002 give a largest
                // difference of 0.0002, so the elements are not aligned.
                for (int j = i + 1; j < listParam.Count; j++)
                {
                    if (Math.Abs(listParam[i].DistanceOfEnd - listParam[j].DistanceOfEnd) > center)
                    {
                        center = Math.Abs(listParam[i].DistanceOfEnd - listParam[j].DistanceOfEnd);

                    }
                }
            }
            // Only the largest difference decides the result. DistanceOfEnd must already be set
            // for every entry.
            if (center > 0.0001)
                result = false;
            return result;
        }

        /// <summary>
        /// 是否族对齐
        /// </summary>
        /// <param name="listParam">族集合</param>
        /// <returns>对齐结果</returns>
        public bool IsElementAlign(IList<FanCoilParameter> listParam)
        {
            bool result = true;
            double center = 0;
            for (int i = 0; i < listParam.Count; i++)
            {
                if (!(i + 1 < listParam.Count))
                {
                    break;
                }
                for (int j = i + 1; j < listParam.Count; j++)
                {
                    if (Math.Abs(listParam[i].DistanceOfEnd - listParam[j].DistanceOfEnd) > center)
                    {
                        center = Math.Abs(listParam[i].DistanceOfEnd - listParam[j].DistanceOfEnd);

                    }
                }
            }
            if (center > 0.0001)
                result = false;
            return result;
        }

        /// <summary>
        /// 两个的连接件是否满足条件
        /// </summary>
        /// <param name="ductConn">管道自己的连接件</param>
        /// <param name="terminalConn">需要自动连接到管道的构件</param>
        /// <returns>满足条件</returns>
        public bool IsSupportConnect(Connector ductConn, Connector terminalConn)
        {
            // Both connectors must exist and have the same shape, which must be neither Oval nor
            // Invalid.
            if (ductConn == null || terminalConn == null)
            {
                return false;
            }
            // The duct shape is tested against Oval first. After the equality check, an Invalid
            // shape on either side still rejects the pair.
            if (ductConn.Shape == ConnectorSharp.Oval)
                return false;
            else if (ductConn.Shape != terminalConn.Shape)
                return false;
            else if (ductConn.Shape == ConnectorSharp.Invalid || terminalConn.Shape == ConnectorSharp.Invalid)
            {
                return false;
            }
            else return true;
        }
        #endregion


    }
}
