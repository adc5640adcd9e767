/*
 * Builds a modal dialog whose lower area changes with the chosen centre-line type, and turns the
 * entries into a flat string dictionary. Each change of cbLineType disposes the previous panel and
 * builds a new one, filled from the stored data only when editing and the stored type matches. The
 * 审查道路 panel is built here as a road combo plus a section grid; the other types use RoadFatherUC
 * panels. On OK the review road is checked row by row and its sections are serialised to JSON,
 * other types delegate to the panel's GetUIData, and the common keys are added last.
 */
using Belrovik.UI.UserControls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WelviVio.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Belrovik.UI
{
    /// <summary>
    /// 道路中心线设置: what a centre-line group is (中心线类型) and its data.
    /// - 审查道路 (the road under review): 道路名称, 起始线段ID (the first segment, picked in the
    ///   model: "选择起始线段" closes the form with Abort, the command lets the user pick a model
    ///   line, calls UpdateInfo and shows the form again) and 分段信息, the JSON the exports read
    ///   ({"lstFragmentationData":[{FragmentationName, RoadClass, DesignSpeed, CrossSectionStyle,
    ///   CheDaoType, CheDaoNum, StandardWidth, …}]}), one row per section between the 分段标记 marks.
    /// - 相交道路 / 立交主线 / 立交匝道: the panels RoadXiangJiaoUC, RoadLiJiaoZhuXianUC and
    ///   RoadLiJiaoZaDaoUC.
    /// dicData also holds 中心线类型 and 专业类型 (the permit item).
    /// </summary>
    public partial class FormRoadCenterLineSetting : Form
    {
        /// <summary>
        /// The four centre-line types, in combo order; the type switch matches against them and
        /// btnOk stores the chosen one as 中心线类型.
        /// </summary>
        public const string ReviewRoad = "审查道路";
        public const string CrossRoad = "相交道路";
        public const string LijiaoMain = "立交主线";
        public const string LijiaoRamp = "立交匝道";

        /// <summary>
        /// HighwayClasses is used when majorType is 公路, else CityRoadClasses; the first entry of
        /// each list here is the default cell value for a section row with no stored value.
        /// </summary>
        public static readonly string[] CityRoadClasses = { "快速路", "主干路", "次干路", "支路" };
        public static readonly string[] HighwayClasses = { "高速公路", "一级公路", "二级公路", "其他公路" };
        public static readonly string[] SectionStyles = { "单幅路", "两幅路", "三幅路", "四幅路", "特殊形式" };
        public static readonly string[] LaneStyles = { "双向", "单向" };

        /// <summary>The centre line's data on OK.</summary>
        public Dictionary<string, string> dicData = new Dictionary<string, string>();

        private readonly List<string> roadNames;
        private readonly List<string> lijiaoNames;
        private readonly string majorType;
        /// <summary>
        /// A private copy of the caller's data, so edits never change the caller's dictionary; read
        /// by the constructor and by StoredFor on each panel rebuild.
        /// </summary>
        private readonly Dictionary<string, string> stored;
        private readonly bool isEdit;
        private readonly int sectionCount;
        /// <summary>
        /// The panel currently shown in panelType; btnOk casts it to RoadFatherUC for every type
        /// but 审查道路.
        /// </summary>
        private Control typePanel;

        public FormRoadCenterLineSetting(List<string> roadNames, List<string> lijiaoNames, string majorType,
            Dictionary<string, string> data, bool isEdit, int sectionCount)
        {
            InitializeComponent();
            this.roadNames = roadNames ?? new List<string>();
            this.lijiaoNames = lijiaoNames ?? new List<string>();
            this.majorType = majorType ?? "";
            this.stored = data != null ? new Dictionary<string, string>(data) : new Dictionary<string, string>();
            // Edit mode also needs non-empty data, so a null or empty dictionary never fills a
            // panel from stored data.
            this.isEdit = isEdit && data != null && data.Count > 0;
            // At least one section row is offered, e.g. 0 or -2 becomes 1.
            this.sectionCount = Math.Max(1, sectionCount);

            string startId;
            if (stored.TryGetValue("起始线段ID", out startId))
                tbStartLine.Text = startId;
            cbLineType.Items.AddRange(new object[] { ReviewRoad, CrossRoad, LijiaoMain, LijiaoRamp });
            string lineType;
            // A missing stored type, or one not among the four items, falls back to 审查道路.
            if (!stored.TryGetValue("中心线类型", out lineType) || !cbLineType.Items.Contains(lineType))
                lineType = ReviewRoad;
            // Selecting the item raises SelectedIndexChanged, which builds the first type panel;
            // the handler is attached in InitializeComponent, so this must come after it.
            cbLineType.SelectedItem = lineType;
        }

        /// <summary>
        /// Shows the start segment picked after Abort. With reset the entered values are dropped
        /// and the panel starts again from the stored data.
        /// </summary>
        public void UpdateInfo(string startLineId, bool reset)
        {
            tbStartLine.Text = startLineId ?? "";
            // Rebuilding through the handler discards what the user typed; the new panel is filled
            // from stored again only when editing and the types match.
            if (reset)
                cbLineType_SelectedIndexChanged(this, EventArgs.Empty);
        }

        /// <summary>The stored data when it is of the line type chosen, else null.</summary>
        private Dictionary<string, string> StoredFor(string lineType)
        {
            string t;
            // Returns a fresh copy so a panel may change its values without touching stored; a
            // different type, or a new centre line, gets null.
            return isEdit && stored.TryGetValue("中心线类型", out t) && t == lineType ? new Dictionary<string, string>(stored) : null;
        }

        private void cbLineType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The old panel is removed and disposed before its replacement is created, so
            // switching type keeps one panel in panelType.
            if (typePanel != null)
            {
                panelType.Controls.Remove(typePanel);
                typePanel.Dispose();
            }
            string lineType = (string)cbLineType.SelectedItem;
            Dictionary<string, string> values = StoredFor(lineType);
            // edit tells the panel whether values came from stored data; values itself is never
            // null for the constructors below.
            bool edit = values != null;
            values = values ?? new Dictionary<string, string>();
            switch (lineType)
            {
                case CrossRoad:
                    typePanel = new RoadXiangJiaoUC(roadNames, majorType, values, edit);
                    break;
                case LijiaoMain:
                    typePanel = new RoadLiJiaoZhuXianUC(majorType, values, edit);
                    break;
                case LijiaoRamp:
                    typePanel = new RoadLiJiaoZaDaoUC(lijiaoNames, majorType, values, edit);
                    break;
                // Also taken for 审查道路 itself.
                default:
                    typePanel = CreateReviewRoadPanel(values);
                    break;
            }
            typePanel.Name = "typePanel";
            typePanel.Location = new System.Drawing.Point(0, 0);
            panelType.Controls.Add(typePanel);
            // panelType takes the new panel's size before FitHost resizes the form around it.
            panelType.Size = typePanel.Size;
            FieldsPanel.FitHost(this, panelProperty, panelButtons, 420);
        }

        /// <summary>
        /// Set only by CreateReviewRoadPanel and read by CollectReviewRoad; they belong to the
        /// review panel last built, and btnOk reads them only while 审查道路 is selected.
        /// </summary>
        private FieldsPanel roadFields;
        private DataGridView dgvSections;

        private Control CreateReviewRoadPanel(Dictionary<string, string> values)
        {
            var panel = new Panel { Size = new System.Drawing.Size(600, 250) };
            string roadName;
            values.TryGetValue("道路名称", out roadName);
            roadFields = new FieldsPanel { Name = "roadFields", Location = new System.Drawing.Point(0, 0) };
            roadFields.AddCombo("道路名称", "道路名称(编号)：", roadNames, roadName);
            panel.Controls.Add(roadFields);

            dgvSections = new DataGridView
            {
                Name = "dgvSections",
                Location = new System.Drawing.Point(8, roadFields.Bottom + 4),
                Size = new System.Drawing.Size(584, 200),
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
            };
            string[] classes = majorType == "公路" ? HighwayClasses : CityRoadClasses;
            dgvSections.Columns.Add(new DataGridViewTextBoxColumn { Name = "FragmentationName", HeaderText = "分段名称", Width = 100 });
            dgvSections.Columns.Add(Combo("RoadClass", "道路等级", classes));
            dgvSections.Columns.Add(new DataGridViewTextBoxColumn { Name = "DesignSpeed", HeaderText = "设计速度(km/h)", Width = 100 });
            dgvSections.Columns.Add(Combo("CrossSectionStyle", "横断面类型", SectionStyles));
            dgvSections.Columns.Add(Combo("CheDaoType", "车道布置方式", LaneStyles));
            dgvSections.Columns.Add(new DataGridViewTextBoxColumn { Name = "CheDaoNum", HeaderText = "车道数量", Width = 70 });
            dgvSections.Columns.Add(new DataGridViewTextBoxColumn { Name = "StandardWidth", HeaderText = "标准断面宽(m)", Width = 90 });

            List<JObject> rows = ReadSections(values);
            // Stored rows win; without them sectionCount default rows appear. Example: no 分段信息 and
            // sectionCount 3 give rows 分段1, 分段2, 分段3, each with 快速路 (or 高速公路 for 公路), 单幅路 and 双向
            // preset and the numeric cells empty.
            int count = rows.Count > 0 ? rows.Count : sectionCount;
            for (int i = 0; i < count; i++)
            {
                JObject row = i < rows.Count ? rows[i] : null;
                // Falls back to dflt when there is no stored row or it lacks the key; a stored
                // value is shown as its string form.
                Func<string, string, object> get = (key, dflt) => row != null && row[key] != null ? row[key].ToString() : dflt;
                dgvSections.Rows.Add(get("FragmentationName", "分段" + (i + 1)), get("RoadClass", classes[0]),
                    get("DesignSpeed", ""), get("CrossSectionStyle", SectionStyles[0]), get("CheDaoType", LaneStyles[0]),
                    get("CheDaoNum", ""), get("StandardWidth", ""));
            }
            panel.Controls.Add(dgvSections);
            // The wrapper ends 4 pixels below the grid; the handler then copies this size to
            // panelType.
            panel.Height = dgvSections.Bottom + 4;
            return panel;
        }

        private static DataGridViewComboBoxColumn Combo(string name, string header, string[] items)
        {
            var column = new DataGridViewComboBoxColumn { Name = name, HeaderText = header, Width = 90 };
            // AddRange takes object[], so the strings are converted to objects.
            column.Items.AddRange(items.ToArray<object>());
            return column;
        }

        private static List<JObject> ReadSections(Dictionary<string, string> values)
        {
            string json;
            // Missing or blank text, invalid JSON, or a missing or non-array lstFragmentationData
            // all give an empty list, which makes the panel show default rows; array elements that
            // are not objects are skipped.
            if (!values.TryGetValue("分段信息", out json) || string.IsNullOrWhiteSpace(json))
                return new List<JObject>();
            try
            {
                var list = JObject.Parse(json)["lstFragmentationData"] as JArray;
                return list == null ? new List<JObject>() : list.OfType<JObject>().ToList();
            }
            catch (JsonException)
            {
                return new List<JObject>();
            }
        }

        private string CollectReviewRoad(Dictionary<string, string> data)
        {
            string missing = roadFields.Collect(data);
            if (missing != null)
                return "请选择" + missing;
            // Commits the cell being edited, so a value still in its editor is read too.
            dgvSections.EndEdit();
            var sections = new JArray();
            foreach (DataGridViewRow row in dgvSections.Rows)
            {
                Func<string, string> cell = name => Convert.ToString(row.Cells[name].Value ?? "").Trim();
                int lanes;
                double width;
                // Checks stop at the first failure, named with the 1-based row; e.g. CheDaoNum 0
                // on the second row returns 请输入第2段的车道数量. Lanes must be a positive integer and
                // width a positive number, while 设计速度 only needs to be non-empty.
                if (cell("FragmentationName").Length == 0)
                    return "请输入第" + (row.Index + 1) + "段的分段名称";
                if (!int.TryParse(cell("CheDaoNum"), out lanes) || lanes <= 0)
                    return "请输入第" + (row.Index + 1) + "段的车道数量";
                if (cell("DesignSpeed").Length == 0)
                    return "请输入第" + (row.Index + 1) + "段的设计速度";
                if (!double.TryParse(cell("StandardWidth"), out width) || width <= 0)
                    return "请输入第" + (row.Index + 1) + "段的标准断面宽";
                // Lane count and class are written under two key names each, and FragProjectName
                // takes 道路名称 from data; that indexer needs the key, which only roadFields.Collect
                // can have written into this new dictionary.
                sections.Add(new JObject
                {
                    ["FragmentationName"] = cell("FragmentationName"),
                    ["RoadClass"] = cell("RoadClass"),
                    ["DesignSpeed"] = cell("DesignSpeed"),
                    ["CrossSectionStyle"] = cell("CrossSectionStyle"),
                    ["CheDaoType"] = cell("CheDaoType"),
                    ["CheDaoNum"] = lanes,
                    ["FragProjectName"] = data["道路名称"],
                    ["RoadGrade"] = cell("RoadClass"),
                    ["LaneNumber"] = lanes,
                    ["StandardWidth"] = width,
                });
            }
            // The whole section list is stored as one compact JSON string under 分段信息.
            data["分段信息"] = new JObject { ["lstFragmentationData"] = sections }.ToString(Formatting.None);
            return null;
        }

        private void btnPick_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Abort;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Fits the form again once it loads, as each panel build does.
            FieldsPanel.FitHost(this, panelProperty, panelButtons, 420);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string lineType = (string)cbLineType.SelectedItem;
            var data = new Dictionary<string, string>();
            string error = null;
            if (lineType == ReviewRoad)
            {
                // A review road cannot be saved without a start segment; the other types may leave
                // it empty.
                if (tbStartLine.Text.Trim().Length == 0)
                    error = "请选择该道路中心线的起始线段";
                else
                    error = CollectReviewRoad(data);
            }
            else
            {
                var uc = (RoadFatherUC)typePanel;
                bool ok;
                try
                {
                    // A throw from the panel is reported with a general message instead of leaving
                    // the dialog.
                    ok = uc.GetUIData();
                }
                catch (Exception)
                {
                    ok = false;
                    error = "请填写完整的中心线属性";
                }
                if (ok)
                {
                    foreach (var pair in uc.dicData)
                        data[pair.Key] = pair.Value;
                }
                else if (error == null)
                {
                    // The panel has shown its own message.
                    DialogResult = DialogResult.None;
                    return;
                }
            }
            if (error != null)
            {
                HYMessageBox.Show(error);
                // None keeps the dialog open so the user can correct the entry.
                DialogResult = DialogResult.None;
                return;
            }
            // Set after the panel data is copied, so these keys replace any of the same name from
            // the panel.
            data["中心线类型"] = lineType;
            data["专业类型"] = majorType;
            // 起始线段ID is written only when one has been picked.
            if (tbStartLine.Text.Trim().Length > 0)
                data["起始线段ID"] = tbStartLine.Text.Trim();
            dicData = data;
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
