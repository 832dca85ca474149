/*
 * Provides a WinForms panel that runs a tag inventory on the owner's reader and shows the results
 * in pages. The start buttons read the chosen mode, save it to user settings and start a worker
 * thread. The worker calls the reader's ISO, GB or GJB inventory API and polls it for tag reads.
 * It merges repeat reads of the same code into one entry and counts every accepted read. The
 * worker and the UI share the tag tables and counters under a lock on m_tags. Display updates are
 * posted back to the UI thread, and when the run ends the worker posts OnInventoryEnd to reset the
 * buttons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Specialized; // 用于 BitVector32
using ZRM100_Net;

namespace CYNERO
{
	public class InventoryPanel : UserControl
	{
		/// <summary>
		/// The first mask is the lowest bit and the second is the next bit, so both flags live in
		/// one BitVector32 that the UI thread and the worker thread both read and write.
		/// </summary>
		private static readonly int FLAG_IN_INVENTORY
			= BitVector32.CreateMask();
		private static readonly int FLAG_STOP_INVENTORY
			= BitVector32.CreateMask(FLAG_IN_INVENTORY);
		/// <summary>
		/// Passed unchanged to every InventoryStop call on the reader.
		/// </summary>
		private static readonly ushort s_usStopInventoryTimeout = 10000;
		private BitVector32 m_flags = new BitVector32(0);


		private FrmMain m_owner = null;
		/// <summary>
		/// Every reader and writer of this field treats it as the offset of the first tag shown on
		/// the page, not as a page count. With 30 lines per page, the third page stores 60.
		/// </summary>
		private int m_iPageIndex = 0;	// 数据列表显示的页号，其中的数据序号 K = m_iPageIndex * PAGE_LINES
		private int m_iPageLines = 30;	// 每页显示的行数
		/// <summary>
		/// Default byte[] equality compares references, so matching repeat reads by their code
		/// depends entirely on TagCodeCompare. This dictionary is also the lock object that guards
		/// m_tags2, the counters and the page offset.
		/// </summary>
		private Dictionary<byte[], ShowTagItem> m_tags
			= new Dictionary<byte[], ShowTagItem>(1024, new TagCodeCompare());
		/// <summary>
		/// Holds the same entries as m_tags in first-seen order. Paging and export index into this
		/// list.
		/// </summary>
		private List<ShowTagItem> m_tags2 = new List<ShowTagItem>(1024);
		/// <summary>
		/// Counts every accepted read, including repeats, so it is at least the number of distinct
		/// tags.
		/// </summary>
		private int m_iInvTagCount = 0;
		private int m_iInvStartTick = 0;
		/// <summary>
		/// Starts at 1, and the worker adds 1 after each read, so the rate division in ShowTag
		/// never divides by zero.
		/// </summary>
		private int m_iInvTimeMs = 1;
		/// <summary>
		/// A mode byte passed straight to the reader's Inventory call. The two start buttons fill
		/// it with different values for the same radio choice.
		/// </summary>
		private byte m_btInvType = 0;
		private uint m_uiInvParam = 0;
		/// <summary>
		/// Set to 1 while a display update is posted but has not run yet, which stops the worker
		/// from flooding the UI queue.
		/// </summary>
		private int m_iShowingTag = 0;
		private Thread m_thInventory = null;
		/// <summary>
		/// Copied from Protocol when a run starts, so that stopping uses the same protocol the run
		/// was started with.
		/// </summary>
		private Protocol m_proto;

		private IContainer components;
		private Label label1;
		private Label lblInvCount;
		private Label label3;
		private Label label4;
		private Label lblInvRate;
		private Label lblInvTime;
		private Label label7;
		private Label label8;
		private Label lblInvTotalCount;
		private Label lblInvTotalTime;
		private Button btnInventory;
		private ListView lsvTags;
		private ColumnHeader colNum;
		private ColumnHeader colCode;
		private Button btnFirstPage;
		private Button btnPrevPage;
		private Button btnNextPage;
		private Button btnLastPage;
		private RadioButton rdbScene2;
		private RadioButton rdbScene1;
		private ColumnHeader colPC;
		private ColumnHeader colCount;
		private ColumnHeader colRssi;
		private ColumnHeader colCw;
		private TextBox txbInvTime;
		private ColumnHeader colCRC;
		private TextBox txbPageLines;
		private Label label5;
		private Label label6;
		private RadioButton rdbScene0;
		private RadioButton rdbScene4;
		private TextBox txbInvCount;
		private Label lblUnit1;
		private Label lblUnit2;
		private Button btnClear;
		private Button btnSave;
		private SaveFileDialog sfd;
		private Button btnInventory_filter;
		private Button btnGJBSort;
		private Button btnISOSelect;
		private Label lblUnit3;
		private TextBox txbInvTagCount;
		private RadioButton rdbScene3;
		private Button btnGBSort;


		/// <summary>
		/// Falls back to Protocol value 0 when no owner has been set.
		/// </summary>
		public Protocol Protocol
		{
			get { return (m_owner != null) ? m_owner.Protocol : (Protocol)0; }
		}

		public Reader Reader
		{
			get { return (m_owner != null) ? m_owner.Reader : null; }
		}

		protected bool InInventory
		{
			get { return m_flags[FLAG_IN_INVENTORY]; }
			set { m_flags[FLAG_IN_INVENTORY] = value; }
		}


		/// <summary>
		/// The worker loop polls this flag between reads and leaves the loop once it is set.
		/// </summary>
		public bool StopInventory
		{
			get { return m_flags[FLAG_STOP_INVENTORY]; }
			set { m_flags[FLAG_STOP_INVENTORY] = value; }
		}

		/// <summary>
		/// Returns a copy of the list taken under the lock, so callers can enumerate it while the
		/// worker keeps adding tags.
		/// </summary>
		public ShowTagItem[] TagItems
		{
			get
			{
				lock (m_tags)
				{
					return m_tags2.ToArray();
				}
			}
		}

		/// <summary>
		/// Both arrays are indexed by the protocol byte the settings handlers use: 0 for ISO, 1 for
		/// GB and 2 for GJB.
		/// </summary>
		private SelectSortParam[] m_SelectSortParam = new SelectSortParam[3]; // 保存匹配参数（临时存储）
		private QueryParam[] m_QueryParam = new QueryParam[3];

        public InventoryPanel()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Restores the saved mode and page size. A ConfigurationErrorsException makes it delete
		/// the user-level configuration file, so the next start reads the default settings instead
		/// of failing again.
		/// </summary>
		private void InventoryPanel_Load(object sender, EventArgs e)
		{
			try
			{
				// Target的Protocol属性依赖于InventoryTargetItem的静态属性，因此要先设置静态属性
				// 上层界面加载时要先加载各非UI对象的信息，然后才初始化界面

				InventoryTargetItem.Protocol = this.Protocol;

				// A saved value that matches no case, such as 3, leaves the designer default
				// rdbScene0 checked.
				switch (Properties.Settings.Default.InvTypeCfg)
				{
					case 0: rdbScene0.Checked = true; break;
					case 1: rdbScene1.Checked = true; txbInvTime.Text = Properties.Settings.Default.InvParam.ToString(); break;
					case 2: rdbScene2.Checked = true; txbInvCount.Text = Properties.Settings.Default.InvParam.ToString(); break;
					case 4: rdbScene4.Checked = true; break;
				}

				m_iPageLines = Properties.Settings.Default.Lines;
				txbPageLines.Text = m_iPageLines.ToString();
			}
			catch (ConfigurationErrorsException x)
			{
				try
				{
					Configuration conf = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
					if (conf != null) File.Delete(conf.FilePath);
				}
				catch { }

				MessageBox.Show(this, x.Message, this.Text);
			}
			catch (Exception x)
			{
				MessageBox.Show(this, x.Message, this.Text);
			}
		}

		/// <summary>
		/// Toggles a normal inventory run. Stopping sets the flag, waits for the worker, then tells
		/// the reader to stop. InInventory itself is cleared later by OnInventoryEnd. Starting
		/// validates the input, saves the settings and launches the worker.
		/// </summary>
		private void btnInventory_Click(object sender, EventArgs e)
		{
			try
			{
				Reader rd = this.Reader;
				if (rd == null) { MessageBox.Show(this, "程序出现意外错误", "提示"); return; }

				if (this.InInventory)
				{
					this.StopInventory = true;

					// The worker must be joined before InventoryStop is sent, so the stop command
					// does not race the worker's GetTagUii calls.
					this.CloseInventoryThread();

					switch (m_proto)
					{
						case Protocol.ISO:
							rd.ISO.InventoryStop(s_usStopInventoryTimeout);
							break;
						case Protocol.GB:
							rd.GB.InventoryStop(s_usStopInventoryTimeout);
							break;
						case Protocol.GJB:
							rd.GJB.InventoryStop(s_usStopInventoryTimeout);
							break;
					}

					btnInventory_filter.Enabled = true;
					btnInventory.Text = "启动盘点";
				}
				else
				{
					byte code;

					// Radio choice maps to the saved code, the reader mode and the parameter. Time
					// mode saves code 1 with mode 0 and the entered time; count mode saves code 2
					// with mode 1 and the entered count.
					if (this.rdbScene0.Checked)
					{
						code = 0;
						m_btInvType = 0; // ISO盘法 0x01[全盘] ，GB，GJB未发现改变盘法
						m_uiInvParam = 0;
					}
					else if (this.rdbScene1.Checked)
					{
						code = 1;
						m_btInvType = 0; // ISO盘法 0x01[全盘] ，GB，GJB未发现改变盘法
						// The entry must parse as a uint and be nonzero. Text such as "0" or "abc"
						// throws, and the catch below restores the idle state.
						if (!uint.TryParse(txbInvTime.Text.Trim(), out m_uiInvParam) || m_uiInvParam == 0)
							throw new Exception("请输入正确的盘点时间，盘点时间必须大于0");
					}
					else if (this.rdbScene2.Checked)
					{
						code = 2;
						m_btInvType = 1; // ISO盘法 0x02[定时定次] ，GB，GJB未发现改变盘法
						if (!uint.TryParse(txbInvCount.Text.Trim(), out m_uiInvParam) || m_uiInvParam == 0)
							throw new Exception("请输入正确的盘点次数，盘点次数必须大于0");
					}
					else if (this.rdbScene4.Checked)
					{
						code = 4;
						m_btInvType = 3;
						m_uiInvParam = 0;
					}
					else return;

					// Saved before the run starts, so the same choice is restored on the next load
					// even if the run fails.
					Properties.Settings.Default.InvTypeCfg = code;
					Properties.Settings.Default.InvParam = m_uiInvParam;
					Properties.Settings.Default.Save();

					m_proto = this.Protocol;

					btnInventory_filter.Enabled = false;
					btnInventory.Text = "停止盘点";
					WriteLog(MessageType.Info, "开始执行盘点", null);

					this.InInventory = true;
					this.StopInventory = false;

					// Bumps the owner's counter so that other owner code can tell new inventory
					// data has begun.
					if (m_owner != null)
						m_owner.m_iInventoryDataVersion++;

					m_thInventory = new Thread(this.InventoryThread);
					m_thInventory.Start();
				}
			}
			catch (Exception x)
			{
				// Any failure while starting leaves the panel idle with both flags in the stopped
				// state.
				this.InInventory = false;
				this.StopInventory = true;

				btnInventory_filter.Enabled = true;
				btnInventory.Text = "启动盘点";

				WriteLog(MessageType.Error, "盘点标签失败：", x);

				MessageBox.Show(this, "盘点标签失败：" + x.Message, "提示");
			}
		}


		/// <summary>
		/// Resets the labels and the tables. The page offset and read count are reset inside the
		/// lock so the worker never sees them half cleared.
		/// </summary>
		private void btnClear_Click(object sender, EventArgs e)
		{
			try
			{
				lsvTags.Items.Clear();
				lblInvCount.Text = "00000";
				lblInvRate.Text = "000";
				lblInvTime.Text = "000";
				lblInvTotalCount.Text = "0000000000";
				lblInvTotalTime.Text = "0000000000";

				lock (m_tags)
				{
					m_tags.Clear();
					m_tags2.Clear();
					m_iPageIndex = 0;
					m_iInvTagCount = 0;
				}
			}
			catch (Exception x)
			{
				MessageBox.Show(this, x.Message, "提示");
			}
		}


		/// <summary>
		/// Waits up to 4000 ms for the worker to leave, then aborts it. Every exception is
		/// swallowed, including one thrown when no thread was ever started.
		/// </summary>
		private void CloseInventoryThread()
		{
			try
			{
				this.StopInventory = true;

				if (!m_thInventory.Join(4000)) m_thInventory.Abort();
			}
			catch { }
		}


		/// <summary>
		/// Always runs on the UI thread through BeginInvoke. It is the only place where both start
		/// buttons get their idle text back.
		/// </summary>
		private void OnInventoryEnd()
		{
			this.InInventory = false;
			this.StopInventory = true;

			btnInventory_filter.Enabled = true;
			btnInventory.Enabled = true;
			btnInventory.Text = "启动盘点";
			btnInventory_filter.Text = "过滤盘点";

			WriteLog(MessageType.Info, "盘点完毕", null);
		}

		/// <summary>
		/// Runs on its own thread. It starts the reader inventory, clears the old results, then
		/// reads tags until StopInventory is set, GetTagUii returns null or an exception ends the
		/// run.
		/// </summary>
		private void InventoryThread()
		{
			try
			{
				Reader rd = this.Reader;
				if (rd == null) { DoStopInventory(); return; }

				// An unknown protocol value stops at once without starting the reader.
				if (m_proto == Protocol.ISO) rd.ISO.Inventory(m_btInvType, m_uiInvParam);
				else if (m_proto == Protocol.GB) rd.GB.Inventory(m_btInvType, m_uiInvParam);
				else if (m_proto == Protocol.GJB) rd.GJB.Inventory(m_btInvType, m_uiInvParam);
				else { DoStopInventory(); return; }
			

				// 清除之前记录的标签
				lock (m_tags)
				{
					// Old tags are cleared only after the reader accepted the start, so a failed
					// start keeps the previous results on screen.
					m_tags.Clear();
					m_tags2.Clear();
				}

				ShowTag();	// 清除列表

				// Resets the counters that ShowTag turns into the total read count, the elapsed
				// time and the read rate.
				m_iInvTagCount = 0;
				m_iInvStartTick = Environment.TickCount;
				m_iInvTimeMs = 1;
				// Each GetTagUii call is given 1000 as its wait argument.
				while (!StopInventory)
				{
					TagItem item;

					try
					{
						if (m_proto == Protocol.ISO) item = rd.ISO.GetTagUii(1000);
						else if (m_proto == Protocol.GB) item = rd.GB.GetTagUii(1000);
						else if (m_proto == Protocol.GJB) item = rd.GJB.GetTagUii(1000);
						else break;
					}
					catch (ReaderException x)
					{
						// A communication timeout or response format error counts as an empty poll
						// and the loop keeps going. The only exception is an owner that has
						// closed, which stops the run. Any other reader error is rethrown and ends
						// the run through the outer catch.
						if (x.ErrorCode == ReaderException.ERROR_CMD_COMM_TIMEOUT
							|| x.ErrorCode == ReaderException.ERROR_CMD_RESP_FORMAT_ERROR)
						{
							if (m_owner != null && m_owner.IsClosed)
							{
								this.DoStopInventory();
								return;
							}

							continue;
						}

						throw x;
					}

					// Reads whose antenna number is outside 1 to 4 are dropped and not counted.
					if (item == null) break;
					// 过滤掉非法数据
					if (item.Antenna == 0 || item.Antenna > 4) continue;
					
					lock (m_tags)
					{
						ShowTagItem tag;

						// A code already present updates the existing entry through IncCount. A
						// new code is added to both the dictionary and the ordered list.
						if (m_tags.TryGetValue(item.Code, out tag))
							tag.IncCount(item);
						else
						{
							tag = new ShowTagItem(item);
							m_tags.Add(item.Code, tag);
							m_tags2.Add(tag);
						}

						++m_iInvTagCount;

						// Elapsed time since the start plus one. A read 1999 ticks after the start
						// gives 2000 ms.
						m_iInvTimeMs = Environment.TickCount - m_iInvStartTick + 1;
					}

					ShowTag();
				}

				// After the loop, one last display update runs, then the idle state is posted to
				// the UI thread.
				ShowTag(); // 最后执行一次显示，确保达到最大限度的显示

				// 调用UI线程主动停止盘点标识
				this.BeginInvoke(new ThreadStart(OnInventoryEnd));
			}
			catch (Exception x)
			{
				// Logging failures are ignored so that DoStopInventory still runs.
				try { WriteLog(MessageType.Error, "盘点标签失败：", x); }
				catch { }

				DoStopInventory();
			}
		}


		/// <summary>
		/// Called from the worker thread. It clears the flags, sends a best-effort InventoryStop,
		/// and re-enables the buttons. It then posts OnInventoryEnd so the button texts are reset
		/// on the UI thread.
		/// </summary>
		private void DoStopInventory()
		{
			try
			{
				this.InInventory = false;
				this.StopInventory = true;

				try
				{
					Reader rd = this.Reader;
					if (rd != null)
					{
						if (m_proto == Protocol.ISO) rd.ISO.InventoryStop(s_usStopInventoryTimeout);
						else if (m_proto == Protocol.GB) rd.GB.InventoryStop(s_usStopInventoryTimeout);
						else if (m_proto == Protocol.GJB) rd.GJB.InventoryStop(s_usStopInventoryTimeout);
					}
				}
				catch (Exception) { }

				btnInventory_filter.Enabled = true;
				btnInventory.Enabled = true;
			}
			catch { }


			// BeginInvoke can throw when the control has no handle, for example while the form is
			// closing, so that case is ignored.
			try { this.BeginInvoke(new ThreadStart(OnInventoryEnd)); }
			catch { }
		}


		/// <summary>
		/// Every paging handler first applies the page-size box, so an edited size takes effect
		/// even if Enter was never pressed.
		/// </summary>
		private void btnFirstPage_Click(object sender, EventArgs e)
		{
			try
			{
				this.UpdatePageLines();

				m_iPageIndex = 0;

				ShowTag();
			}
			catch (Exception x)
			{
				MessageBox.Show(this, x.Message, this.Text);
			}
		}

		private void btnPrevPage_Click(object sender, EventArgs e)
		{
			try
			{
				this.UpdatePageLines();

				// Steps the offset back one page. An offset of 60 with 30 lines goes to 30, but an
				// offset of 30 is not greater than 30, so it goes to 0.
				if (m_iPageIndex > m_iPageLines) m_iPageIndex -= m_iPageLines;
				else m_iPageIndex = 0;

				ShowTag();
			}
			catch (Exception x)
			{
				MessageBox.Show(this, x.Message, this.Text);
			}
		}

		private void btnNextPage_Click(object sender, EventArgs e)
		{
			try
			{
				this.UpdatePageLines();

				lock (m_tags)
				{
					// Advances only if another item exists beyond this page. Otherwise it goes to
					// the start of the last page: 65 tags with 30 lines gives (64/30)*30 = 60.
					if ((m_iPageIndex + m_iPageLines) < m_tags.Count)
						m_iPageIndex += m_iPageLines;
					else
						m_iPageIndex = ((m_tags.Count - 1) / m_iPageLines) * m_iPageLines;
				}

				ShowTag();
			}
			catch (Exception x)
			{
				MessageBox.Show(this, x.Message, this.Text);
			}
		}

		private void btnLastPage_Click(object sender, EventArgs e)
		{
			try
			{
				this.UpdatePageLines();

				lock (m_tags)
				{
					// With no tags, (-1/30) truncates to 0 in C#, so the offset becomes 0.
					m_iPageIndex = ((m_tags.Count - 1) / m_iPageLines) * m_iPageLines;
				}

				ShowTag();
			}
			catch (Exception x)
			{
				MessageBox.Show(this, x.Message, this.Text);
			}
		}

		/// <summary>
		/// Exports the whole ordered list, not just the page on screen.
		/// </summary>
		private void btnSave_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.sfd.ShowDialog(this) == DialogResult.OK)
					SaveTags(this.sfd.FileName);
			}
			catch (Exception x)
			{
				MessageBox.Show(this, x.Message, this.Text);
			}
		}


		/// <summary>
		/// Shared by every scene radio button. It hides every optional input and settings button,
		/// then shows only those the sender needs.
		/// </summary>
		private void rdbScene_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				RadioButton rdb = sender as RadioButton;
				if (rdb == null) return;

				lblUnit1.Visible = false;
				lblUnit2.Visible = false;

				txbInvTime.Visible = false;
				txbInvCount.Visible = false;

				btnISOSelect.Visible = false;
				btnGBSort.Visible = false;
				btnGJBSort.Visible = false;
				
				// Loop mode takes no parameter, so everything stays hidden.
				if (rdb == rdbScene0) return;

				if (rdb == rdbScene1)
				{
					lblUnit1.Visible = true;
					txbInvTime.Visible = true;
				}
				else if (rdb == rdbScene2)
				{
					lblUnit2.Visible = true;
					txbInvCount.Visible = true;
				}
				else if (rdb == rdbScene4)
				{
					// The custom mode shows the settings button for the current protocol; an
					// unknown protocol shows none.
					WriteLog(MessageType.Info,"当前协议-" + Protocol.ToString(),null);
					switch (Protocol)
					{
						case Protocol.ISO:
							btnISOSelect.Visible = true;
							btnGBSort.Visible = false;
							btnGJBSort.Visible = false;
							break;
						case Protocol.GB:
							btnISOSelect.Visible = false;
							btnGBSort.Visible = true;
							btnGJBSort.Visible = false;
							break;
						case Protocol.GJB:
							btnISOSelect.Visible = false;
							btnGBSort.Visible = false;
							btnGJBSort.Visible = true;
							break;
						default:
							btnISOSelect.Visible = false;
							btnGBSort.Visible = false;
							btnGJBSort.Visible = false;
							break;
					}
				}
			}
			catch (Exception x)
			{
				MessageBox.Show(this, x.Message, this.Text);
			}
		}

		/// <summary>
		/// Pressing Enter saves the page size only when UpdatePageLines reports that it changed.
		/// </summary>
		private void txbPageLines_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode == Keys.Return)
				{
					if (UpdatePageLines())
					{
						Properties.Settings.Default.Lines = m_iPageLines;
						Properties.Settings.Default.Save();
					}
				}
			}
			catch (Exception x)
			{
				MessageBox.Show(this, x.Message, "提示");
			}
		}

		private void txbPageLines_Leave(object sender, EventArgs e)
		{
			try
			{
				if (UpdatePageLines())
				{
					Properties.Settings.Default.Lines = m_iPageLines;
					Properties.Settings.Default.Save();
				}
			}
			catch (Exception x)
			{
				MessageBox.Show(this, x.Message, this.Text);
			}
		}



		/// <summary>
		/// Throws a message for an empty, non-numeric or out-of-range entry, and callers show that
		/// message. It returns true only when the value differs from the current page size.
		/// </summary>
		private bool UpdatePageLines()
		{
			string s = txbPageLines.Text.Trim();
			if (s.Length == 0) throw new Exception("请输入每页显示行数");

			int page_lines;
			if (!int.TryParse(s, out page_lines)) throw new Exception("输入的每页显示行数必须是数字");
			if (page_lines < 1 || page_lines > 65535) throw new Exception("输入的每页显示行数必须是 1~65535 之间的数");
			if (m_iPageLines == page_lines) return false;

			m_iPageLines = page_lines;

			return true;
		}

		/// <summary>
		/// Must be called with the m_tags lock held. It clamps the offset to the table size; an
		/// empty table resets it to 0.
		/// </summary>
		private void UpdatePageIndex()
		{
			int total_lines = m_tags.Count;
			if (total_lines == 0) { m_iPageIndex = 0; return; }
			if (m_iPageIndex < 0) { m_iPageIndex = 0; return; }
			// An offset exactly equal to the count is left unchanged, and ShowTag then builds an
			// empty page.
			if (m_iPageIndex > total_lines) m_iPageIndex = total_lines - 1;

		}

		/// <summary>
		/// Writes a header from the list view column texts, then one comma-separated line per tag
		/// in first-seen order, using the system default encoding.
		/// </summary>
		private void SaveTags(string fileName)
		{
			var sb = new StringBuilder(128);
			foreach (ColumnHeader col in lsvTags.Columns)
			{ 
				sb.Append(col.Text);
				sb.Append(',');
			}
			// Removes the trailing comma after the last header.
			if (sb.Length > 0) sb.Length -= 1;

			using (TextWriter tw = new StreamWriter(fileName, false, Encoding.Default))
			{
				tw.WriteLine(sb.ToString());

				// Exported rows are numbered from 0, while the list view numbers rows from 1.
				int index = 0;

				// The lock is held for the whole write, so the worker blocks on new reads until
				// the file is done.
				lock (m_tags)
				foreach (ShowTagItem item in m_tags2)
				{
					sb.Length = 0;
					sb.Append(index++);
					sb.Append(',');
					sb.Append(Util.HexArrayToString(item.Code));
					sb.Append(',');
					sb.Append(Util.HexArrayToString(item.PC));
					sb.Append(',');
					sb.Append(item.CountsToString());
					sb.Append(',');
					// Uses the same Rssi / 10 value as the RSSI column in the list view.
					sb.Append((item.Rssi / 10).ToString());
					sb.Append(',');
					sb.Append(item.Channel.ToString());
					sb.Append(',');
					sb.Append(Util.HexArrayToString(item.CRC));
					tw.WriteLine(sb.ToString());
				}
			}


		}

		internal void SetOwner(FrmMain owner)
		{
			m_owner = owner;
		}

		/// <summary>
		/// Hides all three settings buttons, then shows the one for this.Protocol and places it
		/// just right of rdbScene4. Any protocol other than ISO or GB shows the GJB button.
		/// </summary>
		public void SetProtocol(Protocol proto)
		{
			btnISOSelect.Visible = false;
			btnGBSort.Visible = false;
			btnGJBSort.Visible = false;
			if (Protocol == Protocol.ISO)
			{
				colPC.Text = "PC";
				rdbScene2.Visible = true;
				btnISOSelect.Visible = true;
				btnISOSelect.Left = rdbScene4.Right + 4;
				
			}
			else
			{
				colPC.Text = "编码长度+编码头";
				rdbScene2.Visible = false;

				if (Protocol == Protocol.GB)
				{
					btnGBSort.Visible = true;
					btnGBSort.Left = rdbScene4.Right + 4;
				}
				else
				{
					btnGJBSort.Visible = true;
					btnGJBSort.Left = rdbScene4.Right + 4;
				}
			}

			// InventoryTargetItem keeps the protocol in a static property, so this update affects
			// every instance.
			InventoryTargetItem.Protocol = Protocol;
		}


		/// <summary>
		/// Off the UI thread, it posts itself at most once until the posted call runs. On the UI
		/// thread, it copies one page and the counters under the lock, then updates the controls
		/// outside the lock.
		/// </summary>
		private void ShowTag()
		{
			try
			{
				if (this.InvokeRequired)
				{
					// If an update is already posted, this call is dropped; the posted update will
					// read the newest data anyway.
					if (Interlocked.Exchange(ref m_iShowingTag, 1) == 1) return; // 正在更新时不再重复投递
					this.BeginInvoke(new ThreadStart(this.ShowTag));
					return;
				}

				ListViewItem[] items;
				uint counts, total_counts;
				int total_time_ms;

				lock (m_tags)
				{
					UpdatePageIndex();

					// The flag must be released on every exit path, or the worker could never post
					// another update.
					if (m_iPageLines == 0) { Interlocked.Exchange(ref m_iShowingTag, 0); return; }

					int total_lines = m_tags2.Count;

					counts = (uint)total_lines;

					total_counts = (uint)m_iInvTagCount;
					total_time_ms = m_iInvTimeMs;

					// With 65 tags, offset 60 and 30 lines, itemLength is 5, so the array holds
					// five rows numbered 61 to 65.
					int endItem = m_iPageIndex;
					int itemLength = (total_lines - m_iPageIndex);
					items = new ListViewItem[(m_iPageLines > itemLength) ? itemLength : m_iPageLines];

					for (int i = 0; i < m_iPageLines && endItem < total_lines; ++i, ++endItem)
					{
						ShowTagItem tag = m_tags2[endItem];
						var item = new ListViewItem((endItem + 1).ToString());
						item.Tag = tag;
						item.SubItems.Add(Util.HexArrayToString(tag.Code));
						item.SubItems.Add(Util.HexArrayToString(tag.PC));
						item.SubItems.Add(tag.CountsToString());
						item.SubItems.Add((tag.Rssi / 10).ToString());
						item.SubItems.Add(tag.Channel.ToString());
						item.SubItems.Add(Util.HexArrayToString(tag.CRC));
						items[i] = item;
					}
				}

				// AddRange replaces the page in one step instead of adding rows one by one.
				lsvTags.Items.Clear();
				lsvTags.Items.AddRange(items);

				lblInvCount.Text = counts.ToString();
				lblInvTotalCount.Text = total_counts.ToString();
				// Example: 500 reads over 2000 ms show "2.000s" and a rate of "250.000/s".
				lblInvTotalTime.Text = lblInvTime.Text = (total_time_ms / 1000.0f).ToString(".000") + "s";
				lblInvRate.Text = ((total_counts * 1000.0f) / total_time_ms).ToString(".000") + "/s";


				// Released before Update, so the worker can post the next update while this one
				// repaints.
				Interlocked.Exchange(ref m_iShowingTag, 0);

				lblInvCount.Update();
			}
			catch (Exception x)
			{
				// Releasing the flag here keeps display updates possible after a failed one.
				try { Interlocked.Exchange(ref m_iShowingTag, 0); }
				catch { }

				WriteLog(MessageType.Error, "显示标签时发生错误：", x);
			}
		}

		/// <summary>
		/// Does nothing until SetOwner has been called.
		/// </summary>
		private void WriteLog(MessageType type, string msg, Exception ex)
		{
			if (m_owner != null) m_owner.WriteLog(type, msg, ex);
		}

		// 盘点过滤逻辑
		private void btnInventory_filter_Click(object sender, EventArgs e)
		{
			// Same start and stop flow as btnInventory_Click, but it sends the filter mode values
			// to the reader and disables the other start button while it runs.
			try
			{
				Reader rd = this.Reader;
				if (rd == null) { MessageBox.Show(this, "程序出现意外错误", "提示"); return; }

				if (this.InInventory)
				{
					this.StopInventory = true;

					this.CloseInventoryThread();

					switch (m_proto)
					{
						case Protocol.ISO:
							rd.ISO.InventoryStop(s_usStopInventoryTimeout);
							break;
						case Protocol.GB:
							rd.GB.InventoryStop(s_usStopInventoryTimeout);
							break;
						case Protocol.GJB:
							rd.GJB.InventoryStop(s_usStopInventoryTimeout);
							break;
					}

					btnInventory.Enabled = true;
					btnInventory_filter.Text = "过滤盘点";
				}
				else
				{
					byte code;

					if (this.rdbScene0.Checked)
					{
						code = 0;
						// Loop and time modes both send 0x10, count mode sends 0x11, and custom
						// mode sends 3 as in a normal run.
						m_btInvType = 0x10; // 例外处理过滤问题
						m_uiInvParam = 0;
					}
					else if (this.rdbScene1.Checked)
					{
						code = 1;
						m_btInvType = 0x10; // InvType决定过滤盘法
						if (!uint.TryParse(txbInvTime.Text.Trim(), out m_uiInvParam) || m_uiInvParam == 0)
							throw new Exception("请输入正确的盘点时间，盘点时间必须大于0");
					}
					else if (this.rdbScene2.Checked)
					{
						code = 2;
						m_btInvType = 0x11;
						if (!uint.TryParse(txbInvCount.Text.Trim(), out m_uiInvParam) || m_uiInvParam == 0)
							throw new Exception("请输入正确的盘点次数，盘点次数必须大于0");
					}
					else if (this.rdbScene4.Checked)
					{
						code = 4;
						m_btInvType = 3;
						m_uiInvParam = 0;
						
					}
					else return;

					Properties.Settings.Default.InvTypeCfg = code;
					Properties.Settings.Default.InvParam = m_uiInvParam;
					Properties.Settings.Default.Save();

					m_proto = Protocol;

					// Only one start button is active during a run, so the stop path always
					// matches the button that started it.
					btnInventory.Enabled = false;
					btnInventory_filter.Text = "停止盘点";
					WriteLog(MessageType.Info, "开始执行过滤盘点", null);

					this.InInventory = true;
					this.StopInventory = false;

					if (m_owner != null)
						m_owner.m_iInventoryDataVersion++;

					m_thInventory = new Thread(this.InventoryThread);
					m_thInventory.Start();
				}
			}
			catch (Exception x)
			{
				this.InInventory = false;
				this.StopInventory = true;

				btnInventory.Enabled = true;
				btnInventory_filter.Text = "过滤盘点";

				WriteLog(MessageType.Error, "盘点标签失败：", x);

				MessageBox.Show(this, "盘点标签失败：" + x.Message, "提示");
			}
		}

		// ISO匹配设置按钮点击事件
		private void btnISOSelect_Click(object sender, EventArgs e)
		{
			// Reads the current select and query settings from the reader and shows them in the
			// dialog. On OK, it writes both back, select first. Any failed step shows its message
			// and skips the steps after it.
			byte proto = 0; // ISO固定
			// 直接调用实时读取方法（确保参数同步）
			try
			{
				Reader rd = Reader;
				if (rd == null) throw new Exception("程序出现意外错误");
				m_SelectSortParam[proto] = rd.SelectOrSortGet(proto);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "获取ISO select参数失败：" + ex.Message, Text);
				return;
			}
			// 读取 query 参数
			try
			{
				Reader rd = Reader;
				if (rd == null) throw new Exception("程序出现意外错误");
				m_QueryParam[proto] = rd.QueryCfgGet(proto);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "获取ISO query参数失败：" + ex.Message, Text);
				return;
			}

			// 打开对话框并同步参数
			try
			{
				// The dialog opens with the values just read, so it shows what the reader holds
				// rather than older cached values.
				using (var dlg = new FrmIsoSelect(m_SelectSortParam[proto], m_QueryParam[proto]))
				{
					if (dlg.ShowDialog(this) != DialogResult.OK) return;
					m_SelectSortParam[proto] = dlg.IsoSelectParam;
					WriteLog(MessageType.Info, "---" + m_SelectSortParam[proto].MaskLen + "["+ m_SelectSortParam[proto].MaskData[0] + " " + m_SelectSortParam[proto].MaskData[1]+ "]", null);
					m_QueryParam[proto] = dlg.IsoQueryParam;
				}
					
			}
			catch (Exception x)
			{
				MessageBox.Show(this, x.Message, "提示");
				return;
			}
		
			// 设置 select 参数到设备
			try
			{
				// If the select write fails, the query write is skipped and the reader keeps its
				// old query settings.
				Reader rd = Reader;
				if (rd == null) throw new Exception("程序出现意外错误");
				rd.SelectOrSortSet(proto, m_SelectSortParam[proto]);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "设置ISO select参数失败：" + ex.Message, Text);
				return;
			}
			// 设置 query 参数到设备
			try
			{
				Reader rd = Reader;
				if (rd == null) throw new Exception("程序出现意外错误");
				rd.QueryCfgSet(proto, m_QueryParam[proto]);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "设置ISO query参数失败：" + ex.Message, Text);
			}
			
		}
		private void btnGBSort_Click(object sender, EventArgs e)
		{
			// Same read, edit and write sequence as the ISO handler, using FrmGbSort with protocol
			// slot 1.
			byte proto = 1; // GB协议
			// 直接调用实时读取方法（确保参数同步）
			try
			{
				Reader rd = Reader;
				if (rd == null) throw new Exception("程序出现意外错误");
				m_SelectSortParam[proto] = rd.SelectOrSortGet(proto);
				WriteLog(MessageType.Info, "proto = " + proto + "|membank = " + m_SelectSortParam[proto].MemBank, null);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "获取GB sort参数失败：" + ex.Message, Text);
				return;
			}
			// 读取 query 参数
			try
			{
				Reader rd = Reader;
				if (rd == null) throw new Exception("程序出现意外错误");
				m_QueryParam[proto] = rd.QueryCfgGet(proto);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "获取GB query参数失败：" + ex.Message, Text);
				return;
			}

			// 打开对话框并同步参数
			try
			{
				// The protocol byte passed to FrmGbSort lets one dialog serve both GB and GJB.
				using (var dlg = new FrmGbSort(proto, m_SelectSortParam[proto], m_QueryParam[proto]))
				{
					if (dlg.ShowDialog(this) != DialogResult.OK) return;
					m_SelectSortParam[proto] = dlg.SortP;
					m_QueryParam[proto] = dlg.QueryP;
				}

			}
			catch (Exception x)
			{
				MessageBox.Show(this, x.Message, "提示");
				return;
			}

			// 设置 select 参数到设备
			try
			{
				Reader rd = Reader;
				if (rd == null) throw new Exception("程序出现意外错误");
				rd.SelectOrSortSet(proto, m_SelectSortParam[proto]);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "设置GB sort参数失败：" + ex.Message, Text);
				return;
			}
			// 设置 query 参数到设备
			try
			{
				Reader rd = Reader;
				if (rd == null) throw new Exception("程序出现意外错误");
				rd.QueryCfgSet(proto, m_QueryParam[proto]);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "设置GB query参数失败：" + ex.Message, Text);
			}

		}
		private void btnGJBSort_Click(object sender, EventArgs e)
		{
			// Same as the GB handler but uses slot 2; it shows the same message texts as the GB
			// handler.
			byte proto = 2; // GJB协议
			// 直接调用实时读取方法（确保参数同步）
			try
			{
				Reader rd = Reader;
				if (rd == null) throw new Exception("程序出现意外错误");
				m_SelectSortParam[proto] = rd.SelectOrSortGet(proto);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "获取GB sort参数失败：" + ex.Message, Text);
				return;
			}
			// 读取 query 参数
			try
			{
				Reader rd = Reader;
				if (rd == null) throw new Exception("程序出现意外错误");
				m_QueryParam[proto] = rd.QueryCfgGet(proto);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "获取GB query参数失败：" + ex.Message, Text);
				return;
			}

			// 打开对话框并同步参数
			try
			{
				using (var dlg = new FrmGbSort(proto, m_SelectSortParam[proto], m_QueryParam[proto]))
				{
					if (dlg.ShowDialog(this) != DialogResult.OK) return;
					m_SelectSortParam[proto] = dlg.SortP;
					m_QueryParam[proto] = dlg.QueryP;
				}

			}
			catch (Exception x)
			{
				MessageBox.Show(this, x.Message, "提示");
				return;
			}

			// 设置 select 参数到设备
			try
			{
				Reader rd = Reader;
				if (rd == null) throw new Exception("程序出现意外错误");
				rd.SelectOrSortSet(proto, m_SelectSortParam[proto]);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "设置GB sort参数失败：" + ex.Message, Text);
				return;
			}
			// 设置 query 参数到设备
			try
			{
				Reader rd = Reader;
				if (rd == null) throw new Exception("程序出现意外错误");
				rd.QueryCfgSet(proto, m_QueryParam[proto]);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "设置GB query参数失败：" + ex.Message, Text);
			}
		}
		#region Component Designer generated code

		#region Dispose
		/// <summary>
		/// Disposes the designer component container, then the base control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion


		/// <summary>
		/// Creates and lays out the child controls and wires the event handlers. These event
		/// bindings are the only link between the buttons and the handler methods above. rdbScene0
		/// starts checked, and most optional inputs start hidden until the scene handler or
		/// SetProtocol shows them.
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.lblInvCount = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblInvRate = new System.Windows.Forms.Label();
            this.lblInvTime = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lblInvTotalCount = new System.Windows.Forms.Label();
            this.lblInvTotalTime = new System.Windows.Forms.Label();
            this.btnInventory = new System.Windows.Forms.Button();
            this.lsvTags = new System.Windows.Forms.ListView();
            this.colNum = new System.Windows.Forms.ColumnHeader();
            this.colCode = new System.Windows.Forms.ColumnHeader();
            this.colPC = new System.Windows.Forms.ColumnHeader();
            this.colCount = new System.Windows.Forms.ColumnHeader();
            this.colRssi = new System.Windows.Forms.ColumnHeader();
            this.colCw = new System.Windows.Forms.ColumnHeader();
            this.colCRC = new System.Windows.Forms.ColumnHeader();
            this.btnFirstPage = new System.Windows.Forms.Button();
            this.btnPrevPage = new System.Windows.Forms.Button();
            this.btnNextPage = new System.Windows.Forms.Button();
            this.btnLastPage = new System.Windows.Forms.Button();
            this.rdbScene2 = new System.Windows.Forms.RadioButton();
            this.rdbScene1 = new System.Windows.Forms.RadioButton();
            this.txbInvTime = new System.Windows.Forms.TextBox();
            this.txbPageLines = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.rdbScene0 = new System.Windows.Forms.RadioButton();
            this.rdbScene4 = new System.Windows.Forms.RadioButton();
            this.txbInvCount = new System.Windows.Forms.TextBox();
            this.lblUnit1 = new System.Windows.Forms.Label();
            this.lblUnit2 = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.sfd = new System.Windows.Forms.SaveFileDialog();
            this.btnInventory_filter = new System.Windows.Forms.Button();
            this.btnGJBSort = new System.Windows.Forms.Button();
            this.btnISOSelect = new System.Windows.Forms.Button();
            this.lblUnit3 = new System.Windows.Forms.Label();
            this.txbInvTagCount = new System.Windows.Forms.TextBox();
            this.rdbScene3 = new System.Windows.Forms.RadioButton();
            this.btnGBSort = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.DarkViolet;
            this.label1.Location = new System.Drawing.Point(59, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "盘点总数：";
            // 
            // lblInvCount
            // 
            this.lblInvCount.AutoSize = true;
            this.lblInvCount.Font = new System.Drawing.Font("微软雅黑", 26.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblInvCount.ForeColor = System.Drawing.Color.DarkSlateBlue;
            this.lblInvCount.Location = new System.Drawing.Point(37, 47);
            this.lblInvCount.Name = "lblInvCount";
            this.lblInvCount.Size = new System.Drawing.Size(130, 46);
            this.lblInvCount.TabIndex = 1;
            this.lblInvCount.Text = "00000";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(240, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 2;
            this.label3.Text = "识别速度：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(240, 41);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 4;
            this.label4.Text = "识别时间：";
            // 
            // lblInvRate
            // 
            this.lblInvRate.AutoSize = true;
            this.lblInvRate.Location = new System.Drawing.Point(308, 21);
            this.lblInvRate.Name = "lblInvRate";
            this.lblInvRate.Size = new System.Drawing.Size(23, 12);
            this.lblInvRate.TabIndex = 3;
            this.lblInvRate.Text = "000";
            // 
            // lblInvTime
            // 
            this.lblInvTime.AutoSize = true;
            this.lblInvTime.Location = new System.Drawing.Point(308, 41);
            this.lblInvTime.Name = "lblInvTime";
            this.lblInvTime.Size = new System.Drawing.Size(23, 12);
            this.lblInvTime.TabIndex = 5;
            this.lblInvTime.Text = "000";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(240, 61);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(65, 12);
            this.label7.TabIndex = 6;
            this.label7.Text = "累计返回：";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(216, 81);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(89, 12);
            this.label8.TabIndex = 8;
            this.label8.Text = "累计运行时间：";
            // 
            // lblInvTotalCount
            // 
            this.lblInvTotalCount.AutoSize = true;
            this.lblInvTotalCount.Location = new System.Drawing.Point(308, 61);
            this.lblInvTotalCount.Name = "lblInvTotalCount";
            this.lblInvTotalCount.Size = new System.Drawing.Size(65, 12);
            this.lblInvTotalCount.TabIndex = 7;
            this.lblInvTotalCount.Text = "0000000000";
            // 
            // lblInvTotalTime
            // 
            this.lblInvTotalTime.AutoSize = true;
            this.lblInvTotalTime.Location = new System.Drawing.Point(308, 81);
            this.lblInvTotalTime.Name = "lblInvTotalTime";
            this.lblInvTotalTime.Size = new System.Drawing.Size(65, 12);
            this.lblInvTotalTime.TabIndex = 9;
            this.lblInvTotalTime.Text = "0000000000";
            // 
            // btnInventory
            // 
            this.btnInventory.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnInventory.Location = new System.Drawing.Point(597, 18);
            this.btnInventory.Name = "btnInventory";
            this.btnInventory.Size = new System.Drawing.Size(90, 65);
            this.btnInventory.TabIndex = 28;
            this.btnInventory.Text = "启动盘点";
            this.btnInventory.UseVisualStyleBackColor = true;
            this.btnInventory.Click += new System.EventHandler(this.btnInventory_Click);
            // 
            // lsvTags
            // 
            this.lsvTags.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lsvTags.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colNum,
            this.colCode,
            this.colPC,
            this.colCount,
            this.colRssi,
            this.colCw,
            this.colCRC});
            this.lsvTags.FullRowSelect = true;
            this.lsvTags.HideSelection = false;
            this.lsvTags.Location = new System.Drawing.Point(3, 123);
            this.lsvTags.Name = "lsvTags";
            this.lsvTags.Size = new System.Drawing.Size(878, 209);
            this.lsvTags.TabIndex = 29;
            this.lsvTags.UseCompatibleStateImageBehavior = false;
            this.lsvTags.View = System.Windows.Forms.View.Details;
            // 
            // colNum
            // 
            this.colNum.Text = "序号";
            this.colNum.Width = 64;
            // 
            // colCode
            // 
            this.colCode.Text = "编码";
            this.colCode.Width = 318;
            // 
            // colPC
            // 
            this.colPC.Text = "PC";
            this.colPC.Width = 78;
            // 
            // colCount
            // 
            this.colCount.Text = "次数(天线1/2/3/4)";
            this.colCount.Width = 114;
            // 
            // colRssi
            // 
            this.colRssi.Text = "RSSI(dBm)";
            this.colRssi.Width = 68;
            // 
            // colCw
            // 
            this.colCw.Text = "信道";
            this.colCw.Width = 70;
            // 
            // colCRC
            // 
            this.colCRC.Text = "CRC";
            // 
            // btnFirstPage
            // 
            this.btnFirstPage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnFirstPage.Location = new System.Drawing.Point(3, 338);
            this.btnFirstPage.Name = "btnFirstPage";
            this.btnFirstPage.Size = new System.Drawing.Size(56, 23);
            this.btnFirstPage.TabIndex = 30;
            this.btnFirstPage.Text = "首页";
            this.btnFirstPage.UseVisualStyleBackColor = true;
            this.btnFirstPage.Click += new System.EventHandler(this.btnFirstPage_Click);
            // 
            // btnPrevPage
            // 
            this.btnPrevPage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnPrevPage.Location = new System.Drawing.Point(65, 338);
            this.btnPrevPage.Name = "btnPrevPage";
            this.btnPrevPage.Size = new System.Drawing.Size(61, 23);
            this.btnPrevPage.TabIndex = 31;
            this.btnPrevPage.Text = "上一页";
            this.btnPrevPage.UseVisualStyleBackColor = true;
            this.btnPrevPage.Click += new System.EventHandler(this.btnPrevPage_Click);
            // 
            // btnNextPage
            // 
            this.btnNextPage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnNextPage.Location = new System.Drawing.Point(132, 338);
            this.btnNextPage.Name = "btnNextPage";
            this.btnNextPage.Size = new System.Drawing.Size(61, 23);
            this.btnNextPage.TabIndex = 32;
            this.btnNextPage.Text = "下一页";
            this.btnNextPage.UseVisualStyleBackColor = true;
            this.btnNextPage.Click += new System.EventHandler(this.btnNextPage_Click);
            // 
            // btnLastPage
            // 
            this.btnLastPage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnLastPage.Location = new System.Drawing.Point(199, 338);
            this.btnLastPage.Name = "btnLastPage";
            this.btnLastPage.Size = new System.Drawing.Size(56, 23);
            this.btnLastPage.TabIndex = 33;
            this.btnLastPage.Text = "尾页";
            this.btnLastPage.UseVisualStyleBackColor = true;
            this.btnLastPage.Click += new System.EventHandler(this.btnLastPage_Click);
            // 
            // rdbScene2
            // 
            this.rdbScene2.AutoSize = true;
            this.rdbScene2.Location = new System.Drawing.Point(410, 54);
            this.rdbScene2.Name = "rdbScene2";
            this.rdbScene2.Size = new System.Drawing.Size(83, 16);
            this.rdbScene2.TabIndex = 16;
            this.rdbScene2.TabStop = true;
            this.rdbScene2.Text = "按盘点次数";
            this.rdbScene2.UseVisualStyleBackColor = true;
            this.rdbScene2.CheckedChanged += new System.EventHandler(this.rdbScene_CheckedChanged);
            // 
            // rdbScene1
            // 
            this.rdbScene1.AutoSize = true;
            this.rdbScene1.Location = new System.Drawing.Point(410, 32);
            this.rdbScene1.Name = "rdbScene1";
            this.rdbScene1.Size = new System.Drawing.Size(83, 16);
            this.rdbScene1.TabIndex = 15;
            this.rdbScene1.TabStop = true;
            this.rdbScene1.Text = "按盘点时间";
            this.rdbScene1.UseVisualStyleBackColor = true;
            this.rdbScene1.CheckedChanged += new System.EventHandler(this.rdbScene_CheckedChanged);
            // 
            // txbInvTime
            // 
            this.txbInvTime.Location = new System.Drawing.Point(498, 29);
            this.txbInvTime.Name = "txbInvTime";
            this.txbInvTime.Size = new System.Drawing.Size(62, 21);
            this.txbInvTime.TabIndex = 20;
            this.txbInvTime.Text = "10";
            this.txbInvTime.Visible = false;
            // 
            // txbPageLines
            // 
            this.txbPageLines.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txbPageLines.Location = new System.Drawing.Point(341, 340);
            this.txbPageLines.Name = "txbPageLines";
            this.txbPageLines.Size = new System.Drawing.Size(46, 21);
            this.txbPageLines.TabIndex = 35;
            this.txbPageLines.Text = "30";
            this.txbPageLines.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txbPageLines_KeyDown);
            this.txbPageLines.Leave += new System.EventHandler(this.txbPageLines_Leave);
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(393, 343);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(17, 12);
            this.label5.TabIndex = 36;
            this.label5.Text = "条";
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(270, 343);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 12);
            this.label6.TabIndex = 34;
            this.label6.Text = "每页显示：";
            // 
            // rdbScene0
            // 
            this.rdbScene0.AutoSize = true;
            this.rdbScene0.Checked = true;
            this.rdbScene0.Location = new System.Drawing.Point(410, 10);
            this.rdbScene0.Name = "rdbScene0";
            this.rdbScene0.Size = new System.Drawing.Size(71, 16);
            this.rdbScene0.TabIndex = 14;
            this.rdbScene0.TabStop = true;
            this.rdbScene0.Text = "循环盘点";
            this.rdbScene0.UseVisualStyleBackColor = true;
            this.rdbScene0.CheckedChanged += new System.EventHandler(this.rdbScene_CheckedChanged);
            // 
            // rdbScene4
            // 
            this.rdbScene4.AutoSize = true;
            this.rdbScene4.Location = new System.Drawing.Point(410, 98);
            this.rdbScene4.Name = "rdbScene4";
            this.rdbScene4.Size = new System.Drawing.Size(83, 16);
            this.rdbScene4.TabIndex = 18;
            this.rdbScene4.TabStop = true;
            this.rdbScene4.Text = "自定义标识";
            this.rdbScene4.UseVisualStyleBackColor = true;
            this.rdbScene4.CheckedChanged += new System.EventHandler(this.rdbScene_CheckedChanged);
            // 
            // txbInvCount
            // 
            this.txbInvCount.Location = new System.Drawing.Point(498, 51);
            this.txbInvCount.Name = "txbInvCount";
            this.txbInvCount.Size = new System.Drawing.Size(62, 21);
            this.txbInvCount.TabIndex = 20;
            this.txbInvCount.Text = "1";
            this.txbInvCount.Visible = false;
            // 
            // lblUnit1
            // 
            this.lblUnit1.AutoSize = true;
            this.lblUnit1.Location = new System.Drawing.Point(566, 32);
            this.lblUnit1.Name = "lblUnit1";
            this.lblUnit1.Size = new System.Drawing.Size(17, 12);
            this.lblUnit1.TabIndex = 37;
            this.lblUnit1.Text = "秒";
            this.lblUnit1.Visible = false;
            // 
            // lblUnit2
            // 
            this.lblUnit2.AutoSize = true;
            this.lblUnit2.Location = new System.Drawing.Point(566, 54);
            this.lblUnit2.Name = "lblUnit2";
            this.lblUnit2.Size = new System.Drawing.Size(17, 12);
            this.lblUnit2.TabIndex = 37;
            this.lblUnit2.Text = "次";
            this.lblUnit2.Visible = false;
            // 
            // btnClear
            // 
            this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClear.Location = new System.Drawing.Point(712, 338);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(88, 23);
            this.btnClear.TabIndex = 39;
            this.btnClear.Text = "清除数据";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(806, 338);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 40;
            this.btnSave.Text = "导出数据";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // sfd
            // 
            this.sfd.Filter = "*.txt|*.txt|*.*|*.*";
            // 
            // btnInventory_filter
            // 
            this.btnInventory_filter.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnInventory_filter.Location = new System.Drawing.Point(708, 18);
            this.btnInventory_filter.Name = "btnInventory_filter";
            this.btnInventory_filter.Size = new System.Drawing.Size(90, 65);
            this.btnInventory_filter.TabIndex = 41;
            this.btnInventory_filter.Text = "过滤盘点";
            this.btnInventory_filter.UseVisualStyleBackColor = true;
            this.btnInventory_filter.Visible = false;
            this.btnInventory_filter.Click += new System.EventHandler(this.btnInventory_filter_Click);
            // 
            // btnGJBSort
            // 
            this.btnGJBSort.Location = new System.Drawing.Point(699, 95);
            this.btnGJBSort.Name = "btnGJBSort";
            this.btnGJBSort.Size = new System.Drawing.Size(99, 23);
            this.btnGJBSort.TabIndex = 50;
            this.btnGJBSort.Text = "国军标匹配配置";
            this.btnGJBSort.UseVisualStyleBackColor = true;
            this.btnGJBSort.Visible = false;
            this.btnGJBSort.Click += new System.EventHandler(this.btnGJBSort_Click);
            // 
            // btnISOSelect
            // 
            this.btnISOSelect.Location = new System.Drawing.Point(498, 95);
            this.btnISOSelect.Name = "btnISOSelect";
            this.btnISOSelect.Size = new System.Drawing.Size(84, 23);
            this.btnISOSelect.TabIndex = 49;
            this.btnISOSelect.Text = "ISO匹配设置";
            this.btnISOSelect.UseVisualStyleBackColor = true;
            this.btnISOSelect.Visible = false;
            this.btnISOSelect.Click += new System.EventHandler(this.btnISOSelect_Click);
            // 
            // lblUnit3
            // 
            this.lblUnit3.AutoSize = true;
            this.lblUnit3.Location = new System.Drawing.Point(566, 76);
            this.lblUnit3.Name = "lblUnit3";
            this.lblUnit3.Size = new System.Drawing.Size(17, 12);
            this.lblUnit3.TabIndex = 37;
            this.lblUnit3.Text = "个";
            this.lblUnit3.Visible = false;
            // 
            // txbInvTagCount
            // 
            this.txbInvTagCount.Location = new System.Drawing.Point(498, 73);
            this.txbInvTagCount.Name = "txbInvTagCount";
            this.txbInvTagCount.Size = new System.Drawing.Size(62, 21);
            this.txbInvTagCount.TabIndex = 20;
            this.txbInvTagCount.Text = "10";
            this.txbInvTagCount.Visible = false;
            // 
            // rdbScene3
            // 
            this.rdbScene3.AutoSize = true;
            this.rdbScene3.Location = new System.Drawing.Point(410, 76);
            this.rdbScene3.Name = "rdbScene3";
            this.rdbScene3.Size = new System.Drawing.Size(83, 16);
            this.rdbScene3.TabIndex = 17;
            this.rdbScene3.TabStop = true;
            this.rdbScene3.Text = "按标签数量";
            this.rdbScene3.UseVisualStyleBackColor = true;
            this.rdbScene3.Visible = false;
            this.rdbScene3.CheckedChanged += new System.EventHandler(this.rdbScene_CheckedChanged);
            // 
            // btnGBSort
            // 
            this.btnGBSort.Location = new System.Drawing.Point(596, 95);
            this.btnGBSort.Name = "btnGBSort";
            this.btnGBSort.Size = new System.Drawing.Size(89, 23);
            this.btnGBSort.TabIndex = 51;
            this.btnGBSort.Text = "国标匹配设置";
            this.btnGBSort.UseVisualStyleBackColor = true;
            this.btnGBSort.Click += new System.EventHandler(this.btnGBSort_Click);
            // 
            // InventoryPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnGBSort);
            this.Controls.Add(this.btnGJBSort);
            this.Controls.Add(this.btnISOSelect);
            this.Controls.Add(this.btnInventory_filter);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.lblUnit3);
            this.Controls.Add(this.lblUnit2);
            this.Controls.Add(this.lblUnit1);
            this.Controls.Add(this.txbPageLines);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.lblInvTotalTime);
            this.Controls.Add(this.rdbScene4);
            this.Controls.Add(this.rdbScene3);
            this.Controls.Add(this.rdbScene2);
            this.Controls.Add(this.rdbScene0);
            this.Controls.Add(this.rdbScene1);
            this.Controls.Add(this.txbInvTagCount);
            this.Controls.Add(this.txbInvCount);
            this.Controls.Add(this.txbInvTime);
            this.Controls.Add(this.btnInventory);
            this.Controls.Add(this.btnNextPage);
            this.Controls.Add(this.btnPrevPage);
            this.Controls.Add(this.btnLastPage);
            this.Controls.Add(this.btnFirstPage);
            this.Controls.Add(this.lsvTags);
            this.Controls.Add(this.lblInvTime);
            this.Controls.Add(this.lblInvTotalCount);
            this.Controls.Add(this.lblInvRate);
            this.Controls.Add(this.lblInvCount);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Name = "InventoryPanel";
            this.Size = new System.Drawing.Size(884, 364);
            this.Load += new System.EventHandler(this.InventoryPanel_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}





		#endregion
	}
}
