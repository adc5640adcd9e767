/*
 * Loads one family file, fixed at construction, into a Revit document. Each load method first
 * derives the family name from the file name and asks ElementFiltering.FindFamily whether a family
 * of that name already exists; only if needed does it start a transaction and load. Load and
 * LoadFamily return an existing family untouched, while LoadForUpload reloads it from the file. On
 * any exception a started transaction is rolled back, and the method returns whatever family was
 * found before the failure, possibly null.
 */
using Autodesk.Revit.DB;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.IO;

namespace BelroVik.Command
{
    public class LoadFamilyHelper
    {
        /// <summary>
        /// Its FullName supplies both the path handed to Revit and the text from which
        /// getFamilyName takes the family name.
        /// </summary>
        private readonly FileInfo _familyFile;

        public LoadFamilyHelper(string fileName)
        {
            _familyFile = new FileInfo(fileName);
        }

        /// <summary>
        /// 载入族但不放置
        /// </summary>
        /// <returns></returns>
        public Family Load(Document doc)
        {
            var fileinfo = _familyFile;
            Family family = null;

            // The transaction is started only when a load is needed, so a family already in the
            // document costs no transaction. The catch checks the status before rolling back
            // because an exception from getFamilyName or FindFamily happens before Start.
            Transaction trans = new Transaction(doc, "LoadFamily");
            try
            {
                //先判断族是否已经载入项目
                var familyName = getFamilyName(fileinfo.FullName);
                family = ElementFiltering.FindFamily(doc, familyName);
                if (family == null)
                {
                    trans.Start();
                    // The out parameter receives the loaded family; if Revit loads none, family
                    // stays null and null is returned.
                    doc.LoadFamily(fileinfo.FullName, out family);
                    trans.Commit();
                }
            }
            catch
            {
                if (trans.GetStatus() == TransactionStatus.Started)
                {
                    trans.RollBack();
                }                 
            }

            return family;
        }

        /// <summary>
        /// Unlike Load, an existing family of the same name is reloaded over from the file; its
        /// placed instances stay on it.
        /// </summary>
        public Family LoadForUpload(Document doc)
        {
            var fileinfo = _familyFile;
            Family family = null;

            // Unlike Load, both branches start and commit a transaction, because the reload also
            // changes the document.
            Transaction trans = new Transaction(doc, "LoadFamily");
            try
            {
                //先判断族是否已经载入项目
                var familyName = getFamilyName(fileinfo.FullName);
                family = ElementFiltering.FindFamily(doc, familyName);
                if (family == null)
                {
                    trans.Start();
                    doc.LoadFamily(fileinfo.FullName, out family);
                    trans.Commit();
                }
                else
                {
                    trans.Start();
                    // The out value is discarded, so the method returns the Family object found by
                    // FindFamily above rather than one produced by this call.
                    doc.LoadFamily(fileinfo.FullName, new HYFamilyOptions(), out _);
                    trans.Commit();
                }                
            }
            catch
            {
                if (trans.GetStatus() == TransactionStatus.Started)
                {
                    trans.RollBack();
                }                
            }

            return family;
        }

        /// <summary>
        /// Performs the same steps as Load: an existing family of that name is returned without
        /// reloading.
        /// </summary>
        public Family LoadFamily(Document doc)
        {
            var fileinfo = _familyFile;
            Family family = null;

            Transaction trans = new Transaction(doc, "LoadFamily");
            try
            {
                //先判断族是否已经载入项目
                var familyName = getFamilyName(fileinfo.FullName);
                family = ElementFiltering.FindFamily(doc, familyName);
                if (family == null)
                {
                    trans.Start();
                    doc.LoadFamily(fileinfo.FullName, out family);
                    trans.Commit();
                }
            }
            catch
            {
                if (trans.GetStatus() == TransactionStatus.Started)
                {
                    trans.RollBack();
                }
            }

            return family;
        }


        /// <summary>
        /// Returns the text between the last backslash and the last dot; for example,
        /// C:\Fam\Door.rfa gives begin 6 and end 11, so Substring(7, 4) is "Door". With no dot, or
        /// a dot only before the last backslash, the length is negative and Substring throws, which
        /// the load methods' catch turns into a null result.
        /// </summary>
        private string getFamilyName(string fullName)
        {
            int begin = fullName.LastIndexOf("\\", StringComparison.Ordinal);
            int end = fullName.LastIndexOf(".", StringComparison.Ordinal);
            return fullName.Substring(begin+1, end - begin-1);
        }

        /// <summary>
        /// 查找族类型
        /// </summary>
        /// <param name="family"></param>
        /// <param name="symbolName"></param>
        /// <returns></returns>
        public static FamilySymbol FindSymbol(Family family,string symbolName)
        {
            FamilySymbol symbol = null;
            List<FamilySymbol> symbolList = family.GetSymbols();
            foreach (var s in symbolList)
            {
                if (s.Name == symbolName)
                {
                    symbol = s;
                    break;
                }                
            }
            return symbol;
        }

        /// <summary>
        /// FindSymbolUpperAndLower
        /// </summary>
        /// <param name="family"></param>
        /// <param name="symbolName"></param>
        /// <returns></returns>
        public static FamilySymbol FindSymbolUpperAndLower(Family family, string symbolName)
        {
            FamilySymbol symbol = null;
            List<FamilySymbol> symbolList = family.GetSymbols();
            foreach (var s in symbolList)
            {
                if (s.Name == symbolName || s.Name == symbolName.ToLower() || s.Name == symbolName.ToUpper())
                {
                    symbol = s;
                    break;
                }
            }
            return symbol;
        }
    }
}
