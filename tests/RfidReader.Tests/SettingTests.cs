/*
 * Checks the settings tab against the reader. Each test gets a fresh App, opened on its default
 * connection, and types values into the tab's boxes before clicking a set button. It then compares
 * the recorded messages, the reader's own state and the saved App.Settings. Bad inputs are
 * expected to give one message each, while the last, valid row is applied. A get button then
 * refills a cleared box from the reader. xUnit builds a new instance for each test, so Dispose
 * disposes each App before the next test runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CYNERO;
using Xunit;

namespace RfidReader.Tests
{
    public class SettingTests : IDisposable
    {
        private readonly App m_app = new App();
        private readonly SettingPanel m_panel;

        public SettingTests()
        {
            m_app.Open();
            m_panel = m_app.Panel<SettingPanel>();
        }

        public void Dispose()
        {
            m_app.Dispose();
        }

        /// <summary>
        /// Returns the current text of a named box on the settings panel, and also serves as a
        /// Select delegate in the network and duty tests.
        /// </summary>
        private string Text(string box)
        {
            return App.Get<TextBox>(m_panel, box).Text;
        }

        /// <summary>Types each value in turn into the boxes and clicks the set button.</summary>
        private void SetEach(string button, string[] boxes, params string[][] values)
        {
            foreach (string[] row in values)
            {
                // Row values line up with boxes by index, so each row needs a value for every box.
                // Each row is one click, and messages from earlier rows stay recorded.
                for (int i = 0; i < boxes.Length; i++) App.SetText(m_panel, boxes[i], row[i]);
                m_app.Click(m_panel, button);
            }
        }

        [Fact]
        public void TheTemperatureLimitIsReadAndSetWithin50To90()
        {
            Assert.Equal("35", Text("txbCurTemp"));
            Assert.Equal("80", Text("txbTempLimit"));
            // 49 and 91 fall just outside 50..90 and the empty string fails the presence check,
            // giving three messages. Only 60 is applied.
            SetEach("btnSetTemp", new[] { "txbTempLimit" }, new[] { "49" }, new[] { "91" }, new[] { "" }, new[] { "60" });
            Assert.Equal(new[] { "温度信息设置失败：输入的'温度阈值'值必须是50~90（包括50和90）之间的整数",
                "温度信息设置失败：输入的'温度阈值'值必须是50~90（包括50和90）之间的整数",
                "温度信息设置失败：请输入'温度阈值'" }, m_app.Messages);
            byte limit = 0;
            m_app.Reader.GetTemperature(ref limit);
            Assert.Equal(60, limit);
            // The limit is saved as a byte, hence the cast on the expected value.
            Assert.Equal((byte)60, App.Settings["TempLimit"]);

            // The box is cleared first, so its text afterwards can only have come from the get
            // button.
            App.SetText(m_panel, "txbTempLimit", "");
            m_app.Click(m_panel, "btnGetTemp");
            Assert.Equal("60", Text("txbTempLimit"));
            Assert.Contains("阅读器温度信息设置成功", m_app.Log);
        }

        [Fact]
        public void TheNetworkIsReadAndSetAsIPv4WithAPortFrom1To65535()
        {
            string[] boxes = { "txbIPAddr", "txbIPMask", "txbIPGateway", "txbPort" };
            // Each of the first four rows fails on one field: an octet of 300, a gateway that is
            // not an address, then ports 0 and 65536 just outside 1..65535. The fifth row is
            // valid, so five clicks give four messages.
            SetEach("btnSetNetworkInfo", boxes,
                new[] { "10.0.0.300", "255.0.0.0", "10.0.0.1", "4000" },
                new[] { "10.0.0.5", "255.0.0.0", "gateway", "4000" },
                new[] { "10.0.0.5", "255.0.0.0", "10.0.0.1", "0" },
                new[] { "10.0.0.5", "255.0.0.0", "10.0.0.1", "65536" },
                new[] { "10.0.0.5", "255.0.0.0", "10.0.0.1", "4000" });
            Assert.Equal(new[] { "输入的IP地址格式错误，请输入IPv4格式的IP地址", "输入的默认网关格式错误，请输入IPv4格式的IP地址",
                "输入端口号必须是1~65535之间的整数（包括1和65535）", "输入端口号必须是1~65535之间的整数（包括1和65535）" },
                m_app.Messages);
            // The port is saved as text, unlike the numeric settings in the other tests.
            Assert.Equal("4000", App.Settings["Port"]);
            Assert.Equal("10.0.0.1", App.Settings["IPGateway"]);

            foreach (string box in boxes) App.SetText(m_panel, box, "");
            m_app.Click(m_panel, "btnGetNetworkInfo");
            Assert.Equal(new[] { "10.0.0.5", "255.0.0.0", "10.0.0.1", "4000" }, boxes.Select(Text));
        }

        [Fact]
        public void TheSleepTimeIsReadAndSetAs0Or30To18000()
        {
            // 29 and 18001 are rejected. 0 is accepted as its own case below 30, then 18000
            // overwrites it, so the reader ends at 18000 with two messages.
            SetEach("btnSetSleepTime", new[] { "txbSleepTime" }, new[] { "29" }, new[] { "18001" }, new[] { "0" }, new[] { "18000" });
            Assert.Equal(2, m_app.Messages.Count);
            Assert.All(m_app.Messages, m => Assert.Equal(
                "休眠空闲时间设置失败：输入的'空闲时间'值必须是0或30~18000（包括30和18000）之间的整数", m));
            Assert.Equal(18000, m_app.Reader.GetSleepTime());
            Assert.Equal((ushort)18000, App.Settings["SleepTime"]);
            App.SetText(m_panel, "txbSleepTime", "");
            m_app.Click(m_panel, "btnGetSleepTime");
            Assert.Equal("18000", Text("txbSleepTime"));
        }

        [Fact]
        public void TheDutyIsReadAndSetWithoutTouchingTheSavedSleepTime()
        {
            string[] boxes = { "txbInterval", "txbDelay" };
            // Interval 0 and 256 fall outside 1..255 and delay -1 is negative. Only the last row,
            // interval 5 with delay 100, is applied.
            SetEach("btnSetDuty", boxes, new[] { "0", "10" }, new[] { "256", "10" }, new[] { "5", "-1" }, new[] { "5", "100" });
            Assert.Equal(new[] { "占空比设置设置失败：输入的'间隔'值必须是1~255（包括1和255）之间的整数",
                "占空比设置设置失败：输入的'间隔'值必须是1~255（包括1和255）之间的整数",
                "占空比设置设置失败：输入的'延时'值必须是大于等于0的整数" }, m_app.Messages);
            int delay = 0;
            Assert.Equal(5, m_app.Reader.GetDuty(ref delay));
            Assert.Equal(100, delay);
            // The saved sleep time is still zero after the duty was set.
            Assert.Equal((ushort)0, App.Settings["SleepTime"]);

            foreach (string box in boxes) App.SetText(m_panel, box, "");
            m_app.Click(m_panel, "btnGetDuty");
            Assert.Equal(new[] { "5", "100" }, boxes.Select(Text));
        }

        [Fact]
        public void TheDeviceLogIsReadTheDeviceRebootsRestoresAndSaves()
        {
            // A limit of 70 is set first so that the factory restore can be seen bringing it back
            // to 80, the value read in the temperature test.
            SetEach("btnSetTemp", new[] { "txbTempLimit" }, new[] { "70" });
            App.Check(m_panel, "rdbReboot");
            m_app.Click(m_panel, "btnSetBase");
            // After the reboot the reader is reopened on the same serial connection.
            Assert.True(m_app.Reader.IsOpenedAsCom);
            Assert.Contains("重新打开读写器成功", m_app.Log);
            App.Check(m_panel, "rdbResetToFactory");
            m_app.Click(m_panel, "btnSetBase");
            App.Check(m_panel, "rdbSaveParam");
            m_app.Click(m_panel, "btnSetBase");
            Assert.Equal(new[] { "复位系统成功", "恢复出厂成功", "配置保存成功" }, m_app.Messages);
            byte limit = 0;
            m_app.Reader.GetTemperature(ref limit);
            // After the restore and save the limit reads 80 again, not 70.
            Assert.Equal(80, limit);

            App.Check(m_panel, "rdbReadLog");
            m_app.Click(m_panel, "btnSetBase");
            // The device log lists the commands in the order they were sent, with CRLF line ends.
            Assert.Contains("set temperature limit 70\r\nreboot\r\nrestore factory settings\r\nsave settings\r\n", m_app.Log);
        }

        [Fact]
        public void TheFirmwareIsUpgradedOverYModemFromAChosenFile()
        {
            // 2300 bytes: two 1024-byte frames, one 128-byte frame and a padded last one.
            string file = Path.Combine(Path.GetTempPath(), "fw" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".bin");
            // Two 1024-byte frames make 2048 bytes and one 128-byte frame brings that to 2176,
            // leaving 124 bytes for the padded last frame. Each byte is i * 7 cut to 8 bits, so
            // the content varies.
            File.WriteAllBytes(file, Enumerable.Range(0, 2300).Select(i => (byte)(i * 7)).ToArray());
            App.Check(m_panel, "rdbUpdate");
            m_app.AnswerFileDialog(App.Get<OpenFileDialog>(m_panel, "ofd"), file);
            m_app.Click(m_panel, "btnSetBase");
            // The upgrade finishes after the click returns, so the test waits, with a limit of
            // 30000, until a message reports the outcome.
            m_app.Until(() => m_app.Messages.Count > 0, 30000);

            Assert.Equal(new[] { "固件升级成功" }, m_app.Messages);
            Assert.True(m_app.Reader.IsOpened);
            // This log uses plain LF line ends and records the file name and byte count before
            // leaving the bootloader.
            Assert.EndsWith("firmware " + Path.GetFileName(file) + " 2300 bytes\nleave bootloader\n",
                m_app.DeviceLog());
        }
    }
}
