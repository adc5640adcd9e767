/*
 * Edits the attributes of an entry or exit road tag tied to an intersection tag: a road picked
 * from a list, the read-only intersection tag ID, two lane counts, the lane width and two segment
 * lengths. The designer wires Load to InitData, which fills the controls with defaults, or from
 * dicData when isEdit is set. GetUIData later writes the controls back into dicData under the same
 * keys, so a dictionary it fills can be loaded again in edit mode. The tag type passed in only
 * switches the lane count label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Belrovik.UI.TagUC
{
    /// <summary>
    /// 进出口道路标记
    /// </summary>
    public partial class CityRoadImportRoad : TagFatherUC
    {
        /// <summary>
        /// modelName goes to the base and is also kept as the intersection tag ID; both fields are
        /// set here, before Load fires and InitData reads them.
        /// </summary>
        public CityRoadImportRoad(List<string> lstRoadName, Dictionary<string, string> dicData, bool isEdit, string modelName, string pTagType)
            : base(lstRoadName, dicData, isEdit, modelName)
        {
            InitializeComponent();
            strInterSectionTagId = modelName;
            tagType = pTagType;
        }

        /// <summary>
        /// 关联的交叉口标记ID
        /// </summary>
        private string strInterSectionTagId = "";

        /// <summary>
        /// 标记任务类型
        /// </summary>
        string tagType = "";

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            // Only the exact string 进口道标记 gives the entry label; any other value, including an
            // empty one, gives the exit label.
            if (tagType == "进口道标记")
            {
                label1.Text = "进口车道数";
            }
            else
            {
                label1.Text = "出口车道数";
            }
            foreach (string str in lstRoadName)
            {
                this.cbRoadName.Items.Add(str);
            }
            // Shown in both modes; in edit mode the stored ID read below replaces it.
            this.tbGuanLianId.Text = strInterSectionTagId;
            if (isEdit)
            {
                // First with a predicate throws when no key matches, so in edit mode dicData must
                // hold all seven keys read here.
                string strRootName = dicData.First(q => q.Key == "道路名称").Value;
                if (!string.IsNullOrEmpty(strRootName))
                {
                    this.cbRoadName.SelectedItem = strRootName;
                }
                else
                {
                    // Setting index 0 needs at least one name in lstRoadName, otherwise it throws.
                    this.cbRoadName.SelectedIndex = 0;
                }
                this.tbGuanLianId.Text = dicData.First(q => q.Key == "交叉口标记ID").Value;
                this.tblanesNum.Text = dicData.First(q => q.Key == "车道数").Value;
                this.tbRoadSectionlanesNum.Text = dicData.First(q => q.Key == "路段车道数").Value;
                this.tblaneWidth.Text = dicData.First(q => q.Key == "车道宽度").Value;
                this.tbzkdLength.Text = dicData.First(q => q.Key == "展宽段长度").Value;
                this.tbjkdLength.Text = dicData.First(q => q.Key == "渐变段长度").Value;
            }
            else
            {
                this.cbRoadName.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 获取UI数据
        /// </summary>
        public override bool GetUIData()
        {
            // Cleared first so no Add below meets a duplicate key; when a check fails, dicData
            // keeps only the keys added before it, e.g. just 道路名称 and 交叉口标记ID if the lane count is
            // blank.
            dicData.Clear();
            // SelectedItem is null when nothing is selected, which gives the select-road message.
            if (cbRoadName.SelectedItem != null && !string.IsNullOrEmpty(cbRoadName.SelectedItem.ToString()))
            {
                dicData.Add("道路名称", cbRoadName.SelectedItem.ToString());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请选择道路名称");
                return false;
            }

            // Added without an emptiness check, since the box is read-only and filled in InitData.
            dicData.Add("交叉口标记ID", tbGuanLianId.Text.Trim());
            // Values are trimmed before the check and stored trimmed, so " 3 " is saved as "3" and
            // spaces alone count as empty.
            if (!string.IsNullOrEmpty(tblanesNum.Text.Trim()))
            {
                dicData.Add("车道数", tblanesNum.Text.Trim());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请输入车道数");
                return false;
            }
            if (!string.IsNullOrEmpty(tbRoadSectionlanesNum.Text.Trim()))
            {
                dicData.Add("路段车道数", tbRoadSectionlanesNum.Text.Trim());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请输入路段车道数");
                return false;
            }

            if (!string.IsNullOrEmpty(tblaneWidth.Text.Trim()))
            {
                dicData.Add("车道宽度", tblaneWidth.Text.Trim());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请输入车道宽度");
                return false;
            }
            if (!string.IsNullOrEmpty(tbzkdLength.Text.Trim()))
            {
                dicData.Add("展宽段长度", tbzkdLength.Text.Trim());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请输入展宽段长度");
                return false;
                
            }
            if (!string.IsNullOrEmpty(tbjkdLength.Text.Trim()))
            {
                dicData.Add("渐变段长度", tbjkdLength.Text.Trim());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请输入渐变段长度");
                return false;
            }

            // Reached only when all seven keys are in dicData.
            return true;
        }

        private void CityRoadImportRoad_Load(object sender, EventArgs e)
        {
            InitData();
        }
    }
}
