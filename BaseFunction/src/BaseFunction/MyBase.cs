/*
 * Collects general helpers for a WinForms application: trimming the working set of this or other
 * processes, killing processes by name, and emptying or copying folders. It also finds controls by
 * name, builds small modal input and three-button dialogs, moves the cursor and writes status
 * text. TraceWriteLine is the common logging path: AddDebugText, AddDebugTextToRTB, KillSoftware
 * and DeleteAllFiles all send their messages through it. It also copies each line into the static
 * rleMessage element when one is assigned. Every member is static, so rleMessage is shared by all
 * callers in the process.
 */
using Telerik.WinControls.UI;
using Telerik.WinControls;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System;
using System.Collections;
using System.IO;

namespace BaseFunction
{//实现各种通用功能，包括内存，清理，按键，软件操作，软件遍历控件，显示文字，消息框输入框，系统相关调用API函数等
    public class MyBase
    {

        /// <summary>
        /// Optional status-bar element; when set, TraceWriteLine mirrors every logged line into it
        /// on the thread of the control that hosts it.
        /// </summary>
        public static RadLabelElement rleMessage;
        #region Win API部分

        /// <summary>
        /// Passing -1 for both sizes asks Windows to remove as many pages as possible from the
        /// process's working set.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize")]
        public extern static int SetProcessWorkingSetSize(IntPtr process, int minSize, int maxSize);


        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SetCursorPos")]
        private static extern bool SetCursorPos(
          int x,  // X 坐标（屏幕坐标）
          int y   // Y 坐标（屏幕坐标）
        );
        #endregion
        #region 清除内存部分
        /// <summary>
        /// The collection and the finalizer wait run first, so freed managed memory is released
        /// before the trim. Trimmed pages are paged back in as soon as they are touched again.
        /// </summary>
        public static void ClearMemory()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
            }

        }

        /// <summary>
        /// Applies the same trim to every running process named "PCDLRN". No exception handling
        /// surrounds the loop, so a process whose handle can't be obtained stops the remaining
        /// ones.
        /// </summary>
        public static void ClearMemory_PCDMIS()
        {
            System.Diagnostics.Process[] proc = System.Diagnostics.Process.GetProcessesByName("PCDLRN");
            for (int i = 0; i < proc.Length; i++)
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    SetProcessWorkingSetSize(proc[i].Handle, -1, -1);
                }
            }

        }
        #endregion

        #region 软件操作部分

        //杀掉进程
        public static void KillSoftware(string strSoftwareName)
        {
            System.Diagnostics.Process[] prs = System.Diagnostics.Process.GetProcesses();
            foreach (Process pr in prs)
            {
                try
                {

                    // ProcessName has no ".exe" extension, so strSoftwareName must be given
                    // without it. The match ignores case, and every matching process is killed.
                    if (pr.ProcessName.ToLower() == strSoftwareName.ToLower())
                    {
                        pr.Kill();
                    }
                }
                catch (Exception ex)
                {
                    // A failure is logged and the loop goes on with the next process.
                    MyBase.TraceWriteLine("Kill " + strSoftwareName + " Failed: " + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Empties strPath but keeps the folder itself, and subfolders are deleted recursively. The
        /// first item that can't be deleted ends the loop and leaves later items in place. That
        /// error is logged rather than thrown.
        /// </summary>
        public static void DeleteAllFiles(string strPath)
        {
            try
            {
                DirectoryInfo diPath = new DirectoryInfo(strPath);
                FileSystemInfo[] fs = diPath.GetFileSystemInfos();
                foreach (FileSystemInfo s in fs)
                {
                    if (s is DirectoryInfo)
                    {
                        DirectoryInfo dir = new DirectoryInfo(s.FullName);
                        dir.Delete(true);
                    }
                    else System.IO.File.Delete(s.FullName);
                }
                // The success line is logged only after every item has been removed.
                MyBase.TraceWriteLine("首次启动软件，遍历删除路径：" + strPath + "下的文件全部删除");
            }
            catch (Exception ex)
            {
                MyBase.TraceWriteLine("遍历删除路径：" + strPath + "下的文件失败：" + ex.ToString());
            }
        }

        //通过遍历主窗体的Control控件
        public static object GetControlInstance(object obj, string strControlName, System.Windows.Forms.Form mainForm)
        {

            System.Collections.IEnumerator myEnum = null;
            System.Windows.Forms.Control curCon = null;
            object o = null;
            // When obj has the main form's type, the search runs through mainForm's Controls
            // rather than obj's own. Otherwise obj must be a Control, or the cast throws.
            if (obj.GetType() == mainForm.GetType())
            {
                myEnum = mainForm.Controls.GetEnumerator();
            }
            else
            {
                myEnum = ((Control)obj).Controls.GetEnumerator();
            }
            while (myEnum.MoveNext())
            {
                curCon = (System.Windows.Forms.Control)myEnum.Current;

                // Containers are searched depth-first before their own name is checked, so a
                // container whose name matches is returned only if none of its children match.
                if (curCon.HasChildren == true)
                {
                    // Each child is passed back in as obj, so the whole control tree is covered.
                    // The result is the first match in depth-first order, or null when no control
                    // has the name.
                    o = MyBase.GetControlInstance(curCon, strControlName, mainForm);
                    if (o == null && curCon.Name != strControlName)
                    {
                        continue;
                    }
                    return o ?? curCon;
                }
                if (curCon.Name == strControlName)
                {
                    return curCon;
                }

            }
            return null;
        }


        /// <summary>
        /// Checks only the direct children of obj, without recursion, and returns the first whose
        /// Name matches, or null.
        /// </summary>
        public static object GetChildControl(object obj, string strControlName)
        {

            System.Collections.IEnumerator myEnum = null;
            System.Windows.Forms.Control curCon = null;

            myEnum = ((Control)obj).Controls.GetEnumerator();

            while (myEnum.MoveNext())
            {
                curCon = (System.Windows.Forms.Control)myEnum.Current;

                if (curCon.Name == strControlName)
                {
                    return curCon;
                }


            }
            return null;
        }

        #endregion


        #region 功能函数


        #region 各种显示文字函数
        //调试正常用该方法添加调试文字
        public static void AddDebugText(TextBox tb, string str, int length = 200)
        {//用该方法添加调试文字。允许在子线程中使用

            try
            {
                // The line is logged before the box is touched, so it reaches the trace even if
                // updating the box fails.
                TraceWriteLine(str);//将运行信息写日志

                string temptime = DateTime.Now.ToString("HH:mm:ss") + "--";
                // Each entry gets a time prefix, e.g. "14:05:09--started", and a line break. The
                // caret then moves to the end so the newest line stays in view.
                tb.Text = tb.Text + temptime + str;
                tb.Text += "\r\n";
                tb.Select(tb.TextLength, 0);
                tb.ScrollToCaret();
                //如果文本框字符超限,清除防止过载
                // 设定显示屏幕文字小于设定字符范围
                if (tb.Lines.Length > length)
                {
                    // The whole box is emptied rather than trimmed, so the next entry starts on a
                    // blank box.
                    tb.Clear();
                }

            }
            finally
            {



            }
        }

        public static void AddDebugTextToRTB(RichTextBox RTB, string str, System.Drawing.Color m_Color = new System.Drawing.Color())
        {
            try
            {
                TraceWriteLine(str);//将运行信息写日志
                // The update is queued with BeginInvoke, so the method returns before the text
                // appears and may be called from any thread. If the box has no handle yet,
                // BeginInvoke throws and the empty catch drops the message, though it has already
                // been logged.
                RTB.BeginInvoke(new EventHandler(delegate   //增加divided方法执行显示，防止多线程时界面卡界面，报SystemNullException
                {
                    Color color = Color.Black;

                    // A default Color equals Color.Empty and means no colour was chosen. Text then
                    // turns red when it contains an error, exception or failure word, dark orange
                    // for a warning word, and stays black otherwise. An explicit colour, even
                    // Color.Black, is used as given.
                    if (m_Color == new Color())//颜色传值为空时根据信息判断
                    {
                        if (str.ToUpper().Contains("ERROR") || str.ToUpper().Contains("错误") || str.ToUpper().Contains("出错") || str.ToUpper().Contains("EXCEPTION") || str.ToUpper().Contains("异常") || str.ToUpper().Contains("失败"))
                        {
                            color = Color.Red;
                        }
                        else if (str.ToUpper().Contains("WARNING") || str.ToUpper().Contains("警告"))
                        {
                            color = Color.DarkOrange;
                        }  
                        
                    }
                    else
                    {
                    color = m_Color;
                    }
                
                    string strTemp = str + System.Environment.NewLine;

                    RTB.SelectionStart = RTB.TextLength;
                    // An empty message is written as a single space, so it still takes its own
                    // line.
                    if (string.IsNullOrEmpty(str))
                        RichTextUnit.SetText(RTB, " " + System.Environment.NewLine, color);
                    else
                        RichTextUnit.SetText(RTB, strTemp, color);
                    // Above 2000 lines the first half of the characters is removed.
                    if (RTB.Lines.Length > 2000)
                    {
                        // The cut is by characters, not lines: with 80,000 characters the first
                        // 40,000 are removed, which can split a line.
                        RTB.Select(0, RTB.TextLength / 2);
                        RTB.SelectedText = "";
                    }
                    RTB.ScrollToCaret();
                }));
            }
            catch { }
        }

        //SQL化改后的调试文字显示
        public static void TraceWriteLine(string str)
        {
            // All exceptions are swallowed, so logging never fails its caller.
            try
            {
                // Text is set on the thread that owns the control hosting the status element.
                RadLabelElement label = rleMessage;
                // The null-conditional chain lets logging run with no status element assigned, or
                // with one not yet attached to a control.
                Control host = label?.ElementTree?.Control;
                if (host != null && host.InvokeRequired)
                    host.BeginInvoke(new EventHandler(delegate { label.Text = str; }));
                else if (label != null)
                    label.Text = str;

                //将运行信息写日志
                System.Diagnostics.Trace.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "--" + str);//打印日志信息
                System.Diagnostics.Trace.Unindent();//清除运行缩进并将 System.Diagnostics.Trace.IndentLevel 重置为 0。如果需要写入消息，则将写入消息。
                // Flushing after each line passes it to the listeners at once instead of leaving
                // it buffered.
                System.Diagnostics.Trace.Flush();//将缓冲区中存在的消息写入侦听器并清除侦听器，使其不再监视跟踪输出。
            }
            catch
            {

            }

        }
        #endregion

        #region 消息框输入框
        public static string InputBox(string Caption, string Hint, string DefaultTxt, string btn1 = "OK", string btn2 = "Cancel", char Strstyle = '*', bool bShowData = false)
        {
            // A zero char stands for no mask and is replaced with '*'. The mask applies only when
            // bShowData is false.
            if (Strstyle == 0) Strstyle = '*';
            Form objform = new Form();
            objform.MinimizeBox = false;
            objform.MaximizeBox = false;
            objform.FormBorderStyle = FormBorderStyle.FixedDialog;
            objform.StartPosition = FormStartPosition.CenterScreen;
            objform.Width = 230;
            objform.Height = 170;
            objform.Text = Caption;
            objform.Font = new System.Drawing.Font("宋体", 16, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));

            Label txt = new Label();
            txt.Text = Hint;
            txt.Left = 10;
            txt.Top = 20;
            txt.Parent = objform;
            txt.AutoSize = true;

            TextBox dat = new TextBox();
            dat.Left = 30;
            dat.Top = 45;
            dat.Width = 165;
            dat.Parent = objform;
            dat.Text = DefaultTxt;
            if (!bShowData) dat.PasswordChar = Strstyle;
            dat.SelectAll();

            System.Windows.Forms.Button okbtn = new System.Windows.Forms.Button();
            okbtn.Left = 30;
            okbtn.Top = 80;
            okbtn.Height = 30;
            okbtn.Parent = objform;
            okbtn.Text = btn1;
            objform.AcceptButton = okbtn;
            okbtn.DialogResult = DialogResult.OK;

            System.Windows.Forms.Button cancelbtn = new System.Windows.Forms.Button();
            cancelbtn.Left = 120;
            cancelbtn.Top = 80;
            cancelbtn.Height = 30;
            cancelbtn.Parent = objform;
            cancelbtn.Text = btn2;
            cancelbtn.DialogResult = DialogResult.Cancel;

            try
            {
                // The text is read before the finally disposes the form, so OK returns what was
                // typed. Cancel or closing the window returns null.
                if (objform.ShowDialog() == DialogResult.OK)
                {
                    return dat.Text;
                }
                else return null;
            }
            finally
            {
                objform.Dispose();
            }

        }

        /// <summary>
        /// Returns 1 for the first button, 2 for the second, and 0 for the third or when the window
        /// is closed. iColor 1 gives the message area a red background. Inside this class the name
        /// MessageBox refers to this method, which is why CopyFiles spells out
        /// System.Windows.Forms.MessageBox.
        /// </summary>
        public static int MessageBox(string strError, string Caption, string btnName1 = "YES", string btnName2 = "NO", string btnName3 = "Cancel", int iColor = 0)
        {
            Form objform = new Form();
            objform.MinimizeBox = false;
            objform.MaximizeBox = false;
            objform.FormBorderStyle = FormBorderStyle.FixedDialog;
            objform.StartPosition = FormStartPosition.CenterScreen;
            objform.Width = 480;
            objform.Height = 300;
            objform.Text = Caption;
            objform.Font = new System.Drawing.Font("宋体", 16, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));

            TextBox txt = new TextBox();
            txt.Parent = objform;
            txt.Text = strError;
            txt.Multiline = true;
            txt.ScrollBars = ScrollBars.Vertical;
            txt.Location = new Point(20, 20);
            txt.Size = new Size(440, 170);
            txt.TextAlign = HorizontalAlignment.Center;
            txt.Font = new System.Drawing.Font("宋体", 20, FontStyle.Regular, GraphicsUnit.Pixel);
            if (iColor == 1)
                txt.BackColor = Color.Red;

            System.Windows.Forms.Button okbtn = new System.Windows.Forms.Button();
            okbtn.Location = new Point(30, 210);
            okbtn.Size = new Size(100, 40);
            okbtn.Parent = objform;
            okbtn.Text = btnName1;
            okbtn.DialogResult = DialogResult.Yes;
            objform.AcceptButton = okbtn;

            System.Windows.Forms.Button NOBtn = new System.Windows.Forms.Button();
            NOBtn.Location = new Point(190, 210);
            NOBtn.Size = new Size(100, 40);
            NOBtn.Parent = objform;
            NOBtn.Text = btnName2;
            NOBtn.DialogResult = DialogResult.No;
            objform.AcceptButton = NOBtn;

            System.Windows.Forms.Button cancelbtn = new System.Windows.Forms.Button();
            cancelbtn.Location = new Point(350, 210);
            cancelbtn.Size = new Size(100, 40);
            cancelbtn.Parent = objform;
            cancelbtn.Text = btnName3;
            cancelbtn.DialogResult = DialogResult.Cancel;
            // Enter chooses the first button.
            objform.AcceptButton = okbtn;
            try
            {
                // Selecting the first button gives it focus when the dialog opens.
                okbtn.Select();

                switch (objform.ShowDialog())
                {
                    //Yes键
                    case DialogResult.Yes:
                        return 1;

                    //No键
                    case DialogResult.No:
                        return 2;

                    //Cancel键
                    default:
                        return 0;
                }
            }
            finally
            {
                objform.Dispose();
            }

        }
        #endregion

        #region 系统引用
        //坐标置为零，相同坐标双击矢量软件会闪退，该方法规避该问题
        public static void SetCursorPosXY(int dx, int dy)
        {
            // Screen coordinates go straight to the Win32 call; the Point overload does the same
            // through Cursor.Position.
            SetCursorPos(dx, dy);
        }
        public static void SetCursorPosXY(Point point)
        {
            Cursor.Position = point;
        }
        #endregion

        /// <summary>
        /// Copies only the files directly in the source folder, overwriting files of the same name,
        /// and creates the destination first; subfolders are not copied. The user sees a message
        /// box either way. The result is 1 when every file was copied and 0 otherwise, and files
        /// copied before a failure stay in place.
        /// </summary>
        public static int CopyFiles(string strSourceFilePath, string strDesFilePath, string strRemak)
        {
            try
            {
                if (!Directory.Exists(strDesFilePath))
                {
                    Directory.CreateDirectory(strDesFilePath);
                }
                DirectoryInfo folder = new DirectoryInfo(strSourceFilePath);
                FileInfo[] allFiles = folder.GetFiles();
                foreach (FileInfo file in allFiles)
                {
                    file.CopyTo(strDesFilePath + "\\" + file.Name, true);
                }
                System.Windows.Forms.MessageBox.Show("传输" + strRemak + "文件夹中的所有文件成功！ ", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return 1;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("传输" + strRemak + "文件夹中的文件错误！原因： " + ex.ToString(), "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return 0;
            }
        }
        #endregion

    }

}
