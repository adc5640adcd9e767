using System.Windows.Forms;

namespace ExcelTest
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// A plain form with the designer defaults (800×450 client area) and no controls.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
        }
    }
}
