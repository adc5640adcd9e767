/*
 * Runs the command-line export. With at least seven arguments it opens the exported package, reads
 * its project information and self-review contents and tallies, builds the self-review table, and
 * writes the package again. The CMain calls must keep this order: Export sets the scene and
 * folders that the later calls read. ExportEnd writes the extra-file folder as it then stands,
 * including the 自审表.xlsx copied there.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Forms;


    namespace TorteTra
{
    class Program
    {
        static void Main(string[] args)
        {
            // Every argument is logged to debug output, whatever their count.
            int argCount = args.GetLength(0);
            for (int i = 0; i < argCount; ++i)
            {
                System.Diagnostics.Debug.WriteLine($"MSCE args[{i}]={args[i]}");
            }


            // With fewer than seven arguments nothing happens. The expected order is scene path,
            // output path, extra-file folder, rvt file, dll folder, DWG folder and case number.
            if (args.Length >= 7)
            {
                RvtExporterFormat.CMain cMain = new RvtExporterFormat.CMain();
                // The value Md5Gen.Create computes from args[3] is stored in the package as its
                // rvt fingerprint.
                string hashVal = HashCheck.Md5Gen.Create(args[3]);
                cMain.Export(args[0], args[1], args[2], args[3], hashVal, args[4], args[5], args[6]);

                string outdir = "";
                string tempdir = "";
                Dictionary<string,string> ProjectInformation = new Dictionary<string, string>();
                cMain.GetZiShenBiao(ref outdir, ref tempdir, ref ProjectInformation);
                ExcelTest.NJZiShenBiaoExcel zishenbiao = new ExcelTest.NJZiShenBiaoExcel();
                // These must be non-null, because GetAllShenchaData adds into them through ref
                // rather than creating them.
                zishenbiao.allShenchaNeirong = new Dictionary<string, List<KeyValuePair<string, double>>>();
                zishenbiao.allShenchaData = new Dictionary<string, ExcelTest.TongjiVal>();
                zishenbiao.allUsedAttr = new List<string>();
                Dictionary<string, RvtExporterFormat.TongjiVal> allShenchaDataRvt = new Dictionary<string, RvtExporterFormat.TongjiVal>();
                cMain.GetAllShenchaData(ref zishenbiao.allShenchaNeirong, ref zishenbiao.allUsedAttr, ref allShenchaDataRvt);
                // The exporter's TongjiVal and the table's TongjiVal are separate types, so each
                // tally is copied field by field under the same key.
                foreach (var pair in allShenchaDataRvt) {
                    RvtExporterFormat.TongjiVal tongjival = pair.Value;
                    ExcelTest.TongjiVal myTongjiVal = new ExcelTest.TongjiVal();
                    myTongjiVal.guishu = tongjival.guishu;
                    myTongjiVal.shuliang = tongjival.shuliang;
                    myTongjiVal.changdu = tongjival.changdu;
                    zishenbiao.allShenchaData[pair.Key] = myTongjiVal;
                }

                ExportTool.GetZishenbiao(outdir, tempdir, ProjectInformation, zishenbiao);

                // ExportEnd runs whatever GetZishenbiao returned.
                cMain.ExportEnd();
            }
        }
    }
}
