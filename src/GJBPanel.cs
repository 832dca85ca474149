/*
 * Runs one tag operation at a time (read, erase, write, lock or kill) against the owner's reader
 * on a background thread, and lists each tag that responds in lsvTags. Each operation button
 * handler checks the form inputs, copies them into the m_ parameter fields, clears the previous
 * results and starts a worker thread; clicking the same button again while InOperation is set
 * stops that thread and the reader instead. Each worker sets a sort mask from the selected tag,
 * sends its command once, then polls for responses with a 1000 ms timeout, folding repeated
 * responses from one tag code into a single ShowTagResp. m_tags is shared between the workers and
 * the UI thread under a lock, and every list update and OnOperationEnd is posted to the UI thread
 * with BeginInvoke. Without a prior SetOwner call, Reader is null and every operation button fails
 * with an error.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using ZRM100_Net;
using ZRM100_Net.GJB;
using System.Collections.Specialized;

namespace CYNERO
{
	public partial class GJBPanel : UserControl
	{

		/// <summary>
		/// Two bits packed into one BitVector32: IN_OPERATION while a worker thread owns the
		/// reader, and STOP_OPERATION to ask the worker loop to exit; the UI thread writes them and
		/// the worker reads them.
		/// </summary>
		private BitVector32 m_flags = new BitVector32();
        /// <summary>
        /// CreateMask() yields the first bit (1), and CreateMask(FLAG_IN_OPERATION) yields the next
        /// bit (2), so the two flags never overlap.
        /// </summary>
        private static readonly int FLAG_IN_OPERATION = BitVector32.CreateMask();
        private static readonly int FLAG_STOP_OPERATION = BitVector32.CreateMask(FLAG_IN_OPERATION);

        /// <summary>
        /// Supplies the reader, the inventory tag list and its version counter, the log sink and
        /// the IsClosed state that the workers check.
        /// </summary>
        private FrmMain m_owner;

		/// <summary>
		/// Tag the operations are restricted to; it is set only while ckbSelTag is checked and set
		/// back to null when the box is unchecked, so null means every tag is addressed.
		/// </summary>
		private ShowTagItem m_tagItem;
		/// <summary>
		/// Version of the owner's tag list last copied into cmbTags; cmbTags_DropDown compares it
		/// with the owner's counter to decide whether to reload.
		/// </summary>
		private int m_iInventoryDataVersion;
		/// <summary>
		/// Results of the current operation, keyed by operation number and tag code, with equality
		/// supplied by RespKeyCompare; every access takes a lock because the worker adds entries
		/// while the UI thread clears them.
		/// </summary>
		private Dictionary<RespKey, ShowTagResp> m_tags = new Dictionary<RespKey, ShowTagResp>(1024, new RespKeyCompare());

		/// <summary>
		/// The fields from here to m_btLockAction are filled by a button handler just before it
		/// starts a worker, and are read only by that worker.
		/// </summary>
		private MemBank m_membank = MemBank.Code;
		private ushort m_usWordPtr;
		private byte m_btWordCount;
		/// <summary>
		/// Four-byte password for the next operation; read falls back to s_arrEmptyPwd when its
		/// password box is blank.
		/// </summary>
		private byte[] m_arrPwd = s_arrEmptyPwd;
		private static readonly byte[] s_arrEmptyPwd = new byte[4];
		/// <summary>
		/// Bytes for WriteTagThread, parsed from txbWData; its length, not txbRWLen, decides how
		/// much is written.
		/// </summary>
		private byte[] m_arrWrittenData = Util.EmptyArray;
		/// <summary>
		/// Lock target (memory attributes or security mode) and the action code 0 to 3 that
		/// btnLock_Click derived from the radio buttons.
		/// </summary>
		private LockCfg m_lockcfg;
		private byte m_btLockAction;
        /// <summary>
        ///操作标签结束等待时间
        /// </summary>
        private static readonly ushort s_usStopInventoryTimeout = 10000;

		/// <summary>
		/// Current worker thread; each start replaces it, and CloseOperationThread joins or aborts
		/// it.
		/// </summary>
		private Thread m_thOperation;
		/// <summary>
		/// Re-entrancy guard: FormatText and the key handler assign txb.Text, which raises
		/// TextChanged again, and this flag makes that nested event return at once.
		/// </summary>
		private bool m_bChangeText;
		/// <summary>
		/// Characters FormatText treats as separators between hex digit groups.
		/// </summary>
		private static readonly char[] s_arrSplit = new char[] { ' ', '\t' };

		/// <summary>
		/// Null until SetOwner has given an owner; every handler and worker checks for null before
		/// use.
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
		/// Set just before a worker starts and cleared by OnOperationEnd, DoStopOperation or a
		/// forced abort; the buttons use it to tell a start click from a stop click.
		/// </summary>
		protected bool InOperation
		{
			get { return m_flags[FLAG_IN_OPERATION]; }
			set { m_flags[FLAG_IN_OPERATION] = value; }
		}

		/// <summary>
		/// Worker loops test it before each poll, so setting it ends a worker within one poll
		/// timeout; it must be false before Start, or the loop exits at once.
		/// </summary>
		public bool StopOperation
		{
			get { return m_flags[FLAG_STOP_OPERATION]; }
			set { m_flags[FLAG_STOP_OPERATION] = value; }
		}

		public GJBPanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Replaces the item list of both user-area combo boxes with 0 to 3 and selects 0,
		/// overriding the designer's 1 to 3 list for cmbLUser.
		/// </summary>
		private void GJBPanel_Load(object sender, EventArgs e)
		{
			try
			{
				cmbRWUser.Items.Clear();
				cmbRWUser.Items.AddRange(new object[] { "0", "1", "2", "3" });
				cmbLUser.Items.Clear();
				cmbLUser.Items.AddRange(new object[] { "0", "1", "2", "3" });
				cmbRWUser.SelectedIndex = 0;
				cmbLUser.SelectedIndex = 0;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Text);
			}
		}

		/// <summary>
		/// Always shows the chosen tag's code, but makes it the operation target only while
		/// ckbSelTag is checked; otherwise it is display only.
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
				MessageBox.Show(this, ex.Message, Text);
			}
		}

		/// <summary>
		/// The flow here is shared, with small changes, by erase, write, lock and kill: a stop
		/// click, or else validation, storing the parameters, clearing the results and starting the
		/// worker.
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
				// A second click during an operation acts as stop: set the flag, wait for the
				// worker, then stop the reader with a 10000 ms timeout and restore the buttons.
				if (InOperation)
				{
					StopOperation = true;
					CloseOperationThread();
                    reader.GJB.InventoryStop(s_usStopInventoryTimeout);
					btnRead.Text = "读标签";
					EnabledButton(true);
					return;
				}
				// With restriction enabled but no tag chosen, the handler refuses instead of
				// quietly addressing every tag.
				if (ckbSelTag.Checked && m_tagItem == null)
				{
					throw new Exception("请先选择标签");
				}
				MemBank membank;
				if (rdbRWInfo.Checked)
				{
					membank = MemBank.EPC;
				}
				else if (rdbRWCode.Checked)
				{
					membank = MemBank.Code;
				}
				else if (rdbRWSecurity.Checked)
				{
					membank = MemBank.Security;
				}
				else if (rdbRWUser.Checked)
				{
					membank = MemBank.User;
					// The combo box is editable, so any text can reach here; the check below
					// accepts 0 to 16 although the list offers 0 to 3.
					string sUserNum = cmbRWUser.Text.Trim();
					if (sUserNum.Length == 0)
					{
						throw new Exception("请先输入用户区编号");
					}
					int iUserNum = Util.NumberFromString(sUserNum);
					if (iUserNum < 0 || iUserNum > 16)
					{
						throw new Exception("输入的用户区编号值必须是0~16（包括0和16）之间的整数");
					}
					// User areas follow MemBank.User numerically; for example, user area 2 becomes
					// (byte)MemBank.User + 2.
					membank = (MemBank)((byte)membank + iUserNum);
				}
				else
				{
					throw new Exception("请先选择存储区");
				}
				string sWordPtr = txbRWWordPtr.Text.Trim();
				if (sWordPtr.Length == 0)
				{
					throw new Exception("请先输入\"起始位置\"");
				}
				int iWordPtr = Util.NumberFromString(sWordPtr);
				// The range matches ushort, so the cast when storing m_usWordPtr cannot wrap.
				if (iWordPtr < 0 || iWordPtr > 65535)
				{
					throw new Exception("输入的\"起始位置\"值必须是0~65535（包括0和65535）之间的整数");
				}
				string sLength = txbRWLen.Text.Trim();
				if (sLength.Length == 0)
				{
					throw new Exception("请先输入\"读长度\"");
				}
				int iLength = Util.NumberFromString(sLength);
				// The range matches byte for m_btWordCount; 0 passes the check and is sent as is.
				if (iLength < 0 || iLength > 255)
				{
					throw new Exception("输入的\"读长度\"值必须是0~255（包括0和255）之间的整数");
				}
				byte[] arrPwd;
				string sPwd = txbRWPwd.Text.Trim();
				// Read is the only operation that accepts a blank password box; erase, write, lock
				// and kill require one.
				if (sPwd.Length == 0)
				{
					arrPwd = s_arrEmptyPwd;
				}
				else
				{
					arrPwd = Util.HexArrayFromString(sPwd);
					// Exactly four parsed bytes are required, as in the default text "00 00 00
					// 00".
					if (arrPwd.Length != 4)
					{
						throw new Exception("输入的\"读写口令\"必须是长度为16位的十六进制数");
					}
				}
				// Results from the previous run are dropped so that row numbers and counts restart
				// for this operation.
				lsvTags.Items.Clear();
				lock (m_tags)
				{
					m_tags.Clear();
				}
				// Parameters are stored only after every check has passed, so a rejected input
				// leaves the previous values untouched.
				m_arrPwd = arrPwd;
				m_membank = membank;
				m_usWordPtr = (ushort)iWordPtr;
				m_btWordCount = (byte)iLength;
				WriteLog(MessageType.Info, "开始执行读标签", null);

				// All buttons are disabled, then only this one is re-enabled as the stop button;
				// the flags are set before Start so the new worker does not see the STOP bit that
				// OnOperationEnd left set.
				m_thOperation = new Thread(ReadTagThread);
				EnabledButton(false);
				btnRead.Enabled = true;
				btnRead.Text = "停止读取";
				InOperation = true;
				StopOperation = false;
				m_thOperation.Start();
			}
			catch (Exception ex)
			{
				// Every validation failure ends here; the message box shows generic text and the
				// exception detail goes to the owner's log.
				btnRead.Text = "读标签";
				EnabledButton(true);
				WriteLog(MessageType.Error, "读标签失败：", ex);
				MessageBox.Show(this, "读标签失败：", "提示");
			}
		}

		/// <summary>
		/// Same flow as btnRead_Click with EraseTagThread; the length here is the erase length, and
		/// a blank password is rejected.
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
                    reader.GJB.InventoryStop(s_usStopInventoryTimeout);
					btnErase.Text = "擦除标签";
					EnabledButton(true);
					return;
				}
				if (ckbSelTag.Checked && m_tagItem == null)
				{
					throw new Exception("请先选择标签");
				}
				MemBank membank;
				if (rdbRWInfo.Checked)
				{
					membank = MemBank.EPC;
				}
				else if (rdbRWCode.Checked)
				{
					membank = MemBank.Code;
				}
				else if (rdbRWSecurity.Checked)
				{
					membank = MemBank.Security;
				}
				else if (rdbRWUser.Checked)
				{
					membank = MemBank.User;
					string sUserNum = cmbRWUser.Text.Trim();
					if (sUserNum.Length == 0)
					{
						throw new Exception("请先输入用户区编号");
					}
					int iUserNum = Util.NumberFromString(sUserNum);
					if (iUserNum < 0 || iUserNum > 16)
					{
						throw new Exception("输入的用户区编号值必须是0~16（包括0和16）之间的整数");
					}
					membank = (MemBank)((byte)membank + iUserNum);
				}
				else
				{
					throw new Exception("请先选择存储区");
				}
				string sWordPtr = txbRWWordPtr.Text.Trim();
				if (sWordPtr.Length == 0)
				{
					throw new Exception("请先输入\"起始位置\"");
				}
				int iWordPtr = Util.NumberFromString(sWordPtr);
				if (iWordPtr < 0 || iWordPtr > 65535)
				{
					throw new Exception("输入的\"起始位置\"值必须是0~65535（包括0和65535）之间的整数");
				}
				string sLength = txbRWLen.Text.Trim();
				if (sLength.Length == 0)
				{
					throw new Exception("请先输入\"擦除长度\"");
				}
				int iLength = Util.NumberFromString(sLength);
				if (iLength < 0 || iLength > 255)
				{
					throw new Exception("输入的\"擦除长度\"值必须是0~255（包括0和255）之间的整数");
				}
				string sPwd = txbRWPwd.Text.Trim();
				if (sPwd.Length == 0)
				{
					throw new Exception("请先输入\"读写口令\"");
				}
				byte[] arrPwd = Util.HexArrayFromString(sPwd);
				if (arrPwd.Length != 4)
				{
					throw new Exception("输入的\"读写口令\"必须是长度为16位的十六进制数");
				}
				lsvTags.Items.Clear();
				lock (m_tags)
				{
					m_tags.Clear();
				}
				m_arrPwd = arrPwd;
				m_membank = membank;
				m_usWordPtr = (ushort)iWordPtr;
				m_btWordCount = (byte)iLength;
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
		/// Same flow with WriteTagThread, except that there is no length field: the amount written
		/// comes from the parsed data.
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
                    reader.GJB.InventoryStop(s_usStopInventoryTimeout);
					btnWrite.Text = "写标签";
					EnabledButton(true);
					return;
				}
				if (ckbSelTag.Checked && m_tagItem == null)
				{
					throw new Exception("请先选择标签");
				}
				MemBank membank;
				if (rdbRWInfo.Checked)
				{
					membank = MemBank.EPC;
				}
				else if (rdbRWCode.Checked)
				{
					membank = MemBank.Code;
				}
				else if (rdbRWSecurity.Checked)
				{
					membank = MemBank.Security;
				}
				else if (rdbRWUser.Checked)
				{
					membank = MemBank.User;
					string sUserNum = cmbRWUser.Text.Trim();
					if (sUserNum.Length == 0)
					{
						throw new Exception("请先输入用户区编号");
					}
					int iUserNum = Util.NumberFromString(sUserNum);
					if (iUserNum < 0 || iUserNum > 16)
					{
						throw new Exception("输入的用户区编号值必须是0~16（包括0和16）之间的整数");
					}
					membank = (MemBank)((byte)membank + iUserNum);
				}
				else
				{
					throw new Exception("请先选择存储区");
				}
				string sWordPtr = txbRWWordPtr.Text.Trim();
				if (sWordPtr.Length == 0)
				{
					throw new Exception("请先输入\"起始位置\"");
				}
				int iWordPtr = Util.NumberFromString(sWordPtr);
				if (iWordPtr < 0 || iWordPtr > 65535)
				{
					throw new Exception("输入的\"起始位置\"值必须是0~65535（包括0和65535）之间的整数");
				}
				string sPwd = txbRWPwd.Text.Trim();
				if (sPwd.Length == 0)
				{
					throw new Exception("请先输入\"读写口令\"");
				}
				byte[] arrPwd = Util.HexArrayFromString(sPwd);
				if (arrPwd.Length != 4)
				{
					throw new Exception("输入的\"读写口令\"必须是长度为16位的十六进制数");
				}

				string sWData = txbWData.Text.Trim();
				if (sWData.Length == 0)
				{
					throw new Exception("请先输入需要写入的数据");
				}
				byte[] arrWrittenData = Util.HexArrayFromString(sWData);
				// Text that is not blank but parses to zero bytes is rejected too, so
				// m_arrWrittenData is never empty.
				if (arrWrittenData.Length == 0)
				{
					throw new Exception("请先输入需要写入的数据");
				}

				lsvTags.Items.Clear();
				lock (m_tags)
				{
					m_tags.Clear();
				}
				m_arrPwd = arrPwd;
				m_membank = membank;
				m_usWordPtr = (ushort)iWordPtr;
				m_arrWrittenData = arrWrittenData;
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
		/// Same flow with LockTagThread, but the bank comes from the lock group's radio buttons and
		/// the password from txbLPwd.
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
                    reader.GJB.InventoryStop(s_usStopInventoryTimeout);
					btnLock.Text = "锁定标签";
					EnabledButton(true);
					return;
				}
				if (ckbSelTag.Checked && m_tagItem == null)
				{
					throw new Exception("请先选择标签");
				}
				MemBank membank;
				if (rdbLInfo.Checked)
				{
					membank = MemBank.EPC;
				}
				else if (rdbLCode.Checked)
				{
					membank = MemBank.Code;
				}
				else if (rdbLSecurity.Checked)
				{
					membank = MemBank.Security;
				}
				else if (rdbLUser.Checked)
				{
					membank = MemBank.User;
					string sUserNum = cmbLUser.Text.Trim();
					if (sUserNum.Length == 0)
					{
						throw new Exception("请先输入用户区编号");
					}
					int iUserNum = Util.NumberFromString(sUserNum);
					if (iUserNum < 0 || iUserNum > 16)
					{
						throw new Exception("输入的用户区编号值必须是0~16（包括0和16）之间的整数");
					}
					membank = (MemBank)((byte)membank + iUserNum);
				}
				else
				{
					throw new Exception("请先选择存储区");
				}
				string sPwd = txbLPwd.Text.Trim();
				if (sPwd.Length == 0)
				{
					throw new Exception("请先输入\"锁定口令\"");
				}
				byte[] arrPwd = Util.HexArrayFromString(sPwd);
				if (arrPwd.Length != 4)
				{
					throw new Exception("输入的\"锁定口令\"必须是长度为16位的十六进制数");
				}
				LockCfg lockcfg;
				byte btLockAction = 0;
				// Memory attribute codes, by label: 0 readable and writable, 1 readable not
				// writable, 2 writable not readable, 3 neither.
				if (rdbLCfgMem.Checked)
				{
					lockcfg = LockCfg.Mem;
					if (rdbLrw.Checked)
					{
						btLockAction = 0;
					}
					else if (rdbLruw.Checked)
					{
						btLockAction = 1;
					}
					else if (rdbLurw.Checked)
					{
						btLockAction = 2;
					}
					else if (rdbLuruw.Checked)
					{
						btLockAction = 3;
					}
					else
					{
						throw new Exception("请先选择配置的存储区属性");
					}
				}
				else if (rdbLCfgSecurity.Checked)
				{
					// Security mode codes, by label: 0 reserved, 1 no authentication, 2
					// authentication without secure communication, 3 authentication with secure
					// communication; rdbLCfgSecurity_CheckedChanged forces the bank to the
					// security area here.
					lockcfg = LockCfg.Security;
					if (rdbLrsv.Checked)
					{
						btLockAction = 0;
					}
					else if (rdbLua.Checked)
					{
						btLockAction = 1;
					}
					else if (rdbLaus.Checked)
					{
						btLockAction = 2;
					}
					else if (rdbLas.Checked)
					{
						btLockAction = 3;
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
				lsvTags.Items.Clear();
				lock (m_tags)
				{
					m_tags.Clear();
				}
				m_arrPwd = arrPwd;
				m_membank = membank;
				m_btLockAction = btLockAction;
				m_lockcfg = lockcfg;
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
		/// Kill sends only a password, so only m_arrPwd is stored; the restriction check still
		/// applies through m_tagItem.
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
                    reader.GJB.InventoryStop(s_usStopInventoryTimeout);
					btnKillTag.Text = "灭活标签";
					EnabledButton(true);
					return;
				}
				if (ckbSelTag.Checked && m_tagItem == null)
				{
					throw new Exception("请先选择标签");
				}
				string sPwd = txbKillPwd.Text.Trim();
				if (sPwd.Length == 0)
				{
					throw new Exception("请先输入\"灭活口令\"");
				}
				byte[] arrPwd = Util.HexArrayFromString(sPwd);
				if (arrPwd.Length != 4)
				{
					throw new Exception("输入的\"灭活口令\"必须是长度为16位的十六进制数");
				}
				// The confirmation comes after validation and before any state changes, so
				// answering No leaves the result list and fields as they were.
				if (MessageBox.Show(this, "标签灭活后将彻底毁坏，是否继续灭活标签？", "灭活标签",
					MessageBoxButtons.YesNo) != DialogResult.Yes)
				{
					return;
				}
				lsvTags.Items.Clear();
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
		/// Clears the shown rows and the dictionary together, so a later response from the same tag
		/// starts a new row with count 1.
		/// </summary>
		private void btnClear_Click(object sender, EventArgs e)
		{
			try
			{
				lsvTags.Items.Clear();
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
		/// Exports whatever lsvTags currently shows, including rows from an operation still
		/// running.
		/// </summary>
		private void btnSave_Click(object sender, EventArgs e)
		{
			try
			{
				if (sfd.ShowDialog(this) == DialogResult.OK)
				{
					SaveTags(sfd.FileName);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Text);
			}
		}

		/// <summary>
		/// The user-area number is only editable while the user area is the chosen bank.
		/// </summary>
		private void rdbLUser_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				cmbLUser.Enabled = rdbLUser.Checked;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Text);
			}
		}

		private void rdbRWUser_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				cmbRWUser.Enabled = rdbRWUser.Checked;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Text);
			}
		}

		/// <summary>
		/// Memory attribute options can be changed only while that lock type is chosen.
		/// </summary>
		private void rdbLCfgMem_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				grpLCfgMem.Enabled = rdbLCfgMem.Checked;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Text);
			}
		}

		/// <summary>
		/// Choosing security mode configuration selects the security area and locks the bank group,
		/// so the lock always targets that bank; switching back unlocks the group.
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
				MessageBox.Show(this, ex.Message, Text);
			}
		}

		/// <summary>
		/// Reloads the tag list only when the owner's version has changed since the last copy,
		/// which keeps the current selection across openings of an unchanged list.
		/// </summary>
		private void cmbTags_DropDown(object sender, EventArgs e)
		{
			try
			{
				if (m_owner != null && m_owner.m_iInventoryDataVersion != m_iInventoryDataVersion)
				{
					cmbTags.Items.Clear();
					cmbTags.Items.AddRange(m_owner.TagItems);
					m_iInventoryDataVersion = m_owner.m_iInventoryDataVersion;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Text);
			}
		}

		/// <summary>
		/// Checking takes the current combo box selection as the target, which may be null and
		/// leaves txbCode as it was; unchecking drops the target and clears the code.
		/// </summary>
		private void ckbSelTag_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (ckbSelTag.Checked)
				{
					m_tagItem = cmbTags.SelectedItem as ShowTagItem;
					if (m_tagItem != null)
					{
						txbCode.Text = Util.HexArrayToString(m_tagItem.Code);
					}
				}
				else
				{
					txbCode.Clear();
					m_tagItem = null;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Text);
			}
		}

		/// <summary>
		/// Runs for the password and data boxes; the guard stops the text assignment inside
		/// FormatText from starting another pass.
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
				MessageBox.Show(this, ex.Message, Text);
			}
		}

		/// <summary>
		/// Lets Delete and Backspace act across the separator spaces; the guard keeps TextChanged
		/// from reformatting while the text is changed here.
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
				// With a selection, the default deletion of that selection runs unchanged.
				if (txb == null || txb.SelectionLength > 0)
				{
					return;
				}
				m_bChangeText = true;
				// Delete with the caret on a space removes the character after it; in "12 34" with
				// the caret at 2, index 3 goes, giving "12 4" with the caret kept at 2.
				if (e.KeyCode == Keys.Delete)
				{
					int iSel = txb.SelectionStart;
					if (iSel + 1 < txb.TextLength && txb.Text[iSel] == ' ')
					{
						e.Handled = true;
						txb.Text = txb.Text.Remove(iSel + 1, 1);
						txb.SelectionStart = iSel;
					}
				}
				else if (e.KeyCode == Keys.Back)
				{
					// Backspace just after a space removes the character before it; in "12 34"
					// with the caret at 3, index 1 goes, giving "1 34" with the caret at 2.
					int iSel = txb.SelectionStart;
					if (iSel > 1 && iSel <= txb.TextLength && txb.Text[iSel - 1] == ' ')
					{
						e.Handled = true;
						txb.Text = txb.Text.Remove(iSel - 2, 1);
						txb.SelectionStart = iSel - 1;
					}
				}
				m_bChangeText = false;
			}
			catch (Exception ex)
			{
				m_bChangeText = false;
				MessageBox.Show(this, ex.Message, Text);
			}
		}

		/// <summary>
		/// Reformats only when some run of non-separator characters is longer than two; "12 34" is
		/// left alone, while typing "123" triggers Util.FormatHexString.
		/// </summary>
		private void FormatText(TextBox txb)
		{
			string sTag = txb.Text;
			bool bChanged = false;
			int iNum = 0;
			for (int i = 0; i < sTag.Length; i++)
			{
				int j;
				for (j = 0; j < s_arrSplit.Length && s_arrSplit[j] != sTag[i]; j++)
				{
				}
				if (j >= s_arrSplit.Length)
				{
					iNum++;
					if (iNum > 2)
					{
						bChanged = true;
						break;
					}
				}
				else
				{
					iNum = 0;
				}
			}
			if (bChanged)
			{
				// With a selection, the caret position is not meaningful, so int.MaxValue is
				// passed and the caret ends up at the end of the text.
				if (txb.SelectionLength > 0)
				{
					int iSpace = int.MaxValue;
					sTag = Util.FormatHexString(sTag, ref iSpace);
					txb.Text = sTag;
					txb.SelectionStart = sTag.Length;
					txb.SelectionLength = 0;
				}
				else
				{
					// Without a selection, the caret goes in and the iSpace value that comes back
					// becomes the new caret position.
					int iSpace = txb.SelectionStart;
					txb.Text = Util.FormatHexString(sTag, ref iSpace);
					txb.SelectionStart = iSpace;
					txb.SelectionLength = 0;
				}
			}
		}

		/// <summary>
		/// Switches the six operation buttons together; Clear and Export stay enabled throughout,
		/// and exceptions here are ignored.
		/// </summary>
		private void EnabledButton(bool enable)
		{
			try
			{
				btnSelectTag.Enabled = enable;
				btnRead.Enabled = enable;
				btnWrite.Enabled = enable;
				btnErase.Enabled = enable;
				btnLock.Enabled = enable;
				btnKillTag.Enabled = enable;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Waits up to 4000 ms for the worker to leave its loop; if it has not, the flag is cleared
		/// and the thread aborted, and exceptions here are ignored.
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
		/// Lets the display methods post themselves back onto the UI thread with the tag item as
		/// argument.
		/// </summary>
		private delegate void ShowTagRespHandler(ShowTagResp item);

		/// <summary>
		/// Posted to the UI thread when a worker ends; it resets all five button texts because it
		/// does not know which operation ran, and after a stop click it sets the same values again.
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
		/// Worker for btnRead_Click; like the other four workers it ends by posting OnOperationEnd,
		/// or through DoStopOperation on failure.
		/// </summary>
		private void ReadTagThread()
		{
            // Declared before the try block and passed by ref, so each GetReadResp call reports
            // how many bytes of arrData belong to this response.
            byte btDataLen = 0;
			try
			{
                Reader reader = Reader;
                if (reader == null)
                {
                    DoStopOperation();
                    return;
                }
                ShowTagItem tagItem = m_tagItem;
                // A code shorter than 32 bytes becomes a mask that starts at bit 0, covering code
                // length times 8 bits (a 12-byte code gives 96); a length of 32 or more would not
                // fit the byte, so no target or a long code gives an empty mask.
                if (tagItem != null && tagItem.Code.Length < 32)
                {
                    reader.GJB.SetSortMask(0, (byte)(tagItem.Code.Length * 8), tagItem.Code);
                }
                else
                {
                    reader.GJB.SetSortMask(0, 0, Util.EmptyArray);
                }
                // The command is sent once; the loop below only collects responses until a null
                // response or the stop flag.
                reader.GJB.ReadTag(m_arrPwd, m_membank, m_usWordPtr, m_btWordCount);
				// One 256-byte buffer is reused for every response; btDataLen marks its valid part
				// each time.
				byte[] arrData = new byte[256];
				while (!StopOperation)
				{
					TagRespItem respItem;
					try
					{
                        respItem = reader.GJB.GetReadResp(ref btDataLen, arrData, 1000);
					}
					catch (ReaderException ex)
					{
						// Timeouts and malformed responses are treated as no response yet and
						// polling goes on, unless the owner has closed; other reader errors go to
						// the outer catch.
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
						else
						{
							throw ex;
						}
					}
					// A null response ends the operation normally.
					if (respItem == null)
					{
						break;
					}

                    // Responses reporting antenna 0 or above 4 are ignored.
                    if (respItem.Antenna != 0 && respItem.Antenna <= 4)
                    {
                        ShowTagResp item;
                        lock (m_tags)
                        {
                            // Operation number 1 marks read results; erase, write, lock and kill
                            // use 3, 2, 4 and 5.
                            RespKey key = new RespKey(1, respItem.Code);
                            if (m_tags.TryGetValue(key, out item))
                            {
                                // A repeated response from the same code updates the existing
                                // entry and its count instead of adding a row.
                                item.IncCount(respItem, btDataLen, arrData);
                            }
                            else
                            {
                                item = new ShowTagResp(1, respItem, btDataLen, arrData);
                                m_tags.Add(key, item);
                            }
                        }
                        // Called outside the lock; ShowTagResp1 posts itself to the UI thread.
                        this.ShowTagResp1(item);
                    }
				}
				//整个读过程停止
				BeginInvoke(new ThreadStart(OnOperationEnd));
			}
			catch (Exception ex)
			{
				// A failure while logging is ignored, so DoStopOperation always runs.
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
		/// Same as ReadTagThread, minus the data buffer: it sends the erase command and records
		/// results under operation number 3 with ShowTagResp2.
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
					reader.GJB.SetSortMask(0, (byte)(tagItem.Code.Length * 8), tagItem.Code);
				}
				else
				{
					reader.GJB.SetSortMask(0, 0, Util.EmptyArray);
				}
				reader.GJB.EraseTag(m_arrPwd, m_membank, m_usWordPtr, m_btWordCount);
				while (!StopOperation)
				{
					TagRespItem respItem;
					try
					{
						respItem = reader.GJB.GetEraseResp(1000);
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
						else
						{
							throw ex;
						}
					}
					if (respItem == null)
					{
						break;
					}

                    if (respItem.Antenna != 0 && respItem.Antenna <= 4)
                    {
                        ShowTagResp item;
                        lock (m_tags)
                        {
                            RespKey key = new RespKey(3, respItem.Code);
                            if (m_tags.TryGetValue(key, out item))
                            {
                                item.IncCount(respItem);
                            }
                            else
                            {
                                item = new ShowTagResp(3, respItem);
                                m_tags.Add(key, item);
                            }
                        }
                        ShowTagResp2(item);
                    }
				}
				//整个擦除停止
				BeginInvoke(new ThreadStart(OnOperationEnd));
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
		/// Same as EraseTagThread, but it sends m_arrWrittenData and records results under
		/// operation number 2.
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
					reader.GJB.SetSortMask(0, (byte)(tagItem.Code.Length * 8), tagItem.Code);
				}
				else
				{
					reader.GJB.SetSortMask(0, 0, Util.EmptyArray);
				}
				reader.GJB.WriteTag(m_arrPwd, m_membank, m_usWordPtr, m_arrWrittenData);
				while (!StopOperation)
				{
					TagRespItem respItem;
					try
					{
						respItem = reader.GJB.GetWriteResp(1000);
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
						else
						{
							throw ex;
						}
					}
					if (respItem == null)
					{
						break;
					}

                    if (respItem.Antenna != 0 && respItem.Antenna <= 4)
                    {
                        ShowTagResp item;
                        lock (m_tags)
                        {
                            RespKey key = new RespKey(2, respItem.Code);
                            if (m_tags.TryGetValue(key, out item))
                            {
                                item.IncCount(respItem);
                            }
                            else
                            {
                                item = new ShowTagResp(2, respItem);
                                m_tags.Add(key, item);
                            }
                        }
                        ShowTagResp2(item);
                    }
				}
				//整个写过程停止
				BeginInvoke(new ThreadStart(OnOperationEnd));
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
		/// Same as EraseTagThread, but it sends the lock config and action and records results
		/// under operation number 4.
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
					reader.GJB.SetSortMask(0, (byte)(tagItem.Code.Length * 8), tagItem.Code);
				}
				else
				{
					reader.GJB.SetSortMask(0, 0, Util.EmptyArray);
				}
				reader.GJB.LockTag(m_arrPwd, m_membank, m_lockcfg, m_btLockAction);
				while (!StopOperation)
				{
					TagRespItem respItem;
					try
					{
						respItem = reader.GJB.GetLockResp(1000);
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
						else
						{
							throw ex;
						}
					}
					if (respItem == null)
					{
						break;
					}

                    if (respItem.Antenna != 0 && respItem.Antenna <= 4)
                    {
                        ShowTagResp item;
                        lock (m_tags)
                        {
                            RespKey key = new RespKey(4, respItem.Code);
                            if (m_tags.TryGetValue(key, out item))
                            {
                                item.IncCount(respItem);
                            }
                            else
                            {
                                item = new ShowTagResp(4, respItem);
                                m_tags.Add(key, item);
                            }
                        }
                        ShowTagResp2(item);
                    }
				}
				//整个锁定过程停止
				BeginInvoke(new ThreadStart(OnOperationEnd));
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
		/// Same as EraseTagThread, but it sends only the password and records results under
		/// operation number 5.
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
					reader.GJB.SetSortMask(0, (byte)(tagItem.Code.Length * 8), tagItem.Code);
				}
				else
				{
					reader.GJB.SetSortMask(0, 0, Util.EmptyArray);
				}
				reader.GJB.KillTag(m_arrPwd);
				while (!StopOperation)
				{
					TagRespItem respItem;
					try
					{
						respItem = reader.GJB.GetKillResp(1000);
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
						else
						{
							throw ex;
						}
					}
					if (respItem == null)
					{
						break;
					}

                    if (respItem.Antenna != 0 && respItem.Antenna <= 4)
                    {
                        ShowTagResp item;
                        lock (m_tags)
                        {
                            RespKey key = new RespKey(5, respItem.Code);
                            if (m_tags.TryGetValue(key, out item))
                            {
                                item.IncCount(respItem);
                            }
                            else
                            {
                                item = new ShowTagResp(5, respItem);
                                m_tags.Add(key, item);
                            }
                        }
                        ShowTagResp2(item);
                    }
				}
				//整个灭活过程停止
				BeginInvoke(new ThreadStart(OnOperationEnd));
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
		/// Called on the worker thread when it ends early; it clears both flags, stops the reader
		/// if one exists and posts OnOperationEnd, ignoring failures at each step.
		/// </summary>
		private void DoStopOperation()
		{
			try
			{
				InOperation = false;
				StopOperation = true;
				try
				{
					Reader reader = Reader;
					if (reader != null)
					{
						reader.GJB.InventoryStop(s_usStopInventoryTimeout);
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
				BeginInvoke(new ThreadStart(OnOperationEnd));
			}
			catch
			{
			}
		}

		/// <summary>
		/// Display for read results: it adds or updates a row that includes the data columns, on
		/// the UI thread.
		/// </summary>
		private void ShowTagResp1(ShowTagResp item)
		{
			try
			{
				if (InvokeRequired)
				{
					BeginInvoke(new ShowTagRespHandler(ShowTagResp1), new object[] { item });
					return;
				}
				// A non-zero tag status is only logged in hex (status 5 shows as 0x05), and no row
				// is added or updated.
				if (item.TagStatus != 0)
				{
					WriteLog(MessageType.Error, "标签返回错误：0x" + item.TagStatus.ToString("X2"), null);
					return;
				}
				ListViewItem lsvItem = item.ListViewItem;
				// An existing row is updated in place; the code column is not rewritten because
				// the row is keyed by that code.
				if (lsvItem != null)
				{
					lsvItem.SubItems[1].Text = Util.HexArrayToString(item.PC);
					lsvItem.SubItems[2].Text = Util.HexArrayToString(item.CRC);
					// The data length column is in words, bytes shifted right by one; for example,
					// 8 bytes show as 4.
					lsvItem.SubItems[4].Text = (item.Data.Length >> 1).ToString();
					lsvItem.SubItems[5].Text = Util.HexArrayToString(item.Data);
					lsvItem.SubItems[6].Text = item.Antenna.ToString();
					lsvItem.SubItems[7].Text = item.Count.ToString();
				}
				else
				{
					// The row number is the count before adding, so the first row shows 0.
					lsvItem = lsvTags.Items.Add(lsvTags.Items.Count.ToString());
					item.ListViewItem = lsvItem;
					lsvItem.SubItems.Add(Util.HexArrayToString(item.PC));
					lsvItem.SubItems.Add(Util.HexArrayToString(item.CRC));
					lsvItem.SubItems.Add(Util.HexArrayToString(item.Code));
					lsvItem.SubItems.Add((item.Data.Length >> 1).ToString());
					lsvItem.SubItems.Add(Util.HexArrayToString(item.Data));
					lsvItem.SubItems.Add(item.Antenna.ToString());
					lsvItem.SubItems.Add(item.Count.ToString());
				}
			}
			catch (Exception ex)
			{
				WriteLog(MessageType.Error, "显示标签数据时发生错误：", ex);
			}
		}

		/// <summary>
		/// Display for erase, write, lock and kill results; the data length and data columns stay
		/// empty.
		/// </summary>
		private void ShowTagResp2(ShowTagResp item)
		{
			try
			{
				if (InvokeRequired)
				{
					BeginInvoke(new ShowTagRespHandler(ShowTagResp2), new object[] { item });
					return;
				}
				if (item.TagStatus != 0)
				{
					WriteLog(MessageType.Error, "标签返回错误：0x" + item.TagStatus.ToString("X2"), null);
					return;
				}
				ListViewItem lsvItem = item.ListViewItem;
				if (lsvItem != null)
				{
					lsvItem.SubItems[1].Text = Util.HexArrayToString(item.PC);
					lsvItem.SubItems[2].Text = Util.HexArrayToString(item.CRC);
					lsvItem.SubItems[6].Text = item.Antenna.ToString();
					lsvItem.SubItems[7].Text = item.Count.ToString();
				}
				else
				{
					lsvItem = lsvTags.Items.Add(lsvTags.Items.Count.ToString());
					item.ListViewItem = lsvItem;
					lsvItem.SubItems.Add(Util.HexArrayToString(item.PC));
					lsvItem.SubItems.Add(Util.HexArrayToString(item.CRC));
					lsvItem.SubItems.Add(Util.HexArrayToString(item.Code));
					lsvItem.SubItems.Add(string.Empty);
					lsvItem.SubItems.Add(string.Empty);
					lsvItem.SubItems.Add(item.Antenna.ToString());
					lsvItem.SubItems.Add(item.Count.ToString());
				}
			}
			catch (Exception ex)
			{
				WriteLog(MessageType.Error, "显示标签数据时发生错误：", ex);
			}
		}

		/// <summary>
		/// Writes the header from the column titles, then one comma-joined line per row, in the
		/// system default encoding; --sb.Length removes each trailing comma.
		/// </summary>
		private void SaveTags(string fileName)
		{
			StringBuilder sb = new StringBuilder(128);
			foreach (ColumnHeader col in lsvTags.Columns)
			{
				sb.Append(col.Text);
				sb.Append(',');
			}
			if (sb.Length > 0)
			{
				--sb.Length;
			}
			using (TextWriter txw = new StreamWriter(fileName, false, Encoding.Default))
			{
				txw.WriteLine(sb.ToString());
				for (int i = 0; i < lsvTags.Items.Count; ++i)
				{
					sb.Length = 0;
					foreach (ListViewItem.ListViewSubItem subItem in lsvTags.Items[i].SubItems)
					{
						sb.Append(subItem.Text);
						sb.Append(',');
					}
					if (sb.Length > 0)
					{
						--sb.Length;
						txw.WriteLine(sb.ToString());
					}
				}
			}
		}

		/// <summary>
		/// Must be called before any operation; the panel reaches the reader, the log and the tag
		/// list only through this owner.
		/// </summary>
		internal void SetOwner(FrmMain owner)
		{
			m_owner = owner;
		}

		/// <summary>
		/// Forwards to the owner's log, including calls from worker threads; without an owner the
		/// message is dropped.
		/// </summary>
		private void WriteLog(MessageType type, string msg, Exception ex)
		{
			if (m_owner != null)
			{
				m_owner.WriteLog(type, msg, ex);
			}
		}
	} 
}
