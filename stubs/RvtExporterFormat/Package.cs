// The package the exporter stand-in writes: a zip holding scene.json (the scene, see README) and, under files/,
// the extra files of the export; a DWG folder outside them goes under dwg/.
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RvtExporterFormat
{
    static class Package
    {
        public const string Format = "BelroVik plain scene 1";
        const string Scene = "scene.json", Files = "files/";

        static string Relative(string dir, string path)
        {
            return path.Substring(dir.Length).TrimStart('/', '\\').Replace('\\', '/');
        }

        public static void Write(string path, JObject scene, string extraFileDir, string dwgDir)
        {
            scene = (JObject)scene.DeepClone();
            path = Path.GetFullPath(path);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Delete(path);
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                string extra = extraFileDir != null && Directory.Exists(extraFileDir) ? Path.GetFullPath(extraFileDir) : null;
                if (extra != null)
                    foreach (var f in Directory.GetFiles(extra, "*", SearchOption.AllDirectories))
                        zip.CreateEntryFromFile(f, Files + Relative(extra, f));
                if (dwgDir != null && Directory.Exists(dwgDir))
                {
                    string dwg = Path.GetFullPath(dwgDir);
                    if (extra != null && dwg.StartsWith(extra + Path.DirectorySeparatorChar))
                        scene["dwg"] = Files + Relative(extra, dwg);
                    else
                    {
                        scene["dwg"] = "dwg/" + Path.GetFileName(dwg);
                        foreach (var f in Directory.GetFiles(dwg, "*", SearchOption.AllDirectories))
                            zip.CreateEntryFromFile(f, scene["dwg"] + "/" + Relative(dwg, f));
                    }
                }
                using (var w = new StreamWriter(zip.CreateEntry(Scene).Open(), new UTF8Encoding(false)))
                    w.Write(scene.ToString(Formatting.Indented));
            }
        }

        /// <summary>The package's scene; its extra files go into the folder, where a file of the same name is kept.</summary>
        public static JObject Read(string path, string extraFileDir)
        {
            using (var zip = ZipFile.OpenRead(path))
            {
                foreach (var entry in zip.Entries.Where(e => e.FullName.StartsWith(Files) && e.Name != ""))
                {
                    string target = Path.Combine(extraFileDir, entry.FullName.Substring(Files.Length));
                    if (File.Exists(target)) continue;
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    entry.ExtractToFile(target);
                }
                using (var r = new StreamReader(zip.GetEntry(Scene).Open(), Encoding.UTF8))
                    return JObject.Parse(r.ReadToEnd());
            }
        }
    }
}
