/*
 * Edits a single road-name attribute for a tag. The Load handler fills a drop-down from the
 * road-name list held by the base class and preselects a value. GetUIData later writes the chosen
 * name back into the shared dicData dictionary under the key 道路名称. Use the constructor with
 * arguments, so that lstRoadName, dicData and isEdit are set before Load runs.
 */
using WelviVio.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Belrovik.UI.TagUC
{
    public partial class CityRoadStandardSectionUC : TagFatherUC
    {
        private GroupBox groupBox1;
        private ComboBox cbRoadName;
        private Label label13;

        public CityRoadStandardSectionUC()
        {
            InitializeComponent();
        }
        public CityRoadStandardSectionUC(List<string> lstRoadName,Dictionary<string, string> dicData, bool isEdit) : base(lstRoadName, dicData, isEdit)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Needs a non-null, non-empty lstRoadName, because SelectedIndex = 0 throws on an empty
        /// list. In edit mode dicData must already hold 道路名称, since First throws when the key is
        /// absent.
        /// </summary>
        private void InitData()
        {
            foreach (string str in lstRoadName)
            {
                cbRoadName.Items.Add(str);
            }
            if (isEdit)
            {
                string str = dicData.First(q => q.Key == "道路名称").Value;
                if (!string.IsNullOrEmpty(str))
                {
                    this.cbRoadName.SelectedItem = str;
                }
                else
                {
                    this.cbRoadName.SelectedIndex = 0;
                }
            }
            else
            {
                this.cbRoadName.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Clears dicData before refilling it, so when no name is selected the caller's dictionary
        /// is left empty.
        /// </summary>
        public override bool GetUIData()
        {
            dicData.Clear();

            if (cbRoadName.SelectedItem != null && !string.IsNullOrEmpty(cbRoadName.SelectedItem.ToString()))
            {
                dicData.Add("道路名称", cbRoadName.SelectedItem.ToString());
            }
            else
            {
                HYMessageBox.Show("请选择道路名称");
                return false;
            }
            return true;
        }

        private void CityRoadStandardSectionUC_Load(object sender, EventArgs e)
        {
            this.InitData();
        }
    }
}
