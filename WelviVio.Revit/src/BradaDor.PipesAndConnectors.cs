/*
 * Creates and reshapes MEP curve elements in a Revit document, reads their connectors, tests 2D
 * line geometry, and maps system-type enum names to display labels. The pipe builders copy a
 * source element in place, then move its location line onto new endpoints. The connector overloads
 * route through the point-based builder and can then size the pipe from a connector radius. The
 * connector getters each walk a ConnectorManager and filter by ConnectorType. The geometry helpers
 * and label lookups are standalone and share no state.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using System;
using System.Collections.Generic;

namespace WelviVio.Revit
{
    public partial class BradaDor
    {
        /// <summary>
        /// Builds a pipe between two points by copying sourcePipe, so the copy keeps the source's
        /// type, system and size. Returns null when any argument is null.
        /// </summary>
        public static Pipe NewPipe(Pipe sourcePipe, XYZ startXYZ, XYZ endXYZ)
        {
            Pipe newPipe = null;
            if (null == sourcePipe || null == startXYZ || null == endXYZ)
            {
                return null;
            }

            Document doc = sourcePipe.Document;

            // HYDocument wraps the document only so the copied id can be resolved to an element.
            HYDocument hyDoc = new HYDocument(doc);


            // A zero translation puts the copy exactly on top of the source until its curve is
            // replaced below.
            ICollection<ElementId> idCol = ElementTransformUtils.CopyElement(doc, sourcePipe.Id, new XYZ(0, 0, 0));
            // When the returned collection holds several ids, the last one that casts to Pipe
            // wins; an id that does not cast sets newPipe back to null.
            foreach (ElementId id in idCol)
            {
                newPipe = hyDoc.GetElement(id) as Pipe;
            }

            // Regenerating before reading Location lets the copy's LocationCurve be read from a
            // regenerated document.
            doc.Regenerate();

            if (null != newPipe)
            {
                // The new location is a bounded line from startXYZ to endXYZ, so the pipe's
                // direction follows the argument order.
                Line newCurve = WelviVio.Revit.RevitExtension.HYLineEx.HYGetBound(startXYZ, endXYZ);

                LocationCurve locationCurve = newPipe.Location as LocationCurve;

                locationCurve.Curve = (Curve)newCurve;
            }

            // The element is moved by 0.001 on each axis and straight back, so its final position
            // is the line set above, with a net offset of zero.
            doc.Regenerate();
            ElementTransformUtils.MoveElement(newPipe.Document, newPipe.Id, new XYZ(0.001, 0.001, 0.001));
            ElementTransformUtils.MoveElement(newPipe.Document, newPipe.Id, -1 * new XYZ(0.001, 0.001, 0.001));

            return newPipe;
        }

        /// <summary>
        /// Same steps as the point-based NewPipe, but the result is cast to MEPCurve, so any
        /// MEPCurve element can serve as the source.
        /// </summary>
        public static MEPCurve NewMepCurve(MEPCurve sourcePipe, XYZ startXYZ, XYZ endXYZ)
        {
            MEPCurve newPipe = null;
            if (null == sourcePipe || null == startXYZ || null == endXYZ)
            {
                return null;
            }

            Document doc = sourcePipe.Document;

            HYDocument hyDoc = new HYDocument(doc);


            ICollection<ElementId> idCol = ElementTransformUtils.CopyElement(doc, sourcePipe.Id, new XYZ(0, 0, 0));
            foreach (ElementId id in idCol)
            {
                newPipe = hyDoc.GetElement(id) as MEPCurve;
            }

            doc.Regenerate();

            if (null != newPipe)
            {
                Line newCurve = WelviVio.Revit.RevitExtension.HYLineEx.HYGetBound(startXYZ, endXYZ);

                LocationCurve locationCurve = newPipe.Location as LocationCurve;

                locationCurve.Curve = (Curve)newCurve;
            }

            doc.Regenerate();
            ElementTransformUtils.MoveElement(newPipe.Document, newPipe.Id, new XYZ(0.001, 0.001, 0.001));
            ElementTransformUtils.MoveElement(newPipe.Document, newPipe.Id, -1 * new XYZ(0.001, 0.001, 0.001));

            return newPipe;
        }

        /// <summary>
        /// Builds the pipe from the connector's origin to endXYZ, then sets its diameter from the
        /// connector. For example, a connector radius of 0.25 sets RBS_PIPE_DIAMETER_PARAM to 0.5,
        /// in the same units as Radius.
        /// </summary>
        public static Pipe NewPipe(Pipe sourcePipe, Connector startConnetor, XYZ endXYZ)
        {
            Pipe newPipe = null;
            if (null == sourcePipe || null == startConnetor || null == endXYZ)
            {
                return null;
            }

            // A null result from the point-based overload would be dereferenced at the next line;
            // the early null checks above do not cover it.
            newPipe = NewPipe(sourcePipe, startConnetor.Origin, endXYZ);

            Parameter diParameter = newPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);

            diParameter.Set(startConnetor.Radius * 2);

            return newPipe;
        }

        /// <summary>
        /// Joins two connectors. The start connector's size is applied only when both radii are
        /// equal; otherwise the diameter stays the one copied from sourcePipe.
        /// </summary>
        public static Pipe NewPipe(Pipe sourcePipe, Connector startConnetor, Connector endConnetor)
        {
            Pipe newPipe = null;
            if (null == sourcePipe || null == startConnetor || null == endConnetor)
            {
                return null;
            }

            // Exact double comparison, so radii that differ by rounding count as different and
            // take the point-based branch.
            if (startConnetor.Radius != endConnetor.Radius)
            {
                newPipe = NewPipe(sourcePipe, startConnetor.Origin, endConnetor.Origin);
            }
            else
            {
                newPipe = NewPipe(sourcePipe, startConnetor, endConnetor.Origin);
            }

            return newPipe;
        }

        /// <summary>
        /// 获取风管所有端点的连接件。
        /// </summary>
        /// <param name="duct">扫描的风管</param>
        /// <returns>管道所有的端点连接件集合</returns>
        public static List<Connector> GetConnectorEnd(Duct duct)
        {
            List<Connector> conList = new List<Connector>();
            ConnectorSetIterator connectors = duct.ConnectorManager.Connectors.ForwardIterator();
            while (connectors.MoveNext())
            {
                Connector connector = connectors.Current as Connector;
                if (connector != null)
                {
                    if (ConnectorType.End == connector.ConnectorType)
                    {
                        conList.Add(connector);
                    }
                }
            }
            return conList;
        }

        /// <summary>
        /// Collects only Curve-type connectors of the duct, in iterator order; it returns an empty
        /// list if there are none.
        /// </summary>
        public static List<Connector> GetConnectorCurve(Duct duct)
        {
            List<Connector> conList = new List<Connector>();
            ConnectorSetIterator connectors = duct.ConnectorManager.Connectors.ForwardIterator();
            while (connectors.MoveNext())
            {
                Connector connector = connectors.Current as Connector;
                if (connector != null)
                {
                    if (ConnectorType.Curve == connector.ConnectorType)
                    {
                        conList.Add(connector);
                    }
                }
            }
            return conList;
        }

        /// <summary>
        /// Collects the duct's End and Curve connectors and skips every other ConnectorType. The
        /// overloads below apply the same filter to an MEPCurve, a Pipe and a FlexDuct.
        /// </summary>
        public static List<Connector> GetConnectorAll(Duct duct)
        {
            List<Connector> conList = new List<Connector>();
            ConnectorSetIterator connectors = duct.ConnectorManager.Connectors.ForwardIterator();
            while (connectors.MoveNext())
            {
                Connector connector = connectors.Current as Connector;
                if (connector != null)
                {
                    if (ConnectorType.Curve == connector.ConnectorType
                        || ConnectorType.End == connector.ConnectorType)
                    {
                        conList.Add(connector);
                    }
                }
            }
            return conList;
        }

        public static List<Connector> GetConnectorAll(MEPCurve mepCurve)
        {
            List<Connector> conList = new List<Connector>();
            ConnectorSetIterator connectors = mepCurve.ConnectorManager.Connectors.ForwardIterator();
            while (connectors.MoveNext())
            {
                Connector connector = connectors.Current as Connector;
                if (connector != null)
                {
                    if (ConnectorType.Curve == connector.ConnectorType
                        || ConnectorType.End == connector.ConnectorType)
                    {
                        conList.Add(connector);
                    }
                }
            }
            return conList;
        }

        /// <summary>
        /// MEPCurve version of GetConnectorEnd: it keeps End connectors only.
        /// </summary>
        public static List<Connector> GetCurveEndConnectors(MEPCurve mepCurve)
        {
            List<Connector> conList = new List<Connector>();
            ConnectorSetIterator connectors = mepCurve.ConnectorManager.Connectors.ForwardIterator();
            while (connectors.MoveNext())
            {
                Connector connector = connectors.Current as Connector;
                if (connector != null)
                {
                    if (ConnectorType.End == connector.ConnectorType)
                    {
                        conList.Add(connector);
                    }
                }
            }
            return conList;
        }

        public static List<Connector> GetConnectorAll(Pipe pipe)
        {
            List<Connector> conList = new List<Connector>();
            ConnectorSetIterator connectors = pipe.ConnectorManager.Connectors.ForwardIterator();
            while (connectors.MoveNext())
            {
                Connector connector = connectors.Current as Connector;
                if (connector != null)
                {
                    if (ConnectorType.Curve == connector.ConnectorType
                        || ConnectorType.End == connector.ConnectorType)
                    {
                        conList.Add(connector);
                    }
                }
            }
            return conList;
        }

        public static List<Connector> GetConnectorAll(FlexDuct flexDuct)
        {
            List<Connector> conList = new List<Connector>();
            ConnectorSetIterator connectors = flexDuct.ConnectorManager.Connectors.ForwardIterator();
            while (connectors.MoveNext())
            {
                Connector connector = connectors.Current as Connector;
                if (connector != null)
                {
                    if (ConnectorType.Curve == connector.ConnectorType
                        || ConnectorType.End == connector.ConnectorType)
                    {
                        conList.Add(connector);
                    }
                }
            }
            return conList;
        }

        /// <summary>
        /// 空间两点交点，仅对二维有效
        /// </summary>
        /// <param name="pA">A线上一点</param>
        /// <param name="pB">A线上另一点</param>
        /// <param name="pC">B线上一点</param>
        /// <param name="pD">B线上另一点</param>
        public static XYZ GetDLineP(XYZ pA, XYZ pB, XYZ pC, XYZ pD)
        {
            double nX = pA.X;
            double nY = pA.Y;
            double nZ = pA.Z;

            double dX = pB.X;
            double dY = pB.Y;
            double dZ = pB.Z;

            double sX = pC.X;
            double sY = pC.Y;
            double sZ = pC.Z;
            double mX = pD.X;
            double mY = pD.Y;
            double mZ = pD.Z;
            double X = 0;
            double Y = 0;
            double Z = 0;
            double X1 = dX - nX;
            double Y1 = dY - nY;

            double Z1 = dZ - nZ;
            double X2 = mX - sX;
            double Y2 = mY - sY;
            double Z2 = mZ - sZ;
            // X1, Y1, Z1 is the first line's direction and X2, Y2, Z2 is the second's; A, B and C
            // combine them into the coefficients of the equation solved for t.
            double A = X1 * Y1 * Y2 - Y1 * Y1 * X2 - Z1 * Z1 * X2 + X1 * Z1 * Z2;
            double B = X1 * X1 * Y2 - X1 * Y1 * X2 - Y1 * Z1 * Z2 + Z1 * Z1 * Y2;
            double C = X1 * Z1 * X2 - X1 * X1 * Z2 - Y1 * Y1 * Z2 + Y1 * Z1 * Y2;
            double D = -nX * A + nY * B - nZ * C;

            double t;
            // A denominator below 1e-6 in magnitude, as for parallel directions, sets t to 0, so
            // the method returns pC unchanged.
            if (Math.Abs(A * X2 - B * Y2 + C * Z2) < 0.000001)
            {
                t = 0;
            }
            else
            {
                t = (B * sY - A * sX - C * sZ - D) / (A * X2 - B * Y2 + C * Z2);
            }

            X = X2 * t + sX;
            Y = Y2 * t + sY;
            Z = Z2 * t + sZ;

            return new XYZ(X, Y, Z);

        }

        /// <summary>
        /// 线段相交
        /// </summary>
        public static bool IsLineSegmentCross(XYZ firPnt, XYZ secPnt, XYZ sPipePnt, XYZ ePipePnt)
        {

            double u = 0, v = 0;
            // u and v are the orientations of sPipePnt and ePipePnt relative to the line through
            // firPnt and secPnt; opposite signs make u * v negative.
            u = firPnt.X * (sPipePnt.Y - secPnt.Y) + secPnt.X * (firPnt.Y - sPipePnt.Y) + sPipePnt.X * (secPnt.Y - firPnt.Y);
            v = firPnt.X * (ePipePnt.Y - secPnt.Y) + secPnt.X * (firPnt.Y - ePipePnt.Y) + ePipePnt.X * (secPnt.Y - firPnt.Y);
            // A product of zero with only one term zero, meaning one endpoint lies on the other
            // line, is rejected; only when both are zero does the test go on.
            if ((u * v >= 0) && (!(u == 0 && v == 0)))
            {
                return false;
            }

            // Second pass with the roles swapped. Trace: segment (0,0)-(2,2) against (0,2)-(2,0)
            // gives u = 4 and v = -4 here, and -4 and 4 in the first pass, so it returns true.
            u = sPipePnt.X * (firPnt.Y - ePipePnt.Y) + ePipePnt.X * (sPipePnt.Y - firPnt.Y) + firPnt.X * (ePipePnt.Y - sPipePnt.Y);
            v = sPipePnt.X * (secPnt.Y - ePipePnt.Y) + ePipePnt.X * (sPipePnt.Y - secPnt.Y) + secPnt.X * (ePipePnt.Y - sPipePnt.Y);
            if ((u * v >= 0) && (!(u == 0 && v == 0)))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Maps a duct system enum name to its display label. Unrecognised names, and a null
        /// string, fall through to default, which returns the same label as UndefinedSystemType.
        /// </summary>
        public static string GetDuctSystemTypeCH(string enumName)
        {
            string retValue = "";
            // Matching is exact and case-sensitive, so enumName must be the enum member's name
            // spelled as in the cases below.
            switch (enumName)
            {
                case "ExhaustAir": retValue = "排风"; break;
                case "Fitting": retValue = "管件"; break;
                case "Global": retValue = "全局"; break;
                case "OtherAir": retValue = "其他通风"; break;
                case "ReturnAir": retValue = "回风"; break;
                case "SupplyAir": retValue = "送风"; break;
                case "UndefinedSystemType": retValue = "未定义"; break;
                default: retValue = "未定义"; break;
            }
            return retValue;
        }

        /// <summary>
        /// Pipe counterpart of GetDuctSystemTypeCH. Any name without a case, null included, gets
        /// the label used for UndefinedSystemType.
        /// </summary>
        public static string GetPipeSystemTypeCH(string enumName)
        {
            string retValue = "";
            switch (enumName)
            {
                case "DomesticColdWater": retValue = "家用冷水"; break;
                case "DomesticHotWater": retValue = "家用热水"; break;
                case "FireProtectDry": retValue = "干式消防系统"; break;
                case "FireProtectOther": retValue = "其他消防系统"; break;
                case "FireProtectPreaction": retValue = "预作用消防系统"; break;
                case "FireProtectWet": retValue = "湿式消防系统"; break;
                case "Fitting": retValue = "管件"; break;
                case "Global": retValue = "全局"; break;
                case "OtherPipe": retValue = "其他"; break;
                case "ReturnHydronic": retValue = "循环回水"; break;
                case "Sanitary": retValue = "卫生设备"; break;
                case "SupplyHydronic": retValue = "循环供水"; break;
                case "UndefinedSystemType": retValue = "未定义"; break;
                case "Vent": retValue = "通风孔"; break;
                default: retValue = "未定义"; break;
            }
            return retValue;
        }
    }
}
