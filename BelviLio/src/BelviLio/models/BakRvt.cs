/*
 * Saves the active document, then copies its file at PathName to bakRvtPath, overwriting any file
 * already there; false is returned only when the copy throws, since Save sits outside the try.
 */
using EvdeLio;
using Newtonsoft.Json;
using System;
using System.IO;

namespace BelviLio.models
{
    class BakRvt
    {
        public static bool BakToPath(string bakRvtPath)
        {
            string path = ExportSetting.curDoc.PathName;
            ExportSetting.curDoc.Save();

            try
            {
                File.Copy(path, bakRvtPath, true);
            }
            catch (Exception e)
            {
                return false;
            }

            return true;
        }
    }
}
