using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace SiemensPLC_print.Tests
{
    [Collection("form")]
    public class StartTests
    {
        private readonly FormFixture f;

        public StartTests(FormFixture f)
        {
            this.f = f;
        }

        [Fact]
        public void LoadShowsPreviewSettingsAndPlcConnections()
        {
            Assert.Contains("Smart200 PLC已连接", f.Log);
            Assert.Contains("1500PLC 已连接成功", f.Log);
            PictureBox preview = f.Get<PictureBox>("picPreview");
            Assert.True(FormFixture.WaitFor(() => f.Ui(() => preview.Image != null && preview.Image.Size == Image.FromFile(preview.ImageLocation).Size)));
            Assert.Equal("150", f.Ui(() => f.Get<TextBox>("text_delay").Text));
            Assert.Equal("300", f.Ui(() => f.Get<TextBox>("textOotTime").Text));
            Assert.Equal("127.0.0.1", f.Ui(() => f.Get<TextBox>("txtPlcIp").Text));
            Assert.True(f.Ui(() => f.Get<CheckBox>("ckPLC").Checked));
            // 最大化：窗体铺满屏幕
            Assert.True(FormFixture.WaitFor(() => f.Ui(() => f.Form.Width >= Screen.PrimaryScreen.WorkingArea.Width)));
        }
    }
}
