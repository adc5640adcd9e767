/*
 * Base class for Revit external commands that run without an automatic transaction. Execute caches
 * the application, document and selection objects, checks that the active view is of an allowed
 * type, then hands control to the subclass's HYExecute. The allowed types start as floor and
 * ceiling plans, and a subclass may change them in FilterProcess before the check runs. When the
 * active view does not match, the user picks a view in ViewFormSelect. TailProcess runs after
 * HYExecute whatever its outcome, and exceptions are turned into Revit results.
 */
namespace WelviVio.Revit
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.UI.Selection;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 之 [无事物命令-外部命令-提供视图过滤] 
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual), Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public abstract class HYNoTranExternalCommand : IExternalCommand
    {
        /// <summary>
        /// Holds the raw arguments of the current call for subclasses; set at the start of each
        /// Execute.
        /// </summary>
        public ExternalCommandData commandData = null;
        /// <summary>
        /// Subclasses write their message here. It is copied into Execute's ref message only when
        /// HYExecute returns normally.
        /// </summary>
        public string message = "";
        public ElementSet elements = null;

        /// <summary>
        /// 不支持任何子类重写execute方法。
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Result result = Result.Failed;

            this.commandData = commandData; 
            this.elements = elements;

            // These caches back the Doc, Sel, UiApp, App and UiDoc properties, so those properties
            // are only valid from Execute onward.
            this.uiApp = commandData.Application;
            this.app = uiApp.Application;
            this.uiDoc = uiApp.ActiveUIDocument;
            this.doc = uiDoc.Document;
            this.sel = uiDoc.Selection;

            // A fresh list is built on every run, so changes a subclass made during an earlier run
            // do not carry over.
            this.filterViewType = new List<ViewType>(); // 清空视图名称筛选列表

            this.filterViewType.Add(ViewType.FloorPlan); // 默认加【楼层平面】类型视图名
            this.filterViewType.Add(ViewType.CeilingPlan); // 默认加【天花板平面】类型视图名

            // Runs after the defaults are added, so an override can add, remove or clear types; an
            // empty list skips the view check entirely.
            this.FilterProcess(); //【HYExternalCommand 之 提供视图过滤 】执行视图筛选

            if (filterViewType.Count > 0)
            {
                bool isExec = false;
                foreach (ViewType item in filterViewType)
                {
                    if(doc.ActiveView.ViewType == item)
                    {
                        isExec = true;
                    }
                }

                if(isExec == false)
                {
                    // The candidates are all views whose type is in the list, and those are what
                    // the dialog offers.
                    List<Element> viewElements = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_Views);
                    List<View> views = new List<View>();
                    foreach (Element viewElement in viewElements)
                    {
                        foreach (ViewType item in filterViewType)
                        {
                            if ((viewElement as View).ViewType == item)
                            {
                                views.Add(viewElement as View);
                                break;
                            }
                        }
                    }

                    ViewFormSelect view = new ViewFormSelect(views);
                    System.Windows.Forms.DialogResult dr = view.ShowDialog();

                    if (dr == System.Windows.Forms.DialogResult.OK)
                    {
                        // Pressing OK without a chosen view id is treated as a cancel.
                        if (view.viewId != null)
                        {
                            uiDoc.ActiveView = doc.GetElementById(view.viewId) as View;
                        }
                        else
                        {
                            return Result.Cancelled;
                        }
                    }
                    else
                    {
                        return Result.Cancelled;
                    }
                }
            }


            // The early Cancelled returns above happen before this try, so TailProcess does not
            // run for them.
            try
            {
                result = this.HYExecute(); // 转向子类执行
                message = this.message; // 获取提示消息
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // A user cancel, such as Esc during a pick, is reported as success rather than as
                // cancelled.
                result = Result.Succeeded;
                return Result.Succeeded;
            }
            catch (Exception e)
            {
                // Any other exception puts its text into the ref message and gives Failed;
                // this.message is not copied in that case.
                message = e.Message;
                return Result.Failed;
            }
            finally
            {
                this.TailProcess();
            }

            return result;
        }


        #region NoTran外部命令控制器常规信息

        /// <summary>
        /// [HYExternalCommand]要求每个命令在实现HYExecute方法时介入。
        /// </summary>
        public abstract Result HYExecute();

        UIApplication uiApp = null;
        Autodesk.Revit.ApplicationServices.Application app = null;
        UIDocument uiDoc = null;
        Document doc = null;
        Selection sel = null;

        /// <summary>
        /// 当前事务应该操作的文档对象
        /// </summary>
        public Document Doc
        { 
            get { return doc; }
        }

        /// <summary>
        /// 当前事务环境下，选择集对象。
        /// </summary>
        public Selection Sel
        { 
            get { return sel; }
        }

        /// <summary>
        /// 当前应用真实对象
        /// </summary>
        public UIApplication UiApp
        { 
            get { return uiApp; }
        }
        /// <summary>
        /// 当前应用屏蔽对象
        /// </summary>
        public Autodesk.Revit.ApplicationServices.Application App
        { 
            get { return app; }
        }

        /// <summary>
        /// 当前UI文档真实对象
        /// </summary>
        public UIDocument UiDoc
        { 
            get { return uiDoc; }
        }

        /// <summary>
        /// The allowed view types; null until the first Execute.
        /// </summary>
        private List<ViewType> filterViewType = null;

        /// <summary>
        /// 命令开始前，筛选后保存的视图类型列表。
        /// </summary>
        public List<ViewType> FilterViewType
        { 
            get { return filterViewType; }
        }

        /// <summary>
        /// 执行视图筛选
        /// </summary>
        /// <returns></returns>
        public virtual void FilterProcess()
        {

        }

        /// <summary>
        /// 执行final语句
        /// </summary>
        /// <returns></returns>
        public virtual void TailProcess()
        {
        }

        #endregion
    }
}
