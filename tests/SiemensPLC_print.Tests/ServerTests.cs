/*
 * Covers the form's TCP server on port 20000, the registration check, and window behaviour. Two
 * clients connect and are logged by endpoint. Text from one is shown and then cleared, and a reply
 * from the form goes to the client that connected last. An unregistered machine shows and logs its
 * code. A separate form on port 20002 checks control scaling and restore from the tray, and that
 * closing hides the tray icon and shuts down the BarTender engine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using RegClass;
using Seagull.BarTender.Print;
using Xunit;

namespace SiemensPLC_print.Tests
{
    [Collection("form")]
    public class ServerTests
    {
        private readonly FormFixture f;

        public ServerTests(FormFixture f)
        {
            this.f = f;
        }

        [Fact]
        public void TcpServerLogsClientsShowsTextAndAnswersLastClient()
        {
            string ip = f.Ui(() => f.Get<TextBox>("text_ip").Text);
            Assert.Equal("127.0.0.1", ip);
            Label label = f.Get<Label>("labSkoket");
            List<string> shown = new List<string>();
            f.Ui(() =>
            {
                // 在窗体自己清空 labSkoket 之前记下收到的文字
                EventHandler clear = (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), f.Form, "labSkoket_TextChanged");
                // Removing and re-adding the form's handler puts the recorder ahead of it, so the
                // text is captured before it is cleared. Removal works because the created
                // delegate has the same target and method.
                label.TextChanged -= clear;
                label.TextChanged += (o, e) => shown.Add(label.Text);
                label.TextChanged += clear;
            });
            // The form logs each client by its remote endpoint, which is this client's local
            // endpoint.
            TcpClient first = new TcpClient(ip, 20000);
            Assert.True(FormFixture.WaitFor(() => f.Log.Contains(first.Client.LocalEndPoint + ":客户端连接成功")));
            TcpClient second = new TcpClient(ip, 20000);
            Assert.True(FormFixture.WaitFor(() => f.Log.Contains(second.Client.LocalEndPoint + ":客户端连接成功")));
            byte[] hello = Encoding.Default.GetBytes("你好");
            first.GetStream().Write(hello, 0, hello.Length);
            Assert.True(FormFixture.WaitFor(() => f.Ui(() => shown.Contains("你好"))));
            Assert.Equal("", f.Ui(() => label.Text));
            // The reply is read on the second client, not the first, because only the last
            // connected client receives it.
            f.Form.SocketLisenSend("回复");
            byte[] buffer = new byte[64];
            Assert.Equal("回复", Encoding.Default.GetString(buffer, 0, second.GetStream().Read(buffer, 0, 64)));
            // 客户端异常断开后服务端照常接受连接
            first.Client.LingerState = new LingerOption(true, 0);
            first.Client.Close();
            TcpClient third = new TcpClient(ip, 20000);
            Assert.True(FormFixture.WaitFor(() => f.Log.Contains(third.Client.LocalEndPoint + ":客户端连接成功")));
        }

        [Fact]
        public void UnregisteredMachineCodeIsShownAndLogged()
        {
            // The message box showing the machine code is waited for up to 12000 ms, and
            // afterwards the timeSn timer must still be running.
            string code = new Reg().CreateCode();
            Assert.True(f.CloseMessageBox(code, 12000));
            Assert.True(FormFixture.WaitFor(() => f.Log.Contains(code)));
            Assert.True(f.Ui(() => f.Get<Timer>("timeSn").Enabled));
        }

        [Fact]
        public void WindowScalesRestoresFromTrayAndStopsEngineOnClose()
        {
            // Using its own form on its own port keeps the maximise, minimise and close steps away
            // from the shared fixture form.
            SiemensPLC_print form = FormFixture.StartForm(20002);
            Assert.True(FormFixture.WaitFor(() => FormFixture.LogOf(form).Contains("1500PLC") && FormFixture.LogOf(form).Contains("Smart200")));
            Assert.True(FormFixture.WaitFor(() => FormFixture.Ui(form, () => form.Width >= Screen.PrimaryScreen.WorkingArea.Width)));
            // 嵌套控件按设计尺寸缩放：宽度按宽度比，字体按高度比
            TextBox delay = FormFixture.Field<TextBox>(form, "text_delay");
            // The Tag holds ';'-separated design values. The width is tag[0] times the form width
            // over field x, and the font size is tag[4] times the form height over field y.
            float[] tag = delay.Tag.ToString().Split(';').Select(float.Parse).ToArray();
            var now = FormFixture.Ui(form, () => new { form.Width, form.Height, Control = delay.Width, delay.Font.Size });
            Assert.Equal(Convert.ToInt32(tag[0] * now.Width / FormFixture.Field<float>(form, "x")), now.Control);
            Assert.Equal(tag[4] * now.Height / FormFixture.Field<float>(form, "y"), now.Size, 1);
            FormFixture.Ui(form, () => form.WindowState = FormWindowState.Minimized);
            Assert.True(FormFixture.WaitFor(() => FormFixture.Ui(form, () => form.WindowState) == FormWindowState.Minimized));
            // The private tray double-click handler is invoked by reflection, on the UI thread.
            FormFixture.Ui(form, () => typeof(SiemensPLC_print).GetMethod("notifyIcon1_DoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty }));
            // Mono 把还原后铺满屏幕的窗口报告为 Normal
            Assert.True(FormFixture.WaitFor(() => FormFixture.Ui(form, () => form.WindowState != FormWindowState.Minimized && form.Width >= Screen.PrimaryScreen.WorkingArea.Width)));
            NotifyIcon icon = FormFixture.Field<NotifyIcon>(form, "notifyIcon1");
            Engine engine = FormFixture.Field<Engine>(form, "engine");
            form.Invoke(new Action(form.Close));
            // After Close, the tray icon is hidden, and reading Documents throws because the
            // engine has been stopped.
            Assert.False(icon.Visible);
            Assert.Throws<PrintEngineException>(() => engine.Documents);
        }
    }
}
