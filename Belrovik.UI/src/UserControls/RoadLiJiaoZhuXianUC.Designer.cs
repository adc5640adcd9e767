using System;
using System.Collections.Generic;
using System.Linq;

namespace Belrovik.UI.UserControls
{
    public class RoadLiJiaoZhuXianUC : RoadFatherUC
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        string[] cityRoadClass = new string[] { "快速路", "主干路", "次干路", "支路"  };
        string[] gongRoadClass = new string[] { "高速公路", "一级公路", "二级公路", "其他公路"  };
        string[] duanMianStyle = new string[] { "单幅路", "两幅路", "三幅路", "四幅路", "特殊形式" };



        /// <param name="majorType">专业类型</param>
        /// <param name="dicData">显示的数据集合</param>
        /// <param name="isEdit">是否是编辑界面</param>
        public RoadLiJiaoZhuXianUC(string majorType,Dictionary<string,string> dicData = null, bool isEdit = false):base(dicData, majorType, isEdit)
        {
            InitializeComponent();
        }


        /// <summary>
        /// 初始化界面数据
        /// </summary>
        private void InitData()
        {
            //专业类型
            this.tbMajorType.Text = majorType;
            //道路等级
            if(majorType == "城市道路")
            {
                this.cbRoadClass.DataSource = cityRoadClass;

            }
            else
            {
                this.cbRoadClass.DataSource = gongRoadClass;
            }
            
            //横断面形式
            foreach(var item in duanMianStyle)
            {
                this.cbJieDuanMian.Items.Add(item);   
            }
        }

        private void RoadLiJiaoZhuXianUC_Load(object sender, EventArgs e)
        {
            InitData();
            if (isEdit == true)
            {
                #region 编辑界面处理
               
                //道路名称
                var roadName = dicData.First(q => q.Key == "道路名称").Value;
                if (!string.IsNullOrEmpty(roadName))
                {
                    this.tbRoadName.Text = roadName;
                }
                else
                {
                    this.tbRoadName.Text = "";
                }
                //道路等级
                var roadClass = dicData.First(q => q.Key == "道路等级").Value;
                if (!string.IsNullOrEmpty(roadClass))
                {
                    this.cbRoadClass.SelectedItem = roadClass;
                }
                else
                {
                    this.cbRoadClass.SelectedIndex = 0;
                }
                //横断面形式
                var jDMStyle = dicData.First(q => q.Key == "横断面形式").Value;
                if (!string.IsNullOrEmpty(jDMStyle))
                {
                    this.cbJieDuanMian.SelectedItem = jDMStyle;
                }
                else
                {
                    this.cbJieDuanMian.SelectedIndex = 0;
                }
                #endregion
            }
            else
            {
                #region 新建界面处理
                this.cbRoadClass.SelectedIndex = 0;
                this.cbJieDuanMian.SelectedIndex = 0;
                #endregion
            }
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
                dicData.Add("道路名称", this.tbRoadName.Text.Trim());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请填写正确的道路名称");
                return false;
            }
            dicData.Add("专业类型", this.tbMajorType.Text.Trim());
            if (!string.IsNullOrEmpty(this.cbRoadClass.SelectedItem.ToString()))
            {
                dicData.Add("道路等级", this.cbRoadClass.SelectedItem.ToString());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请选择道路等级");
                return false;
            }

            if (!string.IsNullOrEmpty(this.cbJieDuanMian.SelectedItem.ToString()))
            {
                dicData.Add("横断面形式", this.cbJieDuanMian.SelectedItem.ToString());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请选择横断面形式");
                return false;
            }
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
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tbRoadName = new System.Windows.Forms.TextBox();
            this.cbJieDuanMian = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.cbRoadClass = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbMajorType = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.tbRoadName);
            this.groupBox3.Controls.Add(this.cbJieDuanMian);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.cbRoadClass);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.tbMajorType);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.Location = new System.Drawing.Point(6, 5);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(271, 152);
            this.groupBox3.TabIndex = 44;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "立交主线中心线";
            // 
            // tbRoadName
            // 
            this.tbRoadName.Location = new System.Drawing.Point(128, 29);
            this.tbRoadName.Name = "tbRoadName";
            this.tbRoadName.Size = new System.Drawing.Size(137, 21);
            this.tbRoadName.TabIndex = 18;
            // 
            // cbJieDuanMian
            // 
            this.cbJieDuanMian.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbJieDuanMian.FormattingEnabled = true;
            this.cbJieDuanMian.Location = new System.Drawing.Point(128, 107);
            this.cbJieDuanMian.Name = "cbJieDuanMian";
            this.cbJieDuanMian.Size = new System.Drawing.Size(137, 20);
            this.cbJieDuanMian.TabIndex = 17;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(13, 110);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(77, 12);
            this.label10.TabIndex = 16;
            this.label10.Text = "横断面形式：";
            // 
            // cbRoadClass
            // 
            this.cbRoadClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRoadClass.FormattingEnabled = true;
            this.cbRoadClass.Location = new System.Drawing.Point(128, 81);
            this.cbRoadClass.Name = "cbRoadClass";
            this.cbRoadClass.Size = new System.Drawing.Size(137, 20);
            this.cbRoadClass.TabIndex = 15;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(13, 84);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(65, 12);
            this.label11.TabIndex = 14;
            this.label11.Text = "道路等级：";
            // 
            // tbMajorType
            // 
            this.tbMajorType.Location = new System.Drawing.Point(128, 54);
            this.tbMajorType.Name = "tbMajorType";
            this.tbMajorType.Size = new System.Drawing.Size(137, 21);
            this.tbMajorType.TabIndex = 13;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(13, 55);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(65, 12);
            this.label12.TabIndex = 3;
            this.label12.Text = "专业类型：";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(13, 32);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(101, 12);
            this.label13.TabIndex = 0;
            this.label13.Text = "道路名称(编号)：";
            // 
            // RoadLiJiaoZhuXianUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox3);
            this.Name = "RoadLiJiaoZhuXianUC";
            this.Size = new System.Drawing.Size(284, 160);
            this.Load += new System.EventHandler(this.RoadLiJiaoZhuXianUC_Load);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ComboBox cbJieDuanMian;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox cbRoadClass;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox tbMajorType;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox tbRoadName;
    }
}
