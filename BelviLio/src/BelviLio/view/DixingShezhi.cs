/*
 * Dialog for terrain simplification settings. A checkbox turns simplification on, and the
 * precision and separator inputs are enabled only while it is checked. The getters return the
 * current control values.
 */
using System.Text;
using System;
using System.Windows.Forms;

namespace BelviLio.view
{
    public partial class DixingShezhi : Form
    {
        public DixingShezhi()
        {
            InitializeComponent();
        }

        //是否简化地形
        public bool GetIsJianhua()
        {
            return checkBox_dixingjianhua.Checked;
        }

        //精度（多少米一个点）
        public double GetJingdu()
        {
            // Text that does not parse as a number gives 0.
            return hyTextBox_jingdu.Text.ToDouble(0d);
        }

        //xyz分割符号
        public string GetFengefu()
        {
            return hyTextBox_fengefu.Text;
        }

        public void setDixingjianhuaCheck(bool bCheck)
        {
            checkBox_dixingjianhua.Checked = bCheck;
        }

        //设置简化参数控件是否可用
        public void setDixingjianhuaState(bool bHide)
        {
            // The argument means disable: true greys out both labels and both text boxes, and
            // false enables them.
            if (bHide)
            {
                label1.Enabled = false;
                hyTextBox_jingdu.Enabled = false;
                label2.Enabled = false;
                hyTextBox_fengefu.Enabled = false;
            }
            else
            {
                label1.Enabled = true;
                hyTextBox_jingdu.Enabled = true;
                label2.Enabled = true;
                hyTextBox_fengefu.Enabled = true;
            }
        }

        private void checkBox_dixingjianhua_CheckedChanged(object sender, EventArgs e)
        {
            // Inverted because the state method takes a disable flag, so checking the box enables
            // the inputs.
            setDixingjianhuaState(!checkBox_dixingjianhua.Checked);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Closes the form without checking the entered values.
            Close();
        }
    }
}
