/*
 * Copies a pipe's connector radius onto every connector joined to it, so attached elements end up
 * with the pipe's size at each connected end.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.MEP;
namespace WelviVio.BIM
{
    public class HYAssistMEP
    {
        /// <summary>
        /// 修改管配件连接尺寸
        /// </summary>
        /// <param name="pipe"></param>
        public static void UpdateFitByPipe(Pipe pipe)
        {
            // Walks each connector of the pipe. Unconnected ones are skipped because they have no
            // partner to resize.
            var connecotrs = pipe.ConnectorManager.Connectors.GetEnumerator();
            if (null == connecotrs) return;
            while (connecotrs.MoveNext())
            {
                Connector oneConnector = connecotrs.Current as Connector;
                if (!oneConnector.IsConnected)
                {
                    continue;
                }
                // Changes the model, so the caller must already be inside an open Revit
                // transaction.
                var targetCons = oneConnector.AllRefs.GetEnumerator();
                while (targetCons.MoveNext())
                {
                    Connector targetCon = targetCons.Current as Connector;
                    // Null entries and entries owned by the pipe itself are skipped, so only the
                    // neighbouring element's connector is resized.
                    if (null == targetCon || targetCon.Owner.Id.Equals(oneConnector.Owner.Id))
                    {
                        continue;
                    }
                    {
                        // Only End, Physical and Curve connectors take the new radius. Other
                        // connector types are left unchanged.
                        if (targetCon.ConnectorType == ConnectorType.End||
                            targetCon.ConnectorType == ConnectorType.Physical ||
                        targetCon.ConnectorType == ConnectorType.Curve)
                        {
                            // Writes only when HYMathUtility.IsEqual with tolerance 1e-06 reports
                            // a difference, so connectors that already match are not rewritten.
                            if(!HYMathUtility.IsEqual(targetCon.Radius, oneConnector.Radius, 1e-06))
                                targetCon.Radius = oneConnector.Radius;
                        }
                    }
                }
            }
        }
    }
}
