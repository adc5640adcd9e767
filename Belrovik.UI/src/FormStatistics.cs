/*
 * A Revit dialog shows a project information value in a read-only box when it loads. Clicking its
 * button tallies pipes and family instances from the active document. Pipes with a non-empty
 * material value and a found length are summed by material. Family instances whose schema data
 * holds a non-empty node type are counted per node type. StatisticsItem carries each element's
 * record into these LINQ groupings, and two private helpers turn parameter lookups into text or
 * millimetre values, with "" and -1 meaning not found.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using BelroVik.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;        // Directory() and File()
using System.Linq;
using System.Windows.Forms;
using TextBox = System.Windows.Forms.TextBox;
using Point = System.Drawing.Point;

namespace Belrovik.UI
{
    public class FormStatistics : Form
    {
        /// <summary>
        /// Stays null when the form is built with the parameterless constructor, so the Load
        /// handler leaves the text box empty.
        /// </summary>
        private UIApplication m_uiApp = null;
        private Document m_doc;
        private Button btnExport;
        private Label lblBjsx;
        private TextBox txtBjsx;
        private IContainer components = null;

        public FormStatistics()
        {
            InitializeComponent();
        }

        public FormStatistics(UIApplication rvtUiApp)
        {
            InitializeComponent();
            m_uiApp = rvtUiApp;
            // The document is captured once here, and the export handler queries this same
            // document later.
            m_doc = m_uiApp.ActiveUIDocument.Document;
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // pipe
            FilteredElementCollector collector = new FilteredElementCollector(m_doc);
            var apipe= collector.OfClass(typeof(Pipe)).ToElements();
            List<StatisticsItem> pipeList = new List<StatisticsItem>();
            CommonModelSchemaManager commonModelSchemaManager = new CommonModelSchemaManager();
            foreach (var apipelist in apipe)
            {
                StatisticsItem statisticsItem = new StatisticsItem();  
                var material=GetParaVal(apipelist, "材质");
                double len = GetParaDoubleVal(apipelist, "长度");
                
                // Both helpers report a missing parameter with a sentinel value ("" or -1), so
                // only pipes that have both values become items.
                if (material != "" && len!=-1 )
                {
                    statisticsItem.Id = Convert.ToInt32(apipelist.Id.ToString());
                    statisticsItem.Texture = material;
                    statisticsItem.len = len;
                    pipeList.Add(statisticsItem);
                }
                var rrs = commonModelSchemaManager.CheckIsHaveNumData(apipelist);

            }
            // Groups pipe items by material and sums their lengths. For example, two pipes of the
            // same material at 1000.0 and 250.5 give one entry of 1250.5.
            var group = pipeList.GroupBy(t => t.Texture).Select(a => new {control_function_part_id = a.Key, len = a.Sum(c => c.len)}).ToList();

            

            FilteredElementCollector collectorpipeFitting = new FilteredElementCollector(m_doc);
             // This filter lets through every non-type FamilyInstance, not only fittings, and the
             // schema check below decides which ones count.
             collectorpipeFitting.WherePasses(new ElementClassFilter( typeof(FamilyInstance)));
            collectorpipeFitting.WhereElementIsNotElementType();
            List<StatisticsItem> pipeFittingList = new List<StatisticsItem>();
            var apipeFitting = collectorpipeFitting.ToElements();
            foreach (var apipeFittinglist in apipeFitting)
            {
                // Only elements for which the schema manager reports data are read further, and
                // GetData then returns their key/value pairs.
                bool flag = commonModelSchemaManager.CheckIsHaveNumData(apipeFittinglist);
                if (flag)
                {
                    Dictionary<string, string> paramsexite = commonModelSchemaManager.GetData(apipeFittinglist);
                    // Review tags and 分段标记 have data without a node type.
                    if (paramsexite.ContainsKey("节点类型") && paramsexite["节点类型"]!=null )
                    {
                        // Null and empty node types are both dropped, so every counted item has a
                        // real grouping key.
                        if (paramsexite["节点类型"] != "")
                        {
                            StatisticsItem statisticsItem = new StatisticsItem();
                            statisticsItem.Id = Convert.ToInt32(apipeFittinglist.Id.ToString());
                            
                            statisticsItem.NoteType = paramsexite["节点类型"];
                            statisticsItem.cnt = 1;
                            pipeFittingList.Add(statisticsItem);
                        }
                    }
                    
                }
                     
            }
            // Each kept instance adds a count of 1, so each entry's cnt equals the number of
            // instances that share that node type.
            var group2 = pipeFittingList.GroupBy(t => t.NoteType).Select(a => new { control_function_part_id = a.Key, cnt = a.Sum(c => c.cnt) }).ToList();

        }

        private void FormStatistics_Load(object sender, EventArgs e)
        {
            if(m_uiApp != null)
                txtBjsx.Text = GetProjectInfoBjsx(m_uiApp.ActiveUIDocument.Document);
        }

        /// <summary>
        /// Returns "" when project information has no parameter of that name; otherwise returns
        /// whatever the parameter's AsString gives.
        /// </summary>
        public static string GetProjectInfoBjsx(Document doc)
        {
            string result = "";
            var para = doc.ProjectInformation.LookupParameter("报建事项");
            if (para != null)
            {
                result = para.AsString();
            }
            return result;
        }

        /// <summary>
        /// 获取参数值
        /// </summary>
        /// <param name="element"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private string GetParaVal(Element element, string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                var parameter = element.LookupParameter(key);
                if (parameter != null)
                {
                    // AsValueString gives the display-formatted text, and both null and empty
                    // results collapse to "".
                    if (!string.IsNullOrEmpty(parameter.AsValueString()))
                    {
                        return parameter.AsValueString();
                    }
                    else
                        return "";
                }
                else
                    return "";
            }
            else
            {
                return "";
            }
        }


        /// <summary>
        /// 获取参数值
        /// </summary>
        /// <param name="element"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private double GetParaDoubleVal(Element element, string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                var parameter = element.LookupParameter(key);
                if (parameter != null)
                {
                    // AsDouble yields the value in Revit's internal feet, and this factor converts
                    // it to millimetres.
                    var var = parameter.AsDouble() * 304.7999995367;

                    // Rounds down to one decimal place. For example, 1 ft gives 304.7999995367,
                    // times 10 is 3047.999995, which floors to 3047 and is returned as 304.7.
                    return Math.Floor(var * 10) / 10;
                }
                else
                    return -1;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Disposes the designer components only on an explicit dispose, then lets the base form
        /// release its controls and handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed-size layout and wires up the Click and Load handlers. Load fires when
        /// the form is shown, which is after the constructor has set the application.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnExport = new Button();
            this.lblBjsx = new Label();
            this.txtBjsx = new TextBox();
            this.SuspendLayout();
            // 
            // btnExport
            // 
            this.btnExport.Location = new Point(216, 89);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new Size(97, 23);
            this.btnExport.TabIndex = 0;
            this.btnExport.Text = "导出统计项";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new EventHandler(this.btnExport_Click);
            // 
            // lblBjsx
            // 
            this.lblBjsx.AutoSize = true;
            this.lblBjsx.Font = new System.Drawing.Font("宋体", 12F);
            this.lblBjsx.Location = new Point(35, 40);
            this.lblBjsx.Name = "lblBjsx";
            this.lblBjsx.Size = new Size(88, 16);
            this.lblBjsx.TabIndex = 1;
            this.lblBjsx.Text = "报建事项：";
            // 
            // txtBjsx
            // 
            this.txtBjsx.Font = new System.Drawing.Font("宋体", 11F);
            this.txtBjsx.Location = new Point(129, 35);
            this.txtBjsx.Name = "txtBjsx";
            this.txtBjsx.ReadOnly = true;
            this.txtBjsx.Size = new Size(184, 24);
            this.txtBjsx.TabIndex = 2;
            // 
            // FormStatistics
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(339, 145);
            this.Controls.Add(this.txtBjsx);
            this.Controls.Add(this.lblBjsx);
            this.Controls.Add(this.btnExport);
            this.Name = "FormStatistics";
            this.Text = "统计项";
            this.Load += new EventHandler(this.FormStatistics_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Holds one element's data: pipes fill Texture and len, family instances fill NoteType and
    /// cnt, and Id is the element id parsed from its string form.
    /// </summary>
    public class StatisticsItem
    {

        public StatisticsItem(

        ) {}

        public int  Id { get; set; }
        public string Texture { get; set; }
        public double len { get; set; }
        public string NoteType { get; set; }
        public int cnt { get; set; }
    }
}
