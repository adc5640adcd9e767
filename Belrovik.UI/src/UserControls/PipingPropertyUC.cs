/*
 * Serves as the base for the pipe property panels. It holds the pipe system name given at
 * construction, the ValuePairs dictionary that carries saved values in and edited values out, and
 * the settings reader that subclasses use to fill their drop-downs. Subclasses fill their controls
 * from ValuePairs on load and override GetUIData to rebuild it. The SetValue overloads let them
 * restore values without guarding each one.
 */
using WelviVio.LIB.HYControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Belrovik.UI.UserControls
{
    /// <summary>
    /// 管道类型属性设置界面
    /// </summary>
    public class PipingPropertyUC : UserControl
    {
        /// <summary>
        /// This is null until a caller passes saved pairs or GetUIData runs. Its keys are the
        /// Chinese field captions used by the subclasses.
        /// </summary>
        public Dictionary<String, String> ValuePairs { get; set; } = null;

        /// <summary>
        /// Selects both the settings section to read and, in subclasses, which fields are shown. It
        /// stays empty with the parameterless constructor.
        /// </summary>
        protected String pipeSystemName = String.Empty;

        // 属性设置Xml处理程序
        protected PropertySettingXmlDeal settingXml = new PropertySettingXmlDeal();

        private System.ComponentModel.IContainer components = null;

        public PipingPropertyUC()
        {
            InitializeComponent();
        }

        public PipingPropertyUC(string name) : this()
        {
            this.pipeSystemName = name;
        }

        /// <summary>
        /// The constructor chain runs this() first, so InitializeComponent completes before the
        /// name and the pairs are stored.
        /// </summary>
        public PipingPropertyUC(string name, Dictionary<String, String> keyValuePairs) : this(name)
        {
            this.ValuePairs = keyValuePairs;
        }
        /// <summary>
        /// Does nothing here. Subclasses replace ValuePairs with the current control values, so
        /// callers read ValuePairs after calling it.
        /// </summary>
        public virtual void GetUIData()
        {
        }

        /// <summary>
        /// 管道类别集合
        /// </summary>
        protected List<String> pipeCategorys = new List<string>
        {
            "一般管道",
            "预埋管道",
            "进出户管"
        };

        /// <summary>
        /// 管道位置集合
        /// </summary>
        protected List<String> pipeLocations = new List<string>
        {
            "非机动车道(含人行道)",
            "机动车道"
        };

        /// <summary>
        /// 是否为入廊管线集合
        /// </summary>
        protected List<String> pipeIsInTunnel = new List<string>
        {
            "是",
            "否"
        };
        /// <summary>
        /// 设置ComboBox的值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="comboBox"></param>
        protected void SetValue(String value, ComboBox comboBox)
        {
            try
            {
                // Null, empty or whitespace values keep the current selection. Any exception from
                // the assignment is swallowed, so one bad saved value does not stop loading.
                if (!String.IsNullOrWhiteSpace(value))
                {
                    comboBox.SelectedItem = value;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 设置TextBox的值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="textBox"></param>
        protected void SetValue(String value, TextBox textBox)
        {
            try
            {
                // Uses the same guard as the ComboBox overload: blank values leave the existing
                // text, such as a designer default, in place.
                if (!String.IsNullOrWhiteSpace(value))
                {
                    textBox.Text = value;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shared handler that subclasses attach to their drop-downs in their Load handlers.
        /// </summary>
        protected void Cmb_DropDown(object sender, EventArgs e)
        {
            ComboBoxUilts.AdjustComboBoxDropDownListWidth(sender);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

    }
}
