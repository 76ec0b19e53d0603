using GrapeCity.ActiveReports.Viewer.Win;
namespace BraroVel
{
    partial class ReportContainerForm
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

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.viewer1 = new GrapeCity.ActiveReports.Viewer.Win.Viewer();
            this.SuspendLayout();
            // 
            // viewer1
            // 
            this.viewer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.viewer1.CurrentPage = 0;
            this.viewer1.Location = new System.Drawing.Point(4, 4);
            this.viewer1.Name = "viewer1";
            this.viewer1.PreviewPages = 0;
            // 
            // 
            // 
            var parametersPanel1 = this.viewer1.Sidebar.ParametersPanel;
            parametersPanel1.ContextMenu = null;
            parametersPanel1.Text = "参数";
            parametersPanel1.Width = 200;
            var seachPanel = this.viewer1.Sidebar.SearchPanel;
            seachPanel.ContextMenu = null;
            seachPanel.Text = "查找结果";
            seachPanel.Width = 200;
            var thumbnilsPanel = this.viewer1.Sidebar.ThumbnailsPanel;
            thumbnilsPanel.ContextMenu = null;
            thumbnilsPanel.Text = "页面缩略图";
            thumbnilsPanel.Width = 200;
            var tocPanel = this.viewer1.Sidebar.TocPanel;
            tocPanel.ContextMenu = null;
            tocPanel.Text = "文档结构图";
            tocPanel.Width = 200;
            this.viewer1.Sidebar.Width = 200;
            this.viewer1.Size = new System.Drawing.Size(895, 563);
            this.viewer1.TabIndex = 0;
            this.viewer1.Load += new System.EventHandler(this.viewer1_Load);

            // 
            // ReportContainerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.Controls.Add(this.viewer1);
            this.Name = "ReportContainerForm";
            this.Size = new System.Drawing.Size(899, 567);
            this.Load += new System.EventHandler(this.ReportContainerForm_Load);
            this.ResumeLayout(false);

        }
        private Viewer viewer1;
        #endregion
    }
}
