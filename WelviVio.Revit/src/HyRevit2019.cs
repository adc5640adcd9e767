/*
 * Provides base classes for add-in entry points. HYExternalApplication implements Revit's startup
 * and shutdown calls, keeps the UIControlledApplication for derived code, and turns exceptions
 * from HYOnStartup into a message plus a result. HYExternalCommand caches the application,
 * document and selection, and makes sure the active view has one of the allowed types, asking the
 * user to pick a view otherwise. It then runs HYExecute inside one manual transaction, which is
 * committed only when the result is Succeeded and rolled back otherwise. Derived commands
 * implement HYExecute and may override FilterProcess and TailProcess.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.ApplicationServices;
using WelviVio.Controls;
using System.Windows.Forms;
using View = Autodesk.Revit.DB.View;

namespace WelviVio.Revit
{
    //外部应用程序入口
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public abstract class HYExternalApplication : IExternalApplication
    {
        private UIControlledApplication app = null;

        public UIControlledApplication App
        {
            get { return app; }
        }

        public abstract Result HYOnStartup();

        /// <summary>
        /// 外部程序开始,捕捉异常
        /// </summary>
        /// <param name="application"></param>
        /// <returns></returns>
        public Result OnStartup(UIControlledApplication application)
        {
            // Stored before HYOnStartup runs so that derived code can read App during startup.
            this.app = application;

            Result r = Result.Failed;

            try
            {
                r = HYOnStartup();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)//用户取消执行
            {
                // A cancellation shows a notice and reports Cancelled; the finally block still
                // runs TailProcess after either early return.
                HYMessageBox.Information("操作已取消");
                return Result.Cancelled;
            }
            catch (Exception ex)
            {
                HYMessageBox.Information(ex.Message);
                return Result.Failed;
            }
            finally
            {
                TailProcess();
            }

            return r;
        }


        public abstract Result HYOnShutdown();

        public Result OnShutdown(UIControlledApplication application)
        {
            // Passes straight through without a try block, so any exception from HYOnShutdown
            // reaches Revit.
            return HYOnShutdown();
        }


        /// <summary>
        /// Not virtual, so a derived class cannot override it, and a member hiding it with new is
        /// not the one OnStartup calls.
        /// </summary>
        public void TailProcess()
        {
        }

    }

    //外部命令程序入口
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public abstract class HYExternalCommand : IExternalCommand
    {
        #region 属性变量
        /// <summary>
        /// These public fields mirror Execute's arguments; the string field is separate from
        /// Execute's ref parameter and is copied into it after HYExecute returns.
        /// </summary>
        public ExternalCommandData commandData = null;
        public string message = "";
        public ElementSet elements = null;

        private UIApplication uiApp = null;
        private Autodesk.Revit.ApplicationServices.Application app = null;
        private UIDocument uiDoc = null;
        private Document doc = null;
        private Selection sel = null;
        /// <summary>
        /// Initial transaction name; HYExecute receives it by ref and may replace it.
        /// </summary>
        private string TranName = "MyTransaction";
        private List<ViewType> filterViewType = null;


        public UIApplication UiApp { get { return uiApp; } }
        public Autodesk.Revit.ApplicationServices.Application App { get { return app; } }

        public UIDocument UiDoc { get { return uiDoc; } }
        public Document Doc { get { return doc; } }

        public Selection Sel { get { return sel; } }

        public List<ViewType> FilterViewType { get { return filterViewType; } }
        #endregion


        #region 虚函数
        /// <summary>
        /// 执行入口
        /// </summary>
        /// <param name="TranName"></param>
        /// <returns></returns>
        public abstract Result HYExecute(ref string TranName);


        /// <summary>
        /// Empty by default. It is called after FilterViewType has been filled with floor and
        /// ceiling plans and before the view check, so an override can change that list.
        /// </summary>
        public virtual void FilterProcess()
        {

        }
        #endregion


        #region 接口

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            this.commandData = commandData;
            this.elements = elements;

            uiApp = commandData.Application;
            app = UiApp.Application;
            uiDoc = UiApp.ActiveUIDocument;
            doc = UiDoc.Document;
            sel = UiDoc.Selection;

            // Rebuilt on each Execute before FilterProcess runs, so an override can add, remove or
            // clear entries; an empty list skips the view check entirely.
            filterViewType = new List<ViewType>();
            filterViewType.Add(ViewType.FloorPlan);
            filterViewType.Add(ViewType.CeilingPlan);

            //任务过滤
            FilterProcess();

            #region 视图过滤
            if (filterViewType.Count > 0)
            {
                bool bIsCurrentView = false;
                foreach (var item in filterViewType)
                {
                    if (doc.ActiveView.ViewType == item)
                    {
                        bIsCurrentView = true;
                    }
                }
                //如果返回false则切换,要求切换到设置的视图
                if (bIsCurrentView == false)
                {
                    // Gathers every non-template view whose type is in the list; the inner break
                    // adds each view only once, even if a type were listed twice.
                    List<Element> listEle = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_Views);
                    List<View> listTemp = new List<View>();
                    foreach (var item in listEle)
                    {
                        foreach (var vt in filterViewType)
                        {
                            if (((View)item).ViewType == vt && ((View)item).IsTemplate == false)
                            {
                                listTemp.Add((View)item);
                                break;
                            }
                        }
                    }
                    ViewFormSelect sv = new ViewFormSelect(listTemp);
                    DialogResult dr = sv.ShowDialog();
                    // Any outcome other than OK with a chosen view returns Cancelled before a
                    // transaction is started, so no model change is made.
                    if (dr == DialogResult.OK && sv.viewId != null)
                    {
                        uiDoc.ActiveView = (View)doc.GetElementById(sv.viewId);
                    }
                    else
                    {
                        return Result.Cancelled;
                    }
                }
            }
            #endregion

            // HYExecute runs with this transaction already started, so derived code makes its
            // changes inside it instead of opening another.
            Transaction tran = new Transaction(Doc, TranName);
            //启动修改
            tran.Start();

            Result r = Result.Failed;
            try
            {
                r = HYExecute(ref TranName);
                // A null or empty name leaves the transaction under the name it was started with.
                if (!string.IsNullOrEmpty(TranName))
                {
                    tran.SetName(TranName);
                }
                // Inside Execute the parameter hides the field, so this copies the field set by
                // HYExecute into the ref parameter that Revit reads.
                message = this.message;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)//用户取消执行
            {
                // User cancellation counts as success: r is set to Succeeded, so the finally block
                // commits whatever HYExecute changed before the cancel.
                r = Result.Succeeded;
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                // Any other exception leaves r at Failed, so the finally block rolls back the
                // changes HYExecute made.
                message = ex.Message;
                return Result.Failed;
            }
            finally
            {
                // Only Succeeded commits; Failed and Cancelled both roll back, and TailProcess
                // runs after the transaction is closed.
                if (r == Result.Succeeded)
                {
                    tran.Commit();
                }
                else
                {
                    tran.RollBack();
                }
                TailProcess();
            }

            return r;
        }
        #endregion


        /// <summary>
        /// 收尾工作
        /// </summary>
        public virtual void TailProcess()
        {

        }
    }

}    //Namespace
