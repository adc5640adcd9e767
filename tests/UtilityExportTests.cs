/*
 * Tests export utilities against documents loaded from JSON. The Model helper wraps element JSON
 * in a titled document file, and Map builds a dictionary from alternating key and value strings.
 * One test checks that a key/value map stored on a group needs an open transaction, replaces any
 * earlier map as a whole, survives save and reload, and can be deleted. Another checks that pipe
 * end nodes are resolved against shared static export settings, where virtual nodes and their
 * counter carry over between calls. The last reads and writes INI values, sections and keys
 * through ExportCommonFunctions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using BelroVik.Utility;
using EvdeLio;
using EvdeLio.PipeJson;
using Xunit;

namespace BelroVik.Tests
{
    public class UtilityExportTests
    {
        static Document Model(string elements)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            // The document has no ActiveViewId, only a title and the given elements.
            File.WriteAllText(file, "{\"Title\":\"t\",\"Elements\":[" + elements + "]}");
            return Document.Load(file);
        }

        static Dictionary<string, string> Map(params string[] kv)
        {
            var map = new Dictionary<string, string>();
            // Arguments are taken in pairs, so an odd count would read past the end of the array;
            // a repeated key keeps its last value.
            for (int i = 0; i < kv.Length; i += 2) map[kv[i]] = kv[i + 1];
            return map;
        }

        [Fact]
        public void SchemaMapIsStoredInATransactionReplacedWholeKeptInTheFileAndDeleted()
        {
            var doc = Model("{\"Class\":\"Group\",\"Id\":3,\"Name\":\"管廊中心线-1\"}");
            var group = doc.GetElement(new ElementId(3));
            var manager = new CommonModelSchemaManager();

            // Storing outside a transaction returns false and leaves no data on the group.
            Assert.False(manager.StoreData(group, Map("数据类型", "廊体")));
            Assert.False(manager.CheckIsHaveNumData(group));
            using (var t = new Transaction(doc, "定义属性"))
            {
                t.Start();
                Assert.True(manager.StoreData(group, Map("数据类型", "管道属性", "管道类型", "雨水")));
                // The second store replaces the first map entirely: the key from the first map is
                // gone afterwards, as the next assertion shows.
                Assert.True(manager.StoreData(group, Map("数据类型", "廊体")));
                t.Commit();
            }
            Assert.True(manager.CheckIsHaveNumData(group));
            Assert.Equal(Map("数据类型", "廊体"), manager.GetData(group));

            doc.Save();
            // The saved file is loaded into a separate document, so the map is read back from disk
            // rather than from memory.
            var reopened = Document.Load(doc.PathName).GetElement(new ElementId(3));
            Assert.Equal(Map("数据类型", "廊体"), new CommonModelSchemaManager().GetData(reopened));

            using (var t = new Transaction(doc, "删除"))
            {
                t.Start();
                Assert.True(manager.DeleteData(group));
                t.Commit();
            }
            Assert.False(manager.CheckIsHaveNumData(group));
            // After deletion, GetData returns null rather than an empty map.
            Assert.Null(manager.GetData(group));
            File.Delete(doc.PathName);
        }

        [Fact]
        public void PipeEndsTakeTheNearestNodeWithinConnectDistanceElseAVirtualNode()
        {
            var doc = Model(
                "{\"Class\":\"Pipe\",\"Id\":1,\"Location\":{\"Curve\":{\"Type\":\"Line\",\"Start\":[0,0,0],\"End\":[10,0,0]}}}," +
                "{\"Class\":\"Pipe\",\"Id\":2,\"Location\":{\"Curve\":{\"Type\":\"Line\",\"Start\":[10.5,0,0],\"End\":[20,0,0]}}}");
            // These settings are static and shared by the calls below, so the xujiedianDic list
            // and nextVirtual must be reset before each run.
            ExportSetting.SetCoordnate(Coordinate.TYPE.Org, XYZ.Zero, new XYZ(100, 200, 0));
            ExportSetting.pipeConnectDistance = 1.0;
            // Node 7 is nearer in plan but far below; node 8 is nearest in space; node 9 is out of reach.
            ExportSetting.pipeNodeDic = new List<NodePos>
            {
                new NodePos(7, new XYZ(0.5, 0, -3)), new NodePos(8, new XYZ(0.9, 0, 0)), new NodePos(9, new XYZ(12, 0, 0)),
            };
            ExportSetting.xujiedianDic = new List<Hashtable>();
            // nextVirtual is the id the next virtual node will take; it counts downward from -1.
            int sta = 0, end = 0, nextVirtual = -1;
            XYZ staPos = null, endPos = null;

            PipeBase.FindsStaEndNode(doc.GetElement(new ElementId(1)), ref sta, ref end, ref staPos, ref endPos, ref nextVirtual, ref ExportSetting.xujiedianDic);
            // At the start (0,0,0), node 7 is 0.5 away in plan but about 3.04 away in space,
            // beyond the 1.0 reach, while node 8 is 0.9 away and is taken. At the end (10,0,0),
            // node 9 is 2 away, so virtual node -1 is created and the counter moves to -2.
            Assert.Equal(new[] { 8, -1, -2 }, new[] { sta, end, nextVirtual });
            Assert.True(endPos.IsAlmostEqualTo(new XYZ(10, 0, 0)));
            var virtualNode = Assert.Single(ExportSetting.xujiedianDic);
            var pt = (List<double>)virtualNode["pt"];
            // The stored point matches the end point in metres plus the offset: 10 feet × 0.3048 =
            // 3.048, plus 100 gives 103.048, and 0 plus 200 gives 200.
            Assert.Equal(new[] { 103.048, 200, 0 }, new[] { Math.Round(pt[0], 6), pt[1], pt[2] });

            // The next pipe's start meets the virtual node; its end gets a new one.
            PipeBase.FindsStaEndNode(doc.GetElement(new ElementId(2)), ref sta, ref end, ref staPos, ref endPos, ref nextVirtual, ref ExportSetting.xujiedianDic);
            // Pipe 2 starts at (10.5,0,0), which is 0.5 from virtual node -1, so it reuses that
            // node. Its end (20,0,0) is 8 from node 9, so it gets -2 and the counter moves to -3.
            Assert.Equal(new[] { -1, -2, -3 }, new[] { sta, end, nextVirtual });
            sta = end = 0;
            // JustFindsStaEndNode resolves the same ids from the existing nodes without creating
            // any, so the list still holds two virtual nodes.
            PipeBase.JustFindsStaEndNode(doc.GetElement(new ElementId(2)), ref sta, ref end);
            Assert.Equal(new[] { -1, -2 }, new[] { sta, end });
            Assert.Equal(2, ExportSetting.xujiedianDic.Count);
            File.Delete(doc.PathName);
        }

        [Fact]
        public void IniValuesSectionsAndWritesGoThroughTheKernel32StandIn()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            // The file has a comment line, spaces around some equals signs, and one quoted value,
            // which the lookups below are expected to trim and unquote.
            File.WriteAllText(Path.Combine(dir, "QuabeNixExportSetting.ini"),
                "[Pipe]\r\nConnectDistance = 0.5\r\n; 注释\r\n[自审表字段]\r\n项目名称=prjName\r\n管径 = \"dn\"\r\n");
            string ini = dir + "\\QuabeNixExportSetting.ini";

            // Section and key names are matched regardless of case.
            Assert.Equal("0.5", ExportCommonFunctions.GetPrivateProfileString1("pipe", "CONNECTDISTANCE", ini));
            // A missing key and a missing file both return an empty string, not null.
            Assert.Equal("", ExportCommonFunctions.GetPrivateProfileString1("Pipe", "ConnectHeightDistance", ini));
            Assert.Equal("", ExportCommonFunctions.GetPrivateProfileString1("Pipe", "ConnectDistance", ini + ".none"));
            // The comment line is not counted as a key, and keys come back in file order.
            Assert.Equal(new[] { "项目名称", "管径" }, ExportCommonFunctions.GetIniSessionKeys(ini, "自审表字段"));
            Assert.Equal(Map("项目名称", "prjName", "管径", "dn"), ExportCommonFunctions.GetIniSessionVals(ini, "自审表字段"));
            Assert.Empty(ExportCommonFunctions.GetIniSessionKeys(ini, "Missing"));

            // Writing a blank value returns false; the next write with the same key then adds the
            // key.
            Assert.False(ExportCommonFunctions.WritePrivateProfileString1("Pipe", "ConnectHeightDistance", " ", ini));
            Assert.True(ExportCommonFunctions.WritePrivateProfileString1("Pipe", "ConnectHeightDistance", "0.2", ini));
            Assert.True(ExportCommonFunctions.WritePrivateProfileString1("Pipe", "ConnectDistance", "1.5", ini));
            Assert.True(ExportCommonFunctions.WritePrivateProfileString1("新节", "键", "值", ini));
            // The existing ConnectDistance is overwritten in place and the new key is appended
            // after it; writing to 新节 creates that section without disturbing the others.
            Assert.Equal(Map("ConnectDistance", "1.5", "ConnectHeightDistance", "0.2"), ExportCommonFunctions.GetIniSessionVals(ini, "Pipe"));
            Assert.Equal("值", ExportCommonFunctions.GetPrivateProfileString1("新节", "键", ini));
            Assert.Equal(2, ExportCommonFunctions.GetIniSessionKeys(ini, "自审表字段").Count);
            Directory.Delete(dir, true);
        }
    }
}
