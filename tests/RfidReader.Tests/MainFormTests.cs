/*
 * Drives the main form through the App helper. The open button toggles the reader between opened
 * and closed, and the radio buttons choose between a serial port and an IP address with a port. A
 * successful open also fills the settings tab from the reader. A failed open shows up both as a
 * single message and as an error line in the log.
 */
using System.Windows.Forms;
using CYNERO;
using Xunit;

namespace RfidReader.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void OpensAndClosesOnASerialPortOrANetworkAddressAndFillsTheSettingsTab()
        {
            using (App app = new App())
            {
                app.Open("COM3");
                Assert.True(app.Reader.IsOpenedAsCom);
                Assert.Equal("COM3", app.Reader.PortName);
                // Once the reader is open, the same button's caption switches to the close text.
                Assert.Equal("关闭读写器", App.Get<Button>(app.Main, "btnOpen").Text);
                SettingPanel setting = App.Get<SettingPanel>(app.Main, "settingPanel");
                // Opening also loads the settings tab, so the values the reader reports are
                // already in its boxes.
                Assert.Equal("35", App.Get<TextBox>(setting, "txbCurTemp").Text);
                Assert.Equal("1", App.Get<TextBox>(setting, "txbInterval").Text);
                Assert.Contains("打开读写器成功", app.Log);
                Assert.Contains("阅读器占空比设置获取成功", app.Log);

                // The reader is open, so this second click on the same button closes it.
                app.Click(app.Main, "btnOpen");
                Assert.False(app.Reader.IsOpened);
                Assert.Contains("读写器已关闭", app.Log);

                App.Check(app.Main, "rdbNetwork");
                App.SetText(app.Main, "txbIPAddr", "127.0.0.1");
                App.SetText(app.Main, "txbNetPort", "2615");
                app.Click(app.Main, "btnOpen");
                Assert.True(app.Reader.IsOpenedAsNetwork);
                Assert.Equal("127.0.0.1", app.Reader.IPAddress);
                Assert.Equal(2615, app.Reader.NetPort);
                // No message was raised during the whole open, close and reopen sequence.
                Assert.Empty(app.Messages);
            }
        }

        [Fact]
        public void AFailedOpenIsReportedAndLogged()
        {
            using (App app = new App())
            {
                App.Check(app.Main, "rdbNetwork");
                // The address is a host name, not an IPv4 address, and the open is expected to
                // fail with it.
                App.SetText(app.Main, "txbIPAddr", "reader.local");
                app.Click(app.Main, "btnOpen");
                Assert.False(app.Reader.IsOpened);
                Assert.StartsWith("打开读写器失败：", Assert.Single(app.Messages));
                Assert.Contains("[错误] 打开读写器失败：", app.Log);
            }
        }
    }
}
