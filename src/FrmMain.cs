/*
 * Owns the single Reader and the current Protocol that the panels reach after SetOwner hands them
 * this form. The open button checks the chosen link and remembers it so RestartReader can reopen
 * the same one. It then opens the reader and has settingPanel read the settings. Choosing a
 * protocol updates m_proto before telling inventoryPanel. WriteLog appends timestamped lines and
 * moves calls from worker threads onto the UI thread. Closing sets IsClosed, then closes the
 * reader.
 */
using System;
using System.Windows.Forms;
using CYNERO.Properties;
using ZRM100_Net;

namespace CYNERO
{
    /// <summary>
    /// 日志类型
    /// </summary>
    public enum MessageType
    {
        Info,
        Error,
    }

    /// <summary>
    /// 主窗口：打开读写器、选择协议、各功能页和日志
    /// </summary>
    public class FrmMain : Form
    {
        /// <summary>
        /// One reader for the form's lifetime; the panels use it through the Reader property.
        /// </summary>
        private readonly Reader m_reader = new Reader();
        private Protocol m_proto = Protocol.ISO;
        private bool m_bClosed = false;
        /// <summary>
        /// Raised by InventoryPanel at each run, so that the tag lists of the other panels refill.
        /// </summary>
        internal int m_iInventoryDataVersion = 0;

        // The link the reader was last opened on, for RestartReader.
        private bool m_bNetwork = false;
        /// <summary>
        /// Filled only by btnOpen_Click: the port name for serial, the address and port for
        /// network.
        /// </summary>
        private string m_strPortName;
        private string m_strIPAddr;
        private ushort m_usNetPort;

        public FrmMain()
        {
            InitializeComponent();

            // Each panel gets this form so it can reach Reader, Protocol, WriteLog and the other
            // shared members.
            inventoryPanel.SetOwner(this);
            gbPanel.SetOwner(this);
            gjbPanel.SetOwner(this);
            settingPanel.SetOwner(this);
        }

        public Reader Reader
        {
            get { return m_reader; }
        }

        public Protocol Protocol
        {
            get { return m_proto; }
        }

        /// <summary>
        /// True once the form has closed; it ends the workers' retry loops.
        /// </summary>
        public bool IsClosed
        {
            get { return m_bClosed; }
        }

        /// <summary>
        /// The tags of the last inventory.
        /// </summary>
        public ShowTagItem[] TagItems
        {
            get { return inventoryPanel.TagItems; }
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            try
            {
                txbIPAddr.Text = Settings.Default.IPAddr;
                txbNetPort.Text = Settings.Default.Port;
                // Moving the index from none to ISO raises cmbProtocol_SelectedIndexChanged, which
                // sets m_proto and informs inventoryPanel.
                cmbProtocol.SelectedIndex = (int)Protocol.ISO;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, this.Text);
            }
        }

        private void FrmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            m_bClosed = true;
            m_reader.Close();
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                // One button toggles: close when open, otherwise open.
                if (m_reader.IsOpened)
                {
                    m_reader.Close();
                    WriteLog(MessageType.Info, "读写器已关闭", null);
                }
                else
                {
                    if (rdbNetwork.Checked)
                    {
                        ushort port;
                        // TryParse rejects non-numbers and values above 65535, and zero is
                        // rejected here, leaving 1..65535.
                        if (!ushort.TryParse(txbNetPort.Text.Trim(), out port) || port == 0)
                        {
                            throw new Exception("输入端口号必须是1~65535之间的整数（包括1和65535）");
                        }
                        m_strIPAddr = txbIPAddr.Text.Trim();
                        m_usNetPort = port;
                    }
                    else
                    {
                        m_strPortName = txbPortName.Text.Trim();
                    }
                    // Recorded only after the chosen link's input has been checked, so a bad port
                    // number leaves the previous link settings untouched.
                    m_bNetwork = rdbNetwork.Checked;

                    WriteLog(MessageType.Info, "开始打开读写器", null);
                    OpenReader();
                    WriteLog(MessageType.Info, "打开读写器成功", null);

                    // Reached only if OpenReader did not throw.
                    settingPanel.GetSettings();
                }
            }
            catch (Exception ex)
            {
                WriteLog(MessageType.Error, "打开读写器失败：", ex);
                MessageBox.Show(this, "打开读写器失败：" + ex.Message, "提示");
            }
            // Runs after success and failure alike, so the caption always matches IsOpened.
            btnOpen.Text = m_reader.IsOpened ? "关闭读写器" : "打开读写器";
        }

        private void OpenReader()
        {
            if (m_bNetwork)
            {
                m_reader.Open(m_strIPAddr, m_usNetPort, 5000, true);
            }
            else
            {
                m_reader.Open(m_strPortName);
            }
        }

        /// <summary>
        /// Closes the link and opens it again as it was last opened, as after a reboot.
        /// </summary>
        internal void RestartReader()
        {
            // Nothing is caught here; a failed reopen throws to the caller.
            m_reader.Close();
            OpenReader();
            WriteLog(MessageType.Info, "重新打开读写器成功", null);
        }

        private void cmbProtocol_SelectedIndexChanged(object sender, EventArgs e)
        {
            // InventoryPanel.SetProtocol reads the Protocol property, so it is set first.
            m_proto = (Protocol)cmbProtocol.SelectedIndex;
            inventoryPanel.SetProtocol(m_proto);
            WriteLog(MessageType.Info, "当前协议：" + m_proto, null);
        }

        private delegate void WriteLogHandler(MessageType type, string msg, Exception ex);

        /// <summary>
        /// Appends a line with the time, the kind, the text and the exception's message. Calls from
        /// worker threads are posted to the UI thread.
        /// </summary>
        internal void WriteLog(MessageType type, string msg, Exception ex)
        {
            // BeginInvoke queues the call and returns at once, so a worker never waits on the UI
            // thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new WriteLogHandler(WriteLog), new object[] { type, msg, ex });
                return;
            }
            // The message and the exception text are joined with no separator, which is why
            // callers passing an exception end their text with a colon, giving e.g. "10:15:02 [错误]
            // 打开读写器失败：" followed by ex.Message.
            txbLog.AppendText(DateTime.Now.ToString("HH:mm:ss") + ((type == MessageType.Error) ? " [错误] " : " [信息] ")
                + msg + ((ex != null) ? ex.Message : String.Empty) + Environment.NewLine);
        }

        #region Windows 窗体设计器生成的代码
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox grpConnect;
        private System.Windows.Forms.RadioButton rdbCom;
        private System.Windows.Forms.TextBox txbPortName;
        private System.Windows.Forms.RadioButton rdbNetwork;
        private System.Windows.Forms.TextBox txbIPAddr;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txbNetPort;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbProtocol;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tabInventory;
        private System.Windows.Forms.TabPage tabGB;
        private System.Windows.Forms.TabPage tabGJB;
        private System.Windows.Forms.TabPage tabSetting;
        private InventoryPanel inventoryPanel;
        private GBPanel gbPanel;
        private GJBPanel gjbPanel;
        private SettingPanel settingPanel;
        private System.Windows.Forms.TextBox txbLog;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.grpConnect = new System.Windows.Forms.GroupBox();
            this.rdbCom = new System.Windows.Forms.RadioButton();
            this.txbPortName = new System.Windows.Forms.TextBox();
            this.rdbNetwork = new System.Windows.Forms.RadioButton();
            this.txbIPAddr = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txbNetPort = new System.Windows.Forms.TextBox();
            this.btnOpen = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbProtocol = new System.Windows.Forms.ComboBox();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tabInventory = new System.Windows.Forms.TabPage();
            this.inventoryPanel = new CYNERO.InventoryPanel();
            this.tabGB = new System.Windows.Forms.TabPage();
            this.gbPanel = new CYNERO.GBPanel();
            this.tabGJB = new System.Windows.Forms.TabPage();
            this.gjbPanel = new CYNERO.GJBPanel();
            this.tabSetting = new System.Windows.Forms.TabPage();
            this.settingPanel = new CYNERO.SettingPanel();
            this.txbLog = new System.Windows.Forms.TextBox();
            this.grpConnect.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.tabInventory.SuspendLayout();
            this.tabGB.SuspendLayout();
            this.tabGJB.SuspendLayout();
            this.tabSetting.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpConnect
            // 
            this.grpConnect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpConnect.Controls.Add(this.rdbCom);
            this.grpConnect.Controls.Add(this.txbPortName);
            this.grpConnect.Controls.Add(this.rdbNetwork);
            this.grpConnect.Controls.Add(this.txbIPAddr);
            this.grpConnect.Controls.Add(this.label1);
            this.grpConnect.Controls.Add(this.txbNetPort);
            this.grpConnect.Controls.Add(this.btnOpen);
            this.grpConnect.Controls.Add(this.label2);
            this.grpConnect.Controls.Add(this.cmbProtocol);
            this.grpConnect.Location = new System.Drawing.Point(3, 3);
            this.grpConnect.Name = "grpConnect";
            this.grpConnect.Size = new System.Drawing.Size(890, 50);
            this.grpConnect.TabIndex = 0;
            this.grpConnect.TabStop = false;
            this.grpConnect.Text = "连接读写器";
            // 
            // rdbCom
            // 
            this.rdbCom.AutoSize = true;
            this.rdbCom.Checked = true;
            this.rdbCom.Location = new System.Drawing.Point(10, 20);
            this.rdbCom.Name = "rdbCom";
            this.rdbCom.Size = new System.Drawing.Size(53, 16);
            this.rdbCom.TabIndex = 0;
            this.rdbCom.TabStop = true;
            this.rdbCom.Text = "串口：";
            this.rdbCom.UseVisualStyleBackColor = true;
            // 
            // txbPortName
            // 
            this.txbPortName.Location = new System.Drawing.Point(69, 18);
            this.txbPortName.Name = "txbPortName";
            this.txbPortName.Size = new System.Drawing.Size(70, 21);
            this.txbPortName.TabIndex = 1;
            this.txbPortName.Text = "COM1";
            // 
            // rdbNetwork
            // 
            this.rdbNetwork.AutoSize = true;
            this.rdbNetwork.Location = new System.Drawing.Point(160, 20);
            this.rdbNetwork.Name = "rdbNetwork";
            this.rdbNetwork.Size = new System.Drawing.Size(53, 16);
            this.rdbNetwork.TabIndex = 2;
            this.rdbNetwork.Text = "网络：";
            this.rdbNetwork.UseVisualStyleBackColor = true;
            // 
            // txbIPAddr
            // 
            this.txbIPAddr.Location = new System.Drawing.Point(219, 18);
            this.txbIPAddr.Name = "txbIPAddr";
            this.txbIPAddr.Size = new System.Drawing.Size(110, 21);
            this.txbIPAddr.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(335, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "端口：";
            // 
            // txbNetPort
            // 
            this.txbNetPort.Location = new System.Drawing.Point(378, 18);
            this.txbNetPort.Name = "txbNetPort";
            this.txbNetPort.Size = new System.Drawing.Size(50, 21);
            this.txbNetPort.TabIndex = 5;
            // 
            // btnOpen
            // 
            this.btnOpen.Location = new System.Drawing.Point(450, 16);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(90, 25);
            this.btnOpen.TabIndex = 6;
            this.btnOpen.Text = "打开读写器";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(570, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 7;
            this.label2.Text = "协议：";
            // 
            // cmbProtocol
            // 
            this.cmbProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProtocol.FormattingEnabled = true;
            this.cmbProtocol.Items.AddRange(new object[] {
            "ISO",
            "GB",
            "GJB"});
            this.cmbProtocol.Location = new System.Drawing.Point(613, 18);
            this.cmbProtocol.Name = "cmbProtocol";
            this.cmbProtocol.Size = new System.Drawing.Size(80, 20);
            this.cmbProtocol.TabIndex = 8;
            this.cmbProtocol.SelectedIndexChanged += new System.EventHandler(this.cmbProtocol_SelectedIndexChanged);
            // 
            // tabMain
            // 
            this.tabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabMain.Controls.Add(this.tabInventory);
            this.tabMain.Controls.Add(this.tabGB);
            this.tabMain.Controls.Add(this.tabGJB);
            this.tabMain.Controls.Add(this.tabSetting);
            this.tabMain.Location = new System.Drawing.Point(3, 59);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(890, 500);
            this.tabMain.TabIndex = 1;
            // 
            // tabInventory
            // 
            this.tabInventory.Controls.Add(this.inventoryPanel);
            this.tabInventory.Location = new System.Drawing.Point(4, 22);
            this.tabInventory.Name = "tabInventory";
            this.tabInventory.Size = new System.Drawing.Size(882, 474);
            this.tabInventory.TabIndex = 0;
            this.tabInventory.Text = "盘点标签";
            this.tabInventory.UseVisualStyleBackColor = true;
            // 
            // inventoryPanel
            // 
            this.inventoryPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.inventoryPanel.Location = new System.Drawing.Point(0, 0);
            this.inventoryPanel.Name = "inventoryPanel";
            this.inventoryPanel.TabIndex = 0;
            // 
            // tabGB
            // 
            this.tabGB.Controls.Add(this.gbPanel);
            this.tabGB.Location = new System.Drawing.Point(4, 22);
            this.tabGB.Name = "tabGB";
            this.tabGB.Size = new System.Drawing.Size(882, 474);
            this.tabGB.TabIndex = 1;
            this.tabGB.Text = "国标操作";
            this.tabGB.UseVisualStyleBackColor = true;
            // 
            // gbPanel
            // 
            this.gbPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbPanel.Location = new System.Drawing.Point(0, 0);
            this.gbPanel.Name = "gbPanel";
            this.gbPanel.TabIndex = 0;
            // 
            // tabGJB
            // 
            this.tabGJB.Controls.Add(this.gjbPanel);
            this.tabGJB.Location = new System.Drawing.Point(4, 22);
            this.tabGJB.Name = "tabGJB";
            this.tabGJB.Size = new System.Drawing.Size(882, 474);
            this.tabGJB.TabIndex = 2;
            this.tabGJB.Text = "国军标操作";
            this.tabGJB.UseVisualStyleBackColor = true;
            // 
            // gjbPanel
            // 
            this.gjbPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gjbPanel.Location = new System.Drawing.Point(0, 0);
            this.gjbPanel.Name = "gjbPanel";
            this.gjbPanel.TabIndex = 0;
            // 
            // tabSetting
            // 
            this.tabSetting.Controls.Add(this.settingPanel);
            this.tabSetting.Location = new System.Drawing.Point(4, 22);
            this.tabSetting.Name = "tabSetting";
            this.tabSetting.Size = new System.Drawing.Size(882, 474);
            this.tabSetting.TabIndex = 3;
            this.tabSetting.Text = "参数设置";
            this.tabSetting.UseVisualStyleBackColor = true;
            // 
            // settingPanel
            // 
            this.settingPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.settingPanel.Location = new System.Drawing.Point(0, 0);
            this.settingPanel.Name = "settingPanel";
            this.settingPanel.TabIndex = 0;
            // 
            // txbLog
            // 
            this.txbLog.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txbLog.Location = new System.Drawing.Point(3, 565);
            this.txbLog.Multiline = true;
            this.txbLog.Name = "txbLog";
            this.txbLog.ReadOnly = true;
            this.txbLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txbLog.Size = new System.Drawing.Size(890, 130);
            this.txbLog.TabIndex = 2;
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(896, 698);
            this.Controls.Add(this.txbLog);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.grpConnect);
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "RFID读写器";
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmMain_FormClosed);
            this.grpConnect.ResumeLayout(false);
            this.grpConnect.PerformLayout();
            this.tabMain.ResumeLayout(false);
            this.tabInventory.ResumeLayout(false);
            this.tabGB.ResumeLayout(false);
            this.tabGJB.ResumeLayout(false);
            this.tabSetting.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
