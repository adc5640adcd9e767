using System.Linq;

using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Architecture;
using System.Collections.Generic;

namespace WelviVio.Public
{
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(RegenerationOption.Manual)]
    public class CmdParaSetVisibility : IExternalCommand
    {
        /// <summary>
        /// Works only on the first selected element; any further selected ids are ignored.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uiDoc = commandData.Application.ActiveUIDocument;
            Document doc = uiDoc.Document;
            var ids = uiDoc.Selection.GetElementIds();

            // see if an element is selected and in case it is not the case give an error message and return
            if (ids.Count == 0)
            {
                TaskDialog.Show("Error", "Please select an element....!");
                return Autodesk.Revit.UI.Result.Failed;
            }

            Element element = doc.GetElement(ids.First());

            // A family instance hands over its symbol's parameters with visibility false; any
            // other element hands over its type's parameters with visibility true.
            if (element is FamilyInstance)
            {
                FamilyInstance elem = element as FamilyInstance;
                // The parameter set is enumerated by hand into a list because
                // SetElementParametersVisibility takes a List of Parameter.
                var paras= elem.Symbol.Parameters.GetEnumerator();
                List<Parameter> paralist = new List<Parameter>();
                while (paras.MoveNext())
                {
                    Parameter pa = paras.Current as Parameter;
                    paralist.Add(pa);
                }
                ParameterVisibility.SetElementParametersVisibility(paralist, false);
            }
            else
            {
               
                // GetElement on an element with no type id yields null here, and the command
                // then stops with an error message.
                ElementType type = doc.GetElement(element.GetTypeId()) as ElementType;
                if (type == null)
                {
                    TaskDialog.Show("Error", "The selected element has no type....!");
                    return Autodesk.Revit.UI.Result.Failed;
                }
                var paras = type.Parameters.GetEnumerator();
                List<Parameter> paralist = new List<Parameter>();
                while (paras.MoveNext())
                {
                    Parameter pa = paras.Current as Parameter;
                    paralist.Add(pa);
                }
                ParameterVisibility.SetElementParametersVisibility(paralist, true);
            }

            return Result.Succeeded;
        }
    }

    /// <summary>
    /// 属性可见性修改类 
    /// </summary>
    public class ParameterVisibility
    {
        /// <summary>
        /// 设置参数项是否可见
        /// </summary>
        public static void SetElementParametersVisibility(List<Autodesk.Revit.DB.Parameter> parameters, bool bVisibility)
        {
            // Revit's InternalDefinition.Visible can only be read through the API; its setter is not public.
            var setVisible = typeof(InternalDefinition).GetProperty("Visible").GetSetMethod(true);
            foreach (Parameter parameter in parameters)
            {
                setVisible.Invoke(parameter.Definition, new object[] { bVisibility });
            }
        }
    }
}
