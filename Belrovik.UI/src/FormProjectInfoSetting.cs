/*
 * Shows a Revit project's information parameters in an editable dialog, checks them, and returns
 * them as a dictionary. The two-argument constructor binds the district list, sets three flags
 * from the discipline string, and loads the text boxes through Getdata. Those flags are shared
 * state that decides which optional fields InitData loads, CheckControlsValue requires and
 * GetAllData returns. On OK, validation runs first, and only a passing check fills DicPro and
 * closes the dialog with OK. Callers should read DicPro only after an OK result, since it stays
 * null until a check passes.
 */
using Autodesk.Revit.DB;
using WelviVio.Controls;
using BelroVik.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Point = System.Drawing.Point;
using System.Windows.Forms;

namespace Belrovik.UI
{
	public class FormProjectInfoSetting : Form
	{
		private string strBjsx;

		/// <summary>
		/// When set, road names are loaded, must not be blank, and are returned under their key.
		/// </summary>
		private bool isCheckRoadNane = false;

		/// <summary>
		/// Interchange names are loaded and returned when this is set, but CheckControlsValue has
		/// no blank check for them, so they may come back empty.
		/// </summary>
		private bool isCheckLiJiaoNane = false;

		/// <summary>
		/// When set, the owner-unit field is loaded, must not be blank, and is returned.
		/// </summary>
		private bool isCheckQsdw = false;

		private GroupBox gbTx;

		private TextBox tbQsdw;

		private Label label15;

		private TextBox tbEmail;

		private Label label9;

		private TextBox tbTel;

		private Label label8;

		private TextBox tbZyzg;

		private Label label7;

		private TextBox tbXmfzr;

		private Label label6;

		private TextBox tbSjzz;

		private Button btnCancel;

		private Label label5;

		private TextBox tbZzjg;

		private Label label4;

		private TextBox tbJgmc;

		private Button btnOk;

		private GroupBox groupBox1;

		private Label label3;

		private TextBox tbJsdw;

		private TextBox tbXmmc;

		private Label label2;

		private Label label1;

		private GroupBox gbRoad;

		private TextBox tbRoadNames;

		private Label label10;

		private Label label12;

		private TextBox tbLijiaoNames;

		private Label label13;

		private Label label11;

		private Label label14;

		private TextBox tbCaseId;

		private ComboBox tbJsdz;

		private Label label16;

		private IContainer components = null;

		/// <summary>
		/// Replaced with a new dictionary on each successful OK and never cleared by Cancel.
		/// </summary>
		public Dictionary<string, string> DicPro
		{
			get;
			set;
		}

		/// <summary>
		/// This constructor loads no data. All flags stay false, so only the common fields are
		/// required.
		/// </summary>
		public FormProjectInfoSetting()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Steps run in a fixed order. The district list must be bound before InitData, because the
		/// drop-down only accepts text that is in its list. InitGroup must also run before
		/// InitData, since its flags decide which optional fields get loaded.
		/// </summary>
		public FormProjectInfoSetting(string strBjsx, ProjectInfo projInfo)
		{
			InitializeComponent();
			InitJsdz();
			this.strBjsx = strBjsx;
			InitGroup(strBjsx);
			InitData(projInfo);
		}

		/// <summary>
		/// The combo box is a DropDownList, so it can only show one of these twelve entries.
		/// Binding a non-empty list selects the first entry, so the address field is not blank by
		/// default.
		/// </summary>
		public void InitJsdz()
		{
			string[] dataSource = new string[]{"鼓楼区", "玄武区", "秦淮区", "建邺区", "雨花台区", "栖霞区", "江宁区", "溧水区", "高淳区", "六合区", "浦口区", "江北新区"};
			tbJsdz.DataSource = dataSource;
		}

		/// <summary>
		/// Returns the parameter's display string, or its raw string if there is none. Returns ""
		/// when the parameter is missing, null or empty, so callers never get null.
		/// </summary>
		public string Getdata(ProjectInfo projInfo, string paraName)
		{
			Parameter para = projInfo.LookupParameter(paraName);
			// AsValueString is tried first and AsString is the fallback. For example, a parameter
			// whose value is an empty string falls through to the final return.
			if (para != null && (para.AsValueString() ?? para.AsString()) != null && !(para.AsValueString() ?? para.AsString()).IsEmpty())
			{
				return para.AsValueString() ?? para.AsString();
			}
			return "";
		}

		public void InitData(ProjectInfo projInfo)
		{
			tbXmmc.Text = Getdata(projInfo, "项目名称");
			tbCaseId.Text = Getdata(projInfo, "案件号");
			// This assignment goes through the DropDownList combo box, not a free text box.
			tbJsdz.Text = Getdata(projInfo, "建设地址");
			tbJsdw.Text = Getdata(projInfo, "建设单位");
			tbJgmc.Text = Getdata(projInfo, "机构名称");
			tbZzjg.Text = Getdata(projInfo, "组织机构代码");
			tbSjzz.Text = Getdata(projInfo, "设计资质");
			tbXmfzr.Text = Getdata(projInfo, "项目负责人");
			tbZyzg.Text = Getdata(projInfo, "执业资格");
			tbTel.Text = Getdata(projInfo, "联系电话");
			tbEmail.Text = Getdata(projInfo, "电子邮箱");
			// Optional boxes that are skipped keep their designer default, which is empty.
			if (isCheckRoadNane)
			{
				tbRoadNames.Text = Getdata(projInfo, "道路名称");
			}
			if (isCheckLiJiaoNane)
			{
				tbLijiaoNames.Text = Getdata(projInfo, "立交名称");
			}
			if (isCheckQsdw)
			{
				tbQsdw.Text = Getdata(projInfo, "权属单位");
			}
		}

		/// <summary>
		/// Sets the flags that decide which optional fields are loaded, required and returned. It
		/// also swaps the two group boxes so the group in use sits on the left. Any discipline not
		/// listed gets no optional fields.
		/// </summary>
		private void InitGroup(string strBjsx)
		{
			switch (strBjsx)
			{
			case "城市道路":
			case "公路":
			case "铁路":
			case "河道":
			case "海绵城市":
				// The client area is 307 pixels wide, so a group box moved to x = 350 lies past
				// the right edge and is out of view. Only the box at x = 11 is seen.
				gbRoad.Location = new Point(11, 381);
				gbTx.Location = new Point(350, 381);
				isCheckRoadNane = true;
				isCheckLiJiaoNane = true;
				isCheckQsdw = false;
				break;
			case "通信":
				// The caption becomes the discipline name. Road disciplines keep the designer
				// caption.
				gbTx.Text = "通信";
				gbRoad.Location = new Point(350, 381);
				gbTx.Location = new Point(11, 381);
				isCheckRoadNane = false;
				isCheckLiJiaoNane = false;
				isCheckQsdw = true;
				break;
			case "路灯":
				gbTx.Text = "路灯";
				gbRoad.Location = new Point(350, 381);
				gbTx.Location = new Point(11, 381);
				isCheckRoadNane = false;
				isCheckLiJiaoNane = false;
				isCheckQsdw = true;
				break;
			default:
				// Both group boxes are moved to x = 350 here, so neither optional group is
				// visible.
				gbRoad.Location = new Point(350, 323);
				gbTx.Location = new Point(350, 381);
				isCheckRoadNane = false;
				isCheckLiJiaoNane = false;
				isCheckQsdw = false;
				break;
			}
		}

		/// <summary>
		/// The common fields are all checked for blanks before any format check runs. This way an
		/// empty e-mail shows the required-field message rather than the format message.
		/// </summary>
		private bool CheckControlsValue()
		{
			string msg = "所有信息都是必填项，均不能为空";
			// Each value is trimmed before the test, so text made only of spaces, such as "   ",
			// counts as empty.
			if (string.IsNullOrEmpty(tbEmail.Text.Trim()) || string.IsNullOrEmpty(tbJgmc.Text.Trim()) || string.IsNullOrEmpty(tbJsdw.Text.Trim()) || string.IsNullOrEmpty(tbSjzz.Text.Trim()) || string.IsNullOrEmpty(tbXmfzr.Text.Trim()) || string.IsNullOrEmpty(tbZzjg.Text.Trim()) || string.IsNullOrEmpty(tbXmmc.Text.Trim()) || string.IsNullOrEmpty(tbZyzg.Text.Trim()) || string.IsNullOrEmpty(tbTel.Text.Trim()) || string.IsNullOrEmpty(tbJsdz.Text.Trim()) || string.IsNullOrEmpty(tbCaseId.Text.Trim()))
			{
				HYMessageBox.Show(msg);
				return false;
			}
			if (isCheckRoadNane && string.IsNullOrEmpty(tbRoadNames.Text.Trim()))
			{
				HYMessageBox.Show(msg);
				return false;
			}
			if (isCheckQsdw && string.IsNullOrEmpty(tbQsdw.Text.Trim()))
			{
				HYMessageBox.Show(msg);
				return false;
			}
			if (!CommonCheckHelper.IsEmail(tbEmail.Text.Trim()))
			{
				HYMessageBox.Show("邮箱格式不正确");
				return false;
			}
			// The phone number passes if it fits either the landline or the mobile format.
			if (!CommonCheckHelper.IsTel(tbTel.Text.Trim()) && !CommonCheckHelper.IsMobile(tbTel.Text.Trim()))
			{
				HYMessageBox.Show("联系电话格式不正确");
				return false;
			}
			return true;
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			if (CheckControlsValue())
			{
				// Validation comes first, so DicPro is never built from values that failed the
				// check.
				GetAllData();
				DialogResult = DialogResult.OK;
			}
			else
			{
				// Setting None keeps the dialog open after a failed check, so the user can correct
				// the entry.
				DialogResult = DialogResult.None;
			}
		}

		/// <summary>
		/// Builds a fresh dictionary on each successful OK, so values from an earlier attempt never
		/// carry over. Its keys are the same parameter names that InitData reads. Optional keys
		/// appear only when their flag is set, so callers must not assume they exist.
		/// </summary>
		private void GetAllData()
		{
			// Add would throw on a duplicate key, but every key is added once into a new
			// dictionary. Values are trimmed here, while InitData loads them untrimmed.
			DicPro = new Dictionary<string, string>();
			DicPro.Add("项目名称", tbXmmc.Text.Trim());
			DicPro.Add("案件号", tbCaseId.Text.Trim());
			DicPro.Add("建设地址", tbJsdz.Text.Trim());
			DicPro.Add("建设单位", tbJsdw.Text.Trim());
			DicPro.Add("机构名称", tbJgmc.Text.Trim());
			DicPro.Add("组织机构代码", tbZzjg.Text.Trim());
			DicPro.Add("设计资质", tbSjzz.Text.Trim());
			DicPro.Add("项目负责人", tbXmfzr.Text.Trim());
			DicPro.Add("执业资格", tbZyzg.Text.Trim());
			DicPro.Add("联系电话", tbTel.Text.Trim());
			DicPro.Add("电子邮箱", tbEmail.Text.Trim());
			if (isCheckRoadNane)
			{
				DicPro.Add("道路名称", tbRoadNames.Text.Trim());
			}
			if (isCheckLiJiaoNane)
			{
				DicPro.Add("立交名称", tbLijiaoNames.Text.Trim());
			}
			if (isCheckQsdw)
			{
				DicPro.Add("权属单位", tbQsdw.Text.Trim());
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// On a modal dialog, setting DialogResult closes the form, and DicPro is left as it
			// was.
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Disposes the designer container when there is one, then the form and its controls
		/// through the base class.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// These are the designer positions. With the parameterless constructor they stay as set,
		/// so the road group at x = 16 is visible and the communication group at x = 350 is out of
		/// view. The two-argument constructor moves both through InitGroup.
		/// </summary>
		private void InitializeComponent()
		{
			gbTx = new System.Windows.Forms.GroupBox();
			tbQsdw = new System.Windows.Forms.TextBox();
			label15 = new System.Windows.Forms.Label();
			tbEmail = new System.Windows.Forms.TextBox();
			label9 = new System.Windows.Forms.Label();
			tbTel = new System.Windows.Forms.TextBox();
			label8 = new System.Windows.Forms.Label();
			tbZyzg = new System.Windows.Forms.TextBox();
			label7 = new System.Windows.Forms.Label();
			tbXmfzr = new System.Windows.Forms.TextBox();
			label6 = new System.Windows.Forms.Label();
			tbSjzz = new System.Windows.Forms.TextBox();
			btnCancel = new System.Windows.Forms.Button();
			label5 = new System.Windows.Forms.Label();
			tbZzjg = new System.Windows.Forms.TextBox();
			label4 = new System.Windows.Forms.Label();
			tbJgmc = new System.Windows.Forms.TextBox();
			btnOk = new System.Windows.Forms.Button();
			groupBox1 = new System.Windows.Forms.GroupBox();
			label3 = new System.Windows.Forms.Label();
			tbJsdw = new System.Windows.Forms.TextBox();
			tbXmmc = new System.Windows.Forms.TextBox();
			label2 = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			gbRoad = new System.Windows.Forms.GroupBox();
			label12 = new System.Windows.Forms.Label();
			tbLijiaoNames = new System.Windows.Forms.TextBox();
			label13 = new System.Windows.Forms.Label();
			label11 = new System.Windows.Forms.Label();
			tbRoadNames = new System.Windows.Forms.TextBox();
			label10 = new System.Windows.Forms.Label();
			label14 = new System.Windows.Forms.Label();
			tbCaseId = new System.Windows.Forms.TextBox();
			tbJsdz = new System.Windows.Forms.ComboBox();
			label16 = new System.Windows.Forms.Label();
			gbTx.SuspendLayout();
			groupBox1.SuspendLayout();
			gbRoad.SuspendLayout();
			SuspendLayout();
			gbTx.Controls.Add(tbQsdw);
			gbTx.Controls.Add(label15);
			gbTx.Location = new System.Drawing.Point(350, 318);
			gbTx.Name = "gbTx";
			gbTx.Size = new System.Drawing.Size(288, 62);
			gbTx.TabIndex = 44;
			gbTx.TabStop = false;
			gbTx.Text = "通信";
			tbQsdw.Location = new System.Drawing.Point(90, 23);
			tbQsdw.Name = "tbQsdw";
			tbQsdw.Size = new System.Drawing.Size(193, 21);
			tbQsdw.TabIndex = 6;
			label15.AutoSize = true;
			label15.Location = new System.Drawing.Point(7, 26);
			label15.Name = "label15";
			label15.Size = new System.Drawing.Size(65, 12);
			label15.TabIndex = 5;
			label15.Text = "权属单位：";
			tbEmail.Location = new System.Drawing.Point(90, 190);
			tbEmail.Name = "tbEmail";
			tbEmail.Size = new System.Drawing.Size(193, 21);
			tbEmail.TabIndex = 16;
			label9.AutoSize = true;
			label9.Location = new System.Drawing.Point(7, 193);
			label9.Name = "label9";
			label9.Size = new System.Drawing.Size(65, 12);
			label9.TabIndex = 15;
			label9.Text = "电子邮箱：";
			tbTel.Location = new System.Drawing.Point(90, 163);
			tbTel.Name = "tbTel";
			tbTel.Size = new System.Drawing.Size(193, 21);
			tbTel.TabIndex = 14;
			label8.AutoSize = true;
			label8.Location = new System.Drawing.Point(7, 166);
			label8.Name = "label8";
			label8.Size = new System.Drawing.Size(65, 12);
			label8.TabIndex = 13;
			label8.Text = "联系电话：";
			tbZyzg.Location = new System.Drawing.Point(90, 136);
			tbZyzg.Name = "tbZyzg";
			tbZyzg.Size = new System.Drawing.Size(193, 21);
			tbZyzg.TabIndex = 12;
			label7.AutoSize = true;
			label7.Location = new System.Drawing.Point(7, 139);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(65, 12);
			label7.TabIndex = 11;
			label7.Text = "执业资格：";
			tbXmfzr.Location = new System.Drawing.Point(90, 109);
			tbXmfzr.Name = "tbXmfzr";
			tbXmfzr.Size = new System.Drawing.Size(193, 21);
			tbXmfzr.TabIndex = 10;
			label6.AutoSize = true;
			label6.Location = new System.Drawing.Point(7, 112);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(77, 12);
			label6.TabIndex = 9;
			label6.Text = "项目负责人：";
			tbSjzz.Location = new System.Drawing.Point(90, 82);
			tbSjzz.Name = "tbSjzz";
			tbSjzz.Size = new System.Drawing.Size(193, 21);
			tbSjzz.TabIndex = 8;
			btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			btnCancel.Location = new System.Drawing.Point(223, 493);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(75, 23);
			btnCancel.TabIndex = 45;
			btnCancel.Text = "取消";
			btnCancel.UseVisualStyleBackColor = true;
			btnCancel.Click += new System.EventHandler(btnCancel_Click);
			label5.AutoSize = true;
			label5.Location = new System.Drawing.Point(7, 85);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(65, 12);
			label5.TabIndex = 7;
			label5.Text = "设计资质：";
			tbZzjg.Location = new System.Drawing.Point(90, 55);
			tbZzjg.Name = "tbZzjg";
			tbZzjg.Size = new System.Drawing.Size(193, 21);
			tbZzjg.TabIndex = 6;
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point(7, 58);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(89, 12);
			label4.TabIndex = 5;
			label4.Text = "组织机构代码：";
			tbJgmc.Location = new System.Drawing.Point(90, 28);
			tbJgmc.Name = "tbJgmc";
			tbJgmc.Size = new System.Drawing.Size(193, 21);
			tbJgmc.TabIndex = 4;
			btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			btnOk.Location = new System.Drawing.Point(142, 493);
			btnOk.Name = "btnOk";
			btnOk.Size = new System.Drawing.Size(75, 23);
			btnOk.TabIndex = 46;
			btnOk.Text = "确定";
			btnOk.UseVisualStyleBackColor = true;
			btnOk.Click += new System.EventHandler(btnOk_Click);
			groupBox1.Controls.Add(tbEmail);
			groupBox1.Controls.Add(label9);
			groupBox1.Controls.Add(tbTel);
			groupBox1.Controls.Add(label8);
			groupBox1.Controls.Add(tbZyzg);
			groupBox1.Controls.Add(label7);
			groupBox1.Controls.Add(tbXmfzr);
			groupBox1.Controls.Add(label6);
			groupBox1.Controls.Add(tbSjzz);
			groupBox1.Controls.Add(label5);
			groupBox1.Controls.Add(tbZzjg);
			groupBox1.Controls.Add(label4);
			groupBox1.Controls.Add(tbJgmc);
			groupBox1.Controls.Add(label3);
			groupBox1.Location = new System.Drawing.Point(16, 143);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new System.Drawing.Size(288, 232);
			groupBox1.TabIndex = 43;
			groupBox1.TabStop = false;
			groupBox1.Text = "设计单位信息";
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(7, 31);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(65, 12);
			label3.TabIndex = 3;
			label3.Text = "机构名称：";
			tbJsdw.Location = new System.Drawing.Point(101, 70);
			tbJsdw.Name = "tbJsdw";
			tbJsdw.Size = new System.Drawing.Size(191, 21);
			tbJsdw.TabIndex = 48;
			tbXmmc.Location = new System.Drawing.Point(101, 12);
			tbXmmc.Name = "tbXmmc";
			tbXmmc.Size = new System.Drawing.Size(193, 21);
			tbXmmc.TabIndex = 41;
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(18, 70);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(65, 12);
			label2.TabIndex = 40;
			label2.Text = "建设单位：";
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(18, 15);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(65, 12);
			label1.TabIndex = 39;
			label1.Text = "项目名称：";
			gbRoad.Controls.Add(label12);
			gbRoad.Controls.Add(tbLijiaoNames);
			gbRoad.Controls.Add(label13);
			gbRoad.Controls.Add(label11);
			gbRoad.Controls.Add(tbRoadNames);
			gbRoad.Controls.Add(label10);
			gbRoad.Location = new System.Drawing.Point(16, 381);
			gbRoad.Name = "gbRoad";
			gbRoad.Size = new System.Drawing.Size(287, 95);
			gbRoad.TabIndex = 47;
			gbRoad.TabStop = false;
			gbRoad.Text = "道路";
			label12.AutoSize = true;
			label12.BackColor = System.Drawing.SystemColors.Control;
			label12.ForeColor = System.Drawing.Color.Red;
			label12.Location = new System.Drawing.Point(72, 74);
			label12.Name = "label12";
			label12.Size = new System.Drawing.Size(209, 12);
			label12.TabIndex = 14;
			label12.Text = "提示：多条道路或立交名称用逗号分隔";
			tbLijiaoNames.Location = new System.Drawing.Point(87, 50);
			tbLijiaoNames.Name = "tbLijiaoNames";
			tbLijiaoNames.Size = new System.Drawing.Size(194, 21);
			tbLijiaoNames.TabIndex = 13;
			label13.AutoSize = true;
			label13.Location = new System.Drawing.Point(13, 53);
			label13.Name = "label13";
			label13.Size = new System.Drawing.Size(65, 12);
			label13.TabIndex = 3;
			label13.Text = "立交名称：";
			label11.AutoSize = true;
			label11.Location = new System.Drawing.Point(16, 53);
			label11.Name = "label11";
			label11.Size = new System.Drawing.Size(65, 12);
			label11.TabIndex = 3;
			label11.Text = "道路名称：";
			tbRoadNames.Location = new System.Drawing.Point(87, 23);
			tbRoadNames.Name = "tbRoadNames";
			tbRoadNames.Size = new System.Drawing.Size(194, 21);
			tbRoadNames.TabIndex = 13;
			label10.AutoSize = true;
			label10.Location = new System.Drawing.Point(13, 26);
			label10.Name = "label10";
			label10.Size = new System.Drawing.Size(65, 12);
			label10.TabIndex = 3;
			label10.Text = "道路名称：";
			label14.AutoSize = true;
			label14.Location = new System.Drawing.Point(18, 42);
			label14.Name = "label14";
			label14.Size = new System.Drawing.Size(53, 12);
			label14.TabIndex = 39;
			label14.Text = "案件号：";
			tbCaseId.Location = new System.Drawing.Point(101, 39);
			tbCaseId.Name = "tbCaseId";
			tbCaseId.Size = new System.Drawing.Size(193, 21);
			tbCaseId.TabIndex = 41;
			tbJsdz.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			tbJsdz.FormattingEnabled = true;
			tbJsdz.Location = new System.Drawing.Point(101, 100);
			tbJsdz.Name = "tbJsdz";
			tbJsdz.Size = new System.Drawing.Size(191, 20);
			tbJsdz.TabIndex = 48;
			label16.AutoSize = true;
			label16.Location = new System.Drawing.Point(18, 100);
			label16.Name = "label16";
			label16.Size = new System.Drawing.Size(65, 12);
			label16.TabIndex = 40;
			label16.Text = "建设地址：";
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(307, 519);
			base.Controls.Add(tbJsdw);
			base.Controls.Add(tbJsdz);
			base.Controls.Add(gbRoad);
			base.Controls.Add(gbTx);
			base.Controls.Add(btnCancel);
			base.Controls.Add(btnOk);
			base.Controls.Add(groupBox1);
			base.Controls.Add(tbCaseId);
			base.Controls.Add(tbXmmc);
			base.Controls.Add(label14);
			base.Controls.Add(label16);
			base.Controls.Add(label2);
			base.Controls.Add(label1);
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "FormProjectInfoSetting";
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "项目信息设置";
			gbTx.ResumeLayout(false);
			gbTx.PerformLayout();
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			gbRoad.ResumeLayout(false);
			gbRoad.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
