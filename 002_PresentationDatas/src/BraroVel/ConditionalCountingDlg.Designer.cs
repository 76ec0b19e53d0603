namespace BraroVel
{
    partial class ConditionalCountingDlg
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
            this.treeView_Floors = new BraroVel.TreeViewSolveDbClickBug();
            this.treeView_Cats = new BraroVel.TreeViewSolveDbClickBug();
            this.label_FilterText = new System.Windows.Forms.Label();
            this.textBox_FilterText = new System.Windows.Forms.TextBox();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // treeView_Floors
            // 
            this.treeView_Floors.Location = new System.Drawing.Point(12, 12);
            this.treeView_Floors.Name = "treeView_Floors";
            this.treeView_Floors.Size = new System.Drawing.Size(180, 300);
            this.treeView_Floors.TabIndex = 0;
            // 
            // treeView_Cats
            // 
            this.treeView_Cats.Location = new System.Drawing.Point(204, 12);
            this.treeView_Cats.Name = "treeView_Cats";
            this.treeView_Cats.Size = new System.Drawing.Size(220, 300);
            this.treeView_Cats.TabIndex = 1;
            // 
            // label_FilterText
            // 
            this.label_FilterText.AutoSize = true;
            this.label_FilterText.Location = new System.Drawing.Point(12, 327);
            this.label_FilterText.Name = "label_FilterText";
            this.label_FilterText.Size = new System.Drawing.Size(53, 12);
            this.label_FilterText.Text = "项目名称";
            // 
            // textBox_FilterText
            // 
            this.textBox_FilterText.Location = new System.Drawing.Point(80, 323);
            this.textBox_FilterText.Name = "textBox_FilterText";
            this.textBox_FilterText.Size = new System.Drawing.Size(344, 21);
            this.textBox_FilterText.TabIndex = 2;
            // 
            // button_OK
            // 
            this.button_OK.Location = new System.Drawing.Point(268, 356);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 23);
            this.button_OK.TabIndex = 3;
            this.button_OK.Text = "确定";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.Location = new System.Drawing.Point(349, 356);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 23);
            this.button_Cancel.TabIndex = 4;
            this.button_Cancel.Text = "取消";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // ConditionalCountingDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(436, 391);
            this.Controls.Add(this.treeView_Floors);
            this.Controls.Add(this.treeView_Cats);
            this.Controls.Add(this.label_FilterText);
            this.Controls.Add(this.textBox_FilterText);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConditionalCountingDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "条件统计";
            this.Load += new System.EventHandler(this.ConditionalCountingDlg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private BraroVel.TreeViewSolveDbClickBug treeView_Floors;
        private BraroVel.TreeViewSolveDbClickBug treeView_Cats;
        private System.Windows.Forms.Label label_FilterText;
        private System.Windows.Forms.TextBox textBox_FilterText;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Cancel;
    }
}
