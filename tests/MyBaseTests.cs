/*
 * Runs the MyBase helpers and a few WinForms and Telerik pieces on real controls, temp folders and
 * a spawned process. Tests that expect a dialog register a callback with Dialogs.Answer before
 * making the blocking call. That callback gets the dialog, so the test can read it, fill it in or
 * close it. The debug-text test changes static state (a trace listener, MyBase.rleMessage and the
 * cross-thread check flag) and resets it in its finally block.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BaseFunction;
using Covert;
using LansaTec;
using Telerik.WinControls.UI;
using Xunit;

namespace Tests
{
    public class MyBaseTests
    {
        /// <summary>
        /// Gives an empty folder under the temp path. Any existing folder of that name is deleted
        /// with its contents before it is created again, so files from an earlier run cannot change
        /// the results.
        /// </summary>
        private static string NewFolder(string name)
        {
            string path = Path.Combine(Path.GetTempPath(), name);
            if (Directory.Exists(path)) Directory.Delete(path, true);
            Directory.CreateDirectory(path);
            return path;
        }

        [Fact]
        public void KillSoftwareEndsEveryProcessOfThatName()
        {
            // A copy of sleep under a name of its own, so that no other process is touched.
            string program = Path.Combine(Path.GetTempPath(), "plcsleeper");
            File.Copy("/bin/sleep", program, true);
            Process sleeper = Process.Start(program, "60");
            // The name given is upper case while the copy's name is lower case, so the wait only
            // succeeds if the name match ignores case. The five-second wait bounds the test if the
            // process is not ended.
            MyBase.KillSoftware("PLCSLEEPER");
            Assert.True(sleeper.WaitForExit(5000));
        }

        [Fact]
        public void FilesAreDeletedAndCopied()
        {
            string source = NewFolder("mybase-source");
            File.WriteAllText(Path.Combine(source, "a.txt"), "a");
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            string target = Path.Combine(Path.GetTempPath(), "mybase-target");
            // The target is deleted but not created again, so CopyFiles has to create it.
            if (Directory.Exists(target)) Directory.Delete(target, true);

            string shown = null;
            // Records the box's caption and closes the box so that CopyFiles can return.
            Dialogs.Answer(box => { shown = box.Text; box.Close(); });
            // 1 means the copy succeeded. The check on sub below shows that only top-level files
            // are copied.
            Assert.Equal(1, MyBase.CopyFiles(source, target, "测试"));
            Assert.Equal("提示", shown);
            Assert.Equal("a", File.ReadAllText(Path.Combine(target, "a.txt")));
            Assert.False(Directory.Exists(Path.Combine(target, "sub")));

            MyBase.DeleteAllFiles(source);
            Assert.True(Directory.Exists(source));
            Assert.Empty(Directory.GetFileSystemEntries(source));

            Dialogs.Answer(box => box.Close());
            // A missing source gives 0 and still shows a box, so an answer is registered first.
            Assert.Equal(0, MyBase.CopyFiles(Path.Combine(source, "missing"), target, "测试"));
        }

        [Fact]
        public void ControlsAreFoundByName()
        {
            Form form = new Form();
            Panel panel = new Panel { Name = "panel" };
            TextBox deep = new TextBox { Name = "deep" };
            panel.Controls.Add(deep);
            form.Controls.Add(panel);
            form.Controls.Add(new Button { Name = "ok" });

            // GetControlInstance also searches nested containers and finds the text box inside the
            // panel. GetChildControl looks only at the form's own controls, so it returns null for
            // deep.
            Assert.Same(deep, MyBase.GetControlInstance(form, "deep", form));
            Assert.Same(panel, MyBase.GetControlInstance(form, "panel", form));
            Assert.Null(MyBase.GetControlInstance(form, "none", form));
            Assert.NotNull(MyBase.GetChildControl(form, "ok"));
            Assert.Null(MyBase.GetChildControl(form, "deep"));
        }

        [Fact]
        public void DebugTextGoesToBoxesTraceAndStatusLabel()
        {
            StringWriter log = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(log);
            Trace.Listeners.Add(listener);
            MyBase.rleMessage = new RadLabelElement();
            try
            {
                TextBox box = new TextBox { Multiline = true };
                // With a limit of 2, the first line is appended with a "--" prefix and CRLF. The
                // second call clears the box instead of appending, and the status label still
                // shows the latest text.
                MyBase.AddDebugText(box, "first", 2);
                Assert.EndsWith("--first\r\n", box.Text);
                MyBase.AddDebugText(box, "second", 2);
                Assert.Equal("", box.Text);
                Assert.Equal("second", MyBase.rleMessage.Text);

                RichTextBox rtb = new RichTextBox();
                rtb.CreateControl();
                // The call with no colour gives a red first character, and each call adds a
                // newline. The four-character first line plus its newline puts "ok" at indexes 5
                // and 6, so index 6 is checked for green.
                MyBase.AddDebugTextToRTB(rtb, "读取失败");
                MyBase.AddDebugTextToRTB(rtb, "ok", Color.Green);
                Application.DoEvents();
                Assert.Equal("读取失败\nok\n", rtb.Text);
                rtb.Select(0, 1);
                Assert.Equal(Color.Red.ToArgb(), rtb.SelectionColor.ToArgb());
                rtb.Select(6, 1);
                Assert.Equal(Color.Green.ToArgb(), rtb.SelectionColor.ToArgb());
                Assert.Contains("--读取失败", log.ToString());

                // From a worker thread the status text is set on the UI thread and the line is still traced.
                using (Form form = new Form())
                {
                    StatusStrip strip = new StatusStrip();
                    strip.Items.Add(MyBase.rleMessage);
                    form.Controls.Add(strip);
                    form.Show();
                    // Cross-thread control access throws while the worker runs. DoEvents then lets
                    // the UI thread handle the update before the status text is read.
                    Control.CheckForIllegalCrossThreadCalls = true;
                    System.Threading.Tasks.Task.Run(() => MyBase.TraceWriteLine("worker")).Wait();
                    Application.DoEvents();
                    Assert.Contains("--worker", log.ToString());
                    Assert.Equal("worker", MyBase.rleMessage.Text);
                }
            }
            finally
            {
                Control.CheckForIllegalCrossThreadCalls = false;
                Trace.Listeners.Remove(listener);
                MyBase.rleMessage = null;
            }
        }

        [Fact]
        public void InputBoxAndMessageBoxAnswerWhatWasClicked()
        {
            Dialogs.Answer(form =>
            {
                Dialogs.Find<TextBox>(form).Text = "secret";
                Dialogs.Find<Button>(form, b => b.Text == "OK").PerformClick();
            });
            Assert.Equal("secret", MyBase.InputBox("标题", "输入", "x"));
            Dialogs.Answer(form => Dialogs.Find<Button>(form, b => b.Text == "Cancel").PerformClick());
            Assert.Null(MyBase.InputBox("标题", "输入", "x"));

            Dialogs.Answer(form => Dialogs.Find<Button>(form, b => b.Text == "NO").PerformClick());
            // NO gives 2, a button labelled with the third argument gives 1, and closing the form
            // without a click gives 0.
            Assert.Equal(2, MyBase.MessageBox("错误", "标题"));
            Dialogs.Answer(form => Dialogs.Find<Button>(form, b => b.Text == "是").PerformClick());
            Assert.Equal(1, MyBase.MessageBox("错误", "标题", "是"));
            Dialogs.Answer(form => form.Close());
            Assert.Equal(0, MyBase.MessageBox("错误", "标题"));
        }

        [Fact]
        public void SetCursorPosMovesThePointer()
        {
            MyBase.SetCursorPosXY(12, 34);
            Assert.Equal(new Point(12, 34), Cursor.Position);
        }

        /// <summary> Mono's RichTextBox keeps the caret colour of the first insert only, so the first character's colour is what can be checked. </summary>
        [Fact]
        public void RichTextColours()
        {
            // XML-like text and plain text passed through SetXmlText both gain a trailing newline.
            // CNC text starting with % comes back red.
            Assert.Equal(("hi", Color.Blue.ToArgb()), Write(rtb => RichTextUnit.SetText(rtb, "hi", Color.Blue, true)));
            Assert.Equal(("<a>t</a>\n", Color.Blue.ToArgb()), Write(rtb => RichTextUnit.SetXmlText(rtb, "<a>t</a>")));
            Assert.Equal("x=1\n", Write(rtb => RichTextUnit.SetXmlText(rtb, "x=1")).Item1);
            Assert.Equal(("%G1", Color.Red.ToArgb()), Write(rtb => RichTextUnit.SetCNCText(rtb, "%G1")));
        }

        /// <summary>
        /// Creates the handle before writing. It then selects the first character so its colour can
        /// be returned as an ARGB int together with the text.
        /// </summary>
        private static (string, int) Write(Action<RichTextBox> write)
        {
            RichTextBox rtb = new RichTextBox();
            rtb.CreateControl();
            write(rtb);
            rtb.Select(0, 1);
            return (rtb.Text, rtb.SelectionColor.ToArgb());
        }

        [Fact]
        public void SharedToolLogsOnAndRefusesAnEmptyUser()
        {
            using (new SharedTool("127.0.0.1", "operator", "pw")) { }
            // The call with a user name must not throw and is disposed at once. An empty user name
            // makes the constructor throw a logon error that carries its code.
            Exception refused = Assert.ThrowsAny<Exception>(() => new SharedTool("127.0.0.1", "", "pw"));
            Assert.Equal("LogonUser error;Code=1326", refused.Message);
        }

        [Fact]
        public void AboutDialogShowsFileVersionAndExpiry()
        {
            using (AboutSoftwareInfo about = new AboutSoftwareInfo())
            {
                about.Show();
                Label version = (Label)MyBase.GetControlInstance(about, "labVersion", about);
                Assert.Equal(about.AssemblyFileVersion, version.Text);
                Assert.NotEmpty(version.Text);
                Assert.Equal(ConfigDfn.strExpiredTime, ((Label)MyBase.GetControlInstance(about, "labelExpiryDateValue", about)).Text);
                RadButton request = (RadButton)MyBase.GetControlInstance(about, "rbtnCreateRequest", about);
                Assert.Equal("生成授权请求文件", request.Text);

                string key = Path.Combine(Path.GetTempPath(), "Request.key");
                File.Delete(key);
                // This answer first registers another answer, for the box shown after saving. It
                // then puts the key path into the visible editable combo box and clicks the save
                // dialog's accept button.
                Dialogs.Answer(save =>
                {
                    Dialogs.Answer(done => done.Close());
                    Dialogs.Find<ComboBox>(save, c => c.Visible && c.DropDownStyle == ComboBoxStyle.DropDown).Text = key;
                    save.AcceptButton.PerformClick();
                });
                request.PerformClick();
                // The request file holds the two system codes joined, followed by one newline.
                Assert.Equal(GetSystemInfo.GetCode1() + GetSystemInfo.GetCode2() + Environment.NewLine, File.ReadAllText(key));
            }
        }
    }
}
