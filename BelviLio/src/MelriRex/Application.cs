/*
 * Registers an export button in Revit at startup. OnStartup finds or creates a named ribbon panel,
 * then adds a push button that runs the export command class from this same assembly, with an icon
 * loaded from the assembly's folder. Shutdown does nothing.
 */
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System;
using System.Windows.Media.Imaging;
using System.IO;
using BelviLio;
using EvdeLio;

namespace MelriRex
{
    /// <summary>
    /// Adds the export button to the "Northwind" ribbon panel, reusing the panel if it already
    /// exists.
    /// </summary>
    public class Application : IExternalApplication
    {
        Result IExternalApplication.OnStartup(UIControlledApplication application)
        {
            // This is the full path of this DLL. The button's command class is bound to it, and
            // the icon is looked up in the same folder.
            string assemblyName = System.Reflection.Assembly.GetExecutingAssembly().Location;

            List<RibbonPanel> ribbonPanels = application.GetRibbonPanels();
            RibbonPanel testToolPanel = null;
            if (ribbonPanels.Count > 0)
            {
                // The name match is exact and case-sensitive. Find returns null when no panel
                // matches.
                testToolPanel = ribbonPanels.Find(eachPan => { return eachPan.Name.Equals("Northwind"); });
            }
            if (null == testToolPanel)
            {
                testToolPanel = application.CreateRibbonPanel("Northwind");
            }

            PushButtonData exeButton = new PushButtonData("HCHIMCommand",
                          "轻量化导出HIM",
                          assemblyName,
                          "BelviLio.CmdExport");
            exeButton.ToolTip = "将数据模型导出为HIM格式";
            string imgdir = Path.GetDirectoryName(assemblyName);
            //Large Image
            string strImage = Path.Combine(imgdir + "/TelraDor.png");
            // The same PNG serves as both the small and the large image.
            exeButton.Image = new BitmapImage(new Uri(strImage, UriKind.Absolute));
            exeButton.LargeImage = new BitmapImage(new Uri(strImage, UriKind.Absolute));
            testToolPanel.AddItem(exeButton);
            return Result.Succeeded;
        }

        Result IExternalApplication.OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }


    }
}
