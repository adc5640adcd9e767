using Autodesk.Revit.DB;
using WelviVio.Controls;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Belrovik.UI
{
    /// <summary>
    /// 坐标转换：the base point (metres, in the survey coordinates of the road axis files) that the
    /// centre-line import subtracts from every point. StrVector is "x,y,z", as the import reads it
    /// back from the project parameter 坐标转换.
    /// </summary>
    public partial class FormCoordinateConversion : Form
    {
        /// <summary>"x,y,z" in metres.</summary>
        public string StrVector { get; private set; } = "";

        public FormCoordinateConversion()
        {
            InitializeComponent();
        }

        public FormCoordinateConversion(ProjectInfo projInfo) : this()
        {
            Parameter p = projInfo == null ? null : projInfo.LookupParameter("坐标转换");
            string value = p == null ? null : (p.AsString() ?? p.AsValueString());
            if (string.IsNullOrWhiteSpace(value))
                return;
            string[] parts = value.Split(',', '，');
            if (parts.Length != 3)
                return;
            tbX.Text = parts[0].Trim();
            tbY.Text = parts[1].Trim();
            tbZ.Text = parts[2].Trim();
        }

        private static bool TryRead(TextBox box, out double value)
        {
            return double.TryParse(box.Text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            double x, y, z;
            if (!TryRead(tbX, out x) || !TryRead(tbY, out y) || !TryRead(tbZ, out z))
            {
                HYMessageBox.Show("请输入正确的基准点坐标(米)");
                DialogResult = DialogResult.None;
                return;
            }
            StrVector = string.Join(",", new[] { x, y, z }.Select(v => v.ToString("R", CultureInfo.InvariantCulture)));
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
