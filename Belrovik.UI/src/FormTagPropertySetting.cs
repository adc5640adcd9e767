/*
 * Builds the settings dialog for one review-tag kind. Every public constructor funnels into the
 * private one, which copies the incoming data, lets CreateTagUC pick a panel by tag name and adds
 * it to panelProperty. Kinds listed in CreateTagUC's first switch get their own TagFatherUC
 * subclass. All other kinds get a FieldsPanel column wrapped in the nested FieldsTagUC, and 立交标记
 * may read interchange names from DocUntil when none are passed. On OK the panel's GetUIData
 * either fills its dicData or refuses. The form then copies that map and stamps the tag name on
 * it; a refusal or an exception leaves DialogResult at None.
 */
using Belrovik.UI.TagUC;
using Belrovik.UI.Utils;
using WelviVio.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Belrovik.UI
{
    /// <summary>
    /// 审查标记属性设置：shows the panel of one review-tag kind (the TagUC panels, or a column of
    /// fields for the kinds that have none) and returns its values in dicData, together with
    /// "审查标记类型" = the tag name, which the edit command and the checks read back.
    /// </summary>
    public partial class FormTagPropertySetting : Form
    {
        /// <summary>The tag's data on OK: the panel's keys plus "审查标记类型".</summary>
        public Dictionary<string, string> dicData = new Dictionary<string, string>();

        /// <summary>
        /// Selects the panel in CreateTagUC and is written into every result under "审查标记类型".
        /// </summary>
        private readonly string tagName;
        /// <summary>
        /// Never null after construction, so each panel and combo receives a list even when the
        /// caller passed none.
        /// </summary>
        private readonly List<string> roadNames;
        private readonly bool isEdit;
        /// <summary>
        /// The panel in use; btnOk_Click reads its GetUIData result and then its dicData.
        /// </summary>
        private TagFatherUC tagUC;

        /// <summary>Road tags (标准断面、非标准断面、交叉口、公交站台、铁路穿越 …).</summary>
        public FormTagPropertySetting(string tagName, List<string> roadNames)
            : this(tagName, roadNames, false, null)
        {
        }

        /// <summary>立交标记: the road and the interchange it marks.</summary>
        public FormTagPropertySetting(string tagName, List<string> roadNames, List<string> lijiaoNames)
            : this(tagName, roadNames, false, null, lijiaoNames: lijiaoNames)
        {
        }

        /// <summary>
        /// 进口道/出口道标记: text is the id of the intersection tag they belong to. Structure tags
        /// (桥梁、隧道、涵洞、人行地道、人行天桥 …): text is the structure's name. The tag name
        /// tells which.
        /// </summary>
        public FormTagPropertySetting(string tagName, List<string> roadNames, string text)
            : this(tagName, roadNames, false, null, text: text)
        {
        }

        /// <summary>立交起点/终点标记: the interchange tag's id, its interchange and road names.</summary>
        public FormTagPropertySetting(string tagName, List<string> roadNames, string lijiaoTagId, string lijiaoName, string roadName)
            : this(tagName, roadNames, false, new Dictionary<string, string>
            {
                { "立交标记ID", lijiaoTagId ?? "" },
                { "立交名称", lijiaoName ?? "" },
                { "道路名称", roadName ?? "" },
            })
        {
        }

        /// <summary>Edits the stored data of a placed tag (isEdit true) or starts from data.</summary>
        public FormTagPropertySetting(string tagName, List<string> roadNames, bool isEdit, Dictionary<string, string> data)
            : this(tagName, roadNames, isEdit, data, null, null)
        {
        }

        /// <summary>
        /// lijiaoNames and text are used only by CreateTagUC. InitializeComponent must run first
        /// because it creates panelProperty, which receives the panel.
        /// </summary>
        private FormTagPropertySetting(string tagName, List<string> roadNames, bool isEdit, Dictionary<string, string> data,
            List<string> lijiaoNames = null, string text = null)
        {
            InitializeComponent();
            // A null tag name becomes "", so the title is just "属性设置" and CreateTagUC falls
            // through to its default road-name combo.
            this.tagName = tagName ?? "";
            this.roadNames = roadNames ?? new List<string>();
            this.isEdit = isEdit;
            Text = this.tagName + "属性设置";
            // The panels clear and refill the map they are given, so they get a copy.
            var values = data == null ? new Dictionary<string, string>() : new Dictionary<string, string>(data);
            tagUC = CreateTagUC(values, lijiaoNames, text);
            tagUC.Name = "tagUC";
            tagUC.Location = new System.Drawing.Point(8, 8);
            panelProperty.Controls.Add(tagUC);
            // FitHost runs here on the freshly built panel and again in OnLoad.
            FieldsPanel.FitHost(this, panelProperty, panelButtons, 260);
        }

        /// <summary>The tag name this form edits.</summary>
        public string TagName
        {
            get { return tagName; }
        }

        /// <summary>
        /// Two switches. The first returns a dedicated panel for a known kind. The second builds a
        /// FieldsPanel column and wraps it in FieldsTagUC.
        /// </summary>
        private TagFatherUC CreateTagUC(Dictionary<string, string> values, List<string> lijiaoNames, string text)
        {
            // A null text becomes "", so panels and the field defaults below get an empty name
            // rather than null.
            string modelName = text ?? "";
            switch (tagName)
            {
                // These four kinds share one panel class.
                case "标准断面标记":
                case "沿线单位开口标记":
                case "出入口标记":
                case "相交基础设施标记":
                    return new CityRoadStandardSectionUC(roadNames, values, isEdit);
                case "非标准断面标记":
                    return new CityRoadNoStandardSectionUC(roadNames, values, isEdit);
                case "交叉口标记":
                    return new CityRoadIntersectionUC(roadNames, values, isEdit);
                case "公交站台标记":
                    return new BusStationUC(roadNames, values, isEdit, modelName);
                case "铁路穿越标记":
                    return new RailwayUC(roadNames, values, isEdit, modelName);
                case "进口道标记":
                case "出口道标记":
                    // The only panel that also receives tagName, because one class serves both 进口道
                    // and 出口道.
                    return new CityRoadImportRoad(roadNames, values, isEdit, modelName, tagName);
                case "桥梁标记":
                    return new BridgeUC(roadNames, values, isEdit, modelName);
                case "隧道标记":
                    return new TunnelUC(roadNames, values, isEdit, modelName);
                // From here on the panels take no road list.
                case "隧道起点标记":
                case "隧道终点标记":
                    return new TunnelStartEndUC(values, isEdit, modelName);
                case "隧道底标高标记":
                case "隧道净空标记":
                case "隧道覆土标记":
                    return new TunnelVeringUC(values, isEdit, modelName);
                case "涵洞底标高标记":
                case "涵洞覆土标记":
                case "涵洞净空标记":
                    return new HandongFreeHeightUC(values, isEdit, modelName);
            }

            // Kinds without a panel of their own get a column of fields.
            var fields = new FieldsPanel();
            // Returns the stored value or the default. For example, a new 桥梁梁底标高标记 without a
            // "桥梁名称" key starts with modelName as the bridge name.
            Func<string, string, string> stored = (key, dflt) => values.ContainsKey(key) ? values[key] : dflt;
            switch (tagName)
            {
                case "立交标记":
                    // Callers that pass no interchange names, such as the four-argument edit
                    // constructor, fall back to the project parameter 立交名称 of the current
                    // document.
                    if (lijiaoNames == null || lijiaoNames.Count == 0)
                        lijiaoNames = DocUntil.GetProjectInfoList("立交名称");
                    // With no stored value the combo is given null as its initial choice.
                    fields.AddCombo("道路名称", "道路名称(编号)：", roadNames, stored("道路名称", null));
                    fields.AddCombo("立交名称", "立交名称：", lijiaoNames, stored("立交名称", null));
                    break;
                case "立交起点标记":
                case "立交终点标记":
                    // These three keys are the ones the five-argument constructor presets from its
                    // arguments.
                    fields.AddText("立交标记ID", "立交标记ID：", stored("立交标记ID", ""), true);
                    fields.AddText("立交名称", "立交名称：", stored("立交名称", ""), true);
                    fields.AddText("道路名称", "道路名称：", stored("道路名称", ""), true);
                    break;
                case "桥梁梁底标高标记":
                    fields.AddText("桥梁名称", "桥梁名称：", stored("桥梁名称", modelName));
                    fields.AddText("高程", "高程(m)：", stored("高程", ""));
                    break;
                case "涵洞标记":
                case "人行地道标记":
                case "人行天桥标记":
                    {
                        // Strips "标记" from the tag name: "涵洞标记" gives "涵洞", so the key becomes
                        // "涵洞名称".
                        string kind = tagName.Replace("标记", "");
                        fields.AddCombo("道路名称", "道路名称(编号)：", roadNames, stored("道路名称", null));
                        fields.AddText(kind + "名称", kind + "名称：", stored(kind + "名称", modelName));
                        break;
                    }
                case "人行地道顶标高标记":
                case "人行地道底标高标记":
                case "人行地道覆土标记":
                case "人行地道净空高度标记":
                    fields.AddText("人行地道名称", "人行地道名称：", stored("人行地道名称", modelName));
                    // Only 人行地道净空高度标记 contains "净空" and gets the height label. All four kinds
                    // store their number under "高程".
                    fields.AddText("高程", tagName.Contains("净空") ? "净空高度(m)：" : "高程(m)：", stored("高程", ""));
                    break;
                case "人行天桥梁底标高标记":
                    fields.AddText("人行天桥名称", "人行天桥名称：", stored("人行天桥名称", modelName));
                    fields.AddText("高程", "高程(m)：", stored("高程", ""));
                    break;
                // Any other name, including the "" that a null tag name becomes, gets only the
                // road-name combo.
                default:
                    fields.AddCombo("道路名称", "道路名称(编号)：", roadNames, stored("道路名称", null));
                    break;
            }
            // values is handed on as the base data, so FieldsTagUC.GetUIData clears and refills
            // this same copy.
            return new FieldsTagUC(fields, values);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            FieldsPanel.FitHost(this, panelProperty, panelButtons, 260);
        }

        /// <summary>
        /// An exception or a false result keeps the dialog open. FieldsTagUC shows its own message
        /// before returning false, so only the exception path shows one here.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            bool ok;
            try
            {
                ok = tagUC.GetUIData();
            }
            catch (Exception)
            {
                // A list left without a choice has no SelectedItem.
                HYMessageBox.Show("请填写完整的标记属性");
                ok = false;
            }
            if (!ok)
            {
                // None stops the click from closing the form, so the user can correct the fields.
                DialogResult = DialogResult.None;
                return;
            }
            // The result is a new map built from the panel's dicData. Assigning through the
            // indexer replaces any "审查标记类型" already stored instead of throwing on a duplicate key.
            dicData = new Dictionary<string, string>(tagUC.dicData);
            dicData["审查标记类型"] = tagName;
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Also reached through Esc, because the designer sets btnCancel as the CancelButton.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>A FieldsPanel as a tag panel: GetUIData refuses empty fields.</summary>
        private class FieldsTagUC : TagFatherUC
        {
            private readonly FieldsPanel fields;

            /// <summary>
            /// No road list and no edit mode are passed to the base. The group box is 12 wider and
            /// 22 taller than the fields, and the control is 6 larger again; fields of 240×100 give
            /// a 252×122 box and a 258×128 control.
            /// </summary>
            public FieldsTagUC(FieldsPanel fields, Dictionary<string, string> data)
                : base(null, data, false)
            {
                this.fields = fields;
                var box = new GroupBox { Text = "属性设置", Location = new System.Drawing.Point(3, 3) };
                fields.Location = new System.Drawing.Point(6, 16);
                box.Size = new System.Drawing.Size(fields.Width + 12, fields.Height + 22);
                box.Controls.Add(fields);
                Controls.Add(box);
                Size = new System.Drawing.Size(box.Width + 6, box.Height + 6);
            }

            public override bool GetUIData()
            {
                // Clearing first drops keys from earlier data. A non-null result from Collect is
                // appended to "请输入" and OK is refused.
                dicData.Clear();
                string missing = fields.Collect(dicData);
                if (missing != null)
                {
                    HYMessageBox.Show("请输入" + missing);
                    return false;
                }
                return true;
            }
        }
    }
}
