/*
 * Base control for the tag attribute panels. Its constructors keep references to the caller's
 * road-name list, result dictionary, edit flag and model name. Derived controls read these in
 * their Load handlers and fill dicData in their GetUIData overrides.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Belrovik.UI.TagUC
{
    public partial class TagFatherUC : UserControl
    {
        protected List<string> lstRoadName;
        protected string bw;
        /// <summary>
        /// Every constructor with arguments replaces this with the caller's dictionary, so changes
        /// that GetUIData makes are visible to the caller.
        /// </summary>
        public Dictionary<string, string> dicData = new Dictionary<string, string>();

        protected bool isEdit = false;

        public TagFatherUC()
        {
            InitializeComponent();
        }

        public TagFatherUC(List<string> lstRoadName, Dictionary<string, string> dicData, bool isEdit)
        {
            InitializeComponent();
            this.isEdit = isEdit;
            this.lstRoadName = lstRoadName;
            this.dicData = dicData;
        }
        public TagFatherUC(List<string> lstRoadName, Dictionary<string, string> dicData, bool isEdit,string modelName)
        {
            InitializeComponent();
            this.isEdit = isEdit;
            this.lstRoadName = lstRoadName;
            this.dicData = dicData;
            this.bw = modelName;
        }
        public TagFatherUC( Dictionary<string, string> dicData, bool isEdit, string modelName)
        {
            InitializeComponent();
            this.isEdit = isEdit;
            this.dicData = dicData;
            this.bw = modelName;
        }
        /// <summary>
        /// Returns true without any checks. Overrides return false when a required input is
        /// missing.
        /// </summary>
        public virtual bool GetUIData()
        {
            return true;
        }
    }
}
