/*
 * Finds the add-in's folders and config file relative to the executing assembly, and copies
 * version-specific files into place for the running Revit release. GetBinPath returns the assembly
 * folder. GetAppDataPath and InstallLocation return its parent, and GetResPath, GetDataPath and
 * GetDefaultConfigFile add Res, Data and Data\BelroVikClient.ini to that parent.
 * GetWorkingLocation reads an override from that INI file. CopyFiles(RevitProduct) picks
 * subfolders of the bin and Data folders that carry the current version tag and no other version's
 * tag, then copies their files into the parent folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using WelviVio.LIB;
using Autodesk.RevitAddIns;
using Autodesk.Revit.UI;

namespace WelviVio.Public
{
    /// <summary>
    /// 常用函数处理
    /// </summary>
    public class InitFunction
    {
        #region 初始化设定
        /// <summary>
        /// 取得应用执行档所在目录
        /// </summary>
        /// <returns></returns>
        public static string GetAppDataPath()
        {
            //取得Dll所在目录
            string installPath = Path.GetDirectoryName(GetBinPath());
            // For an assembly at C:\App\Bin\X.dll this returns C:\App.
            return installPath;
        }

        /// <summary>
        /// 工作目录
        /// <remarks>
        /// 如果未在HyCityClient.ini中配置WorkingLocation，则工作目录为应用执行档所在目录
        /// </remarks>
        /// </summary>
        /// <returns></returns>
        public static string GetWorkingLocation()
        {
            string defConfFile = GetDefaultConfigFile();
            // The last argument is the default, so without a WorkingLocation setting this returns
            // the install folder.
            string workingLocation = IniHelper.GetSetting("System", "WorkingLocation", defConfFile, GetAppDataPath());

            //将环境变量替换为实际值
            workingLocation = Environment.ExpandEnvironmentVariables(workingLocation);
            // Variables are expanded after the INI value is read, so the configured path may use
            // entries such as %APPDATA%.
            return workingLocation;

        }

        /// <summary>
        /// 用户数据目录(\Data\UserData)
        /// </summary>
        public static string UserDataLocation
        {
            // Calls GetWorkingLocation again on every access, so the INI setting is looked up each
            // time.
            get { return Path.Combine(GetWorkingLocation(), "UserData"); }
        }

        /// <summary>
        /// 执行档目录
        /// </summary>
        /// <returns></returns>
        public static string GetBinPath()
        {
            string fileFullName = Assembly.GetExecutingAssembly().Location;
            string strDirectory = Path.GetDirectoryName(fileFullName);

            return strDirectory;
        }

        public static string GetResPath()
        {
            string resPath = string.Format(@"{0}\Res", GetAppDataPath());
            return resPath;
        }

        public static string GetDataPath()
        {
            string resPath = string.Format(@"{0}\Data", GetAppDataPath());
            return resPath;
        }

        public static string GetDefaultConfigFile()
        {
            string defConfFile = string.Format(@"{0}\Data\BelroVikClient.ini", GetAppDataPath());
            return defConfFile;
        }

        private static string installLocation;
        public static string InstallLocation
        {
            get
            {
                // Computed on first access and cached after that. It is the same value
                // GetAppDataPath builds.
                if (installLocation == null)
                {
                    installLocation = Path.GetDirectoryName(GetBinPath());
                }

                return installLocation;
            }
        }
        #endregion 初始化设定

        private static string ToVersionString(RevitVersion rvtVersion)
        {
            // Removes the text Revit from the enum member name and keeps the remaining number part
            // as the folder tag.
            return rvtVersion.ToString().Replace("Revit", "");
        }

        private static IEnumerable<string> GetExceptVersions(RevitVersion copiedVersion)
        {
            // This LINQ query is deferred, so it is enumerated again each time IsExceptDirectory
            // calls Any.
            return Enum.GetValues(typeof(RevitVersion))
                .Cast<RevitVersion>()
                .Where(n => n != copiedVersion)
                .Select(ToVersionString);
        }

        private static bool IsExceptDirectory(string path, IEnumerable<string> exceptVersions)
        {
            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(path);
                // This is a substring test on the folder's last path segment only. A folder is
                // excluded if its name contains any other version's tag.
                return exceptVersions.Any(dirInfo.Name.Contains);
            }
            catch
            {
                // If a DirectoryInfo cannot be built for the path, the folder is treated as
                // excluded.
                return true;
            }
        }

        #region 函数复制

        /// <summary>
        /// 根据对应的Revit版本复制文件
        /// </summary>
        /// <param name="rvtProduct"></param>
        public static void CopyFiles(RevitProduct rvtProduct)
        {
            try
            {
                var exceptVersions = GetExceptVersions(rvtProduct.Version);
                var revitTag = ToVersionString(rvtProduct.Version);
                // The current-tag check uses the full path, while the exclusion check uses only
                // the folder name.
                var dirs = Directory.GetDirectories(GetBinPath()).Where(dir => !IsExceptDirectory(dir, exceptVersions) && dir.Contains(revitTag));
                CopyFiles(dirs, GetBinPath(), true);
                var dirs2 = Directory.GetDirectories(GetDataPath()).Where(dir => !IsExceptDirectory(dir, exceptVersions) && dir.Contains(revitTag));
                CopyFiles(dirs2, GetDataPath(), true);
            }
            catch (Exception ex)
            {
                // Any exception ends the method silently. If the bin step throws, the Data step is
                // skipped as well.
                string err = ex.Message;
            }
        }

        /// <summary>
        /// 复制文件，可同时复制多个文件夹
        /// </summary>
        /// <param name="sourceDirs"></param>
        /// <param name="targetDir"></param>
        /// <param name="overwrite"></param>
        public static void CopyFiles(IEnumerable<string> sourceDirs, string targetDir, bool overwrite)
        {
            foreach (var dir in sourceDirs)
            {
                // The source folders are copied in order into the same target. When overwrite is
                // true, a later folder replaces same-named files from an earlier one.
                CopyFiles(dir, targetDir, overwrite);
            }
        }

        /// <summary>
        /// 复制文件
        /// </summary>
        /// <param name="srcDir"></param>
        /// <param name="tgtDir"></param>
        /// <param name="overwrite"></param>
        public static void CopyFiles(string srcDir, string tgtDir, bool overwrite)
        {
            DirectoryInfo sourceDirectory = new DirectoryInfo(srcDir);
            DirectoryInfo targetDirectory = new DirectoryInfo(tgtDir);

            // Only top-level files are copied; nested folders are not walked.
            foreach (FileInfo fileInfo in sourceDirectory.GetFiles())
            {
                string destFile = Path.Combine(targetDirectory.FullName, fileInfo.Name);
                try
                {
                    // When overwrite is false, an existing target file throws. The exception is
                    // caught, so the remaining files still get copied.
                    File.Copy(fileInfo.FullName, destFile, overwrite);
                }
                catch(Exception ex)
                {
                    ex.ToString();
                }              
            }
        }
        #endregion
    }
}
