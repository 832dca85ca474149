// Stand-in for the reader maker's .NET SDK and for the reader device behind it, written from
// the program's calls alone (see README.md). It opens no port and no socket: the reader, its
// settings, its log, its bootloader and the tags in its field (Field.cs) live in this process.
using System;
using System.Text;
using GbOps = ZRM100_Net.TagOps<ZRM100_Net.GB.MemBank, ZRM100_Net.GB.LockCfg>;
using GjbOps = ZRM100_Net.TagOps<ZRM100_Net.GJB.MemBank, ZRM100_Net.GJB.LockCfg>;

namespace ZRM100_Net
{
    public enum Protocol { ISO, GB, GJB }

    public class ReaderException : Exception
    {
        public const int ERROR_CMD_COMM_TIMEOUT = 1;
        public const int ERROR_CMD_RESP_FORMAT_ERROR = 2;
        internal const int ERROR_NOT_OPENED = 3;
        internal const int ERROR_OPEN_FAILED = 4;
        internal const int ERROR_UPDATE_FAILED = 5;

        public ReaderException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; private set; }
    }

    public class TagItem
    {
        public byte Antenna { get; internal set; }
        public byte[] Code { get; internal set; }
        public byte[] PC { get; internal set; }
        public byte[] CRC { get; internal set; }
        /// <summary>Tenths of dBm.</summary>
        public short Rssi { get; internal set; }
        public byte Channel { get; internal set; }
    }

    public class TagRespItem
    {
        public byte Antenna { get; internal set; }
        public byte[] Code { get; internal set; }
        public byte[] PC { get; internal set; }
        public byte[] CRC { get; internal set; }
        /// <summary>0 is success.</summary>
        public byte TagStatus { get; internal set; }
        internal byte[] Data;
    }

    public class SelectSortParam
    {
        public byte MemBank { get; set; }
        /// <summary>Bit address in the memory area.</summary>
        public ushort Pointer { get; set; }
        /// <summary>Mask length in bits.</summary>
        public byte MaskLen { get; set; }
        public byte[] MaskData { get; set; }

        public SelectSortParam()
        {
            MaskData = new byte[32];
        }

        internal SelectSortParam Copy()
        {
            SelectSortParam p = (SelectSortParam)MemberwiseClone();
            p.MaskData = (byte[])MaskData.Clone();
            return p;
        }
    }

    public class QueryParam
    {
        public byte Session { get; set; }
        public byte Target { get; set; }

        internal QueryParam Copy()
        {
            return (QueryParam)MemberwiseClone();
        }
    }

    public class Reader
    {
        private const byte MODEM_EOT = 4, MODEM_ACK = 6, MODEM_NAK = 21, MODEM_CAN = 24, MODEM_C = 67;

        internal readonly object Sync = new object();
        private Field m_field;
        private bool m_bOpened;
        private bool m_bNetwork;

        // Device settings, kept until changed or restored to the factory values.
        private byte m_btTempLimit;
        private long m_lAddr, m_lMask, m_lGateway;
        private ushort m_usPort;
        private ushort m_usSleepTime;
        private byte m_btInterval;
        private int m_iDelay;
        internal SelectSortParam[] SelectSort = new SelectSortParam[3];
        private QueryParam[] m_query = new QueryParam[3];

        private readonly StringBuilder m_log = new StringBuilder();
        private byte[] m_arrLogOut = new byte[0];
        private int m_iLogPos;

        // Bootloader and its YModem receiver.
        private bool m_bBoot;
        private int m_iAnswer = -1;
        private bool m_bHeader, m_bEot;
        private byte m_btNextBlock;
        private string m_strFile;
        private int m_iFileSize, m_iReceived;

        public Reader()
        {
            ISO = new InventoryPart(this, Protocol.ISO);
            GB = new GbOps(this, Protocol.GB);
            GJB = new GjbOps(this, Protocol.GJB);
            Test = new TestPart(this);
            RestoreFactory();
        }

        public InventoryPart ISO { get; private set; }
        public GbOps GB { get; private set; }
        public GjbOps GJB { get; private set; }
        public TestPart Test { get; private set; }

        public bool IsOpened { get { return m_bOpened; } }
        public bool IsOpenedAsCom { get { return m_bOpened && !m_bNetwork; } }
        public bool IsOpenedAsNetwork { get { return m_bOpened && m_bNetwork; } }
        public string PortName { get; private set; }
        public string IPAddress { get; private set; }
        public ushort NetPort { get; private set; }

        internal Field Field { get { return m_field; } }

        public void Open(string portName)
        {
            lock (Sync)
            {
                if (string.IsNullOrEmpty(portName))
                    throw new ReaderException(ReaderException.ERROR_OPEN_FAILED, "串口名称为空");
                LoadField();
                PortName = portName;
                m_bNetwork = false;
                m_bOpened = true;
            }
        }

        public void Open(string ip, ushort port, int timeout, bool throwOnFailure)
        {
            lock (Sync)
            {
                System.Net.IPAddress addr;
                if (ip == null || !System.Net.IPAddress.TryParse(ip, out addr))
                {
                    if (throwOnFailure)
                        throw new ReaderException(ReaderException.ERROR_OPEN_FAILED, "无法连接到 " + ip);
                    return;
                }
                LoadField();
                IPAddress = ip;
                NetPort = port;
                m_bNetwork = true;
                m_bOpened = true;
            }
        }

        public void Close()
        {
            lock (Sync)
            {
                m_bOpened = false;
            }
        }

        private void LoadField()
        {
            if (m_field == null)
                m_field = Field.Load(this);
        }

        internal void CheckOpened()
        {
            if (!m_bOpened)
                throw new ReaderException(ReaderException.ERROR_NOT_OPENED, "读写器未打开");
        }

        private void Log(string line)
        {
            m_log.Append(line).Append('\n');
        }

        private void RestoreFactory()
        {
            m_btTempLimit = 80;
            m_lAddr = System.Net.IPAddress.Parse("192.168.200.201").Address;
            m_lMask = System.Net.IPAddress.Parse("255.255.255.0").Address;
            m_lGateway = System.Net.IPAddress.Parse("192.168.200.1").Address;
            m_usPort = 2615;
            m_usSleepTime = 0;
            m_btInterval = 1;
            m_iDelay = 0;
            for (int i = 0; i < 3; i++)
            {
                SelectSort[i] = new SelectSortParam();
                SelectSort[i].MemBank = 1;
                m_query[i] = new QueryParam();
            }
        }

        public void RebootDevice()
        {
            lock (Sync)
            {
                CheckOpened();
                Log("reboot");
                m_field.StopRun();
                m_bBoot = false;
                m_bOpened = false;
            }
        }

        public void RestoreSetting()
        {
            lock (Sync)
            {
                CheckOpened();
                RestoreFactory();
                Log("restore factory settings");
            }
        }

        public void SaveSetting()
        {
            lock (Sync)
            {
                CheckOpened();
                Log("save settings");
            }
        }

        /// <summary>Returns the current temperature in degrees, a plain reading.</summary>
        public byte GetTemperature(ref byte limit)
        {
            lock (Sync)
            {
                CheckOpened();
                limit = m_btTempLimit;
                return 35;
            }
        }

        public void SetTemperature(byte limit, byte reserved)
        {
            lock (Sync)
            {
                CheckOpened();
                m_btTempLimit = limit;
                Log("set temperature limit " + limit);
            }
        }

        public void SetNetworkInfo(long addr, long mask, long gateway, ushort port)
        {
            lock (Sync)
            {
                CheckOpened();
                m_lAddr = addr;
                m_lMask = mask;
                m_lGateway = gateway;
                m_usPort = port;
                Log("set network " + new System.Net.IPAddress(addr) + " " + new System.Net.IPAddress(mask)
                    + " " + new System.Net.IPAddress(gateway) + " " + port);
            }
        }

        public void GetNetworkInfo(ref long addr, ref long mask, ref long gateway, ref ushort port)
        {
            lock (Sync)
            {
                CheckOpened();
                addr = m_lAddr;
                mask = m_lMask;
                gateway = m_lGateway;
                port = m_usPort;
            }
        }

        public void SetSleepTime(ushort seconds, byte reserved)
        {
            lock (Sync)
            {
                CheckOpened();
                m_usSleepTime = seconds;
                Log("set sleep time " + seconds);
            }
        }

        public ushort GetSleepTime()
        {
            lock (Sync)
            {
                CheckOpened();
                return m_usSleepTime;
            }
        }

        public void SetDuty(byte interval, int delay)
        {
            lock (Sync)
            {
                CheckOpened();
                m_btInterval = interval;
                m_iDelay = delay;
                Log("set duty " + interval + " " + delay);
            }
        }

        public byte GetDuty(ref int delay)
        {
            lock (Sync)
            {
                CheckOpened();
                delay = m_iDelay;
                return m_btInterval;
            }
        }

        public SelectSortParam SelectOrSortGet(byte proto)
        {
            lock (Sync)
            {
                CheckOpened();
                return SelectSort[proto].Copy();
            }
        }

        public void SelectOrSortSet(byte proto, SelectSortParam param)
        {
            lock (Sync)
            {
                CheckOpened();
                SelectSort[proto] = param.Copy();
                Log("set select/sort " + (Protocol)proto + " bank " + param.MemBank + " pointer " + param.Pointer
                    + " bits " + param.MaskLen);
            }
        }

        public QueryParam QueryCfgGet(byte proto)
        {
            lock (Sync)
            {
                CheckOpened();
                return m_query[proto].Copy();
            }
        }

        public void QueryCfgSet(byte proto, QueryParam param)
        {
            lock (Sync)
            {
                CheckOpened();
                m_query[proto] = param.Copy();
                Log("set query " + (Protocol)proto + " session " + param.Session + " target " + param.Target);
            }
        }

        /// <summary>
        /// Firmware upgrade commands: 0x02 enters the bootloader, 0x03 syncs with it, 0xC0 takes
        /// the YModem receiver's answer ('C', ACK or NAK), 0xC1 hands it a frame or a lone EOT,
        /// 0x04 leaves the bootloader. A rejected frame makes the next 0xC0 fail.
        /// </summary>
        public bool Update(byte cmd, int len, byte[] data, int timeout, bool throwOnFailure)
        {
            string error = null;
            lock (Sync)
            {
                CheckOpened();
                if (cmd == 0x02)
                {
                    m_bBoot = true;
                    m_iAnswer = -1;
                    Log("enter bootloader");
                }
                else if (!m_bBoot)
                {
                    error = "设备不在BootLoader中";
                }
                else if (cmd == 0x03)
                {
                    m_iAnswer = MODEM_C;
                    m_bHeader = m_bEot = false;
                    m_btNextBlock = 1;
                    m_iReceived = 0;
                }
                else if (cmd == 0xC0)
                {
                    if (m_iAnswer < 0) error = "BootLoader无应答";
                    else if (m_iAnswer == MODEM_CAN) error = "BootLoader拒收数据帧";
                    else m_iAnswer = -1;
                }
                else if (cmd == 0xC1)
                {
                    if (m_iAnswer != MODEM_CAN)
                        m_iAnswer = ReceiveFrame(data, len);
                }
                else if (cmd == 0x04)
                {
                    m_bBoot = false;
                    Log("leave bootloader");
                }
                else
                {
                    error = "未知的升级命令";
                }
            }
            if (error == null) return true;
            if (throwOnFailure) throw new ReaderException(ReaderException.ERROR_UPDATE_FAILED, error);
            return false;
        }

        /// <summary>Checks one YModem frame and returns the receiver's answer to it.</summary>
        private int ReceiveFrame(byte[] frame, int len)
        {
            if (len == 1 && frame[0] == MODEM_EOT)
            {
                if (!m_bHeader) return MODEM_CAN;
                m_bEot = true;
                return MODEM_NAK;
            }
            int size = (len == 133) ? 128 : 1024;
            if ((len != 133 && len != 1029) || frame[0] != ((size == 128) ? 1 : 2)
                || frame[2] != (byte)~frame[1]
                || Field.Crc16(frame, 3, size, 0) != ((frame[3 + size] << 8) | frame[4 + size]))
                return MODEM_CAN;

            if (!m_bHeader)
            {
                if (frame[1] != 0) return MODEM_CAN;
                int end = Array.IndexOf(frame, (byte)0, 3);
                m_strFile = Encoding.ASCII.GetString(frame, 3, end - 3);
                int sizeEnd = end + 1;
                while (frame[sizeEnd] >= '0' && frame[sizeEnd] <= '9') sizeEnd++;
                if (!int.TryParse(Encoding.ASCII.GetString(frame, end + 1, sizeEnd - end - 1), out m_iFileSize))
                    return MODEM_CAN;
                m_bHeader = true;
                return MODEM_ACK;
            }
            if (m_bEot)
            {
                // The empty header frame after EOT ends the batch.
                if (frame[1] != 0 || frame[3] != 0 || m_iReceived < m_iFileSize) return MODEM_CAN;
                Log("firmware " + m_strFile + " " + m_iFileSize + " bytes");
                return MODEM_ACK;
            }
            if (frame[1] != m_btNextBlock) return MODEM_CAN;
            m_btNextBlock++;
            m_iReceived += Math.Min(size, Math.Max(0, m_iFileSize - m_iReceived));
            return MODEM_ACK;
        }

        public class TestPart
        {
            private readonly Reader m_reader;

            internal TestPart(Reader reader)
            {
                m_reader = reader;
            }

            /// <summary>Starts handing out the device log.</summary>
            public void ReadLog()
            {
                lock (m_reader.Sync)
                {
                    m_reader.CheckOpened();
                    m_reader.m_arrLogOut = Encoding.ASCII.GetBytes(m_reader.m_log.ToString());
                    m_reader.m_iLogPos = 0;
                }
            }

            /// <summary>Hands out the next chunk of at most len bytes; len 0 once all is out.</summary>
            public byte[] GetReadLogResp(ref byte len, int timeout)
            {
                lock (m_reader.Sync)
                {
                    m_reader.CheckOpened();
                    int n = Math.Min(len, m_reader.m_arrLogOut.Length - m_reader.m_iLogPos);
                    byte[] chunk = new byte[n];
                    Array.Copy(m_reader.m_arrLogOut, m_reader.m_iLogPos, chunk, 0, n);
                    m_reader.m_iLogPos += n;
                    len = (byte)n;
                    return chunk;
                }
            }
        }
    }
}
