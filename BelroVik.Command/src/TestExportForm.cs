/*
 * Borderless progress form: Operate advances the progress bar ten times, one step per second, and
 * then closes the form.
 */
using System;
using System.Windows.Forms;

namespace BelroVik.Command
{
    public partial class TestExportForm : Form
    {
        public TestExportForm()
        {
            InitializeComponent();
        }

        private void TestExportForm_Load(object sender, EventArgs e)
        {
        }

        public void Operate()
        {
            // With the default Step of 10 and Maximum of 100, ten passes end at exactly 100. The
            // loop blocks the calling thread for about ten seconds.
            for(int i=0;i<10;i++)
            {
                System.Threading.Thread.Sleep(1000);
                progressBar1.Value += progressBar1.Step;
            }
            this.Close();

        }
    }
}
