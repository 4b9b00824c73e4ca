/*
 * About dialog that shows the license expiry and the program version, and can write a license
 * request file. On load it fills the expiry label from ConfigDfn.strExpiredTime and the version
 * label from the entry assembly's file version. The request button saves the two codes from
 * GetSystemInfo as one line in a .key file the user picks. Shared hover handlers recolor the
 * Telerik buttons.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using BaseFunction;
using Covert;

namespace LansaTec
{
    public partial class AboutSoftwareInfo : Telerik.WinControls.UI.ShapedForm
    {
        private Telerik.WinControls.UI.RadTitleBar radTitleBar1;
        private Label label2;
        private Label labTitle;
        private Telerik.WinControls.UI.RadGroupBox gpBoxLicenceInfo;
        private Label labelExpiryDate;
        private Label labLicenseInfo;
        private Label labelExpiryDateValue;
        private Telerik.WinControls.UI.RadGroupBox gpBoxGeneralInfo;
        private PictureBox pictureBox2;
        private Label label_Version;
        private Label labCopyRight;
        private Label label3;
        private Label labVersion;
 
        private Telerik.WinControls.UI.RadButton rbtnCreateRequest;
        private Label label4;
        private Label label5;
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public AboutSoftwareInfo()
        {
            InitializeComponent();
        }

        private void AboutSoftwareInfo_Load(object sender, EventArgs e)
        {
            labelExpiryDateValue.Text = ConfigDfn.strExpiredTime;
            labVersion.Text = AssemblyFileVersion;
        }

        /// <summary>
        /// Reads the version from the metadata of the assembly containing this code. This can
        /// differ from AssemblyFileVersion, which reads the entry program's file version resource.
        /// </summary>
        public string AssemblyVersion//程序集版本号
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        public string AssemblyFileVersion//程序集文件版本号
        {
            get
            {
                // Assembly.GetEntryAssembly is the started executable, so the label shows the
                // program's file version rather than this library's.
                return FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).FileVersion;
            }
        }

        private void rbtnCreateRequest_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.DefaultExt = ".key";
                saveFileDialog.Filter = "KEY (*.key)|*.key";
                saveFileDialog.FileName = "Request.key";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Append is false, so an existing file of the same name is overwritten.
                    using (StreamWriter sw = new StreamWriter(saveFileDialog.FileName, false, System.Text.Encoding.Default))
                    {
                        
                        // The two codes are written back to back on a single line with no
                        // separator.
                        sw.WriteLine(GetSystemInfo.GetCode1() + GetSystemInfo.GetCode2());
                        sw.Dispose();
                        MessageBox.Show("授权请求文件，保存成功！");
                    }
                }
                else
                {
                    // A cancelled dialog is only traced; the user sees no message.
                    MyBase.TraceWriteLine("授权请求文件未生成——取消");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("授权请求文件生成出错：" + ex.ToString());
            }
        }

        private void btn_MouseHover(object sender, EventArgs e)
        {
            // Shared by the form's buttons: hovering sets a lighter background, and btn_MouseLeave
            // restores the darker one.
            var btn = sender as Telerik.WinControls.UI.RadButton;
            btn.BackColor = Color.FromArgb(0, 151, 186);
        }

        private void btn_MouseLeave(object sender, EventArgs e)
        {
            var btn = sender as Telerik.WinControls.UI.RadButton;
            btn.BackColor = Color.FromArgb(19, 46, 53);
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created items and is disposed only when disposing is true
            // and it was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
