namespace BraroVel
{
    partial class SpecialUnitDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGridView_Units = new System.Windows.Forms.DataGridView();
            this.columnUnit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnDigits = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.button_DlgOK = new System.Windows.Forms.Button();
            this.button_DlgCancle = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Units)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView_Units
            // 
            this.dataGridView_Units.AllowUserToAddRows = false;
            this.dataGridView_Units.AllowUserToDeleteRows = false;
            this.dataGridView_Units.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnUnit,
            this.columnDigits});
            this.dataGridView_Units.Location = new System.Drawing.Point(12, 12);
            this.dataGridView_Units.Name = "dataGridView_Units";
            this.dataGridView_Units.RowHeadersVisible = false;
            this.dataGridView_Units.Size = new System.Drawing.Size(260, 380);
            this.dataGridView_Units.TabIndex = 0;
            // 
            // columnUnit
            // 
            this.columnUnit.HeaderText = "单位";
            this.columnUnit.Name = "columnUnit";
            this.columnUnit.ReadOnly = true;
            // 
            // columnDigits
            // 
            this.columnDigits.HeaderText = "小数位";
            this.columnDigits.Name = "columnDigits";
            // 
            // button_DlgOK
            // 
            this.button_DlgOK.Location = new System.Drawing.Point(116, 404);
            this.button_DlgOK.Name = "button_DlgOK";
            this.button_DlgOK.Size = new System.Drawing.Size(75, 23);
            this.button_DlgOK.TabIndex = 1;
            this.button_DlgOK.Text = "确定";
            this.button_DlgOK.UseVisualStyleBackColor = true;
            this.button_DlgOK.Click += new System.EventHandler(this.button_DlgOK_Click);
            // 
            // button_DlgCancle
            // 
            this.button_DlgCancle.Location = new System.Drawing.Point(197, 404);
            this.button_DlgCancle.Name = "button_DlgCancle";
            this.button_DlgCancle.Size = new System.Drawing.Size(75, 23);
            this.button_DlgCancle.TabIndex = 2;
            this.button_DlgCancle.Text = "取消";
            this.button_DlgCancle.UseVisualStyleBackColor = true;
            this.button_DlgCancle.Click += new System.EventHandler(this.button_DlgCancle_Click);
            // 
            // SpecialUnitDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 439);
            this.Controls.Add(this.dataGridView_Units);
            this.Controls.Add(this.button_DlgOK);
            this.Controls.Add(this.button_DlgCancle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SpecialUnitDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "特殊单位";
            this.Load += new System.EventHandler(this.SpecialUnitDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Units)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridView_Units;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnUnit;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnDigits;
        private System.Windows.Forms.Button button_DlgOK;
        private System.Windows.Forms.Button button_DlgCancle;
    }
}
