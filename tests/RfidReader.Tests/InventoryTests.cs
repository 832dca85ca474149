/*
 * Exercises the inventory tab end to end. Each test builds an App, opens the reader on COM3 where
 * it needs one, drives controls found by field name, and waits on the log, the tag list or the
 * recorded message boxes. With the default tags each protocol has two tags on fixed antennas, so
 * expected counts follow from the antenna digit in each line. For example, the GB tags sit on
 * antennas 1 and 3 and give counts such as "5/0/0/0" and "0/0/5/0". Dialogs are answered through
 * App.OnDialog, and its handler runs posted, so the message boxes raised while a handler clicks OK
 * are still recorded.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CYNERO;
using Xunit;
using ZRM100_Net;

namespace RfidReader.Tests
{
    /// <summary>
    /// Each test disposes its App at the end of a using block. A test that needs a second start
    /// builds a new App rather than reusing the first.
    /// </summary>
    public class InventoryTests
    {
        /// <summary>
        /// Reads one column of the tag list as the current page shows it. Column 0 is the row
        /// number, 1 the code, 2 the PC, 3 the per-antenna counts, 4 the RSSI and 6 the CRC, the
        /// same order as the export header checked further down.
        /// </summary>
        private static string[] Column(InventoryPanel panel, int column)
        {
            return App.Get<ListView>(panel, "lsvTags").Items.Cast<ListViewItem>()
                .Select(i => i.SubItems[column].Text).ToArray();
        }

        /// <summary>Starts an inventory and waits until it ends by itself.</summary>
        private static void RunToEnd(App app, InventoryPanel panel)
        {
            // UntilLogged takes the log length before the click, so an end line left by an earlier
            // run does not end the wait.
            app.UntilLogged("盘点完毕", () => app.Click(panel, "btnInventory"));
        }

        [Fact]
        public void TheInventoryTabFollowsTheChosenProtocol()
        {
            using (App app = new App())
            {
                InventoryPanel panel = app.Panel<InventoryPanel>();
                // GJB hides the second inventory mode and the match button and shows its own sort
                // button. ISO swaps them back and logs the switch.
                app.SetProtocol(Protocol.GJB);
                Assert.Equal(Protocol.GJB, app.Main.Protocol);
                Assert.Equal("编码长度+编码头", App.Get<ColumnHeader>(panel, "colPC").Text);
                Assert.False(App.Get<RadioButton>(panel, "rdbScene2").Visible);
                Assert.True(App.Get<Button>(panel, "btnGJBSort").Visible);
                Assert.False(App.Get<Button>(panel, "btnISOSelect").Visible);

                app.SetProtocol(Protocol.ISO);
                Assert.Equal("PC", App.Get<ColumnHeader>(panel, "colPC").Text);
                Assert.True(App.Get<RadioButton>(panel, "rdbScene2").Visible);
                Assert.True(App.Get<Button>(panel, "btnISOSelect").Visible);
                Assert.False(App.Get<Button>(panel, "btnGJBSort").Visible);
                Assert.Contains("当前协议：ISO", app.Log);
            }
        }

        [Fact]
        public void ALoopInventoryListsEachTagOfTheProtocolOnceWithItsReads()
        {
            using (App app = new App())
            {
                app.Open();
                app.SetProtocol(Protocol.GB);
                InventoryPanel panel = app.Panel<InventoryPanel>();
                app.Click(panel, "btnInventory");
                Assert.Equal("停止盘点", App.Get<Button>(panel, "btnInventory").Text);
                // Waiting for two reads of every tag makes the count column worth checking, since
                // the list keeps one row per code however often a tag answers.
                app.Until(() => app.Main.TagItems.Length == 2 && app.Main.TagItems.All(t => App.Reads(t) >= 2));
                app.UntilLogged("盘点完毕", () => app.Click(panel, "btnInventory"));

                Assert.Equal("启动盘点", App.Get<Button>(panel, "btnInventory").Text);
                Assert.Equal(new[] { "1", "2" }, Column(panel, 0));
                Assert.Equal(new[] { "A1 A1 A1 A1 A1 A1 A1 A1", "B2 B2 B2 B2 B2 B2 B2 B2" }, Column(panel, 1));
                // These PC values fit the code length in 16-bit words shifted left by three. The
                // 8-byte GB codes are 4 words, and 4 << 3 = 0x20. The 12-byte ISO codes exported
                // below are 6 words, giving 0x30.
                Assert.Equal(new[] { "20 00", "20 00" }, Column(panel, 2));
                string[] counts = Column(panel, 3);
                // Only antenna 1 reads the first GB tag and only antenna 3 the second, as the tags
                // file places them.
                Assert.Matches("^[1-9][0-9]*/0/0/0$", counts[0]);
                Assert.Matches("^0/0/[1-9][0-9]*/0$", counts[1]);
                Assert.All(Column(panel, 4), rssi => Assert.InRange(int.Parse(rssi), -60, -40));
                Assert.All(Column(panel, 6), crc => Assert.Matches("^[0-9A-F]{2} [0-9A-F]{2}$", crc));
                Assert.Equal("2", App.Get<Label>(panel, "lblInvCount").Text);
                int reads = app.Main.TagItems.Sum(App.Reads);
                // The total label must equal the sum of every per-antenna count over both rows.
                Assert.Equal(reads.ToString(), App.Get<Label>(panel, "lblInvTotalCount").Text);
                Assert.EndsWith("/s", App.Get<Label>(panel, "lblInvRate").Text);
                Assert.Contains("开始执行盘点", app.Log);
            }
        }

        [Fact]
        public void InventoriesByTimeAndByCountEndByThemselves()
        {
            using (App app = new App())
            {
                app.Open();
                InventoryPanel panel = app.Panel<InventoryPanel>();
                App.Check(panel, "rdbScene1");
                // Scene 1 runs for the seconds in txbInvTime. The range below allows slack for
                // pumping but catches a run that stops at once.
                App.SetText(panel, "txbInvTime", "1");
                DateTime start = DateTime.Now;
                RunToEnd(app, panel);
                Assert.InRange((DateTime.Now - start).TotalSeconds, 0.9, 5);
                Assert.Equal(2, app.Main.TagItems.Length);

                App.Check(panel, "rdbScene2");
                // Scene 2 runs a set number of rounds. The default ISO tags sit on antennas 1 and
                // 2, so three rounds give exactly three reads each.
                App.SetText(panel, "txbInvCount", "3");
                RunToEnd(app, panel);
                Assert.Equal(new[] { "3/0/0/0", "0/3/0/0" }, Column(panel, 3));
                Assert.Empty(app.Messages);
            }
        }

        [Fact]
        public void AnEmptyOrZeroTimeOrCountIsRefused()
        {
            using (App app = new App())
            {
                app.Open();
                InventoryPanel panel = app.Panel<InventoryPanel>();
                App.Check(panel, "rdbScene1");
                // A zero time and a blank count are each refused with their own message box. No
                // run starts, so the button keeps its start text and the start line is never
                // logged.
                App.SetText(panel, "txbInvTime", "0");
                app.Click(panel, "btnInventory");
                App.Check(panel, "rdbScene2");
                App.SetText(panel, "txbInvCount", " ");
                app.Click(panel, "btnInventory");

                Assert.Equal(new[] { "盘点标签失败：请输入正确的盘点时间，盘点时间必须大于0",
                    "盘点标签失败：请输入正确的盘点次数，盘点次数必须大于0" }, app.Messages);
                Assert.Equal("启动盘点", App.Get<Button>(panel, "btnInventory").Text);
                Assert.DoesNotContain("开始执行盘点", app.Log);
            }
        }

        [Fact]
        public void ACustomMarkInventoryAnswersOnlyTheTagsMatchingTheEditedSortSettings()
        {
            using (App app = new App())
            {
                app.Open();
                app.SetProtocol(Protocol.GB);
                InventoryPanel panel = app.Panel<InventoryPanel>();
                // Scene 4 inventories with the custom mark, and btnGBSort opens FrmGbSort, which
                // reaches OnDialog.
                App.Check(panel, "rdbScene4");
                string shown = null;
                app.OnDialog = f =>
                {
                    FrmGbSort dlg = Assert.IsType<FrmGbSort>(f);
                    // Records what the dialog shows before any edit: bank 1 and an empty mask.
                    shown = App.Get<TextBox>(dlg, "txbMemBank").Text + "|" + App.Get<TextBox>(dlg, "txbMask").Text;
                    App.SetText(dlg, "txbPointer", "8");
                    App.SetText(dlg, "txbMask", "B2 B2");
                    App.SetText(dlg, "txbSession", "2");
                    App.Get<Button>(dlg, "btnOK").PerformClick();
                };
                app.Click(panel, "btnGBSort");
                app.Until(() => shown != null);

                Assert.Equal("1|", shown);
                SelectSortParam sort = app.Reader.SelectOrSortGet(1);
                // The mask "B2 B2" is two bytes, so MaskLen is 16 bits, and the pointer is kept as
                // typed.
                Assert.Equal(new object[] { (byte)1, (ushort)8, (byte)16, (byte)0xB2, (byte)0xB2 },
                    new object[] { sort.MemBank, sort.Pointer, sort.MaskLen, sort.MaskData[0], sort.MaskData[1] });
                Assert.Equal(2, app.Reader.QueryCfgGet(1).Session);

                // With the mark set, only the tag whose code holds B2 B2 at the pointer answers,
                // so one row is expected.
                app.Inventory(Protocol.GB, 1);
                Assert.Equal(new[] { "B2 B2 B2 B2 B2 B2 B2 B2" }, Column(panel, 1));
            }
        }

        [Fact]
        public void TheMatchDialogReportsAFieldThatDoesNotParseAndCancelLeavesTheDeviceAlone()
        {
            using (App app = new App())
            {
                app.Open();
                InventoryPanel panel = app.Panel<InventoryPanel>();
                bool stayedOpen = false;
                app.OnDialog = f =>
                {
                    FrmIsoSelect dlg = Assert.IsType<FrmIsoSelect>(f);
                    // Both OK clicks fail to parse, and each shows one message box while the
                    // dialog stays visible. Cancel then closes it.
                    App.SetText(dlg, "txbPointer", "x1");
                    App.Get<Button>(dlg, "btnOK").PerformClick();
                    App.SetText(dlg, "txbPointer", "0");
                    App.SetText(dlg, "txbMask", "E2 GG");
                    App.Get<Button>(dlg, "btnOK").PerformClick();
                    stayedOpen = dlg.Visible;
                    App.Get<Button>(dlg, "btnCancel").PerformClick();
                };
                app.Click(panel, "btnISOSelect");
                app.Until(() => app.Messages.Count == 2);

                Assert.True(stayedOpen);
                Assert.Equal(new[] { "\"x1\"不是有效的整数", "'G'不是十六进制字符" }, app.Messages);
                // No select reached the device: the mask length stays zero and the device log
                // holds no set select entry.
                Assert.Equal(0, app.Reader.SelectOrSortGet(0).MaskLen);
                Assert.DoesNotContain("set select", app.DeviceLog());
            }
        }

        [Fact]
        public void PagesMoveByTheLinesPerPageWhichAreKept()
        {
            // Five ISO tags on antenna 1, so one round fills five rows, and two lines per page
            // give pages of 2, 2 and 1.
            string tags = string.Concat(Enumerable.Range(1, 5).Select(i => "ISO 1 E2000000000000000000000" + i + "\n"));
            using (App app = new App(tags))
            {
                app.Open();
                InventoryPanel panel = app.Panel<InventoryPanel>();
                App.Check(panel, "rdbScene2");
                App.SetText(panel, "txbInvCount", "1");
                RunToEnd(app, panel);
                TextBox lines = App.Get<TextBox>(panel, "txbPageLines");
                lines.Text = "2";
                // Return commits the lines per page into the settings as an int.
                App.Raise(lines, "OnKeyDown", new KeyEventArgs(Keys.Return));
                Assert.Equal(2, App.Settings["Lines"]);

                Func<string, string> page = button =>
                {
                    app.Click(panel, button);
                    return string.Join(",", Column(panel, 0));
                };
                Assert.Equal("1,2", page("btnFirstPage"));
                Assert.Equal("3,4", page("btnNextPage"));
                Assert.Equal("5", page("btnNextPage"));
                // Next on the last page stays there rather than wrapping.
                Assert.Equal("5", page("btnNextPage"));
                Assert.Equal("3,4", page("btnPrevPage"));
                Assert.Equal("5", page("btnLastPage"));
                Assert.Equal("1,2", page("btnFirstPage"));

                // Each bad value is checked when a page button is clicked. 0 and 65536 fall
                // outside 1 to 65535, while the empty text and "abc" each get their own message.
                foreach (string bad in new[] { "0", "65536", "", "abc" })
                {
                    lines.Text = bad;
                    app.Click(panel, "btnNextPage");
                }
                Assert.Equal(new[] { "输入的每页显示行数必须是 1~65535 之间的数", "输入的每页显示行数必须是 1~65535 之间的数",
                    "请输入每页显示行数", "输入的每页显示行数必须是数字" }, app.Messages);
            }
        }

        [Fact]
        public void TheListIsExportedToATextFileAndCleared()
        {
            using (App app = new App())
            {
                app.Open();
                InventoryPanel panel = app.Panel<InventoryPanel>();
                App.Check(panel, "rdbScene2");
                App.SetText(panel, "txbInvCount", "2");
                RunToEnd(app, panel);

                string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
                // The save dialog is answered by typing the path into its file name box and
                // pressing its button, so the export runs as from a user's choice.
                app.AnswerFileDialog(App.Get<SaveFileDialog>(panel, "sfd"), file);
                app.Click(panel, "btnSave");
                app.Until(() => File.Exists(file));
                string[] lines = File.ReadAllLines(file);
                Assert.Equal("序号,编码,PC,次数(天线1/2/3/4),RSSI(dBm),信道,CRC", lines[0]);
                // The export numbers rows from 0, while the list shows them from 1. Two rounds
                // give each ISO tag two reads on its own antenna.
                Assert.Matches("^0,E2 00 00 00 00 00 00 00 00 00 00 01,30 00,2/0/0/0,-[0-9]+,[0-9]+,[0-9A-F]{2} [0-9A-F]{2}$", lines[1]);
                Assert.StartsWith("1,E2 00 00 00 00 00 00 00 00 00 00 02,30 00,0/2/0/0,", lines[2]);
                Assert.Equal(3, lines.Length);

                app.Click(panel, "btnClear");
                Assert.Empty(App.Get<ListView>(panel, "lsvTags").Items);
                // After clearing, the count label shows its zero-padded empty form.
                Assert.Equal("00000", App.Get<Label>(panel, "lblInvCount").Text);
                Assert.Empty(app.Main.TagItems);
            }
        }

        [Fact]
        public void TheListIsExportedWhileARunStillAddsTags()
        {
            // So many tags that the run's first round still adds to the list during the export.
            string tags = string.Concat(Enumerable.Range(0, 50000).Select(i => "ISO 1 " + i.ToString("X8") + "\n"));
            using (App app = new App(tags))
            {
                app.Open();
                InventoryPanel panel = app.Panel<InventoryPanel>();
                string file = Path.GetTempFileName();
                app.Click(panel, "btnInventory");
                app.Until(() => app.Main.TagItems.Length > 0);
                // SaveTags is called directly with a path, skipping the dialog, while the run is
                // still adding rows. The check needs only the header and at least one row.
                typeof(InventoryPanel).GetMethod("SaveTags", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(panel, new object[] { file });
                app.UntilLogged("盘点完毕", () => app.Click(panel, "btnInventory"));

                Assert.True(File.ReadAllLines(file).Length > 1);
            }
        }

        [Fact]
        public void TheInventoryModeAndTheLinesPerPageComeBackAtTheNextStart()
        {
            using (App app = new App())
            {
                app.Open();
                InventoryPanel panel = app.Panel<InventoryPanel>();
                App.Check(panel, "rdbScene1");
                App.SetText(panel, "txbInvTime", "1");
                RunToEnd(app, panel);
                TextBox lines = App.Get<TextBox>(panel, "txbPageLines");
                lines.Text = "7";
                // OnLeave commits the lines per page, as leaving the box would, before the App is
                // disposed.
                App.Raise(lines, "OnLeave", EventArgs.Empty);
            }
            // freshSettings false keeps the saved settings folder, so this start reads what the
            // first one stored.
            using (App app = new App(freshSettings: false))
            {
                InventoryPanel panel = app.Panel<InventoryPanel>();
                Assert.True(App.Get<RadioButton>(panel, "rdbScene1").Checked);
                Assert.Equal("1", App.Get<TextBox>(panel, "txbInvTime").Text);
                Assert.Equal("7", App.Get<TextBox>(panel, "txbPageLines").Text);
                // The other settings are kept too.
                Assert.Equal("255.255.255.0", App.Get<TextBox>(app.Panel<SettingPanel>(), "txbIPMask").Text);
            }
        }
    }
}
