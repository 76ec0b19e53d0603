namespace BraroVel
{
    partial class ReportpreviewForm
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
            this.Reportviewer = new GrapeCity.ActiveReports.Viewer.Win.Viewer();
            this.SuspendLayout();
            // 
            // Reportviewer
            // 
            this.Reportviewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Reportviewer.Name = "Reportviewer";
            this.Reportviewer.TabIndex = 0;
            // 
            // ReportpreviewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.Reportviewer);
            this.Name = "ReportpreviewForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.ReportpreviewForm_Load);
            this.ResumeLayout(false);

        }

        #endregion

        public GrapeCity.ActiveReports.Viewer.Win.Viewer Reportviewer;
    }
}
