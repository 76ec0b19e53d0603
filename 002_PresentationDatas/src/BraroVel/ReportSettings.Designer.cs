namespace BraroVel
{
    partial class ReportSettings
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.button_ResetSpecial = new System.Windows.Forms.Button();
            this.button_ResetDigitals = new System.Windows.Forms.Button();
            this.textBox_Natural_Unit = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioButton_DeUnit = new System.Windows.Forms.RadioButton();
            this.radioButton_NaturalUnit = new System.Windows.Forms.RadioButton();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.textBoxExceedPer = new System.Windows.Forms.TextBox();
            this.textBoxExceedAbs = new System.Windows.Forms.TextBox();
            this.checkBoxExceedPercentage = new System.Windows.Forms.CheckBox();
            this.checkBox_HilightExceedings = new System.Windows.Forms.CheckBox();
            this.checkBox_HilightZeros = new System.Windows.Forms.CheckBox();
            this.button_DlgOK = new System.Windows.Forms.Button();
            this.button_DlgCancle = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.button_ResetSpecial);
            this.groupBox1.Controls.Add(this.button_ResetDigitals);
            this.groupBox1.Controls.Add(this.textBox_Natural_Unit);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(13, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(236, 100);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "小数位";
            // 
            // button_ResetSpecial
            // 
            this.button_ResetSpecial.Location = new System.Drawing.Point(117, 68);
            this.button_ResetSpecial.Name = "button_ResetSpecial";
            this.button_ResetSpecial.Size = new System.Drawing.Size(75, 23);
            this.button_ResetSpecial.TabIndex = 3;
            this.button_ResetSpecial.Text = "特殊单位";
            this.button_ResetSpecial.UseVisualStyleBackColor = true;
            this.button_ResetSpecial.Click += new System.EventHandler(this.button_ResetSpecial_Click);
            // 
            // button_ResetDigitals
            // 
            this.button_ResetDigitals.Location = new System.Drawing.Point(24, 68);
            this.button_ResetDigitals.Name = "button_ResetDigitals";
            this.button_ResetDigitals.Size = new System.Drawing.Size(75, 23);
            this.button_ResetDigitals.TabIndex = 2;
            this.button_ResetDigitals.Text = "恢复默认";
            this.button_ResetDigitals.UseVisualStyleBackColor = true;
            this.button_ResetDigitals.Click += new System.EventHandler(this.button_ResetDigitals_Click);
            // 
            // textBox_Natural_Unit
            // 
            this.textBox_Natural_Unit.Location = new System.Drawing.Point(82, 26);
            this.textBox_Natural_Unit.Name = "textBox_Natural_Unit";
            this.textBox_Natural_Unit.Size = new System.Drawing.Size(110, 21);
            this.textBox_Natural_Unit.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(24, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "自然单位";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.radioButton_DeUnit);
            this.groupBox2.Controls.Add(this.radioButton_NaturalUnit);
            this.groupBox2.Location = new System.Drawing.Point(260, 13);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(133, 100);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "单位";
            // 
            // radioButton_DeUnit
            // 
            this.radioButton_DeUnit.AutoSize = true;
            this.radioButton_DeUnit.Location = new System.Drawing.Point(32, 50);
            this.radioButton_DeUnit.Name = "radioButton_DeUnit";
            this.radioButton_DeUnit.Size = new System.Drawing.Size(71, 16);
            this.radioButton_DeUnit.TabIndex = 0;
            this.radioButton_DeUnit.TabStop = true;
            this.radioButton_DeUnit.Text = "定额单位";
            this.radioButton_DeUnit.UseVisualStyleBackColor = true;
            // 
            // radioButton_NaturalUnit
            // 
            this.radioButton_NaturalUnit.AutoSize = true;
            this.radioButton_NaturalUnit.Location = new System.Drawing.Point(33, 26);
            this.radioButton_NaturalUnit.Name = "radioButton_NaturalUnit";
            this.radioButton_NaturalUnit.Size = new System.Drawing.Size(71, 16);
            this.radioButton_NaturalUnit.TabIndex = 0;
            this.radioButton_NaturalUnit.TabStop = true;
            this.radioButton_NaturalUnit.Text = "自然单位";
            this.radioButton_NaturalUnit.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.textBoxExceedPer);
            this.groupBox4.Controls.Add(this.textBoxExceedAbs);
            this.groupBox4.Controls.Add(this.checkBoxExceedPercentage);
            this.groupBox4.Controls.Add(this.checkBox_HilightExceedings);
            this.groupBox4.Controls.Add(this.checkBox_HilightZeros);
            this.groupBox4.Location = new System.Drawing.Point(13, 119);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(380, 100);
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "高亮设置";
            // 
            // textBoxExceedPer
            // 
            this.textBoxExceedPer.Enabled = false;
            this.textBoxExceedPer.Location = new System.Drawing.Point(138, 62);
            this.textBoxExceedPer.Name = "textBoxExceedPer";
            this.textBoxExceedPer.Size = new System.Drawing.Size(155, 21);
            this.textBoxExceedPer.TabIndex = 3;
            // 
            // textBoxExceedAbs
            // 
            this.textBoxExceedAbs.Enabled = false;
            this.textBoxExceedAbs.Location = new System.Drawing.Point(138, 36);
            this.textBoxExceedAbs.Name = "textBoxExceedAbs";
            this.textBoxExceedAbs.Size = new System.Drawing.Size(155, 21);
            this.textBoxExceedAbs.TabIndex = 2;
            // 
            // checkBoxExceedPercentage
            // 
            this.checkBoxExceedPercentage.AutoSize = true;
            this.checkBoxExceedPercentage.Location = new System.Drawing.Point(24, 65);
            this.checkBoxExceedPercentage.Name = "checkBoxExceedPercentage";
            this.checkBoxExceedPercentage.Size = new System.Drawing.Size(114, 16);
            this.checkBoxExceedPercentage.TabIndex = 1;
            this.checkBoxExceedPercentage.Text = "超出百分比（%）";
            this.checkBoxExceedPercentage.UseVisualStyleBackColor = true;
            this.checkBoxExceedPercentage.CheckedChanged += new System.EventHandler(this.checkBoxExceedPercentage_CheckedChanged);
            // 
            // checkBox_HilightExceedings
            // 
            this.checkBox_HilightExceedings.AutoSize = true;
            this.checkBox_HilightExceedings.Location = new System.Drawing.Point(24, 42);
            this.checkBox_HilightExceedings.Name = "checkBox_HilightExceedings";
            this.checkBox_HilightExceedings.Size = new System.Drawing.Size(96, 16);
            this.checkBox_HilightExceedings.TabIndex = 0;
            this.checkBox_HilightExceedings.Text = "超出指标范围";
            this.checkBox_HilightExceedings.UseVisualStyleBackColor = true;
            this.checkBox_HilightExceedings.CheckedChanged += new System.EventHandler(this.checkBox_HilightExceedings_CheckedChanged);
            // 
            // checkBox_HilightZeros
            // 
            this.checkBox_HilightZeros.AutoSize = true;
            this.checkBox_HilightZeros.Location = new System.Drawing.Point(24, 19);
            this.checkBox_HilightZeros.Name = "checkBox_HilightZeros";
            this.checkBox_HilightZeros.Size = new System.Drawing.Size(90, 16);
            this.checkBox_HilightZeros.TabIndex = 0;
            this.checkBox_HilightZeros.Text = "工程量为0项";
            this.checkBox_HilightZeros.UseVisualStyleBackColor = true;
            // 
            // button_DlgOK
            // 
            this.button_DlgOK.Location = new System.Drawing.Point(232, 225);
            this.button_DlgOK.Name = "button_DlgOK";
            this.button_DlgOK.Size = new System.Drawing.Size(75, 23);
            this.button_DlgOK.TabIndex = 5;
            this.button_DlgOK.Text = "确定";
            this.button_DlgOK.UseVisualStyleBackColor = true;
            this.button_DlgOK.Click += new System.EventHandler(this.button_DlgOK_Click);
            // 
            // button_DlgCancle
            // 
            this.button_DlgCancle.Location = new System.Drawing.Point(318, 225);
            this.button_DlgCancle.Name = "button_DlgCancle";
            this.button_DlgCancle.Size = new System.Drawing.Size(75, 23);
            this.button_DlgCancle.TabIndex = 6;
            this.button_DlgCancle.Text = "取消";
            this.button_DlgCancle.UseVisualStyleBackColor = true;
            this.button_DlgCancle.Click += new System.EventHandler(this.button_DlgCancle_Click);
            // 
            // ReportSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(399, 251);
            this.Controls.Add(this.button_DlgCancle);
            this.Controls.Add(this.button_DlgOK);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReportSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "报表设置";
            this.Load += new System.EventHandler(this.ReportSettings_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button button_DlgOK;
        private System.Windows.Forms.Button button_DlgCancle;
        private System.Windows.Forms.Button button_ResetSpecial;
        private System.Windows.Forms.Button button_ResetDigitals;
        private System.Windows.Forms.TextBox textBox_Natural_Unit;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton radioButton_DeUnit;
        private System.Windows.Forms.RadioButton radioButton_NaturalUnit;
        private System.Windows.Forms.CheckBox checkBox_HilightExceedings;
        private System.Windows.Forms.CheckBox checkBox_HilightZeros;
        private System.Windows.Forms.TextBox textBoxExceedPer;
        private System.Windows.Forms.TextBox textBoxExceedAbs;
        private System.Windows.Forms.CheckBox checkBoxExceedPercentage;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
