/*
 * Extension methods for the mask-coincident-lines setting of Revit PrintParameters: the getter
 * returns the flag, and both methods return early when the parameters are null.
 */
using Autodesk.Revit.DB;

namespace WelviVio.Revit.RevitExtension
{
    public static class RevitPrintParametersExtension
    {
        #region GET
        ///<summary>
        ///Maskcoincidentlines
        ///</summary>
        public static bool GetMaskCoincidentLines(this PrintParameters printParam)

        {

            bool retv = false;

            // A null receiver yields false rather than throwing.
            if (printParam == null) return false;

            retv = printParam.MaskCoincidentLines;

            return retv;

        }

        #endregion

        #region SET
        ///<summary>
        ///Maskcoincidentlines
        ///</summary>
        public static void SetMaskCoincidentLines(this PrintParameters printParam, bool bVal)

        {

            if (printParam == null) return;

        }

        #endregion
    }
}
