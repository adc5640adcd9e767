/*
 * Wraps Revit connectors: HYConnector reads a connector's origin and local Z axis once, and
 * BetweenConnector pairs an element with a start and end connector without checking them.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;

namespace WelviVio.Revit
{
    public class HYConnector
    {
        private XYZ origin = null;
        private Connector connector = null;
        private XYZ direction = null;

        /// <summary>
        /// A null connector throws here because Origin is read at once; the properties then return
        /// these stored values, not fresh reads from the connector.
        /// </summary>
        public HYConnector(Connector connector)
        {
            this.connector = connector;
            origin = connector.Origin;
            // The Z axis of the connector's coordinate system serves as its direction.
            direction = connector.CoordinateSystem.BasisZ;
        }

        public XYZ Origin { get { return origin; } }
        public Connector Connector { get { return connector; } }
        public XYZ Direction { get { return direction; } }
    }

    public class BetweenConnector
    {
        /// <summary>
        /// Leaves the element and both connectors null until set through the properties.
        /// </summary>
        public BetweenConnector()
        {

        }
        public BetweenConnector(Element elem ,Connector startConnector , Connector endConnector)
        {
            this.elem = elem;
            this.startConnector = startConnector;
            this.endConnector = endConnector;
        }

        private Element elem = null;
        private Connector startConnector = null;
        private Connector endConnector = null;
        public Element Element { get { return elem; } set { elem = value; } }
        public Connector StartConnector { get { return startConnector; } set { startConnector = value; } }
        public Connector EndConnector { get { return endConnector; } set { endConnector = value; } }
    }
}
