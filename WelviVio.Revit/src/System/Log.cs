/*
 * Appends timestamped Info, Warning and Error lines to a per-assembly daily log file under a
 * working folder. The static constructor fixes the file path once and creates its folder. Enabled
 * starts false, so nothing is written until a caller sets it. Each public overload formats
 * messages through a lazy projection and hands them to WriteLog, which opens, appends and closes
 * the file on every call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using WelviVio.LIB;

namespace System
{
    public static class Log
    {
        static readonly string WorkingLocation;
        static readonly string LogFile;
        public static bool Enabled { get; set; }

        static Log()
        {
            // Falls back to a folder under the user's roaming AppData when Product supplies no
            // working location.
            WorkingLocation = string.IsNullOrEmpty(Product.WorkingLocation) ? Environment.ExpandEnvironmentVariables(@"%appdata%\WelviVio\BRIMEVIK2016") : Product.WorkingLocation;
            // Path is WorkingLocation\log\<assembly file name>\yyyy-MM-dd.log; the date is taken
            // once here, so a process running past midnight keeps writing to its start day's file.
            LogFile = Path.Combine(WorkingLocation, $@"log\{Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().Location)}\{DateTime.Now.ToString("yyyy-MM-dd")}.log");

            Directory.CreateDirectory(Path.GetDirectoryName(LogFile));
            Enabled = false;
        }

        public static void Element(Element element)
        {
            if (element == null)
                Warning("Element is Null ");
            else
                Info($"Element Name = {element.Name} , Mark={element.GetMark()}, Type =  {element.GetType()}, Id = {element.Id.IntegerValue}");
        }

        public static void XYZ(XYZ point)
        {
            if (point == null)
                Warning("Point is Null ");
            else
                Info($"Point  = [{point.X} , {point.Y},  {point.Z}]");
        }
        /// <summary>
        /// Writes the messages to the log file.
        /// </summary>
        private static void WriteLog(IEnumerable<string> msgs)
        {
            // Returning before enumeration also means the deferred formatting in Info, Warning and
            // Error never runs while logging is off.
            if (!Enabled)
                return;
            StreamWriter sw = File.Exists(LogFile) ? File.AppendText(LogFile) : File.CreateText(LogFile);
            msgs.ForEach(s=>sw.WriteLine(s));
            sw.Close();
        }

        private static string FormatMessage(string msgType, string msg)
        {
            return string.Format("{0}\t{1}\t\t{2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), msgType, msg);
        }

        public static void Info(params string[] msgs)
        {
            Info(msgs.AsEnumerable());
        }

        public static void Info(IEnumerable<string> msgs)
        {
            // The projection is null for a null or empty list, and WriteLog's ForEach then writes
            // nothing; timestamps are taken when WriteLog enumerates, not here.
            IEnumerable<string> msgs1 = msgs.ForEach(s => FormatMessage("Info", s));
            WriteLog(msgs1);
        }
        public static void Warning(params string[] msgs)
        {
            Warning(msgs.AsEnumerable());
        }

        public static void Warning(IEnumerable<string> msgs)
        {
            IEnumerable<string> msgs1 = msgs.ForEach(s => FormatMessage("Warning", s));
            WriteLog(msgs1);
        }

        public static void Error(params string[] msgs)
        {
            Error(msgs.AsEnumerable());
        }

        public static void Error(IEnumerable<string> msgs)
        {
            IEnumerable<string> msgs1 = msgs.ForEach(s => FormatMessage("Error", s));
            WriteLog(msgs1);
        }
    }
}
