/*
 * Edits one intersecting road's name, major type and road class, filling the class list from one
 * of two fixed four-item arrays chosen by the major type. On Load the list is bound first, and in
 * edit mode the saved name and class are then restored from dicData. GetUIData later rebuilds
 * dicData from the controls and reports whether a class was chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;
namespace Belrovik.UI.UserControls
{
    public partial class RoadXiangJiaoUC : RoadFatherUC
    {
        #region 字段属性
        private List<string> lstRoadName = null;
        //快速路	主干路	次干路	支路
        private string[] cityRoadClass =new string[4] { "快速路", "主干路", "次干路", "支路" };
        //高速公路	一级公路	二级公路	其他公路
        private string[] gongRoadClass = new string[4] { "高速公路", "一级公路", "二级公路", "其他公路" };
        #endregion

        #region 构造方法

        /// <summary>
        /// dicData, majorType and isEdit are passed to the base constructor; lstRoadName is only
        /// stored here.
        /// </summary>
        public RoadXiangJiaoUC(List<string> lstRoadName, string majorType, Dictionary<string, string> dicData = null, bool isEdit = false) : base(dicData, majorType, isEdit)
        {
            InitializeComponent();
            this.lstRoadName = lstRoadName;
        }

        #endregion
        /// <summary>
        /// 初始化控件数据
        /// </summary>
        private void InitData()
        {
            tbMajorType.Text = majorType;
            // Only the exact string 城市道路 selects the city classes; any other major type, including
            // null or empty, gets the highway classes.
            if (majorType == "城市道路")
            {
                cbRoadClass.DataSource = cityRoadClass;
            }
            else
            {
                cbRoadClass.DataSource = gongRoadClass;
            }
        }

        private void RoadXiangJiaoUC_Load(object sender, EventArgs e)
        {
            InitData();
            // Edit mode needs dicData to hold both 道路名称 and 道路等级, because First looks each one up
            // by key.
            if (isEdit)
            {
                string name = dicData.First(q => q.Key == "道路名称").Value;
                tbRoadName.Text = name;


                string roadClass = dicData.First(q => q.Key == "道路等级").Value;
                // An empty saved class falls back to the first entry, for example 快速路 when the
                // major type is 城市道路.
                if (!string.IsNullOrEmpty(roadClass))
                {
                    cbRoadClass.SelectedItem = roadClass;
                }
                else
                {
                    cbRoadClass.SelectedIndex = 0;
                }
            }
            else
            {
                cbRoadClass.SelectedIndex = 0;
            }
        }


        public override bool GetUIData()
        {
            // dicData is cleared and refilled, so any key not written below is dropped; 道路名称 and
            // 道路等级 match the keys Load reads back in edit mode.
            dicData.Clear();
            dicData.Add("道路名称", tbRoadName.Text.Trim());
            dicData.Add("专业类型", tbMajorType.Text.Trim());
            // When the selected class text is empty, a prompt is shown and false is returned,
            // leaving dicData with only the name and major type.
            if (!string.IsNullOrEmpty(cbRoadClass.SelectedItem.ToString()))
            {
                dicData.Add("道路等级", cbRoadClass.SelectedItem.ToString());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请选择道路等级");
                return false;
            }
            return true;
        }
    }
}
