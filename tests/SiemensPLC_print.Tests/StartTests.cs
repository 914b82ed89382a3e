using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace SiemensPLC_print.Tests
{
    [Collection("form")]
    public class StartTests
    {
        [Fact]
        public void LoadShowsPreviewSettingsAndPlcConnections()
        {
            SiemensPLC_print form = FormFixture.StartForm(20001);
            Assert.True(FormFixture.WaitFor(() => FormFixture.LogOf(form).Contains("Smart200 PLC已连接") && FormFixture.LogOf(form).Contains("1500PLC 已连接成功")));
            PictureBox preview = FormFixture.Field<PictureBox>(form, "picPreview");
            // Comparing with the size of the file at ImageLocation shows the preview holds that
            // file's image, loaded at its own size.
            Assert.True(FormFixture.WaitFor(() => FormFixture.Ui(form, () => preview.Image != null && preview.Image.Size == Image.FromFile(preview.ImageLocation).Size)));
            Assert.Equal("150", FormFixture.Ui(form, () => FormFixture.Field<TextBox>(form, "text_delay").Text));
            Assert.Equal("300", FormFixture.Ui(form, () => FormFixture.Field<TextBox>(form, "textOotTime").Text));
            Assert.Equal("127.0.0.1", FormFixture.Ui(form, () => FormFixture.Field<TextBox>(form, "txtPlcIp").Text));
            Assert.True(FormFixture.Ui(form, () => FormFixture.Field<CheckBox>(form, "ckPLC").Checked));
            // 最大化：窗体铺满屏幕
            Assert.True(FormFixture.WaitFor(() => FormFixture.Ui(form, () => form.Width >= Screen.PrimaryScreen.WorkingArea.Width)));
            // Close runs through Invoke because the form belongs to another thread.
            form.Invoke(new Action(form.Close));
        }
    }
}
