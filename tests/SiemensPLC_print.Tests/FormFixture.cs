/*
 * Prepares one shared environment for the form tests. It points console output into a string
 * buffer, resets the user settings, opens the form with port 20000 and waits until its log names
 * both PLCs. Helpers then read the form's private fields by reflection, run code on its UI thread
 * through Invoke, and poll for conditions or message boxes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PlcStandIn;
using SiemensPLC_print.Properties;
using Xunit;

namespace SiemensPLC_print.Tests
{
    /// <summary>
    /// 测试夹具：PLC替身在127.0.0.1:102，窗体像Main一样在自己的UI线程上运行。
    /// 标准输出（BarTender替身打印的标签、PLC替身收到的写入）收集到 Output。
    /// </summary>
    public class FormFixture : IDisposable
    {
        public readonly PlcServer Plc = new PlcServer();
        private readonly StringWriter output = new StringWriter();
        private readonly TextWriter synced;
        public SiemensPLC_print Form;

        public FormFixture()
        {
            synced = TextWriter.Synchronized(output);
            Console.SetOut(synced);
            Plc.Start("127.0.0.1", 102);
            // Set before the form exists, so each run starts from the same values rather than any
            // saved by an earlier run.
            Settings s = Settings.Default;
            s.SN = "";
            s.PLCip = s.PLC1500IP = "127.0.0.1";
            s.Time_delay = "150";
            s.out_delay = "300";
            s.ck = "1";
            Form = StartForm(20000);
            // Construction fails if the log does not name both PLCs within WaitFor's default 15
            // seconds.
            Assert.True(WaitFor(() => Log.Contains("1500PLC") && Log.Contains("Smart200")));
        }

        /// <summary>
        /// 关掉剩下的消息框，再关闭窗体：卸载测试域之前释放窗体
        /// </summary>
        public void Dispose()
        {
            // Each poll closes every open message box it finds, so the wait ends on the first poll
            // that finds none, or after 15 seconds.
            WaitFor(() => CloseMessageBoxes(text => true) == 0);
            Form.Invoke(new Action(Form.Close));
        }

        public static SiemensPLC_print StartForm(int port)
        {
            SiemensPLC_print form = null;
            ManualResetEvent shown = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                form = new SiemensPLC_print();
                Field<TextBox>(form, "text_port").Text = port.ToString();
                form.Shown += (o, e) => shown.Set();
                Application.Run(form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            // The form variable is assigned on the UI thread; it is read only after Shown fires,
            // or the assert fails after 30 seconds.
            Assert.True(shown.WaitOne(30000));
            return form;
        }

        public string Output
        {
            // Takes the lock that the synchronized writer's own methods use, so the text is not
            // read in the middle of a write.
            get { lock (synced) { return output.ToString(); } }
        }

        public string Log
        {
            get { return LogOf(Form); }
        }

        public static string LogOf(SiemensPLC_print form)
        {
            return Ui(form, () => Field<TextBox>(form, "textLog").Text);
        }

        public static T Field<T>(object form, string name)
        {
            // A name that matches no private instance field makes GetField return null, and the
            // call then throws NullReferenceException.
            return (T)typeof(SiemensPLC_print).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        public T Get<T>(string name)
        {
            return Field<T>(Form, name);
        }

        public static T Ui<T>(Control form, Func<T> f)
        {
            // Invoke runs f on the form's UI thread and blocks the caller until f returns.
            return (T)form.Invoke(f);
        }

        public T Ui<T>(Func<T> f)
        {
            return Ui(Form, f);
        }

        public void Ui(Action a)
        {
            Form.Invoke(a);
        }

        public static bool WaitFor(Func<bool> condition, int ms = 15000)
        {
            // Checks ms / 50 times, 50 ms apart: the default 15000 gives 300 checks; any ms below
            // 50 gives none and returns false.
            for (int i = 0; i < ms / 50; i++)
            {
                if (condition())
                {
                    return true;
                }
                Thread.Sleep(50);
            }
            return false;
        }

        /// <summary>
        /// 等待文字为 text 的消息框，关闭所有这样的消息框
        /// </summary>
        public bool CloseMessageBox(string text, int ms = 15000)
        {
            return WaitFor(() => CloseMessageBoxes(t => t == text) > 0, ms);
        }

        private int CloseMessageBoxes(Func<string, bool> match)
        {
            // Matches open forms by the type name MessageBoxForm and reads their private
            // msgbox_text field; forms without that field make GetField return null and throw.
            List<Form> boxes = Ui(() => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm"
                && match((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f))).ToList());
            // BeginInvoke only queues each close, so the returned count is of boxes asked to
            // close, not of boxes already gone.
            boxes.ForEach(box => box.BeginInvoke(new Action(box.Close)));
            return boxes.Count;
        }
    }

    [CollectionDefinition("form")]
    public class FormCollection : ICollectionFixture<FormFixture>
    {
    }
}
