/*
 * Locates or opens Revit documents by file path and closes them later. GetDocumentByPath reuses a
 * document already open under the same path. Otherwise it opens the file in the background and
 * records it in the shared static list, which CloseDocuments later closes without saving.
 * OpenAndActivateDocument instead opens the file in the UI, detached with worksets discarded, and
 * does not record it.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.IO;
using Autodesk.Revit.UI;
namespace CommonMethod
{
    public class ProjectManagement
    {
        /// <summary>
        /// Shared across calls; it holds only documents that GetDocumentByPath opened itself, so an
        /// already-open document it returns is not closed by CloseDocuments.
        /// </summary>
        public static List<Document> lstDoc = new List<Document>();

        public static Document GetDocumentByPath(UIApplication uiApp, string path)
        {
            return GetDocumentByPath(uiApp.Application, path);
        }
        public static Document GetDocumentByPath(Autodesk.Revit.ApplicationServices.Application application, string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            else
            {
                DocumentSet docSet = application.Documents;
                foreach (Document doc in docSet)
                {
                    // The match is by exact string equality of the full path.
                    if (doc.PathName == path)
                    {
                        return doc;
                    }
                }

                Document rtDoc = null;
                try
                {
                    // Any failure to open is swallowed and yields null, and nothing is added to
                    // the list.
                    rtDoc = application.OpenDocumentFile(path);
                    lstDoc.Add(rtDoc);
                }
                catch (Exception)
                {
                }

                return rtDoc;
            }
        }


        /// <summary>
        /// The path argument is not used; every call returns the same options, which detach from
        /// central and discard worksets.
        /// </summary>
        public static OpenOptions GetOpenFileOptions(ModelPath mpath)
        {
            OpenOptions opt = new OpenOptions();
            opt.DetachFromCentralOption = DetachFromCentralOption.DetachAndDiscardWorksets;
            return opt;
        }

        public static FilePath GetFileModelPath(string strFullPath)
        {
            return new FilePath(strFullPath);
        }

        /// <summary>
        /// 打开并激活图纸文件
        /// </summary>
        /// <param name="path">图纸文件的绝对路径</param>
        public static Document OpenAndActivateDocument(UIApplication uiApp, string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            else
            {
                try
                {
                    FilePath fp = GetFileModelPath(path);
                    var openOptions = GetOpenFileOptions(fp);
                    // The false argument stops Revit from prompting about detaching, so the detach
                    // option above applies without a prompt.
                    UIDocument uiDoc = uiApp.OpenAndActivateDocument(fp, openOptions, false);
                    UtilityTools.ActiveViewPlan(uiDoc.Document, uiApp);
                    return uiDoc.Document;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }


        public static void CloseDocuments()
        {
            foreach (var item in lstDoc)
            {
                try
                {
                    // Closes without saving; a failure on one document does not stop the loop from
                    // closing the rest.
                    item.Close(false);
                }
                catch (Exception)
                {
                }
            }
        }

        public static bool CloseDocument(Document doc)
        {
            bool rt = false;
            try
            {
                // Closes without saving; false comes either from Close itself or from an exception
                // it threw.
                rt = doc.Close(false);
            }
            catch
            { /*ignore*/}
            finally { }
            return rt;
        }
    }
}
