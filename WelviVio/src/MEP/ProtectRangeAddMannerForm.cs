/*
 * Dialog logic for choosing how protection ranges are added. The three radio buttons share one
 * CheckedChanged handler that records the checked option in selectAddManner, read through
 * SelectAddManner. The OK and Cancel buttons set DialogResult, which closes the modal dialog.
 */
using System;
using System.Windows.Forms;

namespace WelviVio.MEP
{
    public partial class ProtectRangeAddMannerForm : Form
    {
        public ProtectRangeAddMannerForm()
        {
            InitializeComponent();
            WelviVio.LIB.HYProcessTools tools = new WelviVio.LIB.HYProcessTools();
            tools.ShowInTaskbarChange(this);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        public AddManner SelectAddManner
        {
            get { return selectAddManner; }
        }

        private AddManner selectAddManner;

        /// <summary>
        /// The handler fires for the button being unchecked as well as the one being checked; since
        /// it reads the current states, the stored value ends on the checked option, and it keeps
        /// the enum's default value if none is ever checked.
        /// </summary>
        private void rbtnManualAdd_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbtnManualAdd.Checked == true)
            {
                selectAddManner = AddManner.ManualAdd;
            }
            else if (this.rbtnActiveViewAutoAdd.Checked == true)
            {
                selectAddManner = AddManner.ActiveViewAutoAdd;
            }
            else if (this.rbtnAllModelAutoAdd.Checked == true)
            {
                selectAddManner = AddManner.AllModelAutoAdd;
            }
        }
    }
}
