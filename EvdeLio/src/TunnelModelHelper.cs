/*
 * Describes tunnel components, each with a size and pipe entries, and round-trips them through
 * JSON with Newtonsoft.Json. Load fills an existing instance in place by copying each public
 * property from a freshly deserialized copy.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;

namespace EvdeLio
{
    public class TunnelInfo
    {
        public string SaveToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        public void Load(string jsonstr)
        {
            TunnelInfo model = Newtonsoft.Json.JsonConvert.DeserializeObject<TunnelInfo>(jsonstr);
            var plist = model.GetType().GetProperties();
            foreach (var p in plist)
            {
                // Lists are assigned by reference, so ComponentDatas is replaced with the
                // deserialized list, not merged into the current one.
                p.SetValue(this, p.GetValue(model));
            }
        }

        public List<ComponentData> ComponentDatas { get; set; } = new List<ComponentData>();

    }
    public class ComponentData
    {
        public string Name { get; set; }
        public string Size { get; set; }
        public List<TunnelPipeData> PipeDatas { get; set; } = new List<TunnelPipeData>();
    }

    public class TunnelPipeData
    {
        public string Name { get; set; }
        public string SystemName { get; set; }
        public double Size { get; set; }
        public int Count { get; set; }
    }





}
