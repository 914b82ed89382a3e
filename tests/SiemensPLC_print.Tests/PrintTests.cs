/*
 * Drives label printing on the shared form. The test button prints a label filled with sample
 * values to a printer name added to the combo box, and the public Print method is called by
 * reflection with a missing template to check the error path. Printed labels appear in the
 * fixture's Output.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SiemensPLC_print.Tests
{
    [Collection("form")]
    public class PrintTests
    {
        private readonly FormFixture f;

        public PrintTests(FormFixture f)
        {
            this.f = f;
        }

        [Fact]
        public void TestButtonPrintsFilledLabelToChosenPrinter()
        {
            ComboBox printers = f.Get<ComboBox>("cboPrinters");
            // The added name is selected, and the expected label text starts with it.
            f.Ui(() => printers.SelectedIndex = printers.Items.Add("测试打印机"));
            // The expected label is the printer line followed by 30 serial lines and 20 label-info
            // lines.
            string label = string.Join(Environment.NewLine, new[] { "测试打印机" }
                .Concat(Enumerable.Range(1, 30).Select(i => "序列号" + i + "=序列" + i))
                .Concat(Enumerable.Range(1, 20).Select(i => "标签信息" + i + "=标签信息" + i)));
            PictureBox preview = f.Get<PictureBox>("picPreview");
            // Each of the two presses must raise the count, show the pre-press count in labCount,
            // and swap the preview to a new file while deleting the old one.
            for (int press = 0; press < 2; press++)
            {
                double count = f.Form.count;
                string previewFile = f.Ui(() => preview.ImageLocation);
                f.Ui(() => f.Get<Button>("button1").PerformClick());
                Assert.Equal(count.ToString(), f.Ui(() => f.Get<Label>("labCount").Text));
                Assert.Equal(count + 1, f.Form.count);
                Assert.NotEqual(previewFile, f.Ui(() => preview.ImageLocation));
                Assert.False(File.Exists(previewFile));
            }
            Assert.Contains(label, f.Output);
            Assert.Contains("使用测试按钮打印完成", f.Log);
        }

        [Fact]
        public void MissingTemplateShowsErrorAndPrintsNothing()
        {
            // Printed labels are counted first so the test can show that no new one appears.
            int printed = f.Output.Split('\n').Count(l => l.StartsWith("序列号1="));
            object[] args = new object[] { "不存在的模板" }.Concat(Enumerable.Repeat("x", 50)).ToArray();
            // BeginInvoke is used because Print blocks the UI thread on its error message box,
            // which the test closes before EndInvoke returns "打印失败".
            IAsyncResult result = f.Form.BeginInvoke(new Func<object>(() => typeof(SiemensPLC_print).GetMethod("Print").Invoke(f.Form, args)));
            Assert.True(f.CloseMessageBox("打印错误"));
            Assert.Equal("打印失败", f.Form.EndInvoke(result));
            Assert.Equal(printed, f.Output.Split('\n').Count(l => l.StartsWith("序列号1=")));
        }
    }
}
