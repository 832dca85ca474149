/*
 * Runs the same tag operations on the GB and GJB tabs. Each derived class passes its protocol, the
 * codes of the two tags that inventory lists and their antennas, and the generic base drives the
 * panel of that type. Helpers pick an area radio button and an optional user area, fill the
 * pointer, length or data boxes, then click and wait for the completion log line. Rows reads the
 * result list back as text. The tests cover rows per tag, data read back after writes, erases and
 * locks, tag selection and kill, hex box grouping, export and input validation.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CYNERO;
using Xunit;
using ZRM100_Net;

namespace RfidReader.Tests
{
    public class GBPanelTests : TagPanelTests<GBPanel>
    {
        /// <summary>
        /// GB codes are eight bytes and GJB codes four. The last two arguments are the antennas the
        /// two tags answer on.
        /// </summary>
        public GBPanelTests() : base(Protocol.GB, "A1 A1 A1 A1 A1 A1 A1 A1", "B2 B2 B2 B2 B2 B2 B2 B2", "1", "3")
        {
        }
    }

    public class GJBPanelTests : TagPanelTests<GJBPanel>
    {
        public GJBPanelTests() : base(Protocol.GJB, "C3 C3 C3 C3", "D4 D4 D4 D4", "2", "4")
        {
        }
    }

    /// <summary>
    /// The jobs of the GB and GJB tabs, run once on each panel: its two tags of App.Tags answer
    /// on their antennas.
    /// </summary>
    public abstract class TagPanelTests<TPanel> : IDisposable where TPanel : UserControl
    {
        private readonly Protocol m_proto;
        /// <summary>
        /// Index 0 and 1 follow the order in which the panel lists the tags.
        /// </summary>
        private readonly string[] m_codes, m_antennas;
        private readonly App m_app = new App();
        /// <summary>
        /// Not readonly, because ChooseSecondTag looks the panel up again after an inventory.
        /// </summary>
        private TPanel m_panel;

        protected TagPanelTests(Protocol proto, string code1, string code2, string antenna1, string antenna2)
        {
            m_proto = proto;
            m_codes = new[] { code1, code2 };
            m_antennas = new[] { antenna1, antenna2 };
            m_app.Open();
            m_panel = m_app.Panel<TPanel>();
        }

        public void Dispose()
        {
            m_app.Dispose();
        }

        private string[][] Rows()
        {
            // Each row holds the texts of one item's subitems, so column indexes match the
            // exported header: 3 is the code and 5 the data.
            return App.Get<ListView>(m_panel, "lsvTags").Items.Cast<ListViewItem>()
                .Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray();
        }

        /// <summary>Clicks button and waits until the operation has ended.</summary>
        private void Run(string button)
        {
            m_app.UntilLogged("执行完毕", () => m_app.Click(m_panel, button));
        }

        private void SetArea(string area, string user = null)
        {
            // Radio button names are "rdbRW" plus the area, e.g. "rdbRWUser".
            App.Check(m_panel, "rdbRW" + area);
            // null leaves the user area combo untouched, for areas that have no user number.
            if (user != null) App.SetText(m_panel, "cmbRWUser", user);
        }

        private void Read(string area, string user, string wordPtr, string words)
        {
            SetArea(area, user);
            App.SetText(m_panel, "txbRWWordPtr", wordPtr);
            App.SetText(m_panel, "txbRWLen", words);
            Run("btnRead");
        }

        private void Write(string area, string user, string wordPtr, string data)
        {
            SetArea(area, user);
            App.SetText(m_panel, "txbRWWordPtr", wordPtr);
            App.SetText(m_panel, "txbWData", data);
            Run("btnWrite");
        }

        /// <summary>Inventories the panel's protocol and chooses its second tag.</summary>
        private void ChooseSecondTag()
        {
            m_app.Inventory(m_proto, 2);
            m_panel = m_app.Panel<TPanel>();
            ComboBox tags = App.Get<ComboBox>(m_panel, "cmbTags");
            App.Raise(tags, "OnDropDown", EventArgs.Empty);
            // The expected order is the one kept in m_codes, so index 1 below is the second tag.
            Assert.Equal(m_codes, tags.Items.Cast<object>().Select(o => o.ToString()));
            tags.SelectedIndex = 1;
            App.Get<CheckBox>(m_panel, "ckbSelTag").Checked = true;
            m_app.Click(m_panel, "btnSelectTag");
            // With the select box ticked, the chosen code is expected to appear in txbCode after
            // the click.
            Assert.Equal(m_codes[1], App.Get<TextBox>(m_panel, "txbCode").Text);
        }

        [Fact]
        public void AChosenTagIsTheOnlyOneAnOperationAddresses()
        {
            ChooseSecondTag();
            Read("Code", null, "0", "1");
            // With a tag chosen, only one row comes back, and its code column is the second tag's.
            Assert.Equal(m_codes[1], Assert.Single(Rows())[3]);
        }

        [Fact]
        public void ReadingAnAreaGivesARowPerTagWithItsData()
        {
            Read("Code", null, "1", "1");
            string[][] rows = Rows();
            for (int i = 0; i < 2; i++)
            {
                // Reading one word from word 1 gives bytes 2 and 3 of the code. Each byte takes
                // three characters, so Substring(6, 5) is that word, e.g. "A1 A1" or "C3 C3". The
                // "1" before it is the data length and the final "1" is the operation count.
                Assert.Equal(new[] { i.ToString(), m_codes[i], "1", m_codes[i].Substring(6, 5), m_antennas[i], "1" },
                    rows[i].Where((text, column) => column != 1 && column != 2));
                Assert.Matches("^[0-9A-F]{2} [0-9A-F]{2}$", rows[i][1]);
                Assert.Matches("^[0-9A-F]{2} [0-9A-F]{2}$", rows[i][2]);
            }
            Assert.Equal(2, rows.Length);

            Read("User", "16", "14", "2");
            // Two words are four bytes, and they read as zeros because nothing has written them.
            Assert.All(Rows(), r => Assert.Equal("00 00 00 00", r[5]));
            Assert.Contains("开始执行读标签", m_app.Log);
        }

        [Fact]
        public void WrittenDataIsReadBack()
        {
            Write("User", "1", "1", "11 22 33 44");
            // A write gives one row per tag with an empty data column.
            Assert.Equal(new[] { "", "" }, Rows().Select(r => r[5]));
            Assert.Equal(2, Rows().Length);
            Read("User", "1", "0", "3");
            // Word 0 was never written, so it reads as zero ahead of the two written words.
            Assert.All(Rows(), r => Assert.Equal("00 00 11 22 33 44", r[5]));
        }

        [Fact]
        public void ErasedWordsReadAsZero()
        {
            Write("Info", null, "0", "11 22 33 44 55 66");
            SetArea("Info");
            App.SetText(m_panel, "txbRWWordPtr", "1");
            App.SetText(m_panel, "txbRWLen", "1");
            Run("btnErase");
            Assert.Equal(2, Rows().Length);
            Read("Info", null, "0", "3");
            // Erasing one word at pointer 1 zeroes the third and fourth of the six written bytes,
            // leaving words 0 and 2 intact.
            Assert.All(Rows(), r => Assert.Equal("11 22 00 00 55 66", r[5]));
        }

        [Fact]
        public void LockedRightsAreObeyedAndTheSecurityModeIsSet()
        {
            App.Check(m_panel, "rdbLUser");
            App.SetText(m_panel, "cmbLUser", "2");
            App.Check(m_panel, "rdbLurw");
            Run("btnLock");
            Assert.Equal(2, Rows().Length);

            // The log length is remembered so that only lines logged after the lock are counted.
            int from = m_app.Log.Length;
            Read("User", "2", "0", "1");
            Assert.Empty(Rows());
            // Splitting on the error text gives one more piece than there are occurrences, so 2
            // means each of the two tags refused the read with 0x04.
            Assert.Equal(2, m_app.Log.Substring(from).Split(new[] { "标签返回错误：0x04" }, StringSplitOptions.None).Length - 1);
            Write("User", "2", "0", "AB CD");
            // Writing to the same locked area still gives a row for each tag.
            Assert.Equal(2, Rows().Length);

            App.Check(m_panel, "rdbLCfgSecurity");
            // Choosing the security configuration also checks the security area radio button.
            Assert.True(App.Get<RadioButton>(m_panel, "rdbLSecurity").Checked);
            App.Check(m_panel, "rdbLas");
            Run("btnLock");
            Assert.Equal(2, Rows().Length);
            Read("Security", null, "0", "1");
            Assert.Equal(2, Rows().Length);
        }

        [Fact]
        public void AKilledTagIsGoneFromLaterInventoriesAfterAConfirmation()
        {
            ChooseSecondTag();
            // Answer is the reply given to the confirmation. No cancels it before any start line
            // is logged.
            m_app.Answer = DialogResult.No;
            m_app.Click(m_panel, "btnKillTag");
            Assert.Equal("标签灭活后将彻底毁坏，是否继续灭活标签？", Assert.Single(m_app.Messages));
            Assert.DoesNotContain("开始执行灭活标签", m_app.Log);

            m_app.Answer = DialogResult.Yes;
            Run("btnKillTag");
            // Only the chosen second tag is killed and reported.
            Assert.Equal(m_codes[1], Assert.Single(Rows())[3]);
            m_app.Inventory(m_proto, 1);
            // A later inventory finds only the first tag.
            Assert.Equal(m_codes[0], Assert.Single(m_app.Main.TagItems).ToString());
        }

        [Fact]
        public void TheResultListIsExportedAndClearedAndHexBoxesGroupTheirDigits()
        {
            TextBox data = App.Get<TextBox>(m_panel, "txbWData");
            // Each digit is inserted at the end, one at a time, as typing would.
            foreach (char c in "1122334")
            {
                data.SelectionStart = data.TextLength;
                data.SelectedText = c.ToString();
            }
            // After each insert the digits are regrouped in pairs with spaces, and the caret stays
            // at the end.
            Assert.Equal("11 22 33 4", data.Text);
            Assert.Equal(data.TextLength, data.SelectionStart);
            data.SelectionStart = 2;
            data.SelectedText = "A";
            // Inserting A after "11" gives the digits 11A22334, regrouped as "11 A2 23 34". The
            // caret lands just after the A, at index 4.
            Assert.Equal("11 A2 23 34", data.Text);
            Assert.Equal(4, data.SelectionStart);

            Read("Code", null, "0", "1");
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            m_app.AnswerFileDialog(App.Get<SaveFileDialog>(m_panel, "sfd"), file);
            m_app.Click(m_panel, "btnSave");
            m_app.Until(() => File.Exists(file));
            // The export is the header line followed by each row's texts joined by commas, in list
            // order.
            Assert.Equal(new[] { "序号,PC,CRC,编码,数据长度,数据,天线,操作次数" }
                .Concat(Rows().Select(r => string.Join(",", r))), File.ReadAllLines(file));

            m_app.Click(m_panel, "btnClear");
            Assert.Empty(Rows());
        }

        [Fact]
        public void RefusesAPasswordThatIsNotFourHexBytesAUserAreaPast16AndNoChosenTag()
        {
            // Three bytes instead of the four that are required.
            App.SetText(m_panel, "txbRWPwd", "11 22 33");
            m_app.Click(m_panel, "btnRead");
            // 'Z' is not a hex digit.
            App.SetText(m_panel, "txbKillPwd", "ZZ 00 00 00");
            m_app.Click(m_panel, "btnKillTag");
            App.SetText(m_panel, "txbRWPwd", "00 00 00 00");
            // 17 is one past the highest allowed user area.
            SetArea("User", "17");
            m_app.Click(m_panel, "btnWrite");
            App.Get<CheckBox>(m_panel, "ckbSelTag").Checked = true;
            // The select box is ticked but no tag was chosen.
            m_app.Click(m_panel, "btnErase");

            // Messages carry only the operation prefix, while the detail of each refusal goes to
            // the log.
            Assert.Equal(new[] { "读标签失败：", "灭活标签失败：", "写标签失败：", "擦除标签失败：" }, m_app.Messages);
            Assert.Contains("读标签失败：输入的\"读写口令\"必须是长度为16位的十六进制数", m_app.Log);
            Assert.Contains("灭活标签失败：'Z'不是十六进制字符", m_app.Log);
            Assert.Contains("写标签失败：输入的用户区编号值必须是0~16（包括0和16）之间的整数", m_app.Log);
            Assert.Contains("擦除标签失败：请先选择标签", m_app.Log);
            // Each refusal happens before any operation start line is logged.
            Assert.DoesNotContain("开始执行", m_app.Log);
        }
    }
}
