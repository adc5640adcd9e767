/*
 * Moves the value text of straight linear Revit dimensions so it stays clear of its own dimension
 * line, of neighbouring segment texts, and of walls and columns drawn in the view. ResetDimTextPos
 * reads text size, width factor and font from the dimension type, scales them to model length by
 * the view scale, corrects them per font, and then picks the single-segment or multi-segment
 * routine by segment count. Both routines first push crowded text outside the segment or to the
 * other side of the line. They then hand OffsetTextByElements a point at the leader-end offset; it
 * finds walls and columns under the text box and nudges that point away from each in turn, and the
 * result is shifted back and written to TextPosition. Text width is estimated everywhere as a
 * half-width character count times a character width, and each write changes the model, so callers
 * need an open transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WelviVio.Revit.RevitExtension
{
    public static class RevitDimensionExtension
    {
        #region SET_VALUE

        /// <summary>
        /// 重新调整标注文字位置（仅支持线性标注）
        /// </summary>
        /// <param name="dimBeReset">待处理Dimension</param>
        /// <param name="view">待处理Dimension所在视图</param>
        /// <param name="dViewScale">视图比例，0不修改</param>
        public static void ResetDimTextPos(Dimension dimBeReset, View view, double dViewScale = 0)
        {
            // Exact type match: only a Line curve passes, and any other curve returns without
            // touching the dimension.
            if (dimBeReset.Curve.GetType() != typeof(Line)) return;

            DimensionType dimType = dimBeReset.DimensionType;
            // A scale of 0 means use the view's own scale; e.g. view scale 100 with TEXT_SIZE 0.01
            // gives dCharHeight 1.0 in model units.
            if (dViewScale.Equals(0)) dViewScale = view.Scale;
            //标注字宽系数
            double dWidthScale = dimType.GetParameter(BuiltInParameter.TEXT_WIDTH_SCALE).AsDouble();
            //标注字高
            double dCharHeight = dimType.GetParameter(BuiltInParameter.TEXT_SIZE).AsDouble() * dViewScale;
            //标注字符宽
            double dCharWidth = dCharHeight * dWidthScale;
            //外延线长
            double dOffsetExt = 0.62;
            //字体样式
            string strFontStyle = dimType.GetParameter(BuiltInParameter.TEXT_FONT).AsString();
            // Applies per-font factors to the estimated sizes; e.g. an unlisted font with width
            // factor 0.8 turns height 1.0 and width 0.8 into 1.0 and 0.64.
            ResetTextStyleSize(strFontStyle, ref dCharHeight, ref dCharWidth);

            // A count of 0 or 1 takes the single-segment path and 2 or more the per-segment path;
            // each callee re-checks its own condition and returns otherwise.
            if (dimBeReset.Segments.Size <= 1)
            {
                ResetOneSegmentDimText(dimBeReset,
                    dCharHeight, dCharWidth, dOffsetExt, view);
            }
            else if (dimBeReset.Segments.Size >= 2)
            {
                ResetMultiSegmentDimText(dimBeReset,
                    dCharHeight, dCharWidth, dOffsetExt, view);
            }
        }




        /// <summary>
        /// 重新调整标注文字位置（仅支持线性标注）
        /// </summary>
        /// <param name="dimBeReset">待处理Dimension</param>
        public static void ResetDimTextPos(Dimension dimBeReset)
        {
            // Takes both the scale and the element search view from the document's active view, so
            // the dimension is expected to be shown there.
            Document document = dimBeReset.Document;
            View view = document.ActiveView;

            ResetDimTextPos(dimBeReset, view, 0);
        }


        /// <summary>
        /// 重新调整标注文字位置（仅支持线性标注）
        /// </summary>
        /// <param name="dimBeReset">待处理Dimension</param>
        /// <param name="dViewScale">视图比例，0不修改</param>
        public static void ResetDimTextPos(Dimension dimBeReset, double dViewScale)
        {
            // Same as the overload above but with an explicit scale; passing 0 still falls back to
            // the active view's scale.
            Document document = dimBeReset.Document;
            View view = document.ActiveView;

            ResetDimTextPos(dimBeReset, view, dViewScale);
        }


        #endregion


        #region GET_VALUE

        /// <summary>
        /// 获取标注文字实际中心点（仅支持线性标注）
        /// </summary>
        /// <param name="dim">标注值</param>
        /// <param name="dimSeg">标注片断值</param>
        /// <returns></returns>
        public static XYZ GetDimSegTextCenter(Dimension dim, DimensionSegment dimSeg)
        {
            // Returns null for non-line dimensions, so callers must check the result before using
            // it.
            if (dim.Curve.GetType() != typeof(Line)) return null;

            Line line = dim.Curve as Line;
            // Projects the segment origin onto an unbound line through the segment's leader end,
            // parallel to the dimension line, so the point lies level with the leader end,
            // straight across from the origin.
            Line lineLeaderEnd = Line.CreateUnbound(dimSeg.LeaderEndPosition, line.Direction);
            return lineLeaderEnd.Project(dimSeg.Origin).XYZPoint;
        }



        /// <summary>
        /// 判断当前标注片断文字能否移动
        /// </summary>
        /// <param name="dimSeg">标注片断</param>
        /// <returns></returns>
        public static bool IsTextPosAdjustable(DimensionSegment dimSeg)
        {
            // ResetMultiSegmentDimText uses this same check to skip segments whose text cannot
            // move.
            return dimSeg.IsTextPositionAdjustable();
        }
        #endregion

        #region SET_VALUE

        /// <summary>
        /// 移动置标注片断文字位置
        /// </summary>
        /// <param name="dimSeg">标注片断</param>
        /// <param name="ptPos">欲移动到点位</param>
        public static void SetDimSegTextPos(DimensionSegment dimSeg, XYZ ptPos)
        {
            // Writes directly with no adjustability check; the element change needs an open
            // transaction.
            dimSeg.TextPosition = ptPos;
        }

        #endregion


        #region COMMON_FUNC

        /// <summary>
        /// Estimates display width in half-width columns: a character that ASCIIEncoding can
        /// represent counts 1 and any other counts 2.
        /// </summary>
        public static int GetCharNum(string sText)
        {
            // Empty text counts 0; a null string throws at Length.
            if (sText.Length == 0)
            {
                return 0;
            }
            ASCIIEncoding vEn = new ASCIIEncoding();
            int iRetVal = 0;
            // ASCIIEncoding writes byte 63 ('?') for every character it cannot encode, so each
            // such character, and a literal '?', adds 2; e.g. "1200" gives 4 and two CJK
            // characters also give 4.
            byte[] bEncodedString = vEn.GetBytes(sText);
            for (int iLoop = 0; iLoop < bEncodedString.Length; iLoop++)
            {
                if (bEncodedString[iLoop] == 63)
                {
                    iRetVal = iRetVal + 2;
                }
                else
                {
                    iRetVal = iRetVal + 1;
                }
            }
            return iRetVal;
        }


        /// <summary>
        /// 获取修正后纵向偏移量
        /// 
        /// 先平放全部标注文字，然后使用此方法重新调整标注文字角度
        /// </summary>
        /// <param name="dOffset">当前偏移</param>
        /// <returns></returns>
        public static double GetTextVerticalOffset(double dOffset)
        {
            double dRetValue;

            // Multiplying by 1 returns the value unchanged; e.g. 3.5 returns 3.5.
            dRetValue = dOffset * 1;

            return dRetValue;
        }


        public static double GetJigTextVerticalOffset()
        {
            return 2.2;
        }

        #endregion

        #region BACKSTAGE

        /// <summary>
        /// 重新调整单段标注文字位置（仅支持线性标注）
        /// </summary>
        /// <param name="dimBeReset">待处理Dimension</param>
        /// <param name="dCharHeight">字高（整体单位）</param>
        /// <param name="dCharWidth">字符宽（半角整体单位）</param>
        /// <param name="dOffsetExt">考虑外延线距离（整体单位）</param>
        /// <param name="view">待处理Dimension所在视图</param>
        private static void ResetOneSegmentDimText(Dimension dimBeReset, double dCharHeight, double dCharWidth, double dOffsetExt, View view)
        {
            // Non-line curves and dimensions with more than one segment are left alone.
            if (dimBeReset.Curve.GetType() != typeof(Line)
                || dimBeReset.Segments.Size > 1) return;

            Line line = dimBeReset.Curve as Line;
            //外延线与标注线交点
            Line lineLeaderEnd = Line.CreateUnbound(dimBeReset.LeaderEndPosition, line.Direction);
            // Both unbound helper lines run parallel to the dimension line, one through the leader
            // end and one through the current text position, so projecting a point onto them moves
            // it only across the line.
            Line linePosition = Line.CreateUnbound(dimBeReset.TextPosition, line.Direction);
            //外延线与标注线交点
            XYZ ptLeaderEnd = lineLeaderEnd.Project(dimBeReset.Origin).XYZPoint;
            //文字偏移方向
            XYZ vtTextUp = (ptLeaderEnd - dimBeReset.Origin).Normalize();
            //字符插入点与标注线交点
            double dTextPosOffset = dimBeReset.GetParameter(BuiltInParameter.DIM_VALUE_LENGTH).AsDouble();

            #region 判断拥挤 1――把文字显示在外部

            //标注文字宽
            double dTextWidth = dCharWidth * GetCharNum(dimBeReset.ValueString);
            //字符插入点
            XYZ ptPosCenter = linePosition.Project(dimBeReset.Origin).XYZPoint;

            XYZ ptLeaderEndNew = lineLeaderEnd.Project(dimBeReset.Origin).XYZPoint;
            // vtOffsetLeaderEnd is the fixed perpendicular gap from the text point to the
            // leader-end point; the element check works at the leader end and this gap maps its
            // result back to a text position.
            XYZ vtOffsetLeaderEnd = ptLeaderEndNew - ptPosCenter;
            // Crowded when the estimated text width exceeds the measured length
            // (DIM_VALUE_LENGTH); e.g. width 2.4 on length 1.0 shifts the center against the line
            // direction by 0.5*(2.4+1.0)+0.62 = 2.32, just past that end of the dimension.
            if (dTextWidth > dTextPosOffset)
            {
                ptPosCenter = ptPosCenter - (line.Direction
                    * (0.5 * (dTextWidth + dTextPosOffset) + dOffsetExt));
            }
            // Rebuilds the leader-end point from the possibly moved center, so the element check
            // sees the text where it will end up.
            ptLeaderEndNew = ptPosCenter + vtOffsetLeaderEnd;


            #endregion

            #region 判断拥挤 2――文字与构件边界线重叠

            // Always runs for a single segment, moved or not, and may push ptLeaderEndNew away
            // from walls and columns.
            OffsetTextByElements(dimBeReset.Document, vtTextUp,
                dTextWidth, dCharHeight, dOffsetExt, ref ptLeaderEndNew, view);

            #endregion

            // Subtracting the same gap turns the adjusted leader-end point back into a text
            // position.
            dimBeReset.TextPosition = ptLeaderEndNew - vtOffsetLeaderEnd;
        }


        /// <summary>
        /// 重新调整单段标注文字位置（仅支持线性标注）
        /// </summary>
        /// <param name="dimBeReset">待处理Dimension</param>
        /// <param name="dCharHeight">字高（整体单位）</param>
        /// <param name="dCharWidth">字符宽（半角整体单位）</param>
        /// <param name="dOffsetExt">考虑外延线距离（整体单位）</param>
        private static void ResetOneSegmentDimText(Dimension dimBeReset, double dCharHeight, double dCharWidth, double dOffsetExt)
        {
            Document document = dimBeReset.Document;
            View view = document.ActiveView;

            ResetOneSegmentDimText(dimBeReset, dCharHeight, dCharWidth, dOffsetExt, view);
        }



        /// <summary>
        /// 重新调整多段标注文字位置（仅支持线性标注）
        /// </summary>
        /// <param name="dimBeReset">待处理Dimension</param>
        /// <param name="dCharHeight">字高（整体单位）</param>
        /// <param name="dCharWidth">字符宽（半角整体单位）</param>
        /// <param name="dOffsetExt">考虑外延线距离（整体单位）</param>
        /// <param name="view">待处理Dimension所在视图</param>
        private static void ResetMultiSegmentDimText(Dimension dimBeReset, double dCharHeight, double dCharWidth, double dOffsetExt, View view)
        {
            // Non-line curves and dimensions with fewer than two segments are left alone.
            if (dimBeReset.Curve.GetType() != typeof(Line)
                || dimBeReset.Segments.Size < 2) return;

            //标注的文字插入点与标注线交点 
            double dTextPosVerticalOffset = 0;
            // The type's text-to-line gap, made a model length with the view's scale; it stays 0
            // when the type has no such parameter and is used only when a text is flipped to the
            // other side.
            Parameter param = dimBeReset.DimensionType.GetParameter(BuiltInParameter.TEXT_DIST_TO_LINE);
            if (param != null)
            {
                dTextPosVerticalOffset = param.AsDouble() * view.Scale;//文字正负插入点与标注线交点偏移
            }
            // All segments share the helper lines and the up direction taken from the first
            // segment, so every text is placed on the same offset line.
            DimensionSegment dimSegFirst = dimBeReset.Segments[0];
            Line line = dimBeReset.Curve as Line;
            //外延线与标注线交点
            Line lineLeaderEnd = Line.CreateUnbound(dimSegFirst.LeaderEndPosition, line.Direction);
            Line linePosition = Line.CreateUnbound(dimSegFirst.TextPosition, line.Direction);
            //外延线与标注线交点
            XYZ ptLeaderEnd = lineLeaderEnd.Project(dimSegFirst.Origin).XYZPoint;
            //文字偏移方向
            XYZ vtTextUp = (ptLeaderEnd - dimSegFirst.Origin).Normalize();

            //文字偏移方向
            XYZ vtLineDirect = line.Direction;

            #region 判断拥挤 1――把文字显示在外部
            // Per-segment state read by later iterations: 0 left in place, 1 moved sideways or
            // lifted by one text height, -1 flipped to the far side of the line. It is filled in
            // index order, so a segment can only consult earlier ones.
            List<int> naOffsetFlag = new List<int>();
            for (int i = 0; i < dimBeReset.Segments.Size; i++)
            {
                naOffsetFlag.Add(0);
            }

            for (int nSegIndex = 0; nSegIndex < dimBeReset.Segments.Size; nSegIndex++)
            {
                DimensionSegment dimSeg = dimBeReset.Segments[nSegIndex];
                // Fixed-text segments keep their position, and their flag stays 0.
                if (!dimSeg.IsTextPositionAdjustable()) continue;
                XYZ ptTextCenter = linePosition.Project(dimSeg.Origin).XYZPoint;
                XYZ ptLeaderEndNow = lineLeaderEnd.Project(dimSeg.Origin).XYZPoint;
                XYZ vtOffsetLeaderTextEnd = ptLeaderEndNow - ptTextCenter;
                // A segment with no numeric value counts as length 0, so any non-empty text is
                // treated as crowded.
                double dCoordLeft = dimSeg.Value ?? 0;
                double dTextWidth = dCharWidth * GetCharNum(dimSeg.ValueString);

                // Crowded text is first offered the side of the previous segment, then the next;
                // an index outside the chain always accepts, so segment 0 and the last segment
                // never reach the final else, which keeps its nSegIndex - 1 and nSegIndex + 1
                // lookups in range.
                if (dTextWidth > dCoordLeft)
                {
                    if (IsCanMoveTextTo(dimBeReset, dCharWidth, dimSeg.ValueString, nSegIndex - 1))
                    {
                        naOffsetFlag[nSegIndex] = 1;
                        // Shifts back along the line by half the two widths plus the 0.62 gap,
                        // then lifts one text height away from the line; e.g. width 2.4 on a 1.0
                        // segment with height 1.0 moves 2.32 back and 1.0 up.
                        ptTextCenter = ptTextCenter - (vtLineDirect * (0.5 * (dTextWidth + dCoordLeft) + dOffsetExt));
                        ptTextCenter = ptTextCenter + (vtTextUp * dCharHeight);
                    }
                    else if (IsCanMoveTextTo(dimBeReset, dCharWidth, dimSeg.ValueString, nSegIndex + 1))
                    {
                        naOffsetFlag[nSegIndex] = 1;
                        // Mirror of the previous case, shifting forward toward the next segment.
                        ptTextCenter = ptTextCenter + (vtLineDirect * (0.5 * (dTextWidth + dCoordLeft) + dOffsetExt));
                        ptTextCenter = ptTextCenter + (vtTextUp * dCharHeight);
                    }
                    else
                    {
                        //假设(nSegIndex - 1)和(nSegIndex + 1)均有重叠

                        if (naOffsetFlag[nSegIndex - 1] == 0)
                        {
                            // Previous text stayed put: this one is flipped to the far side if it
                            // overlaps either neighbour, otherwise it stays at flag 0.
                            if (IsTwoDimsegTextOverlap(dimBeReset, dCharWidth, nSegIndex - 1, nSegIndex)
                                || IsTwoDimsegTextOverlap(dimBeReset, dCharWidth, nSegIndex, nSegIndex + 1))
                            {
                                naOffsetFlag[nSegIndex] = -1;
                                // The flipped point starts from the segment origin, not the text
                                // line, and lies the type gap plus 1.85 text heights away on the
                                // far side; e.g. gap 0.5 and height 1.0 put it 2.35 from the
                                // origin.
                                ptTextCenter = dimSeg.Origin - (vtTextUp * (dTextPosVerticalOffset + 1.85 * dCharHeight));
                            }
                        }
                        else
                        {
                            // Previous text already moved, so only an overlap with the next text
                            // forces a change here.
                            if (IsTwoDimsegTextOverlap(dimBeReset, dCharWidth, nSegIndex, nSegIndex + 1))
                            {
                                // Alternates sides with the previous text: if it went below (-1)
                                // this one is lifted one text height, if it went up (1) this one
                                // is flipped below.
                                if (naOffsetFlag[nSegIndex - 1] == -1)
                                {
                                    naOffsetFlag[nSegIndex] = 1;
                                    ptTextCenter = ptTextCenter + (vtTextUp * dCharHeight);
                                }
                                else
                                {
                                    naOffsetFlag[nSegIndex] = -1;
                                    ptTextCenter = dimSeg.Origin - (vtTextUp * (dTextPosVerticalOffset + 1.85 * dCharHeight));
                                }
                            }
                            else
                            {
                                // With no clash ahead, the text two segments back is checked,
                                // since it may still reach this one past the moved neighbour;
                                // index 1 has no such segment.
                                if (nSegIndex > 1)
                                {
                                    if (IsTwoDimsegTextOverlap(dimBeReset, dCharWidth, nSegIndex - 2, nSegIndex))
                                    {
                                        if (naOffsetFlag[nSegIndex - 1] == -1)
                                        {
                                            naOffsetFlag[nSegIndex] = 1;
                                            ptTextCenter = ptTextCenter + (vtTextUp * dCharHeight);
                                        }
                                        else
                                        {
                                            naOffsetFlag[nSegIndex] = -1;
                                            ptTextCenter = dimSeg.Origin - (vtTextUp * (dTextPosVerticalOffset + 1.85 * dCharHeight));
                                        }
                                    }
                                }
                            }

                        }
                    }

                }
                // Element avoidance runs for moved texts and for texts narrower than their
                // segment; crowded texts left at flag 0, and texts exactly as wide as the segment,
                // keep the plain projected point.
                if (naOffsetFlag[nSegIndex] != 0 || dTextWidth < dCoordLeft)
                {
                    // Converts to the leader-end equivalent, avoids walls and columns, then
                    // converts back with the same gap.
                    ptLeaderEndNow = ptTextCenter + vtOffsetLeaderTextEnd;

                    OffsetTextByElements(dimBeReset.Document, vtTextUp,
                        dTextWidth, dCharHeight, dOffsetExt, ref ptLeaderEndNow, view);

                    ptTextCenter = ptLeaderEndNow - vtOffsetLeaderTextEnd;
                }

                // Written for every adjustable segment, so even unmoved texts snap onto the first
                // segment's text line.
                dimSeg.TextPosition = ptTextCenter;
            }

            #endregion

        }


        /// <summary>
        /// 重新调整多段标注文字位置（仅支持线性标注）
        /// </summary>
        /// <param name="dimBeReset">待处理Dimension</param>
        /// <param name="dCharHeight">字高（整体单位）</param>
        /// <param name="dCharWidth">字符宽（半角整体单位）</param>
        /// <param name="dOffsetExt">考虑外延线距离（整体单位）</param>
        private static void ResetMultiSegmentDimText(Dimension dimBeReset, double dCharHeight, double dCharWidth, double dOffsetExt)
        {
            Document document = dimBeReset.Document;
            View view = document.ActiveView;

            ResetMultiSegmentDimText(dimBeReset, dCharHeight, dCharWidth, dOffsetExt, view);
        }


        /// <summary>
        /// 通过检查是否出了模型边界避让（仅支持线性标注）
        /// </summary>
        /// <param name="doc">当前文档</param>
        /// <param name="vtTextUp">文字方向</param>
        /// <param name="dTextWidth">文字宽度</param>
        /// <param name="dTextHeight">文字高度</param>
        /// <param name="dOffsetExt">偏移量</param>
        /// <param name="ptTextCenter">文字实际中心点</param>
        /// <param name="view">当前视图</param>
        private static void OffsetTextByElements(Document doc, XYZ vtTextUp,
            double dTextWidth, double dTextHeight, double dOffsetExt, ref XYZ ptTextCenter, View view)
        {
            // Rotating the up vector a quarter turn about the view direction gives the baseline
            // direction; p1 and p2 are then opposite corners of the width × height box around
            // ptTextCenter.
            Transform tr = Transform.CreateRotation(view.ViewDirection, -0.5 * Math.PI);
            XYZ vtOffsetExt = tr.OfVector(vtTextUp);
            XYZ p1 = ptTextCenter
                    - (vtOffsetExt * 0.5 * dTextWidth)
                    - (vtTextUp * 0.5 * dTextHeight);
            XYZ p2 = ptTextCenter
                    + (vtOffsetExt * 0.5 * dTextWidth)
                    + (vtTextUp * 0.5 * dTextHeight);

            // Any exception below ends the pass quietly, keeping whatever moves were already
            // applied to ptTextCenter.
            try
            {
                double dElevation = view.GenLevel.Elevation;

                // Only X and Y come from the text box; Z spans from just above the view's level to
                // 10 above it. A view with no level throws at GenLevel and the point stays as it
                // was.
                XYZ ptMin = new XYZ(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), dElevation + 0.001);
                XYZ ptMax = new XYZ(Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y), dElevation + 10);
                Outline outline = new Outline(ptMin, ptMax);
                BoundingBoxIntersectsFilter intersectsFilter
                    = new BoundingBoxIntersectsFilter(outline);

                // Limited to elements in this view whose bounding boxes meet the outline.
                FilteredElementCollector collector = new FilteredElementCollector(doc, view.Id);
                List<Element> listRevitElements
                    = collector.WherePasses(intersectsFilter).ToList();


                // The point passes by ref through every match in collection order, so each wall or
                // column sees the position left by the one before; the list is not queried again
                // after a move.
                foreach (Element elemFit in listRevitElements)
                {
                    // Walls are matched by category and columns by either column category; all
                    // other categories are ignored.
                    if (elemFit.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Walls)
                    {
                        OffsetTextByWall(elemFit, vtTextUp,
                            dTextWidth, dTextHeight, dOffsetExt, ref ptTextCenter);
                    }
                    else if (elemFit.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralColumns ||
                        elemFit.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Columns)
                    {
                        OffsetTextByColumn(elemFit, vtTextUp,
                            dTextWidth, dTextHeight, dOffsetExt, ref ptTextCenter, view);
                    }
                }
            }
            catch
            {
            }
        }



        /// <summary>
        /// 通过检查是否出了模型边界避让（仅支持线性标注）
        /// </summary>
        /// <param name="doc">当前文档</param>
        /// <param name="vtTextUp">文字方向</param>
        /// <param name="dTextWidth">文字宽度</param>
        /// <param name="dTextHeight">文字高度</param>
        /// <param name="dOffsetExt">偏移量</param>
        /// <param name="ptTextCenter">文字实际中心点</param>
        private static void OffsetTextByElements(Document doc, XYZ vtTextUp,
            double dTextWidth, double dTextHeight, double dOffsetExt, ref XYZ ptTextCenter)
        {
            View view = doc.ActiveView;

            OffsetTextByElements(doc, vtTextUp,
            dTextWidth, dTextHeight, dOffsetExt, ref ptTextCenter, view);
        }


        /// <summary>
        /// 判断墙的标注文字避让
        /// </summary>
        /// <param name="elemWall">构件</param>
        /// <param name="vtTextUp">文字方向</param>
        /// <param name="dTextWidth">文字宽度</param>
        /// <param name="dTextHeight">文字高度</param>
        /// <param name="dOffsetExt">偏移量</param>
        /// <param name="ptTextCenter">文字中心点</param>
        private static void OffsetTextByWall(Element elemWall, XYZ vtTextUp,
            double dTextWidth, double dTextHeight, double dOffsetExt, ref XYZ ptTextCenter)
        {
            // Only Wall instances with a straight location line are handled; others return
            // unchanged.
            Wall wall = elemWall as Wall;
            if (null == wall) return;

            Curve curve = (wall.Location as LocationCurve).Curve;
            Line lineWall = curve as Line;
            if (null == lineWall) return;

            // Length, end points and midpoint are read before MakeUnbound, because the along-wall
            // test needs the wall's finite extent.
            double dLength = lineWall.Length;
            XYZ p1 = lineWall.GetEndPoint(0);
            XYZ p2 = lineWall.GetEndPoint(1);
            XYZ wallMidPoint = p1 + (0.5 * (p2 - p1));
            // curve and lineWall are the same object, so the projection below uses the unbound
            // axis and ptLinePos is the perpendicular foot of the text point.
            lineWall.MakeUnbound();
            XYZ ptLinePos = curve.Project(ptTextCenter).XYZPoint;
            // Direction from the wall axis to the text; the push goes this way, so text moves out
            // on the side it already lies.
            XYZ vtTextPos = (ptTextCenter - ptLinePos).Normalize();
            // Baseline direction of the text, rotated about Z, used to spot walls that run along
            // the text.
            Transform tr = Transform.CreateRotation(XYZ.BasisZ, -0.5 * Math.PI);
            XYZ vtTextUpNew = tr.OfVector(vtTextUp);
            // Wall across the baseline, so the text width meets the wall thickness: overlap needs
            // the axis distance under half of text width plus wall width, and the foot within half
            // of wall length plus text height from the midpoint.
            if (RevitElementExtension.IsParallelTo(lineWall.Direction, vtTextUp))
            {
                if (ptTextCenter.DistanceTo(ptLinePos) < 0.5 * (dTextWidth + wall.Width)
                    && wallMidPoint.DistanceTo(ptLinePos) < 0.5 * (dLength + dTextHeight))
                {
                    // Pushes by the remaining overlap plus the extra gap; e.g. wall width 0.66,
                    // text width 2.4 and distance 1.0 give 0.5*(2.4+0.66)-1.0 = 0.53, moved
                    // 0.53+0.62 = 1.15.
                    double dOffsetPlus = 0.5 * (dTextWidth + wall.Width)
                        - ptTextCenter.DistanceTo(ptLinePos);
                    ptTextCenter = ptTextCenter
                                            + (vtTextPos * (dOffsetPlus + dOffsetExt));
                }
            }
            else if (RevitElementExtension.IsParallelTo(lineWall.Direction, vtTextUpNew))
            {
                // Wall along the baseline: the same test with text height and width swapped. Walls
                // at other angles are not moved around.
                if (ptTextCenter.DistanceTo(ptLinePos) < 0.5 * (dTextHeight + wall.Width)
                    && wallMidPoint.DistanceTo(ptLinePos) < 0.5 * (dLength + dTextWidth))
                {
                    double dOffsetPlus = 0.5 * (dTextHeight + wall.Width)
                        - ptTextCenter.DistanceTo(ptLinePos);
                    ptTextCenter = ptTextCenter
                                            + (vtTextPos * (dOffsetPlus + dOffsetExt));
                }
            }

        }



        /// <summary>
        /// 判断柱的标注文字避让
        /// </summary>
        /// <param name="elemColumn">构件</param>
        /// <param name="vtTextUp">文字方向</param>
        /// <param name="dTextWidth">文字宽度</param>
        /// <param name="dTextHeight">文字高度</param>
        /// <param name="dOffsetExt">偏移量</param>
        /// <param name="ptTextCenter">文字中心点</param>
        /// <param name="view">当前视图</param>
        private static void OffsetTextByColumn(Element elemColumn, XYZ vtTextUp,
            double dTextWidth, double dTextHeight, double dOffsetExt, ref XYZ ptTextCenter, View view)
        {
            // vtTextPos is the baseline direction; the two unbound lines through the text center
            // act as the text's local X and Y axes.
            Transform tr = Transform.CreateRotation(XYZ.BasisZ, -0.5 * Math.PI);
            XYZ vtTextPos = tr.OfVector(vtTextUp);

            Line lineXDirection = Line.CreateUnbound(ptTextCenter, vtTextPos);
            Line lineYDirection = Line.CreateUnbound(ptTextCenter, vtTextUp);

            // Each ray returns the farthest face plane along its direction, so left/right and
            // down/up give the column's extent along the text's two axes.
            XYZ ptLeft = GetPointAtBorder(elemColumn.Document, elemColumn,
                Line.CreateUnbound(ptTextCenter, -vtTextPos), view);
            XYZ ptRight = GetPointAtBorder(elemColumn.Document, elemColumn,
                lineXDirection, view);
            XYZ ptDown = GetPointAtBorder(elemColumn.Document, elemColumn,
                Line.CreateUnbound(ptTextCenter, -vtTextUp), view);
            XYZ ptUp = GetPointAtBorder(elemColumn.Document, elemColumn,
                lineYDirection, view);

            // If any of the four is missing, meaning no planar face is square to that axis, the
            // column is ignored.
            if (null != ptLeft && null != ptRight && null != ptUp && null != ptDown)
            {
                double dSizeX = ptLeft.DistanceTo(ptRight);
                double dSizeY = ptDown.DistanceTo(ptUp);

                // The column's location point stands for its center; projecting it onto the text
                // axes gives its offsets from the text center along X and Y.
                XYZ ptInsert = (elemColumn.Location as LocationPoint).Point;
                XYZ ptInsertX = lineXDirection.Project(ptInsert).XYZPoint;
                XYZ ptInsertY = lineYDirection.Project(ptInsert).XYZPoint;

                // Box-against-box test on both axes; e.g. text 2.4 wide and a column 0.5 wide
                // overlap along X while their centers are under 1.45 apart.
                if (ptTextCenter.DistanceTo(ptInsertX) < 0.5 * (dTextWidth + dSizeX)
                    && ptTextCenter.DistanceTo(ptInsertY) < 0.5 * (dTextHeight + dSizeY))
                {
                    // Pushes along the axis where the centers are already farther apart, straight
                    // away from the column's projected point, by the remaining overlap plus the
                    // gap.
                    if (ptTextCenter.DistanceTo(ptInsertX) > ptTextCenter.DistanceTo(ptInsertY))
                    {
                        XYZ vt = (ptTextCenter - ptInsertX).Normalize();
                        double dOffsetPlus = 0.5 * (dTextWidth + dSizeX)
                            - ptTextCenter.DistanceTo(ptInsertX);
                        ptTextCenter = ptTextCenter
                                                + (vt * (dOffsetPlus + dOffsetExt));
                    }
                    else
                    {
                        XYZ vt = (ptTextCenter - ptInsertY).Normalize();
                        double dOffsetPlus = 0.5 * (dTextHeight + dSizeY)
                            - ptTextCenter.DistanceTo(ptInsertY);
                        ptTextCenter = ptTextCenter
                                                + (vt * (dOffsetPlus + dOffsetExt));
                    }
                }
            }
        }



        /// <summary>
        /// 判断柱的标注文字避让
        /// </summary>
        /// <param name="elemColumn">构件</param>
        /// <param name="vtTextUp">文字方向</param>
        /// <param name="dTextWidth">文字宽度</param>
        /// <param name="dTextHeight">文字高度</param>
        /// <param name="dOffsetExt">偏移量</param>
        /// <param name="ptTextCenter">文字中心点</param>
        private static void OffsetTextByColumn(Element elemColumn, XYZ vtTextUp,
            double dTextWidth, double dTextHeight, double dOffsetExt, ref XYZ ptTextCenter)
        {
            OffsetTextByColumn(elemColumn, vtTextUp,
            dTextWidth, dTextHeight, dOffsetExt, ref ptTextCenter, elemColumn.Document.ActiveView);
        }


        /// <summary>
        /// 获取边界点
        /// </summary>
        /// <param name="doc">当前文档</param>
        /// <param name="elem">构件</param>
        /// <param name="lineOffset">交点延伸线</param>
        /// <returns></returns>
        private static XYZ GetPointAtBorder(Document doc, Element elem, Line lineOffset, View view)
        {
            // Holds the farthest point found so far along lineOffset; null is returned when no
            // face qualifies.
            XYZ ptRight = null;
            FaceArray facesElem = GetElementFaces(doc, elem, view);
            foreach (Face faceFit in facesElem)
            {
                PlanarFace pf = faceFit as PlanarFace;
                if (null == pf) continue;

                // Only planar faces whose normal is parallel to the ray count; projecting the face
                // origin onto the ray marks where that face plane crosses it.
                if (!RevitElementExtension.IsParallelTo(pf.FaceNormal, lineOffset.Direction)) continue;

                XYZ ptTemp = lineOffset.Project(pf.Origin).XYZPoint;
                if (null == ptRight)
                {
                    ptRight = ptTemp;
                }
                else
                {
                    // The new point replaces the old only if it lies further along the ray; e.g.
                    // face planes at -0.3 and +0.3 give +0.3 for a +X ray and -0.3 for a -X ray.
                    XYZ vtTemp = (ptTemp - ptRight).Normalize();

                    if (RevitElementExtension.IsSameDirectionTo(vtTemp, lineOffset.Direction))
                    {
                        ptRight = ptTemp;
                    }
                }
            }
            return ptRight;
        }


        /// <summary>
        /// 获取边界点
        /// </summary>
        /// <param name="doc">当前文档</param>
        /// <param name="elem">构件</param>
        /// <param name="lineOffset">交点延伸线</param>
        /// <returns></returns>
        private static XYZ GetPointAtBorder(Document doc, Element elem, Line lineOffset)
        {
            return GetPointAtBorder(doc,
                elem,
                lineOffset,
                doc.ActiveView);
        }


        /// <summary>
        /// 获取构件的最外层表面集合
        /// </summary>
        /// <param name="doc">当前文档</param>
        /// <param name="e">构件</param>
        /// <param name="view">当前视图</param>
        /// <returns></returns>
        private static FaceArray GetElementFaces(Document doc, Element e, View view)
        {
            FaceArray arFaces = new FaceArray();

            // Geometry is taken as it is shown in the given view.
            Options options = new Options();
            options.ComputeReferences = true;
            options.View = view;
            GeometryElement ge = e.get_Geometry(options);

            List<GeometryObject> geoList = new List<GeometryObject>();
            foreach (var v in ge)
            {
                geoList.Add(v);
            }
            for (int i = 0; i < geoList.Count; i++)
            {
                GeometryObject actualGeoObj = geoList[i];
                // Instances are expanded through GetFaces and solids add all their faces; curves
                // and other objects are skipped.
                if (actualGeoObj is GeometryInstance)
                {
                    GetFaces(actualGeoObj, ref arFaces);
                }
                else if (actualGeoObj is Solid)
                {
                    Solid sol = actualGeoObj as Solid;

                    foreach (Face f in sol.Faces)
                    {
                        arFaces.Append(f);
                    }
                }
            }
            return arFaces;
        }

        private static FaceArray GetElementFaces(Document doc, Element e)
        {
            View view = doc.ActiveView;

            return GetElementFaces(doc, e, view);
        }

        /// <summary>
        /// 递归获取类的构件表面集合
        /// </summary>
        /// <param name="geoObject">构件类</param>
        /// <param name="arFaces">表面集合</param>
        private static void GetFaces(Object geoObject, ref FaceArray arFaces)
        {
            // Reads the instance geometry and recurses into nested instances, appending every
            // solid face to the same array.
            GeometryInstance geIns = geoObject as GeometryInstance;
            List<GeometryObject> geoList = new List<GeometryObject>();
            foreach (var v in geIns.GetInstanceGeometry())
            {
                geoList.Add(v);
            }

            foreach (var v in geoList)
            {
                if (v is GeometryInstance)
                {
                    GetFaces(v, ref arFaces);
                }
                else if (v is Solid)
                {
                    Solid sol = v as Solid;

                    foreach (Face f in sol.Faces)
                    {
                        arFaces.Append(f);
                    }
                }
            }
        }


        /// <summary>
        /// 按照使用的字体修正尺寸
        /// </summary>
        /// <param name="strTextStyle">标注文字类型</param>
        /// <param name="dCharHeight">标注文字字高</param>
        /// <param name="dCharWidth">标注文字字符宽</param>
        private static void ResetTextStyleSize(string strTextStyle, ref double dCharHeight, ref double dCharWidth)
        {
            // Scales the estimated sizes by fixed factors per font name; the match is exact, so
            // any other spelling takes the default branch.
            if (strTextStyle == "微软雅黑")
            {
                dCharHeight = dCharHeight * 1.03;
                dCharWidth = dCharWidth * 0.7;
            }
            else if (strTextStyle == "长仿宋体")
            {
                dCharHeight = dCharHeight * 0.8;
                dCharWidth = dCharWidth * 0.55;
            }
            else if (strTextStyle == "新宋体" || strTextStyle == "宋体" || strTextStyle == "仿宋" || strTextStyle == "黑体")
            {
                dCharHeight = dCharHeight * 0.85;
                dCharWidth = dCharWidth * 0.55;
            }
            else
            {
                // Default: height unchanged and width × 0.8; e.g. width 0.8 becomes 0.64.
                dCharHeight = dCharHeight * 1.00;
                dCharWidth = dCharWidth * 0.8;
            }
        }


        /// <summary>
        /// 检查当前Dimension上的标注文字，两个片断是否重叠
        /// </summary>
        /// <param name="dim">标注</param>
        /// <param name="dCharWidth">标注字体字符宽</param>
        /// <param name="nSegIndex1">标注片断Index1</param>
        /// <param name="nSegIndex2">标注片断Index2</param>
        /// <returns></returns>
        private static bool IsTwoDimsegTextOverlap(Dimension dim, double dCharWidth, int nSegIndex1, int nSegIndex2)
        {
            // An out-of-range index means no neighbour, so no overlap.
            if (nSegIndex1 < 0 || nSegIndex1 >= dim.Segments.Size) return false;
            if (nSegIndex2 < 0 || nSegIndex2 >= dim.Segments.Size) return false;

            DimensionSegment dimSeg1 = dim.Segments[nSegIndex1];
            double dTextWidth1 = dCharWidth * GetCharNum(dimSeg1.ValueString);
            DimensionSegment dimSeg2 = dim.Segments[nSegIndex2];
            double dTextWidth2 = dCharWidth * GetCharNum(dimSeg2.ValueString);
            // Texts are treated as centered on segment origins and overlap when half their summed
            // widths exceeds the distance between origins; e.g. widths 2 and 3 with origins 2
            // apart give 2.5 > 2.
            if (((dTextWidth1 + dTextWidth2) / 2) > dimSeg1.Origin.DistanceTo(dimSeg2.Origin))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 检查当前Dimension上的标注文字，是否可以移动到nSegIndexTo的文字上
        /// </summary>
        /// <param name="dim"></param>
        /// <param name="dCharWidth">标注字体字符宽</param>
        /// <param name="strMoveText">移动文字</param>
        /// <param name="nSegIndexTo"></param>
        /// <returns></returns>
        private static bool IsCanMoveTextTo(Dimension dim, double dCharWidth, string strMoveText, int nSegIndexTo)
        {
            // Beyond either end of the chain there is no text to hit, so moving there is always
            // allowed.
            if (nSegIndexTo < 0 || nSegIndexTo >= dim.Segments.Size) return true;

            DimensionSegment dimSegOther = dim.Segments[nSegIndexTo];
            // A segment with no numeric value counts as length 0.
            double dRight = dimSegOther.Value ?? 0;
            double dTextWidth = dCharWidth * GetCharNum(dimSegOther.ValueString);
            // Free space on one side of the target's centered text is half of its length minus its
            // text width; the move is allowed when that space exceeds the moving text's width by
            // more than one character, e.g. length 10, target text 2, moving text 2.4, char 0.6: 4
            // - 2.4 = 1.6 > 0.6.
            double dCenter = 0.5 * (dRight - dTextWidth);
            double dMoveWidth = dCharWidth * GetCharNum(strMoveText);
            if (dCenter - dMoveWidth > dCharWidth)
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
