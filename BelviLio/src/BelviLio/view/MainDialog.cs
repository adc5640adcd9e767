/*
 * The constructor builds every control in code. AddRow makes each labelled text box, with a browse
 * button when given a browse action. Export checks the folder and name, then stores them in
 * ExportSetting and creates the temp folder. When the terrain group is visible and a file is
 * given, Export writes the terrain points there. It then runs the custom exporter with the chosen
 * LOD and saves the last used folders. The dialog ends with OK only after a successful export.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Settings = BelviLio.Properties.Settings;
using EvdeLio;
using EvdeLio.XDATA.Model;
using GarveVo;

namespace BelviLio.view
{
    /// <summary>
    /// The export dialog: output folder and file name, level of detail and, for road projects (show state 1),
    /// an optional terrain point file with its thinning settings (地形设置); 导出 runs the export of the 3D view
    /// into &lt;folder&gt;/&lt;name&gt;.njm. The folders last used are remembered in the settings.
    /// </summary>
    public class MainDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// This view is the one exported, and its document supplies the default file name.
        /// </summary>
        readonly View3D m_View;
        /// <summary>
        /// The settings dialog lives as long as this form, so its separator, thinning choice and
        /// precision stay between openings. ExportDixing reads them when the export runs.
        /// </summary>
        readonly DixingShezhi m_Dixing = new DixingShezhi();

        TextBox textBox_outdir, textBox_name, textBox_dixing;
        NumericUpDown numericUpDown_lod;
        GroupBox groupBox_dixing;
        Button button_export;

        public MainDialog(View3D view)
        {
            m_View = view;
            Text = "轻量化导出";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(430, 250);

            // Row tops are 15 and 45. The folder box starts with the last folder saved by Export.
            textBox_outdir = AddRow(this, "导出目录:", 15, "textBox_outdir", Settings.Default.RecentlySavePath, BrowseOutdir);
            textBox_name = AddRow(this, "文件名:", 45, "textBox_name", DefaultName(view.Document), null);
            Controls.Add(new Label { Text = "精度(LOD):", Location = new System.Drawing.Point(12, 78), AutoSize = true });
            // Values run from 0 to 15 with 8 as the default. Export casts the decimal value to int
            // for CExportContext.
            numericUpDown_lod = new NumericUpDown { Name = "numericUpDown_lod", Minimum = 0, Maximum = 15, Value = 8, Location = new System.Drawing.Point(90, 75), Width = 60 };
            Controls.Add(numericUpDown_lod);

            groupBox_dixing = new GroupBox { Name = "groupBox_dixing", Text = "地形", Location = new System.Drawing.Point(8, 105), Size = new System.Drawing.Size(414, 90) };
            // Positions inside the group box are relative to the box, so this row sits 20 below
            // its top.
            textBox_dixing = AddRow(groupBox_dixing, "地形文件:", 20, "textBox_dixing", "", BrowseDixing);
            var button_dixingShezhi = new Button { Name = "button_dixingShezhi", Text = "地形设置", Location = new System.Drawing.Point(82, 52), Width = 80 };
            // The settings are not read here. ExportDixing asks the dialog for them at export
            // time.
            button_dixingShezhi.Click += (s, e) => m_Dixing.ShowDialog(this);
            groupBox_dixing.Controls.Add(button_dixingShezhi);
            Controls.Add(groupBox_dixing);

            button_export = new Button { Name = "button_export", Text = "导出", Location = new System.Drawing.Point(250, 212), Width = 75 };
            // This button has no DialogResult, so the form closes only when Export reaches its
            // end. As AcceptButton, it also runs Export when Enter is pressed.
            button_export.Click += (s, e) => Export();
            var button_cancel = new Button { Name = "button_cancel", Text = "取消", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(340, 212), Width = 75 };
            Controls.Add(button_export);
            Controls.Add(button_cancel);
            AcceptButton = button_export;
            CancelButton = button_cancel;
        }

        /// <summary>1: a road-traffic project, with the terrain settings; 0: without them.</summary>
        public void SetShowState(int state)
        {
            // Export checks this Visible flag, so with state 0 any terrain file entered is
            // ignored.
            groupBox_dixing.Visible = state == 1;
        }

        static TextBox AddRow(Control parent, string label, int y, string name, string text, Action<TextBox> browse)
        {
            parent.Controls.Add(new Label { Text = label, Location = new System.Drawing.Point(12, y + 3), AutoSize = true });
            // With a browse button, the box is 240 wide, which ends before the button at x 335.
            // Without one, it is 320 wide. A null text gives an empty box.
            var box = new TextBox { Name = name, Text = text ?? "", Location = new System.Drawing.Point(90, y), Width = browse == null ? 320 : 240 };
            parent.Controls.Add(box);
            if (browse != null)
            {
                // The button's name comes from the box's name, so "textBox_dixing" gives
                // "button_dixing".
                var button = new Button { Name = name.Replace("textBox", "button"), Text = "浏览...", Location = new System.Drawing.Point(335, y - 1), Width = 75 };
                button.Click += (s, e) => browse(box);
                parent.Controls.Add(button);
            }
            return box;
        }

        /// <summary>The case number (案件号) of the project, else the document's title.</summary>
        static string DefaultName(Document doc)
        {
            // If the project information or the parameter is missing, the chain yields null, and
            // the document title is used instead.
            string anjianhao = doc.ProjectInformation?.LookupParameter("案件号")?.AsString();
            return string.IsNullOrEmpty(anjianhao) ? doc.Title : anjianhao;
        }

        void BrowseOutdir(TextBox box)
        {
            using (var dialog = new FolderBrowserDialog { Description = "选择导出目录。建议新建一个目录", SelectedPath = box.Text })
                if (dialog.ShowDialog(this) == DialogResult.OK) box.Text = dialog.SelectedPath;
        }

        void BrowseDixing(TextBox box)
        {
            using (var dialog = new OpenFileDialog { Filter = "地形点文件(*.xyz;*.txt)|*.xyz;*.txt|所有文件(*.*)|*.*", InitialDirectory = Settings.Default.RecentlyDixingSavePath })
                if (dialog.ShowDialog(this) == DialogResult.OK) box.Text = dialog.FileName;
        }

        void Export()
        {
            string dir = textBox_outdir.Text.Trim(), name = textBox_name.Text.Trim();
            // Names holding a character that is invalid in file names, such as "a:b", are
            // rejected. The dialog stays open so the user can correct it.
            if (dir == "" || name == "" || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show("请选择导出目录并填写有效的文件名！");
                return;
            }
            Directory.CreateDirectory(dir);
            ExportSetting.SetOutdir(dir);
            ExportSetting.njmName = name;
            ExportSetting.filename = name;
            // ExportDixing writes 地形.xyz into this folder.
            Directory.CreateDirectory(ExportSetting.tempdir);
            if (groupBox_dixing.Visible && textBox_dixing.Text.Trim() != "" && !ExportDixing(textBox_dixing.Text.Trim()))
            {
                // When the terrain cannot be read, the temp folder is deleted recursively and
                // nothing is exported. The dialog stays open.
                Directory.Delete(ExportSetting.tempdir, true);
                return;
            }

            Document doc = m_View.Document;
            string file = Path.Combine(dir, name + ".njm");
            // The LOD decimal is cast to int. The using block disposes the exporter once the view
            // is exported.
            using (var exporter = new CustomExporter(doc, new CExportContext(doc, file, (int)numericUpDown_lod.Value)))
                exporter.Export(m_View);

            Settings.Default.RecentlySavePath = dir;
            // This single Save also stores the terrain folder set in ExportDixing. Both are kept
            // only after an export that completes.
            Settings.Default.Save();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>The terrain points, thinned when 地形简化 is on, go into the package as 地形.xyz.</summary>
        bool ExportDixing(string input)
        {
            string separator = m_Dixing.GetFengefu();
            // An empty separator falls back to a single space, for reading and for writing.
            if (separator == "") separator = " ";
            var points = new List<ElevationPoint>();
            if (!ExportCommonFunctions.XyzToPoints(input, separator, ref points))
            {
                MessageBox.Show("地形文件读取失败！");
                return false;
            }
            if (m_Dixing.GetIsJianhua())
                ExportCommonFunctions.SimplifyFunction(m_Dixing.GetJingdu(), ref points);
            // The output uses the same separator as the input file.
            ExportCommonFunctions.PointsToXyz(Path.Combine(ExportSetting.tempdir, "地形.xyz"), separator, ref points);
            // GetFullPath lets a relative path still yield its folder for the next browse.
            Settings.Default.RecentlyDixingSavePath = Path.GetDirectoryName(Path.GetFullPath(input));
            return true;
        }
    }
}
