/*
 * Shows seven pipe properties: six drop-down lists whose options come from settingXml for
 * pipeSystemName, plus a free-text protective-measures box. Load attaches one shared DropDown
 * handler to every list and binds the lists. Only after that does it apply any values passed in
 * through ValuePairs, so those values are set on lists that already hold their options. GetUIData
 * reads the controls back into a new ValuePairs dictionary under the same seven keys that Load
 * reads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Belrovik.UI.UserControls
{
    /// <summary>
    /// 管线属性面板
    /// </summary>
    public partial class ShuyouPipePropertyUC : PipingPropertyUC
    {
        #region 构造方法
        /// <summary>
        /// The three constructors differ only in what reaches the base: nothing, a name, or a name
        /// with initial key/value pairs.
        /// </summary>
        public ShuyouPipePropertyUC()
        {
            InitializeComponent();
        }

        public ShuyouPipePropertyUC(string name) : base(name)
        {
            InitializeComponent();
        }

        public ShuyouPipePropertyUC(string name, Dictionary<string, string> keyValuePairs) : base(name, keyValuePairs)
        {
            InitializeComponent();
        }
        #endregion

        private void ShuyouPipePropertyUC_Load(object sender, EventArgs e)
        {
            // All six lists share Cmb_DropDown; the free-text tbSecuritymeasures gets no handler.
            this.cmbPipeCategory.DropDown += new EventHandler(Cmb_DropDown);  
            this.cmbPipeTypes.DropDown += new EventHandler(Cmb_DropDown);
            this.cmbPipeLocation.DropDown += new EventHandler(Cmb_DropDown);
            this.cmbIsLayInTunnel.DropDown += new EventHandler(Cmb_DropDown);
            this.tbPressClass.DropDown += new EventHandler(Cmb_DropDown);
            this.cmbLayStyle.DropDown += new EventHandler(Cmb_DropDown);

            // Binding comes before the SetValue calls below, so the lists already hold their
            // options when saved values are applied.
            InitUIData();     
            //是否更新选项值
            if (ValuePairs!=null&&ValuePairs.Count>0)
            {
                SetValue(ValuePairs["管道类别"],cmbPipeCategory);
                SetValue(ValuePairs["管道类型"], cmbPipeTypes);
                SetValue(ValuePairs["介质"], tbPressClass);
                SetValue(ValuePairs["管道位置"], cmbPipeLocation);
                SetValue(ValuePairs["敷设方式"], cmbLayStyle);
                SetValue(ValuePairs["是否为入廊管线"], cmbIsLayInTunnel);
                SetValue(ValuePairs["安全防护措施"], tbSecuritymeasures);     
            }            
        }    
        /// <summary>
        /// 读取xml是初始化UI数据
        /// </summary>
        private void InitUIData()
        {
            // Each list is bound to what settingXml returns for this pipe system and one property
            // name; these names are the same keys used in ValuePairs.
            this.cmbPipeCategory.DataSource = settingXml.GetData(pipeSystemName, "管道类别");
            this.cmbPipeLocation.DataSource = settingXml.GetData(pipeSystemName, "管道位置");
            this.cmbIsLayInTunnel.DataSource = settingXml.GetData(pipeSystemName, "是否为入廊管线");
            this.cmbPipeTypes.DataSource = settingXml.GetData(pipeSystemName, "管道类型");
            this.tbPressClass.DataSource = settingXml.GetData(pipeSystemName, "介质");
            this.cmbLayStyle.DataSource = settingXml.GetData(pipeSystemName, "敷设方式");
    }

    /// <summary>
    /// 获取属性面板的属性数据
    /// </summary>
    public override void GetUIData()
        {
            // A new dictionary replaces ValuePairs instead of updating it. 介质 is read through
            // Text, while the other five lists go through SelectedItem.ToString(), so each of
            // those lists needs a selected item.
            ValuePairs = new Dictionary<string, string>()
            {
                { "管道类别",cmbPipeCategory.SelectedItem.ToString()},
                { "管道类型",cmbPipeTypes.SelectedItem.ToString()},
                { "介质",tbPressClass.Text},
                { "管道位置",cmbPipeLocation.SelectedItem.ToString()},             
                {  "敷设方式",cmbLayStyle.SelectedItem.ToString()},
                { "是否为入廊管线",cmbIsLayInTunnel.SelectedItem.ToString()},
                {"安全防护措施",tbSecuritymeasures.Text },
            };
        }
    }
}
