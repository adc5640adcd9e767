using WelviVio.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Belrovik.UI
{
    /// <summary>
    /// 道路模型属性 (the class name's spelling is the commands'): defines what a model group of a
    /// road project is — a road plate (板块类型) or a structure (结构类型 + 构筑物名称) — and which
    /// road it belongs to. Properties holds 数据类型 = 道路模型属性 (the key the cancel command and
    /// the checks look for), 专业类型 = the permit item, 定义类型, 道路名称 and the kind's keys.
    /// </summary>
    public partial class FormRoadModelProerty : Form
    {
        public const string DataType = "道路模型属性";
        public const string Plate = "道路板块";
        public const string Structure = "构筑物";

        /// <summary>Plate kinds of an urban road (RoadModelGroupCheck, 城市道路).</summary>
        public static readonly string[] CityPlates = { "机动车道", "非机动车道", "人行道", "侧分带", "中分带" };
        /// <summary>Plate kinds of a highway (RoadModelGroupCheck, 公路).</summary>
        public static readonly string[] HighwayPlates = { "机动车道", "土路肩", "硬路肩", "绿化带" };
        /// <summary>Structure kinds (RoadModelGroupCheck, ReviewTagCheck).</summary>
        public static readonly string[] Structures = { "立交", "沿线桥梁", "沿线机动车隧道", "沿线机动车涵洞", "人行地道", "人行天桥" };

        /// <summary>The group's data on OK.</summary>
        public Dictionary<string, string> Properties { get; private set; } = new Dictionary<string, string>();

        private readonly string majorType;
        private readonly List<string> roadNames;
        private readonly Dictionary<string, string> stored;
        private FieldsPanel fields;

        public FormRoadModelProerty(string majorType, List<string> roadNames, bool isEdit, Dictionary<string, string> properties)
        {
            InitializeComponent();
            this.majorType = majorType ?? "";
            this.roadNames = roadNames ?? new List<string>();
            stored = isEdit && properties != null ? new Dictionary<string, string>(properties) : new Dictionary<string, string>();
            cbDefineType.Items.AddRange(new object[] { Plate, Structure });
            string defineType;
            if (!stored.TryGetValue("定义类型", out defineType))
                defineType = stored.ContainsKey("结构类型") ? Structure : Plate;
            cbDefineType.SelectedItem = defineType == Structure ? Structure : Plate;
        }

        private string[] PlateKinds
        {
            get { return majorType == "公路" ? HighwayPlates : CityPlates; }
        }

        private string Stored(string key)
        {
            string value;
            return stored.TryGetValue(key, out value) ? value : null;
        }

        private void cbDefineType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (fields != null)
            {
                panelProperty.Controls.Remove(fields);
                fields.Dispose();
            }
            fields = new FieldsPanel { Name = "fields", Location = new System.Drawing.Point(8, 40) };
            fields.AddText("专业类型", "专业类型：", majorType, true);
            fields.AddCombo("道路名称", "道路名称(编号)：", roadNames, Stored("道路名称"));
            if ((string)cbDefineType.SelectedItem == Structure)
            {
                ComboBox kind = fields.AddCombo("结构类型", "结构类型：", Structures, Stored("结构类型"));
                TextBox name = fields.AddText("构筑物名称", "构筑物名称：", Stored("构筑物名称") ?? kind.SelectedItem as string);
                // A name still equal to the previous kind follows the kind.
                string last = kind.SelectedItem as string;
                kind.SelectedIndexChanged += (s, a) =>
                {
                    if (name.Text == last || name.Text.Length == 0)
                        name.Text = kind.SelectedItem as string;
                    last = kind.SelectedItem as string;
                };
            }
            else
            {
                fields.AddCombo("板块类型", "板块类型：", PlateKinds, Stored("板块类型"));
            }
            panelProperty.Controls.Add(fields);
            FieldsPanel.FitHost(this, panelProperty, panelButtons, 300);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            FieldsPanel.FitHost(this, panelProperty, panelButtons, 300);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            var data = new Dictionary<string, string>();
            data["数据类型"] = DataType;
            data["定义类型"] = (string)cbDefineType.SelectedItem;
            string missing = fields.Collect(data);
            if (missing != null)
            {
                HYMessageBox.Show("请设置" + missing);
                DialogResult = DialogResult.None;
                return;
            }
            Properties = data;
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
