/*
 * Shows a node-type drop-down plus extra value fields whose meaning depends on the pipe system
 * name held by the base class. 雨水 uses tb2 and tb3 for section height and width, 通信 uses cmb2 and
 * tb3 for station type and area, and 燃气 and 电力 use tb2 for a spec or a height. Load fills the
 * lists and, when saved pairs exist, selects the saved node type and copies the matching extra
 * values in. GetUIData goes the other way and rebuilds ValuePairs from the controls. The Update
 * methods decide both which extra fields are visible for the current node type and, by their flag,
 * whether values are read from or written to ValuePairs, so the keys used follow the visible
 * fields.
 */
using WelviVio.Controls;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Belrovik.UI.UserControls
{
    /// <summary>
    /// 节点属性界面
    /// </summary>
    public partial class NodePropertyUC : PipingPropertyUC
    {
        public NodePropertyUC()
        {
            InitializeComponent();
        }
        public NodePropertyUC(string name) : base(name)
        {
            InitializeComponent();
        }

        public NodePropertyUC(string name, Dictionary<String, String> keyValuePairs) : base(name, keyValuePairs)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Any exception here, such as a missing 节点类型 key in the saved pairs, is swallowed and
        /// leaves the remaining steps undone.
        /// </summary>
        private void NodePropertyUC_Load(object sender, EventArgs e)
        {
            try
            {
                cmbNodeType.DropDown += Cmb_DropDown;
                cmb2.DropDown += Cmb_DropDown;
                // 初始化界面数据
                InitUIData();
                // 如果有属性值则设置属性值
                if (ValuePairs != null && ValuePairs.Count > 0)
                {
                    // Selecting the saved type can raise SelectedIndexChanged, which already runs
                    // UpdateUIData. The explicit call below still restores the extra values when
                    // the saved type equals the current selection and no event fires.
                    SetValue(ValuePairs["节点类型"], cmbNodeType);
                    UpdateUIData();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A node type must be selected, because a null SelectedItem throws. The new dictionary
        /// always holds 节点类型, so the Count checks in the Update methods never block the write path.
        /// Because the dictionary is new on every call, the later Add calls cannot hit a duplicate
        /// key.
        /// </summary>
        public override void GetUIData()
        {
            ValuePairs = new Dictionary<String, String> {
                {"节点类型",cmbNodeType.SelectedItem.ToString()}
            };
            UpdateUIData(false);
        }

        /// <summary>
        /// The node-type list comes from the settings for the current pipe system, and the switch
        /// then relabels and retypes the shared extra fields. An unlisted or empty system name
        /// keeps the designer defaults, with tb2, tb3, cmb2, label2 and label3 hidden.
        /// </summary>
        private void InitUIData()
        {
            // 初始化下拉列表框数据
            cmbNodeType.DataSource = settingXml.GetData(pipeSystemName, "节点类型");
            // 根据管道类型初始化界面
            switch (pipeSystemName)
            {
                case "雨水":
                    InitRainData();
                    break;
                case "通信":
                    InitCommunicationUIData();
                    break;
                case "燃气":
                    InitGasUIData();
                    break;
                case "电力":
                    InitDianliUIData();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 初始化界面
        /// </summary>
        private void InitRainData()
        {
            label2.Text = "断面高度：";
            label3.Text = "断面宽度：";
            // Rain reuses tb2 for a length, so it is switched from free input to a
            // zero-or-positive double like tb3. Tb2_Leave then also refuses zero.
            tb2.IsInt = NumberType.双精度小数;
            tb2.IsPositive = SymbolSelect.零与正数;
        }
        private void InitCommunicationUIData()
        {
            cmb2.DataSource = settingXml.GetData("通信", "基站类型");
            label2.Text = "基站类型：";
            label3.Text = "占地面积：";
        }
        private void InitGasUIData()
        {
            label2.Text = "规格：";
            // Moving the auto-sized label from x 46 to x 70 keeps its right edge in line with the
            // other labels. The three-character text is about 41 wide against 65 for the longer
            // ones, and 70 + 41 = 111 = 46 + 65.
            label2.Location = new System.Drawing.Point(70, 61);
        }
        /// <summary>
        /// This method only relabels and moves label2, for 杆塔 or for one of the five listed types.
        /// Visibility is set separately in UpdateDianliUIData. A null SelectedItem throws here.
        /// </summary>
        private void InitDianliUIData()
        {
            bool bVisble = cmbNodeType.SelectedItem.ToString().Equals("杆塔");
            if (bVisble)
            {
                label2.Text = "高度：";
                label2.Location = new System.Drawing.Point(70, 61);
            }
            else
            {
                bool bVisbleTemp = false;
                string strTemp = cmbNodeType.SelectedItem.ToString();
                if (strTemp.Equals("电力特殊节点") || strTemp.Equals("电力箱变")
                    || strTemp.Equals("低压分支箱") || strTemp.Equals("电力环网柜")
                    || strTemp.Equals("电缆终端塔"))
                {
                    bVisbleTemp = true;
                }
                if (bVisbleTemp)
                {
                    label2.Text = "规格：";
                    label2.Location = new System.Drawing.Point(70, 61);
                }
            }
        }

        /// <summary>
        /// When bSetData is true, saved values are copied from ValuePairs into the visible fields.
        /// When it is false, the field contents are appended to ValuePairs. Unknown system names do
        /// nothing.
        /// </summary>
        private void UpdateUIData(bool bSetData = true)
        {
            switch (pipeSystemName)
            {
                case "雨水":
                    UpdateRainData(bSetData);
                    break;
                case "通信":
                    UpdateCommunicationUIData(bSetData);
                    break;
                case "燃气":
                    UpdateGasUIData(bSetData);
                    break;
                case "电力":
                    UpdateDianliUIData(bSetData);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// For 杆塔, tb2 is stored under 高度, and for the five listed types it is stored under 规格. Any
        /// other type leaves label2 and tb2 as they were, neither hiding them nor writing a key.
        /// </summary>
        private void UpdateDianliUIData(bool bSetData = true)
        {
            bool bVisble = cmbNodeType.SelectedItem.ToString().Equals("杆塔");
            if (bVisble)
            {
                label2.Visible = bVisble;
                tb2.Visible = bVisble;
                if (!bVisble || ValuePairs == null || ValuePairs.Count == 0)
                {
                    return;
                }
                if (bSetData)
                {
                    SetValue(ValuePairs["高度"], tb2);
                }
                else
                {
                    ValuePairs.Add("高度", tb2.Text);
                }
            }
            else
            {
                bool bVisbleTemp = false;
                string strTemp = cmbNodeType.SelectedItem.ToString();
                if (strTemp.Equals("电力特殊节点") || strTemp.Equals("电力箱变")
                    || strTemp.Equals("低压分支箱") || strTemp.Equals("电力环网柜")
                    || strTemp.Equals("电缆终端塔"))
                {
                    bVisbleTemp = true;
                }
                if (bVisbleTemp)
                {
                    label2.Visible = bVisbleTemp;
                    tb2.Visible = bVisbleTemp;
                    if (!bVisbleTemp || ValuePairs == null || ValuePairs.Count == 0)
                    {
                        return;
                    }
                    if (bSetData)
                    {
                        SetValue(ValuePairs["规格"], tb2);
                    }
                    else
                    {
                        ValuePairs.Add("规格", tb2.Text);
                    }
                }
            }

        }

        private void UpdateGasUIData(bool bSetData = true)
        {
            // Only the 变径点 node type carries a spec value. Any other type hides tb2 and skips the
            // data step.
            bool bVisble = cmbNodeType.SelectedItem.ToString().Equals("变径点");
            label2.Visible = bVisble;
            tb2.Visible = bVisble;
            if (!bVisble || ValuePairs == null || ValuePairs.Count == 0)
            {
                return;
            }
            if (bSetData)
            {
                SetValue(ValuePairs["规格"], tb2);
            }
            else
            {
                ValuePairs.Add("规格", tb2.Text);
            }

        }

        private void UpdateCommunicationUIData(bool bSetData = true)
        {
            // The 基站 type shows cmb2 and tb3. Reading back cmb2.SelectedItem throws if no station
            // type is selected.
            bool bVisble = cmbNodeType.SelectedItem.ToString().Equals("基站");
            label2.Visible = bVisble;
            label3.Visible = bVisble;
            cmb2.Visible = bVisble;
            tb3.Visible = bVisble;
            if (!bVisble || ValuePairs == null || ValuePairs.Count == 0)
            {
                return;
            }
            if (bSetData)
            {
                SetValue(ValuePairs["基站类型"], cmb2);
                SetValue(ValuePairs["占地面积"], tb3);
            }
            else
            {
                ValuePairs.Add("基站类型", cmb2.SelectedItem.ToString());
                ValuePairs.Add("占地面积", tb3.Text);
            }
        }

        private void UpdateRainData(bool bSetData = true)
        {
            bool bVisble = cmbNodeType.SelectedItem.ToString().Equals("管道交叉井");
            label2.Visible = bVisble;
            label3.Visible = bVisble;
            tb3.Visible = bVisble;
            tb2.Visible = bVisble;
            // Hidden fields, or a lack of saved pairs, end the method here, so the text of a
            // hidden field is never read into or written from the pairs.
            if (!bVisble || ValuePairs == null || ValuePairs.Count == 0)
            {
                return;
            }
            if (bSetData)
            {
                SetValue(ValuePairs["断面高度"], tb2);
                SetValue(ValuePairs["断面宽度"], tb3);
            }
            else
            {
                ValuePairs.Add("断面高度", tb2.Text);
                ValuePairs.Add("断面宽度", tb3.Text);
            }
        }

        /// <summary>
        /// Saved pairs can lack the key for the newly chosen type. For example, pairs saved for a
        /// 电力 node of type 杆塔 hold 高度 but not 规格, so switching to 电力箱变 throws KeyNotFoundException.
        /// That exception is swallowed and leaves tb2's text unchanged.
        /// </summary>
        private void CmbNodeType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // 设置布局
            InitDianliUIData();
            try
            {
                UpdateUIData(true);
            }
            catch (KeyNotFoundException)
            {
            }
        }

        /// <summary>
        /// The box settings already refuse negative values. For rain, this handler adds the rule
        /// that the section height must be above zero.
        /// </summary>
        private void Tb2_Leave(object sender, EventArgs e)
        {
            if (pipeSystemName.Equals("雨水"))
            {
                CheckValueMoreThan0(sender, e);
            }
        }

        /// <summary>
        /// tb3 allows zero by its settings. Only for 通信 must the area be above zero, so a rain
        /// section width of zero is kept.
        /// </summary>
        private void Tb3_Leave(object sender, EventArgs e)
        {
            if (pipeSystemName.Equals("通信"))
            {
                CheckValueMoreThan0(sender, e);
            }
        }

        /// <summary>
        /// Runs when focus leaves the box, so partial input such as "0." is not judged. Accepts only
        /// values above zero; zero, empty or unparsable text is rolled back with Undo, so zero is
        /// refused even though the box allows it.
        /// </summary>
        private void CheckValueMoreThan0(object sender, EventArgs e)
        {
            TextBox hyTextBox = sender as TextBox;
            try
            {
                double dTemp = Double.Parse(hyTextBox.Text);
                if (dTemp > 0)
                {
                    return;
                }
            }
            catch (Exception)
            {
            }
            hyTextBox.Undo();
        }
    }
}
