/*
 * A WinForms panel that reads and writes reader parameters (temperature limit, network address,
 * idle sleep time and duty settings) and runs maintenance commands: log download, reboot, factory
 * reset, save and firmware upgrade. Every action goes through the Reader of the owning FrmMain set
 * by SetOwner, and all logging is forwarded to that owner. Set handlers validate the text boxes,
 * persist temperature, network and sleep values to Settings.Default and then send them; Get
 * handlers query the reader and fill the boxes, raising m_bError on failure so GetSettings can
 * chain them and stop at the first error. The firmware upgrade sends the upgrade command, waits
 * for the boot loader, reconnects over the same serial port or network endpoint, streams the file
 * as YModem frames through Reader.Update and reconnects again to leave the boot loader.
 */
using System;
using System.Net;
using System.Text;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CYNERO.Properties;
using ZRM100_Net;

namespace CYNERO
{
    /// <summary>
    /// 参数设置控件
    /// </summary>
    public class SettingPanel : UserControl
    {
        /// <summary>
        /// Null until SetOwner runs; while null, Reader and Protocol yield null or default,
        /// WriteLog drops messages, and every handler stops with its generic error.
        /// </summary>
        private FrmMain m_owner = null;
        /// <summary>
        /// Failure flag shared by the four Get handlers and GetSettings; the handlers only ever set
        /// it to true, so GetSettings clears it before each chained run.
        /// </summary>
        private bool m_bError = false;

        #region 公有属性
        /// <summary>
        /// 引用的Protocol
        /// </summary>
        public Protocol Protocol
        {
            get
            {
                // Falls back to the type's default value rather than throwing when the panel has
                // no owner yet.
                return (m_owner == null) ? default(Protocol) : m_owner.Protocol;
            }
        }

        /// <summary>
        /// 引用的读写器对象
        /// </summary>
        public Reader Reader
        {
            get
            {
                // Null both before SetOwner and when the owner itself holds no reader; callers
                // test for null before use.
                return ((m_owner == null) ? null : m_owner.Reader);
            }
        }
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public SettingPanel()
        {
            // 该调用是Windows窗体设计器所必需的。
            InitializeComponent();
        }

        /// <summary>
        /// 控件加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SettingPanel_Load(object sender, EventArgs e)
        {
            try
            {
                // The duty-cycle boxes are not loaded here, because btnSetDuty_Click never stores
                // them in Settings.
                this.txbTempLimit.Text = Settings.Default.TempLimit.ToString();
                this.txbSleepTime.Text = Settings.Default.SleepTime.ToString();
                this.txbIPAddr.Text = Settings.Default.IPAddr;
                this.txbIPMask.Text = Settings.Default.IPMask;
                this.txbIPGateway.Text = Settings.Default.IPGateway;
                this.txbPort.Text = Settings.Default.Port.ToString();
            }
            catch (Exception ex)
            {
                // A failed settings read leaves the remaining boxes with their designer defaults,
                // such as port "2615" and the 192.168.200.x addresses.
                MessageBox.Show(this, ex.Message, this.Text);
            }
        }

        #region 设置信息
        /// <summary>
        /// Refreshes every group from the device in a fixed order (temperature, network, sleep
        /// time, duty) and returns true only if all four reads succeed.
        /// </summary>
        internal bool GetSettings()
        {
            Reader reader = this.Reader;
            // An unopened reader returns false at once without showing any message, unlike the
            // individual handlers.
            if (reader == null || !reader.IsOpened)
            {
                return false;
            }

            // Must be cleared here because each Get handler sets the flag on failure but never
            // resets it.
            m_bError = false;
            this.btnGetTemp_Click(this, EventArgs.Empty);
            // Stops at the first failure, so later groups keep their old values; the failing
            // handler has already logged and shown its own message box.
            if (m_bError)
            {
                return false;
            }
            this.btnGetNetworkInfo_Click(this, EventArgs.Empty);
            if (m_bError)
            {
                return false;
            }
            this.btnGetSleepTime_Click(this, EventArgs.Empty);
            if (m_bError)
            {
                return false;
            }
            this.btnGetDuty_Click(this, EventArgs.Empty);
            // The duty read is last, so its outcome alone decides the return value once the
            // earlier three have passed.
            return (m_bError == false);
        }
        #endregion

        #region 基本设置
        /// <summary>
        /// Runs the one command whose radio button is checked; the radio buttons are mutually
        /// exclusive, so at most one branch runs per click.
        /// </summary>
        private void btnSetBase_Click(object sender, EventArgs e)
        {
            try
            {
                Reader reader = this.Reader;
                if (reader == null)
                {
                    MessageBox.Show(this, "程序出现意外错误", "提示");
                    return;
                }

                // Log download: one ReadLog request, then repeated GetReadLogResp calls, each
                // offering a 250-byte limit and an 800 ms timeout, until a call reports a length
                // of 0.
                if (this.rdbReadLog.Checked)
                {
                    reader.Test.ReadLog();
                    StringBuilder sb = new StringBuilder(1024);
                    while (true)
                    {
                        byte btReadLen = 250;
                        // btReadLen is passed by ref: 250 goes in as the limit and the number of
                        // bytes actually returned comes back, so it has to be reset to 250 on
                        // every pass.
                        byte[] data = reader.Test.GetReadLogResp(ref btReadLen, 800);
                        if (btReadLen == 0)
                        {
                            break;
                        }
                        // Only the first btReadLen bytes are decoded, so unused buffer space never
                        // reaches the log text.
                        sb.Append(Encoding.ASCII.GetString(data, 0, btReadLen));
                    }
                    if (sb.Length > 0)
                    {
                        // Bare LF line ends become CRLF so the log text shows its line breaks in a
                        // Windows text control.
                        sb.Replace("\n", "\r\n");
                        WriteLog(MessageType.Info, sb.ToString(), null);
                    }
                }
                else if (this.rdbReboot.Checked)
                {
                    // The success message appears before the reader connection is restarted, so a
                    // failed restart is reported separately from the reboot itself.
                    reader.RebootDevice();
                    MessageBox.Show(this, "复位系统成功", this.Text);
                    try
                    {
                        if (m_owner != null)
                        {
                            // Restarting through the owner has its own try/catch, so its failure
                            // is logged and shown without reaching the outer handler's message.
                            m_owner.RestartReader();
                        }
                    }
                    catch (Exception ex)
                    {
                        WriteLog(MessageType.Error, "重启读写器失败：", ex);
                        MessageBox.Show(this, "重启读写器失败：" + ex.Message, "提示");
                    }
                }
                else if (this.rdbResetToFactory.Checked)
                {
                    reader.RestoreSetting();
                    MessageBox.Show(this, "恢复出厂成功", this.Text);
                }
                else if (this.rdbSaveParam.Checked)
                {
                    reader.SaveSetting();
                    MessageBox.Show(this, "配置保存成功", this.Text);
                }
                else if (this.rdbUpdate.Checked)
                {
                    // Cancelling the file dialog returns quietly, with no message and no command
                    // sent.
                    DialogResult ret = this.ofd.ShowDialog(this);
                    if (ret != DialogResult.OK)
                    {
                        return;
                    }

                    // Any exception thrown by the upgrade, including its reconnect timeouts, skips
                    // the success box and is reported by the catch below.
                    this.UpdateFrimware(reader, this.ofd.FileName);
                    MessageBox.Show(this, "固件升级成功", this.Text);
                }
            }
            catch (Exception ex)
            {
                // All branches share this handler, so log download, reboot, reset, save and
                // upgrade failures all show the same prefix.
                WriteLog(MessageType.Error, "基本设置命令执行失败：", ex);
                MessageBox.Show(this, "基本设置命令执行失败：" + ex.Message, "提示");
            }
        }
        #endregion

        #region 温度
        /// <summary>
        /// Valid input is persisted to Settings before the device call, so the stored value changes
        /// even when SetTemperature then fails.
        /// </summary>
        private void btnSetTemp_Click(object sender, EventArgs e)
        {
            try
            {
                Reader reader = this.Reader;
                if (reader == null)
                {
                    throw (new Exception("程序出现意外错误"));
                }

                string s = this.txbTempLimit.Text.Trim();
                if (s.Length == 0)
                {
                    throw (new Exception("请输入'温度阈值'"));
                }
                // Values outside 50–90 are rejected, e.g. 95 throws and shows the range message
                // through the catch below, before any setting is saved.
                int iTempLimit = Util.NumberFromString(s);
                if (iTempLimit < 50 || iTempLimit > 90)
                {
                    throw (new Exception("输入的'温度阈值'值必须是50~90（包括50和90）之间的整数"));
                }
                // The byte cast is safe because the range check above guarantees 50–90.
                Settings.Default.TempLimit = (byte)iTempLimit;
                Settings.Default.Save();

                WriteLog(MessageType.Info, "开始设置阅读器温度信息", null);
                reader.SetTemperature((byte)iTempLimit, 0);
                WriteLog(MessageType.Info, "阅读器温度信息设置成功", null);
            }
            catch (Exception ex)
            {
                WriteLog(MessageType.Error, "温度信息设置失败：", ex);
                MessageBox.Show(this, "温度信息设置失败：" + ex.Message, this.Text);
            }
        }

        /// <summary>
        /// Fills both the current temperature and the limit from one GetTemperature call; btLimit
        /// is filled through ref.
        /// </summary>
        private void btnGetTemp_Click(object sender, EventArgs e)
        {
            byte btLimit = 0;
            try
            {
                Reader reader = this.Reader;
                if (reader == null)
                {
                    throw (new Exception("程序出现意外错误"));
                }

                WriteLog(MessageType.Info, "开始获取阅读器温度信息", null);
                byte btCur = reader.GetTemperature(ref btLimit);
                WriteLog(MessageType.Info, "阅读器温度信息获取成功", null);

                // The raw byte is shown as a signed value, so readings of 128 or more appear
                // negative, e.g. 0xFB shows as -5.
                this.txbCurTemp.Text = ((sbyte)btCur).ToString();
                this.txbTempLimit.Text = btLimit.ToString();
            }
            catch (Exception ex)
            {
                // Sets the shared flag that GetSettings checks before running the next read.
                m_bError = true;
                WriteLog(MessageType.Error, "温度信息获取失败：", ex);
                MessageBox.Show(this, "温度信息获取失败：" + ex.Message, this.Text);
            }
        }
        #endregion

        #region 网络参数
        /// <summary>
        /// Validation failures here show a message and return without throwing, so unlike the send
        /// failure below they are not written to the log.
        /// </summary>
        private void btnSetNetworkInfo_Click(object sender, EventArgs e)
        {
            try
            {
                Reader reader = this.Reader;
                if (reader == null)
                {
                    throw (new Exception("程序出现意外错误"));
                }

                string sIPAddr = this.txbIPAddr.Text.Trim();
                if (sIPAddr.Length == 0)
                {
                    MessageBox.Show(this, "请输入IP地址", this.Text);
                    return;
                }
                IPAddress ipAddr;
                // IPAddress.TryParse also accepts IPv6 text; such an address passes here and then
                // fails when its Address property is read, and that failure lands in the catch.
                if (!IPAddress.TryParse(sIPAddr, out ipAddr))
                {
                    MessageBox.Show(this, "输入的IP地址格式错误，请输入IPv4格式的IP地址", this.Text);
                    return;
                }

                string sIPMask = this.txbIPMask.Text.Trim();
                if (sIPMask.Length == 0)
                {
                    MessageBox.Show(this, "请输入IP地址", this.Text);
                    return;
                }
                IPAddress ipMask;
                if (!IPAddress.TryParse(sIPMask, out ipMask))
                {
                    MessageBox.Show(this, "输入的IP地址格式错误，请输入IPv4格式的IP地址", this.Text);
                    return;
                }

                string sIPGateway = this.txbIPGateway.Text.Trim();
                if (sIPGateway.Length == 0)
                {
                    MessageBox.Show(this, "请输入IP地址", this.Text);
                    return;
                }
                IPAddress ipGateway;
                if (!IPAddress.TryParse(sIPGateway, out ipGateway))
                {
                    MessageBox.Show(this, "输入的默认网关格式错误，请输入IPv4格式的IP地址", this.Text);
                    return;
                }

                string sPort = this.txbPort.Text.Trim();
                if (sPort.Length == 0)
                {
                    MessageBox.Show(this, "请输入端口号", this.Text);
                    return;
                }
                ushort iPort;
                // ushort.TryParse rejects anything outside 0–65535, such as "70000" or "-1", and
                // the extra test rejects 0, leaving 1–65535.
                if (!ushort.TryParse(sPort, out iPort) || iPort == 0)
                {
                    MessageBox.Show(this, "输入端口号必须是1~65535之间的整数（包括1和65535）", this.Text);
                    return;
                }

                // Addresses are stored in their normalised ToString form, and all four values are
                // persisted before the device call, so they stay saved even if SetNetworkInfo
                // fails.
                Settings.Default.IPAddr = ipAddr.ToString();
                Settings.Default.IPMask = ipMask.ToString();
                Settings.Default.IPGateway = ipGateway.ToString();
                Settings.Default.Port = iPort.ToString();
                Settings.Default.Save();

                WriteLog(MessageType.Info, "开始设置阅读器网络参数", null);
                // The reader receives each address as the Address property's long, in the same
                // byte layout the IPAddress(long) constructor reads back in
                // btnGetNetworkInfo_Click.
                reader.SetNetworkInfo(ipAddr.Address, ipMask.Address, ipGateway.Address, iPort);
                WriteLog(MessageType.Info, "阅读器网络参数设置成功", null);
            }
            catch (Exception ex)
            {
                WriteLog(MessageType.Error, "网络参数设置失败：", ex);
                MessageBox.Show(this, "网络参数设置失败：" + ex.Message, this.Text);
            }
        }

        private void btnGetNetworkInfo_Click(object sender, EventArgs e)
        {
            // Start at zero, so a failed call never shows stale values; the boxes are only written
            // after GetNetworkInfo returns.
            long lAddr = 0, lMask = 0, lGataway = 0;
            ushort port = 0;
            try
            {
                Reader reader = this.Reader;
                if (reader == null)
                {
                    throw (new Exception("程序出现意外错误"));
                }

                WriteLog(MessageType.Info, "开始获取阅读器网络参数", null);
                reader.GetNetworkInfo(ref lAddr, ref lMask, ref lGataway, ref port);
                WriteLog(MessageType.Info, "阅读器网络参数获取成功", null);

                this.txbIPAddr.Text = new IPAddress(lAddr).ToString();
                this.txbIPMask.Text = new IPAddress(lMask).ToString();
                this.txbIPGateway.Text = new IPAddress(lGataway).ToString();
                this.txbPort.Text = port.ToString();
            }
            catch (Exception ex)
            {
                m_bError = true;
                WriteLog(MessageType.Error, "网络参数获取失败：", ex);
                MessageBox.Show(this, "网络参数获取失败：" + ex.Message, this.Text);
            }
        }
        #endregion

        #region 休眠时间
        /// <summary>
        /// The idle time is 0 or 30–18000; both bounds are inclusive.
        /// </summary>
        private void btnSetSleepTime_Click(object sender, EventArgs e)
        {
            try
            {
                Reader reader = this.Reader;
                if (reader == null)
                {
                    throw (new Exception("程序出现意外错误"));
                }

                string s = this.txbSleepTime.Text.Trim();
                if (s.Length == 0)
                {
                    throw (new Exception("请输入'空闲时间'"));
                }
                int iTime = Util.NumberFromString(s);
                // 0 passes as a separate case, while 1–29 are rejected, e.g. 20 throws but 0 and
                // 30 are accepted.
                if (iTime != 0 && (iTime < 30 || iTime > 18000))
                {
                    throw (new Exception("输入的'空闲时间'值必须是0或30~18000（包括30和18000）之间的整数"));
                }
                // Casting to ushort cannot overflow, since the checks above allow at most 18000.
                Settings.Default.SleepTime = (ushort)iTime;
                Settings.Default.Save();

                WriteLog(MessageType.Info, "开始设置阅读器休眠空闲时间", null);
                reader.SetSleepTime((ushort)iTime, 0);
                WriteLog(MessageType.Info, "阅读器休眠空闲时间设置成功", null);
            }
            catch (Exception ex)
            {
                WriteLog(MessageType.Error, "休眠空闲时间设置失败：", ex);
                MessageBox.Show(this, "休眠空闲时间设置失败：" + ex.Message, this.Text);
            }
        }

        /// <summary>
        /// Unlike the Set handler, the value read back is only displayed and is not written to
        /// Settings.
        /// </summary>
        private void btnGetSleepTime_Click(object sender, EventArgs e)
        {
            try
            {
                Reader reader = this.Reader;
                if (reader == null)
                {
                    throw (new Exception("程序出现意外错误"));
                }

                WriteLog(MessageType.Info, "开始获取阅读器休眠空闲时间", null);
                ushort wTime = reader.GetSleepTime();
                WriteLog(MessageType.Info, "阅读器休眠空闲时间获取成功", null);

                this.txbSleepTime.Text = wTime.ToString();
            }
            catch (Exception ex)
            {
                m_bError = true;
                WriteLog(MessageType.Error, "休眠空闲时间获取失败：", ex);
                MessageBox.Show(this, "休眠空闲时间获取失败：" + ex.Message, this.Text);
            }
        }
        #endregion

        #region 占空比
        /// <summary>
        /// GetDuty returns the interval as a byte and fills the delay through ref.
        /// </summary>
        private void btnGetDuty_Click(object sender, EventArgs e)
        {
            int iDelay = 0;
            try
            {
                Reader reader = this.Reader;
                if (reader == null)
                {
                    throw (new Exception("程序出现意外错误"));
                }

                WriteLog(MessageType.Info, "开始获取阅读器占空比设置", null);
                byte iInterval = reader.GetDuty(ref iDelay);
                WriteLog(MessageType.Info, "阅读器占空比设置获取成功", null);

                this.txbInterval.Text = iInterval.ToString();
                this.txbDelay.Text = iDelay.ToString();
            }
            catch (Exception ex)
            {
                // Like the other Get handlers, this flag is what lets GetSettings report the
                // failure.
                m_bError = true;
                WriteLog(MessageType.Error, "占空比设置获取失败：", ex);
                MessageBox.Show(this, "占空比设置获取失败：" + ex.Message, this.Text);
            }
        }

        /// <summary>
        /// Neither value is persisted to Settings, so the boxes are refilled only by
        /// btnGetDuty_Click and not on load.
        /// </summary>
        private void btnSetDuty_Click(object sender, EventArgs e)
        {
            try
            {
                Reader reader = this.Reader;
                if (reader == null)
                {
                    throw (new Exception("程序出现意外错误"));
                }

                string sInterval = this.txbInterval.Text.Trim();
                if (sInterval.Length == 0)
                {
                    throw (new Exception("请输入'间隔'"));
                }
                int iInterval = Util.NumberFromString(sInterval);
                // The 1–255 range is what makes the later byte cast lossless.
                if (iInterval < 1 || iInterval > 255)
                {
                    throw (new Exception("输入的'间隔'值必须是1~255（包括1和255）之间的整数"));
                }

                string sDelay = this.txbDelay.Text.Trim();
                if (sDelay.Length == 0)
                {
                    throw (new Exception("请输入'延时'"));
                }
                int iDelay = Util.NumberFromString(sDelay);
                // The delay has only a lower bound; any non-negative int passes to SetDuty
                // unchanged.
                if (iDelay < 0)
                {
                    throw (new Exception("输入的'延时'值必须是大于等于0的整数"));
                }

                WriteLog(MessageType.Info, "开始设置阅读器占空比设置", null);
                reader.SetDuty((byte)iInterval, iDelay);
                WriteLog(MessageType.Info, "阅读器占空比设置设置成功", null);
            }
            catch (Exception ex)
            {
                WriteLog(MessageType.Error, "占空比设置设置失败：", ex);
                MessageBox.Show(this, "占空比设置设置失败：" + ex.Message, this.Text);
            }
        }
        #endregion

        /// <summary>
        /// Has to run before the panel is used, because the reader, the protocol and logging are
        /// all reached through the owner.
        /// </summary>
        internal void SetOwner(FrmMain owner)
        {
            m_owner = owner;
        }

        #region WriteLog
        /// <summary>
        /// Forwards to the owner's log and silently drops the entry when no owner has been set.
        /// </summary>
        private void WriteLog(MessageType type, string msg, Exception ex)
        {
            if (m_owner != null)
            {
                m_owner.WriteLog(type, msg, ex);
            }
        }
        #endregion

        #region 固件相关
        /// <summary>
        /// Messages indexed by an upgrade status byte, 0 to 6; UpdateStatusToString guards the
        /// index.
        /// </summary>
        private static readonly string[] s_strUpdateResult = new string[] {
            "固件升级成功",
            "固件太大",
            "固件写入错误",
            "传输已取消",
            "传输数据丢失",
            "固件接收失败",
            "升级失败，系统已恢复",
        };

        /// <summary>
        /// Standard YModem framing bytes: SOH opens a 128-byte block, STX a 1024-byte block and EOT
        /// ends the transfer.
        /// </summary>
        private static readonly byte MODEM_SOH = 1;
        private static readonly byte MODEM_STX = 2;
        private static readonly byte MODEM_EOT = 4;
        private static readonly byte MODEM_ACK = 6;
        private static readonly byte MODEM_NAK = 21;
        private static readonly byte MODEM_CAN = 24;
        private static readonly byte MODEM_C = 67;

        #region UpdateFrimware
        /// <summary>
        /// Runs entirely on the UI thread with blocking sleeps and waits of up to 15 s per step,
        /// and throws on any failure so the caller's catch reports it.
        /// </summary>
        private void UpdateFrimware(Reader reader, string fileName)
        {
            // The using block disposes the prompt window even when a step throws.
            using (FrmPrompt frm = new FrmPrompt())
            {
                frm.Show(this);
                // Update and DoEvents make the modeless prompt paint before the long blocking
                // sequence below starts.
                frm.Update();
                Application.DoEvents();

                //发送升级命令
                reader.Update(0x02, 0, Util.EmptyArray, 5000, true);

                //下载升级文件

                //延时1S，等待切换到BootLoader
                Thread.Sleep(1000);

                //连接读写器并同步BootLoader
                if (reader.IsOpenedAsCom)
                {
                    // The port name is captured before Close, so the same port can be reopened
                    // after the device switches.
                    string portName = reader.PortName;
                    reader.Close();
                    reader.Open(portName);
                    // Environment.TickCount subtraction stays correct across the counter's wrap,
                    // since int arithmetic is unchecked by default.
                    int tick = Environment.TickCount;
                    do
                    {
                        // Polls with a short 100 ms timeout, retrying until a call returns true or
                        // about 5 s have passed; the loop ends either way.
                        if (reader.Update(0x03, 0, Util.EmptyArray, 100, false))
                        {
                            break;
                        }
                    } while ((Environment.TickCount - tick) < 5000);
                }
                else if (reader.IsOpenedAsNetwork)
                {
                    // The endpoint is captured before Close so the reconnect targets the same
                    // address and port.
                    string ipAddr = reader.IPAddress;
                    ushort port = reader.NetPort;
                    reader.Close();
                    int tick = Environment.TickCount;
                    while (true)
                    {
                        // Each open attempt has its own 5 s timeout, and the outer check throws
                        // once 5 s in total have passed without a connection.
                        reader.Open(ipAddr, port, 5000, false);
                        if (reader.IsOpened)
                        {
                            break;
                        }
                        if ((Environment.TickCount - tick) > 5000)
                        {
                            throw (new TimeoutException("连接读写器超时"));
                        }
                    }
                    reader.Update(0x03, 0, Util.EmptyArray, 5000, true);
                }
                else
                {
                    throw (new InvalidOperationException("读写器尚未打开，请先打开读写器"));
                }

                //YModem协议
                //1 0 255 [128字节的数据] CRC1 CRC0
                //2 1 254 [1024字节的数据] CRC1 CRC0
                //4
                byte[] arrReadBuf = new byte[1024];
                // 1040 bytes covers the largest frame: 3 header bytes, 1024 data bytes and 2 CRC
                // bytes make 1029.
                byte[] arrTxBuf = new byte[1024 + 16];
                // Data blocks are numbered from 1 because block 0 is the header frame sent first.
                byte btIndex = 0x01;
                using (FileStream fs = new FileStream(fileName, System.IO.FileMode.Open, FileAccess.Read))
                {
                    //ModemStart，等待对面发送大写C
                    reader.Update(0xC0, 0, null, 15000, true);

                    //PackFirstFrame，发送第一帧数据
                    PackYModemFirstFrame(arrTxBuf, Path.GetFileName(fileName), (int)fs.Length);
                    // 133 bytes: the 3-byte header, 128 data bytes and 2 CRC bytes.
                    reader.Update(0xC1, 128 + 5, arrTxBuf, 15000, true);

                    //等待对端应答MODEM_ACK
                    reader.Update(0xC0, 0, null, 15000, true);

                    // Remaining length drives the block choice, e.g. 2500 bytes gives 1024-byte
                    // blocks 1 and 2, then 128-byte blocks 3, 4 and 5, then block 6 holding the
                    // last 68 bytes.
                    int iLeft = (int)(fs.Length - fs.Position);
                    while (iLeft >= 1024)
                    {
                        // The read count is not checked; the loop relies on the stream position
                        // advancing by the block size.
                        fs.Read(arrReadBuf, 0, 1024);
                        // btIndex is a byte, so after block 255 it wraps to 0.
                        PackYModem2(arrTxBuf, arrReadBuf, btIndex++);
                        // 1029 bytes: STX header, 1024 data bytes and CRC.
                        reader.Update(0xC1, 1024 + 5, arrTxBuf, 15000, true);
                        iLeft = (int)(fs.Length - fs.Position);
                    }

                    // Data left under 1024 bytes goes out in 128-byte blocks, which waste less
                    // padding than one padded large block.
                    while (iLeft >= 128)
                    {
                        fs.Read(arrReadBuf, 0, 128);
                        PackYModem1(arrTxBuf, arrReadBuf, btIndex++);
                        reader.Update(0xC1, 128 + 5, arrTxBuf, 15000, true);
                        iLeft = (int)(fs.Length - fs.Position);
                    }
                    if (iLeft > 0)
                    {
                        // A tail shorter than 128 bytes is read into the start of the buffer and
                        // the rest is filled with 0x1A, so the block is always a full 128 bytes.
                        fs.Read(arrReadBuf, 0, iLeft);
                        for (int i = iLeft; i < 128; i++)
                        {
                            arrReadBuf[i] = 0x1A;
                        }
                        PackYModem1(arrTxBuf, arrReadBuf, btIndex++);
                        reader.Update(0xC1, 128 + 5, arrTxBuf, 15000, true);
                    }

                    //ModemEnd，发送MODEM_EOT，等待对端应答MODEM_NAK
                    arrTxBuf[0] = MODEM_EOT;
                    // EOT is sent as a single byte, with no header or CRC.
                    reader.Update(0xC1, 1, arrTxBuf, 15000, true);

                    //等待对端应答MODEM_NAK
                    reader.Update(0xC0, 0, null, 15000, true);

                    //发送最后一帧数据
                    PackYModemLastFrame(arrTxBuf);
                    // An empty header frame (block 0 with all-zero data) follows the EOT exchange.
                    reader.Update(0xC1, 128 + 5, arrTxBuf, 15000, true);
                }

                //退出BootLoader
                Thread.Sleep(3000);
                // Reconnecting after the 3 s wait uses the same pattern as before the upload; the
                // serial branch returns as soon as the exit command is acknowledged, and throws when
                // it is not within 5 s.
                if (reader.IsOpenedAsCom)
                {
                    // The exit sequence mirrors the sync before the upload but uses command 0x04.
                    string portName = reader.PortName;
                    reader.Close();
                    reader.Open(portName);
                    int tick = Environment.TickCount;
                    do
                    {
                        if (reader.Update(0x04, 0, Util.EmptyArray, 100, false))
                        {
                            return;
                        }
                    } while ((Environment.TickCount - tick) < 5000);
                    throw (new TimeoutException("读写器退出BootLoader超时"));
                }
                else if (reader.IsOpenedAsNetwork)
                {
                    // Network branch of the exit: it reconnects with the same 5 s limit as before
                    // the upload.
                    string ipAddr = reader.IPAddress;
                    ushort port = reader.NetPort;
                    reader.Close();
                    int tick = Environment.TickCount;
                    while (true)
                    {
                        reader.Open(ipAddr, port, 5000, false);
                        if (reader.IsOpened)
                        {
                            break;
                        }
                        if ((Environment.TickCount - tick) > 5000)
                        {
                            throw (new TimeoutException("连接读写器超时"));
                        }
                    }
                    // This exit call waits up to 5 s; when it returns, the method ends normally
                    // and the caller shows the success message.
                    reader.Update(0x04, 0, Util.EmptyArray, 5000, true);
                }
            }
        }

        /// <summary>
        /// Builds header block 0: SOH, 0x00, 0xFF, then the file name, a zero byte and the decimal
        /// size, zero padding to 128 data bytes, and a 2-byte CRC written high byte first.
        /// </summary>
        private void PackYModemFirstFrame(byte[] arrTxBuf, string fileName, int size)
        {
            // Both name and size are ASCII-encoded, e.g. "a.bin" of 1000 bytes puts "a.bin" at
            // 3–7, a zero at 8 and "1000" at 9–12.
            byte[] arrName = ASCIIEncoding.ASCII.GetBytes(fileName);
            byte[] arrSize = ASCIIEncoding.ASCII.GetBytes(size.ToString());
            {
                arrTxBuf[0] = MODEM_SOH;
                arrTxBuf[1] = 0x00;
                arrTxBuf[2] = 0xFF;

                //复制文件名
                Array.Copy(arrName, 0, arrTxBuf, 3, arrName.Length);

                //文件名后面紧跟着一个0
                arrTxBuf[3 + arrName.Length] = 0x00;

                //复制文件大小
                Array.Copy(arrSize, 0, arrTxBuf, 3 + arrName.Length + 1, arrSize.Length);

                //后面填充NULL
                for (int i = arrName.Length + arrSize.Length + 1; i < 128; i++)
                {
                    // With the example above, padding starts at i = 10 (index 13) and runs through
                    // index 130, the last data byte.
                    arrTxBuf[3 + i] = 0x00;
                }

                // The CRC covers only the 128 data bytes at offsets 3–130, not the header, and
                // lands at offsets 131–132.
                UInt16 wCrc = Util.CalcCrc16(arrTxBuf, 3, 128);
                arrTxBuf[3 + 128] = (byte)(wCrc >> 8);
                arrTxBuf[3 + 128 + 1] = (byte)(wCrc);
            }

        }

        /// <summary>
        /// Builds the closing block 0, which carries no file name and so has all-zero data.
        /// </summary>
        private void PackYModemLastFrame(byte[] arrTxBuf)
        {
            arrTxBuf[0] = MODEM_SOH;
            arrTxBuf[1] = 0x00;
            arrTxBuf[2] = 0xFF;

            //后面填充NULL
            for (int i = 0; i < 128; i++)
            {
                arrTxBuf[3 + i] = 0x00;
            }

            // The CRC is computed over the zeroed data area after it is filled, so it matches what
            // is sent.
            UInt16 wCrc = Util.CalcCrc16(arrTxBuf, 3, 128);
            arrTxBuf[3 + 128] = (byte)(wCrc >> 8);
            arrTxBuf[3 + 128 + 1] = (byte)(wCrc);
        }

        /// <summary>
        /// Builds a 133-byte SOH frame from the first 128 bytes of arrReadBuf.
        /// </summary>
        private void PackYModem1(byte[] arrTxBuf, byte[] arrReadBuf, byte index)
        {
            arrTxBuf[0] = MODEM_SOH;
            arrTxBuf[1] = index;
            // The complement byte lets the receiver check the block number, e.g. index 1 gives
            // 0xFE.
            arrTxBuf[2] = (byte)~index;

            //剩下128字节的数据
            Array.Copy(arrReadBuf, 0, arrTxBuf, 3, 128);

            //计算CRC
            UInt16 wCrc = Util.CalcCrc16(arrTxBuf, 3, 128);
            // The CRC is stored high byte first at offsets 131 and 132.
            arrTxBuf[3 + 128] = (byte)(wCrc >> 8);
            arrTxBuf[3 + 128 + 1] = (byte)(wCrc);
        }

        /// <summary>
        /// Builds a 1029-byte STX frame from all 1024 bytes of arrReadBuf, numbered the same way as
        /// the 128-byte frames.
        /// </summary>
        private void PackYModem2(byte[] arrTxBuf, byte[] arrReadBuf, byte index)
        {
            arrTxBuf[0] = MODEM_STX;
            arrTxBuf[1] = index;
            arrTxBuf[2] = (byte)~index;

            //剩下1024字节的数据
            Array.Copy(arrReadBuf, 0, arrTxBuf, 3, 1024);

            //计算CRC
            UInt16 wCrc = Util.CalcCrc16(arrTxBuf, 3, 1024);
            // For 1024-byte blocks the CRC lands at offsets 1027 and 1028.
            arrTxBuf[3 + 1024] = (byte)(wCrc >> 8);
            arrTxBuf[3 + 1024 + 1] = (byte)(wCrc);
        }
        #endregion

        /// <summary>
        /// Maps a status byte to its message, e.g. 2 gives the write-error text and any value of 7
        /// or more gives the undefined-error text.
        /// </summary>
        private string UpdateStatusToString(byte btStatus)
        {
            if (btStatus < s_strUpdateResult.Length)
            {
                return s_strUpdateResult[btStatus];
            }
            return "未定义错误";
        }
        #endregion

        #region 组件设计器生成的代码
        /// <summary>
        /// Holds designer components that need disposal; Dispose releases it only on an explicit
        /// dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnSetBase;
        private System.Windows.Forms.RadioButton rdbReadLog;
        private System.Windows.Forms.RadioButton rdbReboot;
        private System.Windows.Forms.RadioButton rdbUpdate;
        private System.Windows.Forms.RadioButton rdbSaveParam;
        private System.Windows.Forms.RadioButton rdbResetToFactory;
        private System.Windows.Forms.OpenFileDialog ofd;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txbCurTemp;
        private System.Windows.Forms.TextBox txbTempLimit;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button btnGetTemp;
        private System.Windows.Forms.Button btnSetTemp;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox txbSleepTime;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txbPort;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txbIPMask;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txbIPAddr;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button btnGetNetworkInfo;
        private System.Windows.Forms.Button btnSetNetworkInfo;
        private System.Windows.Forms.Button btnGetSleepTime;
        private System.Windows.Forms.Button btnSetSleepTime;
        private System.Windows.Forms.TextBox txbIPGateway;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox txbDelay;
        private System.Windows.Forms.TextBox txbInterval;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Button btnGetDuty;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Button btnSetDuty;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only when disposing is true; finalizer calls skip
            // them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the five groups (basic commands, temperature, network, sleep and duty) and hooks
        /// each button to its handler; the Load handler, wired last, then replaces the designer
        /// defaults with saved settings.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnSetBase = new System.Windows.Forms.Button();
            this.rdbUpdate = new System.Windows.Forms.RadioButton();
            this.rdbSaveParam = new System.Windows.Forms.RadioButton();
            this.rdbResetToFactory = new System.Windows.Forms.RadioButton();
            this.rdbReboot = new System.Windows.Forms.RadioButton();
            this.rdbReadLog = new System.Windows.Forms.RadioButton();
            this.ofd = new System.Windows.Forms.OpenFileDialog();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnGetTemp = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.btnSetTemp = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.txbCurTemp = new System.Windows.Forms.TextBox();
            this.txbTempLimit = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txbPort = new System.Windows.Forms.TextBox();
            this.btnGetNetworkInfo = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.txbIPGateway = new System.Windows.Forms.TextBox();
            this.txbIPMask = new System.Windows.Forms.TextBox();
            this.txbIPAddr = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.btnSetNetworkInfo = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.txbSleepTime = new System.Windows.Forms.TextBox();
            this.btnGetSleepTime = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.btnSetSleepTime = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.txbDelay = new System.Windows.Forms.TextBox();
            this.txbInterval = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.btnGetDuty = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.btnSetDuty = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.btnSetBase);
            this.groupBox1.Controls.Add(this.rdbUpdate);
            this.groupBox1.Controls.Add(this.rdbSaveParam);
            this.groupBox1.Controls.Add(this.rdbResetToFactory);
            this.groupBox1.Controls.Add(this.rdbReboot);
            this.groupBox1.Controls.Add(this.rdbReadLog);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(673, 48);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "基本设置";
            // 
            // btnSetBase
            // 
            this.btnSetBase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSetBase.Location = new System.Drawing.Point(589, 17);
            this.btnSetBase.Name = "btnSetBase";
            this.btnSetBase.Size = new System.Drawing.Size(75, 23);
            this.btnSetBase.TabIndex = 5;
            this.btnSetBase.Text = "设置";
            this.btnSetBase.UseVisualStyleBackColor = true;
            this.btnSetBase.Click += new System.EventHandler(this.btnSetBase_Click);
            // 
            // rdbUpdate
            // 
            this.rdbUpdate.AutoSize = true;
            this.rdbUpdate.Location = new System.Drawing.Point(429, 20);
            this.rdbUpdate.Name = "rdbUpdate";
            this.rdbUpdate.Size = new System.Drawing.Size(71, 16);
            this.rdbUpdate.TabIndex = 4;
            this.rdbUpdate.Text = "固件升级";
            this.rdbUpdate.UseVisualStyleBackColor = true;
            // 
            // rdbSaveParam
            // 
            this.rdbSaveParam.AutoSize = true;
            this.rdbSaveParam.Location = new System.Drawing.Point(334, 20);
            this.rdbSaveParam.Name = "rdbSaveParam";
            this.rdbSaveParam.Size = new System.Drawing.Size(71, 16);
            this.rdbSaveParam.TabIndex = 3;
            this.rdbSaveParam.Text = "保存配置";
            this.rdbSaveParam.UseVisualStyleBackColor = true;
            // 
            // rdbResetToFactory
            // 
            this.rdbResetToFactory.AutoSize = true;
            this.rdbResetToFactory.Location = new System.Drawing.Point(221, 20);
            this.rdbResetToFactory.Name = "rdbResetToFactory";
            this.rdbResetToFactory.Size = new System.Drawing.Size(71, 16);
            this.rdbResetToFactory.TabIndex = 2;
            this.rdbResetToFactory.Text = "恢复出厂";
            this.rdbResetToFactory.UseVisualStyleBackColor = true;
            // 
            // rdbReboot
            // 
            this.rdbReboot.AutoSize = true;
            this.rdbReboot.Location = new System.Drawing.Point(116, 20);
            this.rdbReboot.Name = "rdbReboot";
            this.rdbReboot.Size = new System.Drawing.Size(71, 16);
            this.rdbReboot.TabIndex = 1;
            this.rdbReboot.Text = "重启系统";
            this.rdbReboot.UseVisualStyleBackColor = true;
            // 
            // rdbReadLog
            // 
            this.rdbReadLog.AutoSize = true;
            this.rdbReadLog.Checked = true;
            this.rdbReadLog.Location = new System.Drawing.Point(14, 20);
            this.rdbReadLog.Name = "rdbReadLog";
            this.rdbReadLog.Size = new System.Drawing.Size(71, 16);
            this.rdbReadLog.TabIndex = 0;
            this.rdbReadLog.TabStop = true;
            this.rdbReadLog.Text = "获取日志";
            this.rdbReadLog.UseVisualStyleBackColor = true;
            // 
            // ofd
            // 
            this.ofd.Filter = "*.bin|*.bin|*.*|*.*";
            // 
            // groupBox7
            // 
            this.groupBox7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox7.Controls.Add(this.label3);
            this.groupBox7.Controls.Add(this.btnGetTemp);
            this.groupBox7.Controls.Add(this.label2);
            this.groupBox7.Controls.Add(this.label5);
            this.groupBox7.Controls.Add(this.btnSetTemp);
            this.groupBox7.Controls.Add(this.label4);
            this.groupBox7.Controls.Add(this.txbCurTemp);
            this.groupBox7.Controls.Add(this.txbTempLimit);
            this.groupBox7.Controls.Add(this.label7);
            this.groupBox7.Location = new System.Drawing.Point(3, 61);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(673, 82);
            this.groupBox7.TabIndex = 1;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "工作温度监控";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(14, 54);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "当前温度：";
            // 
            // btnGetTemp
            // 
            this.btnGetTemp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGetTemp.Location = new System.Drawing.Point(589, 49);
            this.btnGetTemp.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnGetTemp.Name = "btnGetTemp";
            this.btnGetTemp.Size = new System.Drawing.Size(75, 23);
            this.btnGetTemp.TabIndex = 8;
            this.btnGetTemp.Text = "获取(&G)";
            this.btnGetTemp.UseVisualStyleBackColor = true;
            this.btnGetTemp.Click += new System.EventHandler(this.btnGetTemp_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "温度阈值：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(161, 54);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(17, 12);
            this.label5.TabIndex = 6;
            this.label5.Text = "℃";
            // 
            // btnSetTemp
            // 
            this.btnSetTemp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSetTemp.Location = new System.Drawing.Point(589, 18);
            this.btnSetTemp.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnSetTemp.Name = "btnSetTemp";
            this.btnSetTemp.Size = new System.Drawing.Size(75, 23);
            this.btnSetTemp.TabIndex = 7;
            this.btnSetTemp.Text = "设置(&H)";
            this.btnSetTemp.UseVisualStyleBackColor = true;
            this.btnSetTemp.Click += new System.EventHandler(this.btnSetTemp_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(161, 23);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(17, 12);
            this.label4.TabIndex = 2;
            this.label4.Text = "℃";
            // 
            // txbCurTemp
            // 
            this.txbCurTemp.BackColor = System.Drawing.SystemColors.Window;
            this.txbCurTemp.Location = new System.Drawing.Point(85, 51);
            this.txbCurTemp.Name = "txbCurTemp";
            this.txbCurTemp.ReadOnly = true;
            this.txbCurTemp.Size = new System.Drawing.Size(70, 21);
            this.txbCurTemp.TabIndex = 5;
            // 
            // txbTempLimit
            // 
            this.txbTempLimit.Location = new System.Drawing.Point(85, 20);
            this.txbTempLimit.Name = "txbTempLimit";
            this.txbTempLimit.Size = new System.Drawing.Size(70, 21);
            this.txbTempLimit.TabIndex = 1;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(195, 23);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(281, 12);
            this.label7.TabIndex = 3;
            this.label7.Text = "工作温度到达设定值后，自动休眠冷却后继续工作。";
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.txbPort);
            this.groupBox2.Controls.Add(this.btnGetNetworkInfo);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.txbIPGateway);
            this.groupBox2.Controls.Add(this.txbIPMask);
            this.groupBox2.Controls.Add(this.txbIPAddr);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.btnSetNetworkInfo);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Location = new System.Drawing.Point(3, 153);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(673, 79);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "网络参数";
            // 
            // txbPort
            // 
            this.txbPort.Location = new System.Drawing.Point(85, 47);
            this.txbPort.Name = "txbPort";
            this.txbPort.Size = new System.Drawing.Size(110, 21);
            this.txbPort.TabIndex = 5;
            this.txbPort.Text = "2615";
            // 
            // btnGetNetworkInfo
            // 
            this.btnGetNetworkInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGetNetworkInfo.Location = new System.Drawing.Point(589, 47);
            this.btnGetNetworkInfo.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnGetNetworkInfo.Name = "btnGetNetworkInfo";
            this.btnGetNetworkInfo.Size = new System.Drawing.Size(75, 23);
            this.btnGetNetworkInfo.TabIndex = 9;
            this.btnGetNetworkInfo.Text = "获取(&G)";
            this.btnGetNetworkInfo.UseVisualStyleBackColor = true;
            this.btnGetNetworkInfo.Click += new System.EventHandler(this.btnGetNetworkInfo_Click);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(26, 50);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(53, 12);
            this.label9.TabIndex = 4;
            this.label9.Text = "端口号：";
            // 
            // txbIPGateway
            // 
            this.txbIPGateway.Location = new System.Drawing.Point(281, 47);
            this.txbIPGateway.Name = "txbIPGateway";
            this.txbIPGateway.Size = new System.Drawing.Size(110, 21);
            this.txbIPGateway.TabIndex = 7;
            this.txbIPGateway.Text = "192.168.200.1";
            // 
            // txbIPMask
            // 
            this.txbIPMask.Location = new System.Drawing.Point(281, 20);
            this.txbIPMask.Name = "txbIPMask";
            this.txbIPMask.Size = new System.Drawing.Size(110, 21);
            this.txbIPMask.TabIndex = 3;
            this.txbIPMask.Text = "255.255.255.0";
            // 
            // txbIPAddr
            // 
            this.txbIPAddr.Location = new System.Drawing.Point(85, 20);
            this.txbIPAddr.Name = "txbIPAddr";
            this.txbIPAddr.Size = new System.Drawing.Size(110, 21);
            this.txbIPAddr.TabIndex = 1;
            this.txbIPAddr.Text = "192.168.200.201";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(210, 50);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(65, 12);
            this.label12.TabIndex = 6;
            this.label12.Text = "默认网关：";
            // 
            // btnSetNetworkInfo
            // 
            this.btnSetNetworkInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSetNetworkInfo.Location = new System.Drawing.Point(589, 16);
            this.btnSetNetworkInfo.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnSetNetworkInfo.Name = "btnSetNetworkInfo";
            this.btnSetNetworkInfo.Size = new System.Drawing.Size(75, 23);
            this.btnSetNetworkInfo.TabIndex = 8;
            this.btnSetNetworkInfo.Text = "设置(&H)";
            this.btnSetNetworkInfo.UseVisualStyleBackColor = true;
            this.btnSetNetworkInfo.Click += new System.EventHandler(this.btnSetNetworkInfo_Click);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(210, 23);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(65, 12);
            this.label11.TabIndex = 2;
            this.label11.Text = "子网掩码：";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(26, 23);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(53, 12);
            this.label10.TabIndex = 0;
            this.label10.Text = "IP地址：";
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.txbSleepTime);
            this.groupBox3.Controls.Add(this.btnGetSleepTime);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.btnSetSleepTime);
            this.groupBox3.Location = new System.Drawing.Point(3, 242);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(673, 53);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "休眠设置";
            // 
            // txbSleepTime
            // 
            this.txbSleepTime.Location = new System.Drawing.Point(85, 20);
            this.txbSleepTime.Name = "txbSleepTime";
            this.txbSleepTime.Size = new System.Drawing.Size(70, 21);
            this.txbSleepTime.TabIndex = 1;
            // 
            // btnGetSleepTime
            // 
            this.btnGetSleepTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGetSleepTime.Location = new System.Drawing.Point(508, 18);
            this.btnGetSleepTime.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnGetSleepTime.Name = "btnGetSleepTime";
            this.btnGetSleepTime.Size = new System.Drawing.Size(75, 23);
            this.btnGetSleepTime.TabIndex = 4;
            this.btnGetSleepTime.Text = "获取(&G)";
            this.btnGetSleepTime.UseVisualStyleBackColor = true;
            this.btnGetSleepTime.Click += new System.EventHandler(this.btnGetSleepTime_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(161, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(17, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "秒";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(14, 23);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 12);
            this.label6.TabIndex = 0;
            this.label6.Text = "空闲时间：";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(195, 23);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(257, 12);
            this.label8.TabIndex = 3;
            this.label8.Text = "空闲时间到达设定值后，会自动进行休眠状态。";
            // 
            // btnSetSleepTime
            // 
            this.btnSetSleepTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSetSleepTime.Location = new System.Drawing.Point(589, 18);
            this.btnSetSleepTime.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnSetSleepTime.Name = "btnSetSleepTime";
            this.btnSetSleepTime.Size = new System.Drawing.Size(75, 23);
            this.btnSetSleepTime.TabIndex = 5;
            this.btnSetSleepTime.Text = "设置(&H)";
            this.btnSetSleepTime.UseVisualStyleBackColor = true;
            this.btnSetSleepTime.Click += new System.EventHandler(this.btnSetSleepTime_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox4.Controls.Add(this.txbDelay);
            this.groupBox4.Controls.Add(this.txbInterval);
            this.groupBox4.Controls.Add(this.label16);
            this.groupBox4.Controls.Add(this.btnGetDuty);
            this.groupBox4.Controls.Add(this.label15);
            this.groupBox4.Controls.Add(this.label13);
            this.groupBox4.Controls.Add(this.label14);
            this.groupBox4.Controls.Add(this.btnSetDuty);
            this.groupBox4.Location = new System.Drawing.Point(3, 301);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(673, 53);
            this.groupBox4.TabIndex = 4;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "占空比设置";
            // 
            // txbDelay
            // 
            this.txbDelay.Location = new System.Drawing.Point(242, 20);
            this.txbDelay.Name = "txbDelay";
            this.txbDelay.Size = new System.Drawing.Size(70, 21);
            this.txbDelay.TabIndex = 1;
            // 
            // txbInterval
            // 
            this.txbInterval.Location = new System.Drawing.Point(85, 20);
            this.txbInterval.Name = "txbInterval";
            this.txbInterval.Size = new System.Drawing.Size(70, 21);
            this.txbInterval.TabIndex = 1;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(318, 23);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(29, 12);
            this.label16.TabIndex = 2;
            this.label16.Text = "毫秒";
            // 
            // btnGetDuty
            // 
            this.btnGetDuty.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGetDuty.Location = new System.Drawing.Point(508, 18);
            this.btnGetDuty.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnGetDuty.Name = "btnGetDuty";
            this.btnGetDuty.Size = new System.Drawing.Size(75, 23);
            this.btnGetDuty.TabIndex = 4;
            this.btnGetDuty.Text = "获取(&I)";
            this.btnGetDuty.UseVisualStyleBackColor = true;
            this.btnGetDuty.Click += new System.EventHandler(this.btnGetDuty_Click);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(195, 23);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(41, 12);
            this.label15.TabIndex = 0;
            this.label15.Text = "延时：";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(161, 23);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(17, 12);
            this.label13.TabIndex = 2;
            this.label13.Text = "次";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(38, 23);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(41, 12);
            this.label14.TabIndex = 0;
            this.label14.Text = "间隔：";
            // 
            // btnSetDuty
            // 
            this.btnSetDuty.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSetDuty.Location = new System.Drawing.Point(589, 18);
            this.btnSetDuty.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnSetDuty.Name = "btnSetDuty";
            this.btnSetDuty.Size = new System.Drawing.Size(75, 23);
            this.btnSetDuty.TabIndex = 5;
            this.btnSetDuty.Text = "设置(&J)";
            this.btnSetDuty.UseVisualStyleBackColor = true;
            this.btnSetDuty.Click += new System.EventHandler(this.btnSetDuty_Click);
            // 
            // SettingPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox7);
            this.Controls.Add(this.groupBox1);
            this.Name = "SettingPanel";
            this.Size = new System.Drawing.Size(679, 433);
            this.Load += new System.EventHandler(this.SettingPanel_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
