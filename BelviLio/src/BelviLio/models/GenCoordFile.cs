/*
 * Builds a JSON parameter object holding a translation matrix from the project coordinate offset,
 * a directory name and an isAppended flag, serializes it with Json.NET, and writes it to a file.
 * GenImportParamFile calls GenImportParam and writes only when that returns true.
 */
using Autodesk.Revit.DB.Plumbing;
using EvdeLio;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Autodesk.Revit.DB;

namespace BelviLio.models
{
    class GenCoordFile
    {
        //生成参数json
        public static bool GenImportParamFile(string ImportParamFilePath)
        {
            bool result = true;
            string param_filenameStr;
            if (!GenImportParam(out param_filenameStr))
                result = false;
            else
            {
                UTF8Encoding uTF8Encoding = new UTF8Encoding(true); //有帽
                // The writer opens in append mode, so an existing file at this path keeps its
                // content and the new JSON is added after it.
                StreamWriter streamWriter = new StreamWriter(ImportParamFilePath, true, uTF8Encoding);
                streamWriter.Write(ExportCommonFunctions.GetUft8(ExportCommonFunctions.ConvertToJson(param_filenameStr)));
                streamWriter.Close();

            }
            return result;
        }

        //生成json格式的参数
        public static bool GenImportParam(out string param_filenameStr)
        {
            string filePath = ExportSetting.tempdir;
            XYZ offset = ExportSetting.coordinate.realPoint;
            // A row-major 4×4 identity with the offset in the last column, that is, a pure
            // translation; an offset of (10, 20, 0) puts 10, 20 and 0 at positions 3, 7 and 11.
            double[] matrix = new double[]{
                1,0,0,offset.X,
                0,1,0,offset.Y,
                0,0,1,offset.Z,
                0,0,0,1
            };
            List<double> list = new List<double>();
            list.AddRange(matrix);
            Hashtable param_file = new Hashtable();
            Hashtable param_body = new Hashtable();
            param_body.Add("isAppended", false);
            param_body.Add("matrix", list);
            string filemold = ExportSetting.baojiandalei == "道路交通" ? "道路" : "管线";
            param_body.Add("directory", filemold);
            param_file.Add("integrateParams", param_body);
            param_filenameStr = JsonConvert.SerializeObject(param_file);
            if (param_filenameStr.Length == 0)
                return false;
            else
                return true;

        }

    }
}
