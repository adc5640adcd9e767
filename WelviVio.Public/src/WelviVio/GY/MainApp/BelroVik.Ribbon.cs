/*
 * Revit external application. On startup it copies files for the installed Revit product matching
 * the running version, builds ribbon tabs from XML files listed in the default config, and
 * registers an empty Idling handler. The Ribbon/HYEZu setting holds a comma-separated list of
 * names. Each name is deduplicated, trimmed, given .xml if missing and combined with the data path
 * before WelviVio.Public.Ribbon.CreateTabs builds the panels, which are kept for OperateMenu. A
 * startup exception is shown in a task dialog and returns Failed.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using WelviVio.LIB;
using WelviVio.Public;
using WelviVio.Public.Encrypt;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;

namespace WelviVio.GY.MainApp
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.UsingCommandData)]
    public class Ribbon : IExternalApplication
    {
        private List<RibbonPanel> listRibbonPanels = null;

        private int num = 0;

        private bool ribbonDisabled = false;
        private Autodesk.Windows.RibbonTab ActiveTab = null;
        private List<Autodesk.Windows.RibbonTab> hyTabs = null;

        public Ribbon()
        {
        }

        public Result OnStartup(UIControlledApplication application)
        {
            try
            {
                string revitver = application.ControlledApplication.VersionNumber;// 获取当前Revit版本号
                // Matches by substring, so the first installed product whose version text contains
                // the running version number is used; if none matches, myproduct is null and is
                // still passed on.
                var myproduct = Autodesk.RevitAddIns.RevitProductUtility.GetAllInstalledRevitProducts().Find(q => q.Version.ToString().Contains(revitver));

                InitFunction.CopyFiles(myproduct);
                // Null when GetRibbonFiles yields no entries.
                listRibbonPanels = CreateHyRibbon(application);

                application.Idling += OnIdling;

                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                TaskDialog.Show("BelroVik Revit设计端", ex.Message);
                return Result.Failed;
            }
        }

        public List<RibbonPanel> CreateHyRibbon(UIControlledApplication application)
        {
            var files = GetRibbonFiles();
            // GetRibbonFiles() never returns null, and an empty setting still yields one entry:
            // splitting "" gives one empty string, which becomes ".xml" under the data path.
            if (files == null || files.Count() == 0)    return null;

            var ribbon = new WelviVio.Public.Ribbon();
            return ribbon.CreateTabs(application, InitFunction.GetBinPath(), files, InitFunction.GetResPath());
        }

        private void OnIdling(object sender, Autodesk.Revit.UI.Events.IdlingEventArgs e)
        {
        }

        /// <summary>
        /// With ribbonDisabled set, this disables the remembered tab once the user has switched
        /// away from it and then forgets the tab; while the tab is still active, nothing changes.
        /// </summary>
        private void DisableRibbon()
        {
            if (this.ribbonDisabled)
            {
                if (this.ActiveTab != null)
                {
                    if (this.ActiveTab.IsActive)
                    {
                        return;
                    }
                    this.DisableRibbonTab(this.ActiveTab);
                    this.ActiveTab = null;
                }
                return;
            }
            if (hyTabs == null) return;
        }

        private void DisableRibbonTab(Autodesk.Windows.RibbonTab ribbonTab)
        {
            foreach (Autodesk.Windows.RibbonPanel ribbonPanel in ribbonTab.Panels)
            {
                ribbonPanel.IsEnabled = false;
            }
        }

        /// <summary>
        /// Finds the first panel named 用户 and sets the text of its first item named Login from
        /// CmdTools.IsLogin; both loops stop at the first match.
        /// </summary>
        private void OperateMenu()
        {
            foreach (var item in listRibbonPanels)
            {
                if (item.Name == "用户")
                {
                    List<RibbonItem> list = item.GetItems().ToList();
                    foreach (RibbonItem pb in list)
                    {
                        if (pb.Name == "Login")
                        {
                            pb.ItemText = Public.CmdTools.IsLogin ? "注销" : "登录";
                            break;
                        }
                    }
                    break;
                }
            }
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }

        // 启动exe
        public bool StartProcess(string filename, string s)
        {
            try
            {
                // A null s throws here and is caught, returning false. With UseShellExecute off,
                // filename must name an executable, and the method returns true once the process
                // starts, without waiting for it.
                s = s.Trim();
                Process process = new Process();
                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(filename, s);
                process.StartInfo = startInfo;
                process.StartInfo.UseShellExecute = false;
                process.Start();
                return true;
            }
            catch (Exception exception)
            {
                exception.ToString();
            }
            return false;
        }

        private static string AddInPath = typeof(Ribbon).Assembly.Location;

        // 添加配置的xml文件，重复的只添加一个
        private IEnumerable<string> GetRibbonFiles()
        {
            List<string> files = new List<string>();
            // Only the HYEZu key is read. AddString compares names before they are trimmed, so "
            // A" and "A" both survive and produce the same path.
            AddString(files, GetRibbonFiles("HYEZu"));

            int count = files.Count();
            string[] paths = new string[count];
            for (int i = 0; i < count; i++)
            {
                string path = files.ElementAt(i).Trim();
                if (!path.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                {
                    path += ".xml";
                }

                // Relative names resolve under the data path, while an absolute entry is returned
                // by Path.Combine unchanged.
                paths[i] = Path.Combine(InitFunction.GetDataPath(), path);
            }
            return paths;
        }

        private string[] GetRibbonFiles(string disciplineCode)
        {
            try
            {
                string sep = ",";
                string str = GetDefaultSetting("Ribbon", disciplineCode, "").Trim();
                // Splitting on commas keeps empty entries, so "a,,b" gives three names, the middle
                // one becoming ".xml".
                var strs = str.Split(sep.ToCharArray());
                return strs;
            }
            catch
            {
                // A null return is ignored by AddString, leaving the list unchanged.
                return null;
            }
        }

        /// <summary>
        /// Keeps first occurrences in order, with exact, case-sensitive comparison.
        /// </summary>
        private static void AddString(List<string> target, IEnumerable<string> sub)
        {
            if (sub == null || sub.Count() == 0) return;
            foreach (var file in sub)
            {
                if (target.Contains(file)) continue;
                target.Add(file);
            }
        }

        private static string GetDefaultSetting(string section, string key, string def = "")
        {
            string path = InitFunction.GetDefaultConfigFile();
            string str = IniHelper.GetSetting(section, key, path, def);
            return str;
        }

        /// <summary>
        /// Saved by InitEnvironment and restored by ResetEnvironment; a second InitEnvironment call
        /// overwrites it with the already-reduced Path.
        /// </summary>
        private static string origionPath = string.Empty;
        // 初始化环境变量
        private static void InitEnvironment()
        {
            // 原始目录
            origionPath = Environment.GetEnvironmentVariable("Path", EnvironmentVariableTarget.Process);

            // 只保留当前进程目录
            string strPath = InitFunction.GetBinPath() + ";";
            // The process Path now holds only the bin folder, so DLL lookups that go through Path
            // find only that folder.
            Environment.SetEnvironmentVariable("Path", strPath, EnvironmentVariableTarget.Process);
        }

        // 重置环境变量
        private static void ResetEnvironment()
        {
            // Restores whatever InitEnvironment saved; before any InitEnvironment call the saved
            // value is empty, and setting an empty value removes the variable.
            Environment.SetEnvironmentVariable("Path", origionPath, EnvironmentVariableTarget.Process);
        }
    }
}
