/*
 * Builds a project's self-review table. GetZishenbiao loads an NJZiShenBiaoExcel with the output
 * folder, temp folder and project information, and maps the report category to a document type. It
 * then drives the table's XML step and then its Excel step. The content workbook and template are
 * read from beside the running assembly, and the result workbook is named after the case number.
 * An unmapped category, an empty report item, or a failed XML or Excel step makes it return false.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using ExcelTest;


public class ExportTool
{
    /// <summary>
    /// Only 市政管线, 道路交通 and 海绵城市 map to a document type. Any other category, including an empty one,
    /// yields an empty string, which makes GetZishenbiao stop with false.
    /// </summary>
    public static string GetDocBaoJianDaleiType(NJZiShenBiaoExcel zishenbiao) {
        string baojiandalei= zishenbiao.GetProjectInfo("报建大类");
        if (baojiandalei == "市政管线")
        {
            return "BIM市政管线";
        }
        else if (baojiandalei == "道路交通")
        {
            return "BIM交通";
        }
        else if (baojiandalei == "海绵城市")
        {
            return "BIM海绵城市";
        }
        else
        {
            return "";
        }
    }

    public static string GetDocBaojianshixiang(NJZiShenBiaoExcel zishenbiao)
    {
        string baojiansixiang = zishenbiao.GetProjectInfo("报建事项");
        return baojiansixiang;
    }

    public static bool GetZishenbiao(string outdir, string tempdir, Dictionary<string, string> ProjectInformation, NJZiShenBiaoExcel _zishenbiao) {

        ExcelTest.NJZiShenBiaoExcel zishenbiao = _zishenbiao;
        zishenbiao.outdir = outdir;
        zishenbiao.tempdir = tempdir;
        zishenbiao.ProjectInformation = ProjectInformation;
        string xmbh = zishenbiao.GetProjectInfo("案件号");
        // Both workbooks below are looked up in this folder, so they must sit next to the running
        // assembly.
        zishenbiao.dllDir =  System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        string baojiandalei = GetDocBaoJianDaleiType(zishenbiao);
        string baojiansixiang = GetDocBaojianshixiang(zishenbiao);
        string zishenbiaoneirongExcelPath = $"{zishenbiao.dllDir}\\自审表填写内容.xlsx";
        string zishenbiaoTemplatepath = $"{zishenbiao.dllDir}\\自审表模板.xlsx";
        // For case number A123 the result goes to outdir\A123.xlsx.
        string outfilepath = Path.Combine(zishenbiao.outdir, $"{xmbh}.xlsx");
        string outfilejsonpath = Path.Combine(zishenbiao.tempdir, "自审.json");
        string outfilexmlpath = Path.Combine(zishenbiao.tempdir, "自审.xml");

        // This check comes after the paths are built but before any parameter is set on the table,
        // so a false here means nothing was generated by this method.
        if (baojiandalei == "" || baojiansixiang == "")
        {
            return false;
        }
        
        zishenbiao.SetZishenbiaoParameter(baojiandalei, baojiansixiang, zishenbiaoneirongExcelPath, zishenbiaoTemplatepath, outfilepath, outfilejsonpath, outfilexmlpath);

        zishenbiao.allShenchaNeirong = zishenbiao.GetAllShemchaNeirong();
        zishenbiao.allShenchaData = GetAllShenchaData(zishenbiao, zishenbiao.allShenchaNeirong);
        // The XML is produced first; if it fails, no workbook is made.
        if (!zishenbiao.CreateXml(zishenbiao.allShenchaNeirong, zishenbiao.allShenchaData))
        {
            return false;
        }
        // The tallies are passed by ref, so CreateExcel may replace them. On success the workbook
        // is copied into the temp folder as 自审表.xlsx, overwriting any earlier copy.
        if (zishenbiao.CreateExcel(zishenbiao.allShenchaNeirong, ref zishenbiao.allShenchaData))
        {
            System.IO.File.Copy(outfilepath, Path.Combine(zishenbiao.tempdir, "自审表.xlsx"), true);
        }
        else { 
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the table's own tallies, or a new empty dictionary when none are set, so assigning
    /// the result back in GetZishenbiao keeps the copied values.
    /// </summary>
    public static Dictionary<string,TongjiVal> GetAllShenchaData(NJZiShenBiaoExcel zishenbiao, Dictionary<string, List<KeyValuePair<string, double>>> allShemchaNeirong) {
        // The tallies are the exporter's (Program copies them in before this is called).
        Dictionary<string, TongjiVal> allShenchaData = zishenbiao.allShenchaData ?? new Dictionary<string, TongjiVal>();
        string baojiandalei = zishenbiao.GetProjectInfo("报建大类");
        if (baojiandalei == "市政管线")
        {
        }
        else if (baojiandalei == "道路交通")
        {
        }
        else if (baojiandalei == "海绵城市")
        {
        }
        return allShenchaData;
    }
}
