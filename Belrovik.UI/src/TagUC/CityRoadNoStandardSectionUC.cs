/*
 * Edits a non-standard section tag, which holds a road from the given list and whether the tag
 * marks the start or the end. InitData, run on Load, fills the road list and selects stored values
 * in edit mode, or the first items otherwise. GetUIData clears dicData and writes the two
 * selections back under the keys InitData reads, stopping with a message at the first missing one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Belrovik.UI.TagUC
{
    /// <summary>
    /// 非标准断面标记
    /// </summary>
    public partial class CityRoadNoStandardSectionUC : TagFatherUC
    {
        public CityRoadNoStandardSectionUC()
        {
            InitializeComponent();
        }

       public CityRoadNoStandardSectionUC(List<string> lstRoadName, Dictionary<string, string> dicData, bool isEdit)
            : base(lstRoadName,dicData,isEdit)
        {
            InitializeComponent();
        }

       /// <summary>
       /// 初始化数据
       /// </summary>
       private void InitData()
        {
            foreach (string str in lstRoadName)
            {
                this.cbRoadName.Items.Add(str);
            }
            if (isEdit)
            {
                // In edit mode both keys must be present, since First throws when none matches; an
                // empty stored value falls back to the first item.
                string strRootName = dicData.First(q => q.Key == "道路名称").Value;
                if (!string.IsNullOrEmpty(strRootName))
                {
                    this.cbRoadName.SelectedItem = strRootName;
                }
                else
                {
                    this.cbRoadName.SelectedIndex = 0;
                }
                string strType = dicData.First(q => q.Key == "标记类型").Value;
                if (!string.IsNullOrEmpty(strType))
                {
                    this.cbMarkType.SelectedItem = strType;
                }
                else
                {
                    this.cbMarkType.SelectedIndex = 0;
                }
            }
            else
            {
                // New tags start on the first road and on 起点; the road list must not be empty for
                // index 0.
                this.cbRoadName.SelectedIndex = 0;
                this.cbMarkType.SelectedIndex = 0;
            }
        }

       /// <summary>
       /// 获取UI数据
       /// </summary>
       public override bool GetUIData()
       {
           dicData.Clear();

           // If this check fails nothing has been added yet, so dicData stays empty after the
           // message.
           if (cbRoadName.SelectedItem != null && !string.IsNullOrEmpty(cbRoadName.SelectedItem.ToString()))
           {
               dicData.Add("道路名称", cbRoadName.SelectedItem.ToString());
           }
           else
           {
               WelviVio.Controls.HYMessageBox.Show("请选择道路名称");
               return false;
           }
           // Both designer items are non-empty, so this check fails only when a stored type is not
           // among them and nothing is selected.
           if (cbMarkType.SelectedItem != null && !string.IsNullOrEmpty(cbMarkType.SelectedItem.ToString()))
           {
               dicData.Add("标记类型", cbMarkType.SelectedItem.ToString());
           }
           else
           {
               WelviVio.Controls.HYMessageBox.Show("请选择标记类型");
               return false;
           }
      

           // Both keys are in dicData whenever true is returned.
           return true;
       }

       private void CityRoadNoStandardSectionUC_Load(object sender, EventArgs e)
       {
           InitData();
       }
    }
}
