/*
 * Exercises the form's PLC side through the shared FormFixture form. A simulated PLC posts print
 * requests, and the tests wait for the answer byte the form writes back. Other tests check the
 * Smart200 writes recorded in Output at startup, and type into the settings fields to see values
 * cleaned, saved and written to the PLC. Tests that change the delay settings put them back,
 * because the startup test expects 150 and 300.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SiemensPLC_print.Properties;
using Xunit;

namespace SiemensPLC_print.Tests
{
    [Collection("form")]
    public class PlcTests
    {
        private readonly FormFixture f;
        private readonly byte[] db504;

        public PlcTests(FormFixture f)
        {
            this.f = f;
            // The form answers each request in byte 1 of this block: the tests wait for 2 after a
            // successful print and 3 after a failed one.
            db504 = f.Plc.Memory(0x84, 504);
        }

        [Fact]
        public void PrintRequestPrintsTemplateAndAnswers2()
        {
            // The count is taken before the request so that exactly one extra print can be
            // checked.
            double count = f.Form.count;
            // 工作目录不是程序目录时也要答复
            string folder = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Path.GetTempPath();
            // The request is a template name followed by 50 values. The first 30 fill 序列号1..30 and
            // the remaining 20 fill 标签信息1..20, so value 50 lands in 50 - 30 = 标签信息20.
            f.Plc.Request("18974 " + string.Join(" ", Enumerable.Range(1, 50).Select(i => "请求" + i)));
            Assert.True(FormFixture.WaitFor(() => db504[1] == 2));
            Environment.CurrentDirectory = folder;
            Assert.Contains("序列号1=请求1" + Environment.NewLine, f.Output);
            Assert.Contains("标签信息20=请求50" + Environment.NewLine, f.Output);
            Assert.Equal(count + 1, f.Form.count);
        }

        [Fact]
        public void FailedRequestAnswers3AndNextIsServed()
        {
            // An unknown template raises a 打印错误 message box that must be closed before the answer
            // 3 arrives. The valid request that follows proves a failure does not block later
            // requests.
            f.Plc.Request("没有这个模板 a b");
            Assert.True(f.CloseMessageBox("打印错误"));
            Assert.True(FormFixture.WaitFor(() => db504[1] == 3));
            f.Plc.Request("18974");
            Assert.True(FormFixture.WaitFor(() => db504[1] == 2));
        }

        [Fact]
        public void Smart200MonitorStartsWithSettings()
        {
            Assert.Contains("Smart200 PLC已连接", f.Log);
            // The delay values are written big-endian: 00 96 is 150 and 01 2C is 300, matching the
            // settings shown by the startup test.
            Assert.Contains("write M10.0 = 01", f.Output);
            Assert.Contains("write DB1.100 = 00 96", f.Output);
            Assert.Contains("write DB1.200 = 01 2C", f.Output);
        }

        [Fact]
        public void EmptyDelaySettingStillStarts()
        {
            // A second form on port 20003 only has to reach the Smart200 connection with an empty
            // delay. The setting is restored so later forms start with 150.
            Settings.Default.Time_delay = "";
            SiemensPLC_print form = FormFixture.StartForm(20003);
            Assert.True(FormFixture.WaitFor(() => FormFixture.LogOf(form).Contains("Smart200 PLC已连接")));
            form.Invoke(new Action(form.Close));
            Settings.Default.Time_delay = "150";
        }

        [Fact]
        public void SettingsFieldsSaveAndWriteToSmart200()
        {
            TextBox delay = f.Get<TextBox>("text_delay"), outTime = f.Get<TextBox>("textOotTime"), ip = f.Get<TextBox>("txtPlcIp");
            CheckBox ck = f.Get<CheckBox>("ckPLC");
            // Non-digits are dropped: "2x5" is saved as 25 and written as 00 19, and "4a0" becomes
            // 40, written as 00 28.
            f.Ui(() => delay.Text = "2x5");
            Assert.Equal("25", Settings.Default.Time_delay);
            Assert.Contains("write DB1.100 = 00 19", f.Output);
            f.Ui(() => outTime.Text = "4a0");
            Assert.Equal("40", Settings.Default.out_delay);
            Assert.Contains("write DB1.200 = 00 28", f.Output);
            // Separators are normalised, so "127 0-0..1" is saved as 127.0.0.1.
            f.Ui(() => ip.Text = "127 0-0..1");
            Assert.Equal("127.0.0.1", Settings.Default.PLCip);
            // The checkbox is saved as "0" or "1" and mirrored in bit 0 of byte 10 of area 0x83.
            f.Ui(() => ck.Checked = false);
            Assert.Equal("0", Settings.Default.ck);
            Assert.Equal(0, f.Plc.Memory(0x83, 0)[10] & 1);
            f.Ui(() => ck.Checked = true);
            Assert.Equal("1", Settings.Default.ck);
            Assert.Equal(1, f.Plc.Memory(0x83, 0)[10] & 1);
            // Restores the values the other tests and the startup test expect.
            f.Ui(() => delay.Text = "150");
            f.Ui(() => outTime.Text = "300");
        }
    }
}
