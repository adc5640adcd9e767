/*
 * Base user control for road parameter panels, holding the data dictionary, major type and edit
 * flag that subclasses use; subclasses override GetUIData to check input and refill the
 * dictionary.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Belrovik.UI.UserControls
{
    public partial class RoadFatherUC : UserControl
    {
        public Dictionary<string, string> dicData = new Dictionary<string, string>();
        public bool isEdit = false;
        public string majorType = "";

        public RoadFatherUC()
        {
            
        }
        /// <summary>
        /// The dictionary reference is stored, not copied, so entries a subclass writes appear in
        /// the caller's dictionary.
        /// </summary>
        public RoadFatherUC(Dictionary<string, string> dicData,string majorType, bool isEdit)
        {
            InitializeComponent();
            this.isEdit = isEdit;
            this.majorType = majorType;
            this.dicData = dicData;
        }
       /// <summary>
       /// 获取界面上的参数，默认为true，可以在子类里重写该方法
       /// </summary>
       /// <returns></returns>
        public virtual bool GetUIData()
        {
            return true;
        }
    }
}
