/*
 * Runs GB-protocol tag operations (read, erase, write, lock and kill) from a user control, through
 * the Reader owned by the main form set with SetOwner. Each operation button either starts a run
 * or, if one is already running, stops it. To start, the handler checks the inputs, copies them
 * into member fields, clears the result list and starts a worker thread. The worker sets a sort
 * mask from the selected tag, or an empty mask if none is selected. It sends one command, then
 * polls the matching Get*Resp call with a one-second timeout until it gets a null response or the
 * stop flag is set. Responses are merged into m_tags under a lock and drawn on the UI thread.
 * Every run, normal or failed, ends with OnOperationEnd posted through BeginInvoke, which resets
 * the flags and the buttons.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Threading;

using ZRM100_Net;
using ZRM100_Net.GB;

namespace CYNERO
{
    public partial class GBPanel : UserControl
    {
        /// <summary>
        /// Returns the owner form's Reader, or null before SetOwner has been called. Handlers and
        /// worker threads read it fresh each time, and a null result makes them throw or stop
        /// instead of sending commands.
        /// </summary>
        public Reader Reader
        {
            get
            {
                if (m_owner != null)
                {
                    return m_owner.Reader;
                }
                return null;
            }
        }

        /// <summary>
        /// Set by a handler just before its worker starts. It is cleared by OnOperationEnd, by
        /// DoStopOperation, or by CloseOperationThread when the join times out. Handlers read it to
        /// decide whether a click starts a run or stops one.
        /// </summary>
        protected bool InOperation
        {
            get { return m_flags[FLAG_IN_OPERATION]; }
            set { m_flags[FLAG_IN_OPERATION] = value; }
        }

        /// <summary>
        /// Polled by the worker loop before each response wait, so after it is set the worker exits
        /// within about one response timeout. Handlers clear it before Start; if it were left true
        /// from the last run, the new loop would exit at once.
        /// </summary>
        public bool StopOperation
        {
            get { return m_flags[FLAG_STOP_OPERATION]; }
            set { m_flags[FLAG_STOP_OPERATION] = value; }
        }

        /// <summary>
        /// Four zero bytes, used as the read password when the box is empty and as the initial
        /// m_arrPwd.
        /// </summary>
        private static readonly byte[] s_arrEmptyPwd = new byte[4];
        /// <summary>
        /// Characters FormatText treats as separators between hex groups; any other character
        /// counts toward a run of digits.
        /// </summary>
        private static readonly char[] s_arrSplit = new char[] { ' ', '\t' };
        /// <summary>
        /// CreateMask() gives the first bit, 1. CreateMask(previous) gives the next bit, 2. So the
        /// two flags sit in separate bits of m_flags.
        /// </summary>
        private static readonly int FLAG_IN_OPERATION
            = BitVector32.CreateMask();
        private static readonly int FLAG_STOP_OPERATION
            = BitVector32.CreateMask(FLAG_IN_OPERATION);
        /// <summary>
        /// Timeout handed to InventoryStop whenever a run is stopped, from the UI or from
        /// DoStopOperation.
        /// </summary>
        private static readonly UInt16 s_usStopInventoryTimeout = 10000;

        /// <summary>
        /// Holds both the in-operation and stop flags. It is read by the worker thread and written
        /// by both threads.
        /// </summary>
        private BitVector32 m_flags;
        private FrmMain m_owner;
        /// <summary>
        /// Tag chosen while the select-tag checkbox is checked. When it is non-null, the worker
        /// threads restrict the command to this tag through the sort mask.
        /// </summary>
        private ShowTagItem m_tagItem;
        /// <summary>
        /// Owner inventory version last loaded into cmbTags. cmbTags_DropDown compares it with the
        /// owner's version so the list is rebuilt only after new inventory data exists.
        /// </summary>
        private int m_iInventoryDataVersion;
        /// <summary>
        /// Results of the current run, keyed by operation number plus tag code through
        /// RespKeyCompare. Worker threads add to it and UI handlers clear it, so every access takes
        /// a lock on the dictionary itself.
        /// </summary>
        private Dictionary<RespKey, ShowTagResp> m_tags
            = new Dictionary<RespKey, ShowTagResp>(1024, new RespKeyCompare());

        /// <summary>
        /// Command parameters: bank, start word, word count, lock config and action, write data and
        /// password. Handlers copy them from the controls before starting a worker, and the worker
        /// only reads them, so editing the controls during a run does not change it.
        /// </summary>
        private MemBank m_membank = MemBank.EPC;
        private UInt16 m_usWordPtr;
        private Byte m_btWordCount;

        private LockCfg m_lockcfg;
        private Byte m_btLockAction;

        private byte[] m_arrWrittenData = Util.EmptyArray;
        private byte[] m_arrPwd = s_arrEmptyPwd;
        /// <summary>
        /// The current worker thread. CloseOperationThread joins it and, if that fails, aborts it.
        /// </summary>
        private Thread m_thOperation;

        /// <summary>
        /// Re-entrancy guard. Setting txb.Text in FormatText or textBox_KeyDown raises TextChanged
        /// again, and this flag makes the nested call return at once.
        /// </summary>
        private bool m_bChangeText;

        public GBPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Replaces the bank-number items of both user-area combos with 0 through 3 and selects
        /// "0". The lock combo starts with items 1 to 3, so after this both combos list the same
        /// values.
        /// </summary>
        private void GBPanel_Load(object sender, EventArgs e)
        {
            try
            {
                cmbRWUser.Items.Clear();
                cmbRWUser.Items.AddRange(new string[] { "0", "1", "2", "3" });

                cmbLUser.Items.Clear();
                cmbLUser.Items.AddRange(new string[] { "0", "1", "2", "3" });

                cmbRWUser.SelectedIndex = 0;
                cmbLUser.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, this.Text);
            }
        }

        /// <summary>
        /// Always shows the chosen tag's code in txbCode. It stores the tag as m_tagItem only when
        /// the checkbox is checked; otherwise the workers still use no sort mask.
        /// </summary>
        private void btnSelectTag_Click(object sender, EventArgs e)
        {
            try
            {
                ShowTagItem item = cmbTags.SelectedItem as ShowTagItem;
                if (item == null)
                {
                    return;
                }
                if (ckbSelTag.Checked)
                {
                    m_tagItem = item;
                }
                txbCode.Text = Util.HexArrayToString(item.Code);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, this.Text);
            }
        }

        /// <summary>
        /// Starts a read run from the read/write group's inputs, or stops the current run if one is
        /// active. All failures surface through the catch block, which restores the button and logs
        /// the exception.
        /// </summary>
        private void btnRead_Click(object sender, EventArgs e)
        {
            try
            {
                Reader reader = Reader;
                if (reader == null)
                {
                    throw new Exception("程序出现意外错误");
                }
                // Stop path, in this order: raise the flag, wait up to four seconds for the
                // worker, then tell the reader to stop, then re-enable the buttons.
                if (InOperation)
                {
                    StopOperation = true;
                    CloseOperationThread();
                    reader.GB.InventoryStop(s_usStopInventoryTimeout);
                    btnRead.Text = "读标签";
                    EnabledButton(true);
                    return;
                }

                // A checked select-tag box with no stored tag is refused, so a run never silently
                // falls back to all tags.
                if (ckbSelTag.Checked && (m_tagItem == null))
                {
                    throw new Exception("请先选择标签");
                }

                MemBank membank;
                if (rdbRWInfo.Checked)
                {
                    membank = MemBank.Info;
                }
                else if (rdbRWCode.Checked)
                {
                    membank = MemBank.EPC;
                }
                else if (rdbRWSecurity.Checked)
                {
                    membank = MemBank.Security;
                }
                else if (rdbRWUser.Checked)
                {
                    membank = MemBank.User;
                    string txt = this.cmbRWUser.Text.Trim();
                    if (txt.Length == 0)
                    {
                        throw new Exception("请先输入用户区编号");
                    }
                    int i = Util.NumberFromString(txt);
                    if ((i < 0) || (i > 16))
                    {
                        throw new Exception("输入的用户区编号值必须是0~16（包括0和16）之间的整数");
                    }
                    // The bank number is added onto MemBank.User. For example, choosing user area
                    // with "2" gives MemBank.User + 2, and "0" leaves MemBank.User unchanged.
                    membank += (byte)i;
                }
                else
                {
                    throw new Exception("请先选择存储区");
                }

                string strWordPtr = this.txbRWWordPtr.Text.Trim();
                if (strWordPtr.Length == 0)
                {
                    throw new Exception("请先输入\"起始位置\"");
                }
                int iWordPtr = Util.NumberFromString(strWordPtr);
                // These bounds match the UInt16 cast applied when the value is stored in
                // m_usWordPtr.
                if ((iWordPtr < 0) || (iWordPtr > 65535))
                {
                    throw new Exception("输入的\"起始位置\"值必须是0~65535（包括0和65535）之间的整数");
                }

                string rdlen = this.txbRWLen.Text.Trim();
                if (rdlen.Length == 0)
                {
                    throw new Exception("请先输入\"读长度\"");
                }
                int iWordCount = Util.NumberFromString(rdlen);
                // These bounds match the Byte cast into m_btWordCount, so 255 is the largest word
                // count accepted.
                if ((iWordCount < 0) || (iWordCount > 255))
                {
                    throw new Exception("输入的\"读长度\"值必须是0~255（包括0和255）之间的整数");
                }

                string strPwd = this.txbRWPwd.Text.Trim();
                byte[] arrPwd;
                // Read is the one operation that accepts an empty password, using four zero bytes.
                // Otherwise the text must parse to exactly four bytes, such as "00 00 00 00".
                if (strPwd.Length == 0)
                {
                    arrPwd = s_arrEmptyPwd;
                }
                else
                {
                    arrPwd = Util.HexArrayFromString(strPwd);
                    if (arrPwd.Length != 4)
                    {
                        throw new Exception("输入的\"读写口令\"必须是长度为16位的十六进制数");
                    }
                }

                // Clears the old results so response counts for this run start from one.
                this.lsvTags.Items.Clear();
                lock (m_tags)
                {
                    m_tags.Clear();
                }
                // Copies the parameters into fields before Start, because the worker reads only
                // these fields.
                m_arrPwd = arrPwd;
                m_membank = membank;
                m_usWordPtr = (UInt16)iWordPtr;
                m_btWordCount = (Byte)iWordCount;

                WriteLog(MessageType.Info, "开始执行读标签", null);
                m_thOperation = new Thread(ReadTagThread);
                // Disables every operation button, then re-enables this one so it can serve as the
                // stop button.
                EnabledButton(false);
                btnRead.Enabled = true;
                btnRead.Text = "停止读取";
                // Both flags are set before Start, so the worker's first check already sees a
                // clean state.
                InOperation = true;
                StopOperation = false;
                m_thOperation.Start();
            }
            catch (Exception ex)
            {
                // The message box shows only the fixed prefix; the exception details go to the log
                // through WriteLog.
                btnRead.Text = "读标签";
                EnabledButton(true);
                WriteLog(MessageType.Error, "读标签失败：", ex);
                MessageBox.Show(this, "读标签失败：", "提示");
            }
        }

        /// <summary>
        /// Starts or stops an erase run. It uses the same bank, start-word and length checks as
        /// read, but the password box must not be empty.
        /// </summary>
        private void btnErase_Click(object sender, EventArgs e)
        {
            try
            {
                Reader reader = Reader;
                if (reader == null)
                {
                    throw new Exception("程序出现意外错误");
                }
                if (InOperation)
                {
                    StopOperation = true;
                    CloseOperationThread();
                    reader.GB.InventoryStop(s_usStopInventoryTimeout);
                    btnErase.Text = "擦除标签";
                    EnabledButton(true);
                    return;
                }

                if (ckbSelTag.Checked && (m_tagItem == null))
                {
                    throw new Exception("请先选择标签");
                }

                MemBank membank;
                if (rdbRWInfo.Checked)
                {
                    membank = MemBank.Info;
                }
                else if (rdbRWCode.Checked)
                {
                    membank = MemBank.EPC;
                }
                else if (rdbRWSecurity.Checked)
                {
                    membank = MemBank.Security;
                }
                else if (rdbRWUser.Checked)
                {
                    membank = MemBank.User;
                    string txt = cmbRWUser.Text.Trim();
                    if (txt.Length == 0)
                    {
                        throw new Exception("请先输入用户区编号");
                    }
                    int i = Util.NumberFromString(txt);
                    if ((i < 0) || (i > 16))
                    {
                        throw new Exception("输入的用户区编号值必须是0~16（包括0和16）之间的整数");
                    }
                    membank += (byte)i;
                }
                else
                {
                    throw new Exception("请先选择存储区");
                }

                string strWordPtr = this.txbRWWordPtr.Text.Trim();
                if (strWordPtr.Length == 0)
                {
                    throw new Exception("请先输入\"起始位置\"");
                }
                int iWordPtr = Util.NumberFromString(strWordPtr);
                if ((iWordPtr < 0) || (iWordPtr > 65535))
                {
                    throw new Exception("输入的\"起始位置\"值必须是0~65535（包括0和65535）之间的整数");
                }

                string rdlen = txbRWLen.Text.Trim();
                if (rdlen.Length == 0)
                {
                    throw new Exception("请先输入\"擦除长度\"");
                }
                int iWordCount = Util.NumberFromString(rdlen);
                if ((iWordCount < 0) || (iWordCount > 255))
                {
                    throw new Exception("输入的\"擦除长度\"值必须是0~255（包括0和255）之间的整数");
                }

                // Unlike read, an empty password is refused here.
                string strPwd = this.txbRWPwd.Text.Trim();
                if (strPwd.Length == 0)
                {
                    throw new Exception("请先输入\"读写口令\"");
                }
                byte[] arrPwd = Util.HexArrayFromString(strPwd);
                if (arrPwd.Length != 4)
                {
                    throw new Exception("输入的\"读写口令\"必须是长度为16位的十六进制数");
                }

                this.lsvTags.Items.Clear();
                lock (m_tags)
                {
                    m_tags.Clear();
                }
                m_arrPwd = arrPwd;
                m_membank = membank;
                m_usWordPtr = (UInt16)iWordPtr;
                m_btWordCount = (Byte)iWordCount;

                WriteLog(MessageType.Info, "开始执行擦除标签", null);
                m_thOperation = new Thread(EraseTagThread);
                EnabledButton(false);
                btnErase.Enabled = true;
                btnErase.Text = "停止擦除";
                InOperation = true;
                StopOperation = false;
                m_thOperation.Start();
            }
            catch (Exception ex)
            {
                btnErase.Text = "擦除标签";
                EnabledButton(true);
                WriteLog(MessageType.Error, "擦除标签失败：", ex);
                MessageBox.Show(this, "擦除标签失败：", "提示");
            }
        }

        /// <summary>
        /// Starts or stops a write run. There is no length field; the data length comes from the
        /// number of hex bytes typed in txbWData.
        /// </summary>
        private void btnWrite_Click(object sender, EventArgs e)
        {
            try
            {
                Reader reader = Reader;
                if (reader == null)
                {
                    throw new Exception("程序出现意外错误");
                }
                if (InOperation)
                {
                    StopOperation = true;
                    CloseOperationThread();
                    reader.GB.InventoryStop(s_usStopInventoryTimeout);
                    btnWrite.Text = "写标签";
                    EnabledButton(true);
                    return;
                }

                if (ckbSelTag.Checked && (m_tagItem == null))
                {
                    throw new Exception("请先选择标签");
                }

                MemBank membank;
                if (rdbRWInfo.Checked)
                {
                    membank = MemBank.Info;
                }
                else if (rdbRWCode.Checked)
                {
                    membank = MemBank.EPC;
                }
                else if (rdbRWSecurity.Checked)
                {
                    membank = MemBank.Security;
                }
                else if (rdbRWUser.Checked)
                {
                    membank = MemBank.User;
                    string txt = this.cmbRWUser.Text.Trim();
                    if (txt.Length == 0)
                    {
                        throw new Exception("请先输入用户区编号");
                    }
                    int i = Util.NumberFromString(txt);
                    if ((i < 0) || (i > 16))
                    {
                        throw new Exception("输入的用户区编号值必须是0~16（包括0和16）之间的整数");
                    }
                    membank += (byte)i;
                }
                else
                {
                    throw new Exception("请先选择存储区");
                }

                string strWordPtr = txbRWWordPtr.Text.Trim();
                if (strWordPtr.Length == 0)
                {
                    throw new Exception("请先输入\"起始位置\"");
                }
                int iWordPtr = Util.NumberFromString(strWordPtr);
                if ((iWordPtr < 0) || (iWordPtr > 65535))
                {
                    throw new Exception("输入的\"起始位置\"值必须是0~65535（包括0和65535）之间的整数");
                }

                string strPwd = txbRWPwd.Text.Trim();
                if (strPwd.Length == 0)
                {
                    throw new Exception("请先输入\"读写口令\"");
                }
                byte[] arrPwd = Util.HexArrayFromString(strPwd);
                if (arrPwd.Length != 4)
                {
                    throw new Exception("输入的\"读写口令\"必须是长度为16位的十六进制数");
                }

                string strData = txbWData.Text.Trim();
                if (strData.Length == 0)
                {
                    throw new Exception("请先输入需要写入的数据");
                }
                // Text can be non-empty yet parse to no bytes; the second check refuses that case
                // as well.
                byte[] arrData = Util.HexArrayFromString(strData);
                if (arrData.Length == 0)
                {
                    throw new Exception("请先输入需要写入的数据");
                }

                this.lsvTags.Items.Clear();
                lock (m_tags)
                {
                    m_tags.Clear();
                }
                m_arrPwd = arrPwd;
                m_membank = membank;
                m_usWordPtr = (UInt16)iWordPtr;
                // Only the data is stored here. m_btWordCount keeps whatever an earlier read or
                // erase set, and WriteTagThread does not use it.
                m_arrWrittenData = arrData;

                WriteLog(MessageType.Info, "开始执行写标签", null);
                m_thOperation = new Thread(WriteTagThread);
                EnabledButton(false);
                btnWrite.Enabled = true;
                btnWrite.Text = "停止写入";
                InOperation = true;
                StopOperation = false;
                m_thOperation.Start();
            }
            catch (Exception ex)
            {
                btnWrite.Text = "写标签";
                EnabledButton(true);
                WriteLog(MessageType.Error, "写标签失败：", ex);
                MessageBox.Show(this, "写标签失败：", "提示");
            }
        }

        /// <summary>
        /// Starts or stops a lock run. It takes its bank from the lock group's own radios and user
        /// combo, and builds a config kind and a two-bit action.
        /// </summary>
        private void btnLock_Click(object sender, EventArgs e)
        {
            try
            {
                Reader reader = Reader;
                if (reader == null)
                {
                    throw new Exception("程序出现意外错误");
                }
                if (InOperation)
                {
                    StopOperation = true;
                    CloseOperationThread();
                    reader.GB.InventoryStop(s_usStopInventoryTimeout);
                    btnLock.Text = "锁定标签";
                    EnabledButton(true);
                    return;
                }

                if (ckbSelTag.Checked && (m_tagItem == null))
                {
                    throw new Exception("请先选择标签");
                }

                MemBank membank;
                if (rdbLInfo.Checked)
                {
                    membank = MemBank.Info;
                }
                else if (rdbLCode.Checked)
                {
                    membank = MemBank.EPC;
                }
                else if (rdbLSecurity.Checked)
                {
                    membank = MemBank.Security;
                }
                else if (rdbLUser.Checked)
                {
                    membank = MemBank.User;
                    string txt = cmbLUser.Text.Trim();
                    if (txt.Length == 0)
                    {
                        throw new Exception("请先输入用户区编号");
                    }
                    int i = Util.NumberFromString(txt);
                    if ((i < 0) || (i > 16))
                    {
                        throw new Exception("输入的用户区编号值必须是0~16（包括0和16）之间的整数");
                    }
                    membank += (byte)i;
                }
                else
                {
                    throw new Exception("请先选择存储区");
                }

                string strPwd = this.txbLPwd.Text.Trim();
                if (strPwd.Length == 0)
                {
                    throw new Exception("请先输入\"锁定口令\"");
                }
                byte[] arrPwd = Util.HexArrayFromString(strPwd);
                if (arrPwd.Length != 4)
                {
                    throw new Exception("输入的\"锁定口令\"必须是长度为16位的十六进制数");
                }

                // Action codes follow the radio order within each group. For example, memory
                // config with "readable, not writable" gives Memory with 0x01; security config
                // with "authentication and secure communication" gives Security with 0x03.
                Byte btAction = 0;
                LockCfg cfg;
                if (rdbLCfgMem.Checked)
                {
                    cfg = LockCfg.Memory;
                    if (rdbLrw.Checked)
                    {
                        btAction = 0x00;
                    }
                    else if (rdbLruw.Checked)
                    {
                        btAction = 0x01;
                    }
                    else if (rdbLurw.Checked)
                    {
                        btAction = 0x02;
                    }
                    else if (rdbLuruw.Checked)
                    {
                        btAction = 0x03;
                    }
                    else
                    {
                        throw new Exception("请先选择配置的存储区属性");
                    }
                }
                else if (rdbLCfgSecurity.Checked)
                {
                    cfg = LockCfg.Security;
                    if (rdbLrsv.Checked)
                    {
                        btAction = 0x00;
                    }
                    else if (rdbLua.Checked)
                    {
                        btAction = 0x01;
                    }
                    else if (rdbLaus.Checked)
                    {
                        btAction = 0x02;
                    }
                    else if (rdbLas.Checked)
                    {
                        btAction = 0x03;
                    }
                    else
                    {
                        throw new Exception("请先选择配置的安全模式");
                    }
                }
                else
                {
                    throw new Exception("请先选择锁定操作类型");
                }

                this.lsvTags.Items.Clear();
                lock (m_tags)
                {
                    m_tags.Clear();
                }
                m_arrPwd = arrPwd;
                m_membank = membank;
                m_btLockAction = btAction;
                m_lockcfg = cfg;

                WriteLog(MessageType.Info, "开始执行锁定标签", null);
                m_thOperation = new Thread(LockTagThread);
                EnabledButton(false);
                btnLock.Enabled = true;
                btnLock.Text = "停止锁定";
                InOperation = true;
                StopOperation = false;
                m_thOperation.Start();
            }
            catch (Exception ex)
            {
                btnLock.Text = "锁定标签";
                EnabledButton(true);
                WriteLog(MessageType.Error, "锁定标签失败：", ex);
                MessageBox.Show(this, "锁定标签失败：", "提示");
            }
        }

        /// <summary>
        /// Starts or stops a kill run. Only the kill password is needed, and it is checked before
        /// the confirmation dialog.
        /// </summary>
        private void btnKillTag_Click(object sender, EventArgs e)
        {
            try
            {
                Reader reader = Reader;
                if (reader == null)
                {
                    throw new Exception("程序出现意外错误");
                }
                if (InOperation)
                {
                    StopOperation = true;
                    CloseOperationThread();
                    reader.GB.InventoryStop(s_usStopInventoryTimeout);
                    btnKillTag.Text = "灭活标签";
                    EnabledButton(true);
                    return;
                }

                if (ckbSelTag.Checked && (m_tagItem == null))
                {
                    throw new Exception("请先选择标签");
                }

                string strPwd = txbKillPwd.Text.Trim();
                if (strPwd.Length == 0)
                {
                    throw new Exception("请先输入\"灭活口令\"");
                }
                byte[] arrPwd = Util.HexArrayFromString(strPwd);
                if (arrPwd.Length != 4)
                {
                    throw new Exception("输入的\"灭活口令\"必须是长度为16位的十六进制数");
                }

                // Kill destroys the tag, so a Yes answer is required. Any other answer returns
                // before any field, list or thread is touched.
                DialogResult dr = MessageBox.Show(this,
                    "标签灭活后将彻底毁坏，是否继续灭活标签？",
                    "灭活标签", MessageBoxButtons.YesNo);
                if (dr != DialogResult.Yes)
                {
                    return;
                }

                this.lsvTags.Items.Clear();
                lock (m_tags)
                {
                    m_tags.Clear();
                }
                m_arrPwd = arrPwd;

                WriteLog(MessageType.Info, "开始执行灭活标签", null);
                m_thOperation = new Thread(KillTagThread);
                EnabledButton(false);
                btnKillTag.Enabled = true;
                btnKillTag.Text = "停止灭活";
                InOperation = true;
                StopOperation = false;
                m_thOperation.Start();
            }
            catch (Exception ex)
            {
                btnKillTag.Text = "灭活标签";
                EnabledButton(true);
                WriteLog(MessageType.Error, "灭活标签失败：", ex);
                MessageBox.Show(this, "灭活标签失败：", "提示");
            }
        }

        /// <summary>
        /// Empties both the list view and the dictionary behind it, so later responses for the same
        /// tag create new rows.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            try
            {
                this.lsvTags.Items.Clear();
                lock (m_tags)
                {
                    m_tags.Clear();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "提示");
            }
        }

        /// <summary>
        /// Exports the list view after the user picks a file; cancelling the dialog does nothing.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult ret = sfd.ShowDialog(this);
                if (ret != DialogResult.OK)
                {
                    return;
                }
                SaveTags(sfd.FileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, this.Text);
            }
        }

        /// <summary>
        /// The lock group's bank-number combo is usable only while its user-area radio is checked.
        /// </summary>
        private void rdbLUser_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                cmbLUser.Enabled = rdbLUser.Checked;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, this.Text);
            }
        }        
        
        /// <summary>
        /// The same rule for the read/write group's bank-number combo.
        /// </summary>
        private void rdbRWUser_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                cmbRWUser.Enabled = rdbRWUser.Checked;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, this.Text);
            }
        }

        /// <summary>
        /// The memory-attribute choices are enabled only in memory-config mode.
        /// </summary>
        private void rdbLCfgMem_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                grpLCfgMem.Enabled = rdbLCfgMem.Checked;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, this.Text);
            }
        }

        /// <summary>
        /// Security-config mode forces the security bank and disables the bank radios, so a
        /// security lock is always sent for that bank. Leaving the mode re-enables the radios but
        /// keeps the forced choice.
        /// </summary>
        private void rdbLCfgSecurity_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                grpLCfgSecurity.Enabled = rdbLCfgSecurity.Checked;
                if (rdbLCfgSecurity.Checked)
                {
                    rdbLSecurity.Checked = true;
                    groupBox24.Enabled = false;
                }
                else
                {
                    groupBox24.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, this.Text);
            }
        }

        /// <summary>
        /// Rebuilds the tag list only when the owner's inventory version differs from the one last
        /// loaded. Opening the drop-down repeatedly without new inventory keeps the current items
        /// and selection.
        /// </summary>
        private void cmbTags_DropDown(object sender, EventArgs e)
        {
            try
            {
                if ((m_owner != null) && (m_owner.m_iInventoryDataVersion != m_iInventoryDataVersion))
                {
                    cmbTags.Items.Clear();
                    cmbTags.Items.AddRange(m_owner.TagItems);
                    m_iInventoryDataVersion = m_owner.m_iInventoryDataVersion;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, this.Text);
            }
        }

        /// <summary>
        /// Unchecking drops the stored tag, so later runs use an empty sort mask. Checking takes
        /// whatever is selected in cmbTags, which may be null.
        /// </summary>
        private void ckbSelTag_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!ckbSelTag.Checked)
                {
                    this.txbCode.Clear();
                    m_tagItem = null;
                }
                else
                {
                    m_tagItem = cmbTags.SelectedItem as ShowTagItem;
                    if (m_tagItem != null)
                    {
                        txbCode.Text = Util.HexArrayToString(m_tagItem.Code);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, this.Text);
            }
        }

        /// <summary>
        /// Shared by the password and write-data boxes. The guard stops the Text assignment inside
        /// FormatText from starting a second, nested format pass.
        /// </summary>
        private void textBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_bChangeText)
                {
                    return;
                }

                TextBox txb = sender as TextBox;
                if (txb == null)
                {
                    return;
                }

                m_bChangeText = true;
                FormatText(txb);
                m_bChangeText = false;
            }
            catch (Exception ex)
            {
                m_bChangeText = false;
                MessageBox.Show(this, ex.Message, this.Text);
            }
        }

        /// <summary>
        /// Makes Delete and Backspace skip over a separating space, so the nearby hex digit is
        /// removed instead. For example, in "12 34" with the caret at 2, Delete removes the '3' and
        /// gives "12 4". With the caret at 3, Backspace removes the '2' and gives "1 34", with the
        /// caret moved to 2. When a range is selected, the key is left to the TextBox.
        /// </summary>
        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (m_bChangeText)
                {
                    return;
                }

                TextBox txb = sender as TextBox;
                if (txb == null || txb.SelectionLength > 0)
                {
                    return;
                }

                m_bChangeText = true;
                if (e.KeyCode == Keys.Delete)
                {
                    int index = txb.SelectionStart;
                    if (index + 1 < txb.TextLength && txb.Text[index] == ' ')
                    {
                        e.Handled = true;
                        // This assignment raises TextChanged while the guard is set, so FormatText
                        // does not run for this edit.
                        txb.Text = txb.Text.Remove(index + 1, 1);
                        txb.SelectionStart = index;
                    }
                }
                else if (e.KeyCode == Keys.Back)
                {
                    int index = txb.SelectionStart;
                    if (index > 1 && index <= txb.TextLength && txb.Text[index - 1] == ' ')
                    {
                        e.Handled = true;
                        txb.Text = txb.Text.Remove(index - 2, 1);
                        txb.SelectionStart = index - 1;
                    }
                }
                m_bChangeText = false;
            }
            catch (Exception ex)
            {
                m_bChangeText = false;
                MessageBox.Show(this, ex.Message, this.Text);
            }
        }

        /// <summary>
        /// Reformats only when some run of non-separator characters is longer than two. For
        /// example, "12 34" is left alone, but "12 345" reaches a count of 3 at '5' and is passed
        /// to Util.FormatHexString.
        /// </summary>
        private void FormatText(TextBox txb)
        {
            string text = txb.Text;
            bool bReformat = false;

            int i = 0, c = 0;
            for (; i < text.Length; i++)
            {
                int j;
                for (j = 0; j < s_arrSplit.Length; j++)
                {
                    if (s_arrSplit[j] == text[i])
                        break;
                }

                if (j >= s_arrSplit.Length)
                {
                    c++;
                    if (c > 2)
                    {
                        bReformat = true;
                        break;
                    }
                }
                else
                {
                    c = 0;
                }
            }

            if (bReformat)
            {
                // With a selection active, the helper is given int.MaxValue as the caret, and the
                // caret is then put at the end of the new text. Otherwise the current caret is
                // passed by ref so the helper can return its shifted position.
                if (txb.SelectionLength > 0)
                {
                    int selectionStart = int.MaxValue;
                    text = Util.FormatHexString(text, ref selectionStart);
                    txb.Text = text;
                    txb.SelectionStart = text.Length;
                    txb.SelectionLength = 0;
                }
                else
                {
                    int selectionStart = txb.SelectionStart;
                    txb.Text = Util.FormatHexString(text, ref selectionStart);
                    txb.SelectionStart = selectionStart;
                    txb.SelectionLength = 0;
                }
            }
        }

        /// <summary>
        /// Switches all six action buttons together. Handlers call it with false and then re-enable
        /// only the button that must act as stop.
        /// </summary>
        private void EnabledButton(bool enable)
        {
            try
            {
                this.btnSelectTag.Enabled = enable;
                this.btnRead.Enabled = enable;
                this.btnWrite.Enabled = enable;
                this.btnErase.Enabled = enable;
                this.btnLock.Enabled = enable;
                this.btnKillTag.Enabled = enable;

            }
            catch
            {
            }
        }

        /// <summary>
        /// Waits up to 4000 ms for the worker to leave its loop. If it has not, InOperation is
        /// cleared before the thread is aborted. Any exception from joining or aborting is
        /// swallowed, so the stop path in the handlers always continues to InventoryStop.
        /// </summary>
        private void CloseOperationThread()
        {
            try
            {
                StopOperation = true;
                if (!m_thOperation.Join(4000))
                {
                    InOperation = false;

                    m_thOperation.Abort();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs on the UI thread through BeginInvoke from a worker or from DoStopOperation. It
        /// resets the flags, re-enables all buttons and restores all five captions, whichever
        /// operation ran.
        /// </summary>
        private void OnOperationEnd()
        {
            InOperation = false;
            StopOperation = true;
            EnabledButton(true);

            btnRead.Text = "读标签";
            btnErase.Text = "擦除标签";
            btnWrite.Text = "写标签";
            btnLock.Text = "锁定标签";
            btnKillTag.Text = "灭活标签";
            WriteLog(MessageType.Info, "执行完毕", null);
        }

        /// <summary>
        /// Worker for a read run. It sends one ReadTag command and collects responses until the
        /// reader returns null or StopOperation is set.
        /// </summary>
        private void ReadTagThread()
        {
            try
            {
                Reader reader = Reader;
                if (reader == null)
                {
                    DoStopOperation();
                    return;
                }

                ShowTagItem tagItem = m_tagItem;
                // A selected tag becomes the sort mask: start bit 0, length code bytes × 8. A
                // 12-byte code gives 96 bits. The < 32 check keeps the bit count within a Byte (31
                // × 8 = 248), because 32 bytes would need 256. Codes that are too long, or no
                // selection, give a zero-length mask.
                if (tagItem != null && tagItem.Code.Length < 32)
                {
                    reader.GB.SetSortMask(0, (Byte)(tagItem.Code.Length * 8), tagItem.Code);
                }
                else
                {
                    reader.GB.SetSortMask(0, 0, Util.EmptyArray);
                }

                reader.GB.ReadTag(m_arrPwd, m_membank, m_usWordPtr, m_btWordCount);

                // btDataLen and buf are passed to GetReadResp and then handed to ShowTagResp. The
                // data length passed by ref is updated per response, and buf holds up to 256
                // bytes of read data.
                Byte btDataLen = 1;
                byte[] buf = new byte[256];
                while (!StopOperation)
                {
                    TagRespItem resp;
                    try
                    {
                        resp = reader.GB.GetReadResp(ref btDataLen, buf, 1000);
                    }
                    catch (ReaderException ex)
                    {
                        // A timeout or a badly formed response counts as "nothing yet", and the
                        // loop polls again unless the owner form has closed. Other reader errors
                        // go to the outer catch.
                        if (ex.ErrorCode == ReaderException.ERROR_CMD_COMM_TIMEOUT
                            || ex.ErrorCode == ReaderException.ERROR_CMD_RESP_FORMAT_ERROR)
                        {
                            if (m_owner != null && m_owner.IsClosed)
                            {
                                DoStopOperation();
                                return;
                            }
                            continue;
                        }
                        throw ex;
                    }

                    // A null response marks the normal end of the command's responses.
                    if (resp == null)
                    {
                        break;
                    }

                    // Only responses from antennas 1 to 4 are recorded; anything else is skipped.
                    if (resp.Antenna == 0 || resp.Antenna > 4)
                    {
                        continue;
                    }

                    ShowTagResp item;
                    lock (m_tags)
                    {
                        // Read results use operation number 1 in the key. Repeat responses from
                        // the same tag code update one entry and raise its count instead of adding
                        // a row.
                        RespKey key = new RespKey(1, resp.Code);
                        if (m_tags.TryGetValue(key, out item))
                        {
                            item.IncCount(resp, btDataLen, buf);
                        }
                        else
                        {
                            item = new ShowTagResp(1, resp, btDataLen, buf);
                            m_tags.Add(key, item);
                        }
                    }
                    // Display happens outside the lock; ShowTagResp1 posts itself to the UI
                    // thread.
                    ShowTagResp1(item);
                }
                // Reached only when the loop ends by a null response or the stop flag; the error
                // paths end through DoStopOperation.
                this.BeginInvoke(new ThreadStart(OnOperationEnd));
            }
            catch (Exception ex)
            {
                // Logging is wrapped so that a failing log call cannot prevent DoStopOperation
                // from running.
                try
                {
                    WriteLog(MessageType.Error, "操作标签失败：", ex);
                }
                catch
                {
                }
                DoStopOperation();
            }
        }

        /// <summary>
        /// Worker for an erase run. It works like the read worker but uses EraseTag and
        /// GetEraseResp, keys results under operation number 3, and shows no data columns.
        /// </summary>
        private void EraseTagThread()
        {
            try
            {
                Reader reader = Reader;
                if (reader == null)
                {
                    DoStopOperation();
                    return;
                }

                ShowTagItem tagItem = m_tagItem;
                if (tagItem != null && tagItem.Code.Length < 32)
                {
                    reader.GB.SetSortMask(0, (Byte)(tagItem.Code.Length * 8), tagItem.Code);
                }
                else
                {
                    reader.GB.SetSortMask(0, 0, Util.EmptyArray);
                }

                reader.GB.EraseTag(m_arrPwd, m_membank, m_usWordPtr, m_btWordCount);

                while (!StopOperation)
                {
                    TagRespItem resp;
                    try
                    {
                        resp = reader.GB.GetEraseResp(1000);
                    }
                    catch (ReaderException ex)
                    {
                        if (ex.ErrorCode == ReaderException.ERROR_CMD_COMM_TIMEOUT
                            || ex.ErrorCode == ReaderException.ERROR_CMD_RESP_FORMAT_ERROR)
                        {
                            if (m_owner != null && m_owner.IsClosed)
                            {
                                DoStopOperation();
                                return;
                            }
                            continue;
                        }
                        throw ex;
                    }

                    if (resp == null)
                    {
                        break;
                    }

                    if (resp.Antenna == 0 || resp.Antenna > 4)
                    {
                        continue;
                    }

                    ShowTagResp item;
                    lock (m_tags)
                    {
                        RespKey key = new RespKey(3, resp.Code);
                        if (m_tags.TryGetValue(key, out item))
                        {
                            item.IncCount(resp);
                        }
                        else
                        {
                            item = new ShowTagResp(3, resp);
                            m_tags.Add(key, item);
                        }
                    }
                    ShowTagResp2(item);
                }
                this.BeginInvoke(new ThreadStart(OnOperationEnd));
            }
            catch (Exception ex)
            {
                try
                {
                    WriteLog(MessageType.Error, "操作标签失败：", ex);
                }
                catch
                {
                }

                DoStopOperation();
            }
        }

        /// <summary>
        /// Worker for a write run, sending m_arrWrittenData from m_usWordPtr. Results are keyed
        /// under operation number 2 and shown without data columns.
        /// </summary>
        private void WriteTagThread()
        {
            try
            {
                Reader reader = Reader;
                if (reader == null)
                {
                    DoStopOperation();
                    return;
                }

                ShowTagItem tagItem = m_tagItem;
                if (tagItem != null && tagItem.Code.Length < 32)
                {
                    reader.GB.SetSortMask(0, (Byte)(tagItem.Code.Length * 8), tagItem.Code);
                }
                else
                {
                    reader.GB.SetSortMask(0, 0, Util.EmptyArray);
                }

                reader.GB.WriteTag(m_arrPwd, m_membank, m_usWordPtr, m_arrWrittenData);

                while (!StopOperation)
                {
                    TagRespItem resp;
                    try
                    {
                        resp = reader.GB.GetWriteResp(1000);
                    }
                    catch (ReaderException ex)
                    {
                        if (ex.ErrorCode == ReaderException.ERROR_CMD_COMM_TIMEOUT
                            || ex.ErrorCode == ReaderException.ERROR_CMD_RESP_FORMAT_ERROR)
                        {
                            if (m_owner != null && m_owner.IsClosed)
                            {
                                DoStopOperation();
                                return;
                            }
                            continue;
                        }
                        throw ex;
                    }

                    if (resp == null)
                    {
                        break;
                    }

                    if (resp.Antenna == 0 || resp.Antenna > 4)
                    {
                        continue;
                    }

                    ShowTagResp item;
                    lock (m_tags)
                    {
                        RespKey key = new RespKey(2, resp.Code);
                        if (m_tags.TryGetValue(key, out item))
                        {
                            item.IncCount(resp);
                        }
                        else
                        {
                            item = new ShowTagResp(2, resp);
                            m_tags.Add(key, item);
                        }
                    }
                    ShowTagResp2(item);
                }
                this.BeginInvoke(new ThreadStart(OnOperationEnd));
            }
            catch (Exception ex)
            {
                try
                {
                    WriteLog(MessageType.Error, "操作标签失败：", ex);
                }
                catch
                {
                }
                DoStopOperation();
            }
        }

        /// <summary>
        /// Worker for a lock run, sending the bank, config kind and action chosen by btnLock_Click.
        /// Results are keyed under operation number 4.
        /// </summary>
        private void LockTagThread()
        {
            try
            {
                Reader reader = Reader;
                if (reader == null)
                {
                    DoStopOperation();
                    return;
                }

                ShowTagItem tagItem = m_tagItem;
                if (tagItem != null && tagItem.Code.Length < 32)
                {
                    reader.GB.SetSortMask(0, (Byte)(tagItem.Code.Length * 8), tagItem.Code);
                }
                else
                {
                    reader.GB.SetSortMask(0, 0, Util.EmptyArray);
                }

                reader.GB.LockTag(m_arrPwd, m_membank, m_lockcfg, m_btLockAction);
                while (!StopOperation)
                {
                    TagRespItem resp;
                    try
                    {
                        resp = reader.GB.GetLockResp(1000);
                    }
                    catch (ReaderException ex)
                    {
                        if (ex.ErrorCode == ReaderException.ERROR_CMD_COMM_TIMEOUT
                            || ex.ErrorCode == ReaderException.ERROR_CMD_RESP_FORMAT_ERROR)
                        {
                            if (m_owner != null && m_owner.IsClosed)
                            {
                                DoStopOperation();
                                return;
                            }
                            continue;
                        }
                        throw ex;
                    }

                    if (resp == null)
                    {
                        break;
                    }

                    if (resp.Antenna == 0 || resp.Antenna > 4)
                    {
                        continue;
                    }

                    ShowTagResp item;
                    lock (m_tags)
                    {
                        RespKey key = new RespKey(4, resp.Code);
                        if (m_tags.TryGetValue(key, out item))
                        {
                            item.IncCount(resp);
                        }
                        else
                        {
                            item = new ShowTagResp(4, resp);
                            m_tags.Add(key, item);
                        }
                    }
                    ShowTagResp2(item);
                }
                this.BeginInvoke(new ThreadStart(OnOperationEnd));
            }
            catch (Exception ex)
            {
                try
                {
                    WriteLog(MessageType.Error, "操作标签失败：", ex);
                }
                catch
                {
                }
                DoStopOperation();
            }
        }

        /// <summary>
        /// Worker for a kill run, which sends only the password. Results are keyed under operation
        /// number 5 and shown like the other non-read operations.
        /// </summary>
        private void KillTagThread()
        {
            try
            {
                Reader reader = Reader;
                if (reader == null)
                {
                    DoStopOperation();
                    return;
                }

                ShowTagItem tagItem = m_tagItem;
                if (tagItem != null && tagItem.Code.Length < 32)
                {
                    reader.GB.SetSortMask(0, (Byte)(tagItem.Code.Length * 8), tagItem.Code);
                }
                else
                {
                    reader.GB.SetSortMask(0, 0, Util.EmptyArray);
                }

                reader.GB.KillTag(m_arrPwd);

                while (!StopOperation)
                {
                    TagRespItem resp;
                    try
                    {
                        resp = reader.GB.GetKillResp(1000);
                    }
                    catch (ReaderException ex)
                    {
                        if (ex.ErrorCode == ReaderException.ERROR_CMD_COMM_TIMEOUT
                            || ex.ErrorCode == ReaderException.ERROR_CMD_RESP_FORMAT_ERROR)
                        {
                            if (m_owner != null && m_owner.IsClosed)
                            {
                                DoStopOperation();
                                return;
                            }
                            continue;
                        }
                        throw ex;
                    }
                    if (resp == null)
                    {
                        break;
                    }

                    if (resp.Antenna == 0 || resp.Antenna > 4)
                    {
                        continue;
                    }

                    ShowTagResp item;
                    lock (m_tags)
                    {
                        RespKey key = new RespKey(5, resp.Code);
                        if (m_tags.TryGetValue(key, out item))
                        {
                            item.IncCount(resp);
                        }
                        else
                        {
                            item = new ShowTagResp(5, resp);
                            m_tags.Add(key, item);
                        }
                    }
                    ShowTagResp2(item);
                }
                this.BeginInvoke(new ThreadStart(OnOperationEnd));
            }
            catch (Exception ex)
            {
                try
                {
                    WriteLog(MessageType.Error, "操作标签失败：", ex);
                }
                catch
                {
                }
                DoStopOperation();
            }
        }

        /// <summary>
        /// Ending path for errors and early exits in the worker threads. It clears the run flags,
        /// asks the reader to stop while ignoring any failure, and posts OnOperationEnd. The
        /// BeginInvoke is wrapped because it throws if the control's handle no longer exists.
        /// </summary>
        private void DoStopOperation()
        {
            try
            {
                InOperation = false;
                StopOperation = true;

                try
                {
                    Reader reader = this.Reader;
                    if (reader != null)
                    {
                        reader.GB.InventoryStop(s_usStopInventoryTimeout);
                    }
                }
                catch (Exception)
                {
                }
            }
            catch
            {
            }

            try
            {
                this.BeginInvoke(new ThreadStart(OnOperationEnd));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lets ShowTagResp1 and ShowTagResp2 post themselves to the UI thread with the same
        /// argument.
        /// </summary>
        private delegate void ShowTagRespHandler(ShowTagResp item);
        /// <summary>
        /// Shows read results. When called from a worker it re-posts itself and returns. A non-zero
        /// TagStatus is logged only and does not create or update a row. After the first response a
        /// row is kept in item.ListViewItem and updated in place; its columns are number, PC, CRC,
        /// code, length in words, data, antenna and count.
        /// </summary>
        private void ShowTagResp1(ShowTagResp item)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new ShowTagRespHandler(ShowTagResp1), new object[] { item });
                    return;
                }

                if (item.TagStatus != 0)
                {
                    WriteLog(MessageType.Error, "标签返回错误：0x" + item.TagStatus.ToString("X2"), null);
                    return;
                }

                ListViewItem lvi = item.ListViewItem;
                if (lvi != null)
                {
                    lvi.SubItems[1].Text = Util.HexArrayToString(item.PC);
                    lvi.SubItems[2].Text = Util.HexArrayToString(item.CRC);
                    // Data is in bytes and the column shows 16-bit words; for example, 8 bytes
                    // gives 4.
                    lvi.SubItems[4].Text = (item.Data.Length >> 1).ToString();
                    lvi.SubItems[5].Text = Util.HexArrayToString(item.Data);
                    lvi.SubItems[6].Text = item.Antenna.ToString();
                    lvi.SubItems[7].Text = item.Count.ToString();
                }
                else
                {
                    // The row number is the row count before the add, so the first row shows 0.
                    lvi = this.lsvTags.Items.Add(this.lsvTags.Items.Count.ToString());
                    item.ListViewItem = lvi;

                    lvi.SubItems.Add(Util.HexArrayToString(item.PC));
                    lvi.SubItems.Add(Util.HexArrayToString(item.CRC));
                    lvi.SubItems.Add(Util.HexArrayToString(item.Code));
                    lvi.SubItems.Add((item.Data.Length >> 1).ToString());
                    lvi.SubItems.Add(Util.HexArrayToString(item.Data));
                    lvi.SubItems.Add(item.Antenna.ToString());
                    lvi.SubItems.Add(item.Count.ToString());
                }
            }
            catch (Exception ex)
            {
                WriteLog(MessageType.Error, "显示标签数据时发生错误：", ex);
            }
        }

        /// <summary>
        /// Shows non-read results with the same columns and status rule as ShowTagResp1, but leaves
        /// the length and data columns empty. The code column is never rewritten, since the code is
        /// part of the dictionary key.
        /// </summary>
        private void ShowTagResp2(ShowTagResp item)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new ShowTagRespHandler(ShowTagResp2), new object[] { item });
                    return;
                }

                if (item.TagStatus != 0)
                {
                    WriteLog(MessageType.Error, "标签返回错误：0x" + item.TagStatus.ToString("X2"), null);
                    return;
                }

                ListViewItem lvi = item.ListViewItem;
                if (lvi != null)
                {
                    lvi.SubItems[1].Text = Util.HexArrayToString(item.PC);
                    lvi.SubItems[2].Text = Util.HexArrayToString(item.CRC);
                    lvi.SubItems[6].Text = item.Antenna.ToString();
                    lvi.SubItems[7].Text = item.Count.ToString();
                }
                else
                {
                    lvi = this.lsvTags.Items.Add(this.lsvTags.Items.Count.ToString());
                    item.ListViewItem = lvi;

                    lvi.SubItems.Add(Util.HexArrayToString(item.PC));
                    lvi.SubItems.Add(Util.HexArrayToString(item.CRC));
                    lvi.SubItems.Add(Util.HexArrayToString(item.Code));
                    lvi.SubItems.Add(String.Empty);
                    lvi.SubItems.Add(String.Empty);
                    lvi.SubItems.Add(item.Antenna.ToString());
                    lvi.SubItems.Add(item.Count.ToString());
                }
            }
            catch (Exception ex)
            {
                WriteLog(MessageType.Error, "显示标签数据时发生错误：", ex);
            }
        }

        /// <summary>
        /// Writes the column titles as a comma-joined header, then one comma-joined line per row
        /// from the subitem texts. The file is overwritten and encoded with Encoding.Default, the
        /// system's default code page. Each trailing comma is removed by shortening the builder by
        /// one character.
        /// </summary>
        private void SaveTags(string fileName)
        {
            StringBuilder sb = new StringBuilder(128);
            foreach (ColumnHeader col in this.lsvTags.Columns)
            {
                sb.Append(col.Text);
                sb.Append(',');
            }
            if (sb.Length > 0)
            {
                sb.Length -= 1;
            }

            using (TextWriter tw = new StreamWriter(fileName, false, Encoding.Default))
            {
                tw.WriteLine(sb.ToString());
                for (int i = 0; i < this.lsvTags.Items.Count; i++)
                {
                    sb.Length = 0;
                    foreach (ListViewItem.ListViewSubItem lvsi in lsvTags.Items[i].SubItems)
                    {
                        sb.Append(lvsi.Text);
                        sb.Append(',');
                    }
                    if (sb.Length > 0)
                    {
                        sb.Length -= 1;
                        tw.WriteLine(sb.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Must be called before any operation; until then Reader is null, every action handler
        /// throws, and logging is silently dropped.
        /// </summary>
        internal void SetOwner(FrmMain owner)
        {
            m_owner = owner;
        }

        /// <summary>
        /// Forwards to the owner's log and does nothing when there is no owner. It is called from
        /// both the UI thread and the worker threads.
        /// </summary>
        private void WriteLog(MessageType type, String msg, Exception ex)
        {
            if (m_owner != null)
            {
                m_owner.WriteLog(type, msg, ex);
            }
        }
    }
}
