namespace LansaTec
{
    partial class AboutSoftwareInfo
    {
        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.radTitleBar1 = new Telerik.WinControls.UI.RadTitleBar();
            this.label2 = new System.Windows.Forms.Label();
            this.labTitle = new System.Windows.Forms.Label();
            this.gpBoxLicenceInfo = new Telerik.WinControls.UI.RadGroupBox();
            this.labLicenseInfo = new System.Windows.Forms.Label();
            this.labelExpiryDate = new System.Windows.Forms.Label();
            this.labelExpiryDateValue = new System.Windows.Forms.Label();
            this.rbtnCreateRequest = new Telerik.WinControls.UI.RadButton();
            this.gpBoxGeneralInfo = new Telerik.WinControls.UI.RadGroupBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label_Version = new System.Windows.Forms.Label();
            this.labVersion = new System.Windows.Forms.Label();
            this.labCopyRight = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.gpBoxLicenceInfo.SuspendLayout();
            this.gpBoxGeneralInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // radTitleBar1
            // 
            this.radTitleBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.radTitleBar1.Location = new System.Drawing.Point(0, 0);
            this.radTitleBar1.Name = "radTitleBar1";
            this.radTitleBar1.Size = new System.Drawing.Size(480, 28);
            this.radTitleBar1.Text = "关于";
            // 
            // labTitle
            // 
            this.labTitle.AutoSize = true;
            this.labTitle.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Bold);
            this.labTitle.Location = new System.Drawing.Point(20, 40);
            this.labTitle.Name = "labTitle";
            this.labTitle.Text = "机床单元PLC通讯软件";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(22, 75);
            this.label2.Name = "label2";
            this.label2.Text = "信号命名、PLC读写与队列写入";
            // 
            // gpBoxGeneralInfo
            // 
            this.gpBoxGeneralInfo.Controls.Add(this.pictureBox2);
            this.gpBoxGeneralInfo.Controls.Add(this.label_Version);
            this.gpBoxGeneralInfo.Controls.Add(this.labVersion);
            this.gpBoxGeneralInfo.Controls.Add(this.labCopyRight);
            this.gpBoxGeneralInfo.Controls.Add(this.label3);
            this.gpBoxGeneralInfo.Controls.Add(this.label4);
            this.gpBoxGeneralInfo.Controls.Add(this.label5);
            this.gpBoxGeneralInfo.Location = new System.Drawing.Point(20, 105);
            this.gpBoxGeneralInfo.Name = "gpBoxGeneralInfo";
            this.gpBoxGeneralInfo.Size = new System.Drawing.Size(440, 150);
            this.gpBoxGeneralInfo.Text = "常规信息";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Location = new System.Drawing.Point(15, 25);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(64, 64);
            // 
            // label_Version
            // 
            this.label_Version.AutoSize = true;
            this.label_Version.Location = new System.Drawing.Point(95, 25);
            this.label_Version.Name = "label_Version";
            this.label_Version.Text = "版本号：";
            // 
            // labVersion
            // 
            this.labVersion.AutoSize = true;
            this.labVersion.Location = new System.Drawing.Point(180, 25);
            this.labVersion.Name = "labVersion";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(95, 50);
            this.label3.Name = "label3";
            this.label3.Text = "运行环境：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(180, 50);
            this.label4.Name = "label4";
            this.label4.Text = ".NET Framework 4.8";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(95, 75);
            this.label5.Name = "label5";
            this.label5.Text = "支持PLC：Modbus TCP、西门子S7-1200";
            // 
            // labCopyRight
            // 
            this.labCopyRight.AutoSize = true;
            this.labCopyRight.Location = new System.Drawing.Point(95, 110);
            this.labCopyRight.Name = "labCopyRight";
            this.labCopyRight.Text = "版权所有，保留所有权利。";
            // 
            // gpBoxLicenceInfo
            // 
            this.gpBoxLicenceInfo.Controls.Add(this.labLicenseInfo);
            this.gpBoxLicenceInfo.Controls.Add(this.labelExpiryDate);
            this.gpBoxLicenceInfo.Controls.Add(this.labelExpiryDateValue);
            this.gpBoxLicenceInfo.Controls.Add(this.rbtnCreateRequest);
            this.gpBoxLicenceInfo.Location = new System.Drawing.Point(20, 265);
            this.gpBoxLicenceInfo.Name = "gpBoxLicenceInfo";
            this.gpBoxLicenceInfo.Size = new System.Drawing.Size(440, 110);
            this.gpBoxLicenceInfo.Text = "授权信息";
            // 
            // labLicenseInfo
            // 
            this.labLicenseInfo.AutoSize = true;
            this.labLicenseInfo.Location = new System.Drawing.Point(15, 25);
            this.labLicenseInfo.Name = "labLicenseInfo";
            this.labLicenseInfo.Text = "如需授权，请生成授权请求文件并发送给供应商。";
            // 
            // labelExpiryDate
            // 
            this.labelExpiryDate.AutoSize = true;
            this.labelExpiryDate.Location = new System.Drawing.Point(15, 50);
            this.labelExpiryDate.Name = "labelExpiryDate";
            this.labelExpiryDate.Text = "到期时间：";
            // 
            // labelExpiryDateValue
            // 
            this.labelExpiryDateValue.AutoSize = true;
            this.labelExpiryDateValue.Location = new System.Drawing.Point(100, 50);
            this.labelExpiryDateValue.Name = "labelExpiryDateValue";
            // 
            // rbtnCreateRequest
            // 
            this.rbtnCreateRequest.BackColor = System.Drawing.Color.FromArgb(19, 46, 53);
            this.rbtnCreateRequest.ForeColor = System.Drawing.Color.White;
            this.rbtnCreateRequest.Location = new System.Drawing.Point(280, 70);
            this.rbtnCreateRequest.Name = "rbtnCreateRequest";
            this.rbtnCreateRequest.Size = new System.Drawing.Size(145, 30);
            this.rbtnCreateRequest.Text = "生成授权请求文件";
            this.rbtnCreateRequest.Click += new System.EventHandler(this.rbtnCreateRequest_Click);
            this.rbtnCreateRequest.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.rbtnCreateRequest.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // 
            // AboutSoftwareInfo
            // 
            this.ClientSize = new System.Drawing.Size(480, 390);
            this.Controls.Add(this.gpBoxLicenceInfo);
            this.Controls.Add(this.gpBoxGeneralInfo);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labTitle);
            this.Controls.Add(this.radTitleBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutSoftwareInfo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "关于";
            this.Load += new System.EventHandler(this.AboutSoftwareInfo_Load);
            this.gpBoxLicenceInfo.ResumeLayout(false);
            this.gpBoxLicenceInfo.PerformLayout();
            this.gpBoxGeneralInfo.ResumeLayout(false);
            this.gpBoxGeneralInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
