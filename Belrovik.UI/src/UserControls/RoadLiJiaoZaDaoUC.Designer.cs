using System;
using System.Collections.Generic;
using System.Linq;

namespace Belrovik.UI.UserControls
{
    public class RoadLiJiaoZaDaoUC : RoadFatherUC
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public RoadLiJiaoZaDaoUC(List<string> lijiaoNames,string majorType, Dictionary<string, string> dicData = null, bool isEdit = false):base(dicData, majorType, isEdit)
        {
            InitializeComponent();
            cbLijiaoName.DataSource = lijiaoNames;
        }


        /// <summary>
        /// 初始化界面数据
        /// </summary>
        private void InitData()
        {
            if (isEdit == true)
            {
                #region 编辑界面处理
                //立交名称
                var lijiaoName = dicData.First(q => q.Key == "立交名称").Value;
                if (!string.IsNullOrEmpty(lijiaoName))
                {
                    this.cbLijiaoName.SelectedItem = lijiaoName;
                }
                else
                {
                    this.cbLijiaoName.SelectedIndex = 0;
                }
                //匝道名称
                var roadName = dicData.First(q => q.Key == "匝道名称").Value;
                if (!string.IsNullOrEmpty(roadName))
                {
                    this.tbRoadName.Text = roadName;
                }
                else
                {
                    this.tbRoadName.Text = "";
                }
                //机动车道类型
                var cheDaoType = dicData.First(q => q.Key == "机动车道类型").Value;
                if (!string.IsNullOrEmpty(cheDaoType))
                {
                    this.cbCheDaoType.SelectedItem = cheDaoType;
                }
                else
                {
                    this.cbCheDaoType.SelectedIndex = 0;
                }
                //机动车道数量
                var cheDaoCount = dicData.First(q => q.Key == "机动车道数量").Value;
                if (!string.IsNullOrEmpty(cheDaoCount))
                {
                    this.numCheDaoCount.Value = Convert.ToDecimal(cheDaoCount);
                }
                else
                {
                    this.numCheDaoCount.Value =1;
                }
                #endregion
            }
            else
            {
                #region 新建界面处理
                this.cbCheDaoType.SelectedIndex = 0;
                if (this.cbLijiaoName.Items.Count > 0) this.cbLijiaoName.SelectedIndex = 0;
                this.numCheDaoCount.Value = 1;
                #endregion
            }
        }

        private void RoadLiJiaoZaDaoUC_Load(object sender, EventArgs e)
        {
            InitData();
        }

        /// <summary>
        /// 重写父类的获取数据
        /// </summary>
        /// <returns></returns>
        public override bool GetUIData()
        {
            dicData.Clear();
            if (!string.IsNullOrEmpty(this.tbRoadName.Text.Trim()))
            {
                dicData.Add("匝道名称", this.tbRoadName.Text.Trim());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请填写正确的匝道名称");
                return false;
            }

            if (!string.IsNullOrEmpty(this.cbCheDaoType.SelectedItem.ToString()))
            {
                dicData.Add("机动车道类型", this.cbCheDaoType.SelectedItem.ToString());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请选择机动车道类型");
                return false;
            }

            if (this.cbLijiaoName.SelectedItem != null && !string.IsNullOrEmpty(this.cbLijiaoName.SelectedItem.ToString()))
            {
                dicData.Add("立交名称", this.cbLijiaoName.SelectedItem.ToString());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请先在项目信息设置中设置立交名称再定义立交匝道中心线。");
                return false;
            }
            dicData.Add("机动车道数量", this.numCheDaoCount.Value.ToString());
            return true;
        }
 

        #region 组件设计器生成的代码

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.tbRoadName = new System.Windows.Forms.TextBox();
            this.numCheDaoCount = new System.Windows.Forms.NumericUpDown();
            this.cbCheDaoType = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cbLijiaoName = new System.Windows.Forms.ComboBox();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCheDaoCount)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.tbRoadName);
            this.groupBox4.Controls.Add(this.numCheDaoCount);
            this.groupBox4.Controls.Add(this.cbLijiaoName);
            this.groupBox4.Controls.Add(this.cbCheDaoType);
            this.groupBox4.Controls.Add(this.label14);
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Controls.Add(this.label15);
            this.groupBox4.Controls.Add(this.label16);
            this.groupBox4.Location = new System.Drawing.Point(2, 2);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(271, 138);
            this.groupBox4.TabIndex = 45;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "立交匝道中心线";
            // 
            // tbRoadName
            // 
            this.tbRoadName.Location = new System.Drawing.Point(128, 52);
            this.tbRoadName.Name = "tbRoadName";
            this.tbRoadName.Size = new System.Drawing.Size(137, 21);
            this.tbRoadName.TabIndex = 23;
            // 
            // numCheDaoCount
            // 
            this.numCheDaoCount.Location = new System.Drawing.Point(128, 105);
            this.numCheDaoCount.Name = "numCheDaoCount";
            this.numCheDaoCount.Size = new System.Drawing.Size(137, 21);
            this.numCheDaoCount.TabIndex = 22;
            this.numCheDaoCount.Value = new decimal(new int[] {
            6,
            0,
            0,
            0});
            // 
            // cbCheDaoType
            // 
            this.cbCheDaoType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCheDaoType.FormattingEnabled = true;
            this.cbCheDaoType.Items.AddRange(new object[] {
            "单向",
            "双向"});
            this.cbCheDaoType.Location = new System.Drawing.Point(128, 79);
            this.cbCheDaoType.Name = "cbCheDaoType";
            this.cbCheDaoType.Size = new System.Drawing.Size(137, 20);
            this.cbCheDaoType.TabIndex = 19;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(13, 82);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(89, 12);
            this.label14.TabIndex = 18;
            this.label14.Text = "机动车道类型：";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(13, 107);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(89, 12);
            this.label15.TabIndex = 14;
            this.label15.Text = "机动车道数量：";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(13, 55);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(101, 12);
            this.label16.TabIndex = 0;
            this.label16.Text = "匝道名称(编号)：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "立交名称：";
            // 
            // cbLijiaoName
            // 
            this.cbLijiaoName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLijiaoName.FormattingEnabled = true;
            this.cbLijiaoName.Items.AddRange(new object[] {
            "单向",
            "双向"});
            this.cbLijiaoName.Location = new System.Drawing.Point(128, 25);
            this.cbLijiaoName.Name = "cbLijiaoName";
            this.cbLijiaoName.Size = new System.Drawing.Size(137, 20);
            this.cbLijiaoName.TabIndex = 19;
            // 
            // RoadLiJiaoZaDaoUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox4);
            this.Name = "RoadLiJiaoZaDaoUC";
            this.Size = new System.Drawing.Size(280, 151);
            this.Load += new System.EventHandler(this.RoadLiJiaoZaDaoUC_Load);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCheDaoCount)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.NumericUpDown numCheDaoCount;
        private System.Windows.Forms.ComboBox cbCheDaoType;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox tbRoadName;
        private System.Windows.Forms.ComboBox cbLijiaoName;
        private System.Windows.Forms.Label label1;
    }
}
