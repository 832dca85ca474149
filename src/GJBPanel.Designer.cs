namespace CYNERO
{
	partial class GJBPanel
	{
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region 组件设计器生成的代码

		/// <summary>
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox25 = new System.Windows.Forms.GroupBox();
			this.txbWData = new System.Windows.Forms.TextBox();
			this.label98 = new System.Windows.Forms.Label();
			this.cmbRWUser = new System.Windows.Forms.ComboBox();
			this.rdbRWUser = new System.Windows.Forms.RadioButton();
			this.rdbRWSecurity = new System.Windows.Forms.RadioButton();
			this.rdbRWCode = new System.Windows.Forms.RadioButton();
			this.rdbRWInfo = new System.Windows.Forms.RadioButton();
			this.txbRWPwd = new System.Windows.Forms.TextBox();
			this.txbRWLen = new System.Windows.Forms.TextBox();
			this.txbRWWordPtr = new System.Windows.Forms.TextBox();
			this.btnRead = new System.Windows.Forms.Button();
			this.btnWrite = new System.Windows.Forms.Button();
			this.btnErase = new System.Windows.Forms.Button();
			this.label45 = new System.Windows.Forms.Label();
			this.label46 = new System.Windows.Forms.Label();
			this.label48 = new System.Windows.Forms.Label();
			this.groupBox21 = new System.Windows.Forms.GroupBox();
			this.rdbLCfgSecurity = new System.Windows.Forms.RadioButton();
			this.rdbLCfgMem = new System.Windows.Forms.RadioButton();
			this.grpLCfgSecurity = new System.Windows.Forms.GroupBox();
			this.rdbLas = new System.Windows.Forms.RadioButton();
			this.rdbLaus = new System.Windows.Forms.RadioButton();
			this.rdbLua = new System.Windows.Forms.RadioButton();
			this.rdbLrsv = new System.Windows.Forms.RadioButton();
			this.grpLCfgMem = new System.Windows.Forms.GroupBox();
			this.rdbLuruw = new System.Windows.Forms.RadioButton();
			this.rdbLurw = new System.Windows.Forms.RadioButton();
			this.rdbLruw = new System.Windows.Forms.RadioButton();
			this.rdbLrw = new System.Windows.Forms.RadioButton();
			this.btnLock = new System.Windows.Forms.Button();
			this.groupBox24 = new System.Windows.Forms.GroupBox();
			this.cmbLUser = new System.Windows.Forms.ComboBox();
			this.rdbLUser = new System.Windows.Forms.RadioButton();
			this.rdbLSecurity = new System.Windows.Forms.RadioButton();
			this.rdbLCode = new System.Windows.Forms.RadioButton();
			this.rdbLInfo = new System.Windows.Forms.RadioButton();
			this.txbLPwd = new System.Windows.Forms.TextBox();
			this.label42 = new System.Windows.Forms.Label();
			this.groupBox19 = new System.Windows.Forms.GroupBox();
			this.txbKillPwd = new System.Windows.Forms.TextBox();
			this.label38 = new System.Windows.Forms.Label();
			this.btnKillTag = new System.Windows.Forms.Button();
			this.lsvTags = new System.Windows.Forms.ListView();
			this.colNum = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.colPC = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.colCRC = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.colCode = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.colDataLen = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.colData = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.colAnt = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.colCount = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.label2 = new System.Windows.Forms.Label();
			this.btnClear = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.ckbSelTag = new System.Windows.Forms.CheckBox();
			this.btnSelectTag = new System.Windows.Forms.Button();
			this.txbCode = new System.Windows.Forms.TextBox();
			this.cmbTags = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnSave = new System.Windows.Forms.Button();
			this.sfd = new System.Windows.Forms.SaveFileDialog();
			this.groupBox25.SuspendLayout();
			this.groupBox21.SuspendLayout();
			this.grpLCfgSecurity.SuspendLayout();
			this.grpLCfgMem.SuspendLayout();
			this.groupBox24.SuspendLayout();
			this.groupBox19.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox25
			// 
			this.groupBox25.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox25.Controls.Add(this.txbWData);
			this.groupBox25.Controls.Add(this.label98);
			this.groupBox25.Controls.Add(this.cmbRWUser);
			this.groupBox25.Controls.Add(this.rdbRWUser);
			this.groupBox25.Controls.Add(this.rdbRWSecurity);
			this.groupBox25.Controls.Add(this.rdbRWCode);
			this.groupBox25.Controls.Add(this.rdbRWInfo);
			this.groupBox25.Controls.Add(this.txbRWPwd);
			this.groupBox25.Controls.Add(this.txbRWLen);
			this.groupBox25.Controls.Add(this.txbRWWordPtr);
			this.groupBox25.Controls.Add(this.btnRead);
			this.groupBox25.Controls.Add(this.btnWrite);
			this.groupBox25.Controls.Add(this.btnErase);
			this.groupBox25.Controls.Add(this.label45);
			this.groupBox25.Controls.Add(this.label46);
			this.groupBox25.Controls.Add(this.label48);
			this.groupBox25.Location = new System.Drawing.Point(3, 58);
			this.groupBox25.Name = "groupBox25";
			this.groupBox25.Size = new System.Drawing.Size(773, 82);
			this.groupBox25.TabIndex = 1;
			this.groupBox25.TabStop = false;
			this.groupBox25.Text = "读写数据";
			// 
			// txbWData
			// 
			this.txbWData.Location = new System.Drawing.Point(84, 53);
			this.txbWData.Name = "txbWData";
			this.txbWData.Size = new System.Drawing.Size(428, 21);
			this.txbWData.TabIndex = 10;
			this.txbWData.TextChanged += new System.EventHandler(this.textBox_TextChanged);
			this.txbWData.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
			// 
			// label98
			// 
			this.label98.AutoSize = true;
			this.label98.Location = new System.Drawing.Point(13, 56);
			this.label98.Name = "label98";
			this.label98.Size = new System.Drawing.Size(65, 12);
			this.label98.TabIndex = 9;
			this.label98.Text = "写入数据：";
			// 
			// cmbRWUser
			// 
			this.cmbRWUser.Enabled = false;
			this.cmbRWUser.FormattingEnabled = true;
			this.cmbRWUser.Location = new System.Drawing.Point(265, 19);
			this.cmbRWUser.Name = "cmbRWUser";
			this.cmbRWUser.Size = new System.Drawing.Size(37, 20);
			this.cmbRWUser.TabIndex = 4;
			// 
			// rdbRWUser
			// 
			this.rdbRWUser.AutoSize = true;
			this.rdbRWUser.Location = new System.Drawing.Point(203, 20);
			this.rdbRWUser.Name = "rdbRWUser";
			this.rdbRWUser.Size = new System.Drawing.Size(59, 16);
			this.rdbRWUser.TabIndex = 3;
			this.rdbRWUser.Text = "用户区";
			this.rdbRWUser.UseVisualStyleBackColor = true;
			this.rdbRWUser.CheckedChanged += new System.EventHandler(this.rdbRWUser_CheckedChanged);
			// 
			// rdbRWSecurity
			// 
			this.rdbRWSecurity.AutoSize = true;
			this.rdbRWSecurity.Location = new System.Drawing.Point(140, 20);
			this.rdbRWSecurity.Name = "rdbRWSecurity";
			this.rdbRWSecurity.Size = new System.Drawing.Size(59, 16);
			this.rdbRWSecurity.TabIndex = 2;
			this.rdbRWSecurity.Text = "安全区";
			this.rdbRWSecurity.UseVisualStyleBackColor = true;
			// 
			// rdbRWCode
			// 
			this.rdbRWCode.AutoSize = true;
			this.rdbRWCode.Checked = true;
			this.rdbRWCode.Location = new System.Drawing.Point(77, 20);
			this.rdbRWCode.Name = "rdbRWCode";
			this.rdbRWCode.Size = new System.Drawing.Size(59, 16);
			this.rdbRWCode.TabIndex = 1;
			this.rdbRWCode.TabStop = true;
			this.rdbRWCode.Text = "编码区";
			this.rdbRWCode.UseVisualStyleBackColor = true;
			// 
			// rdbRWInfo
			// 
			this.rdbRWInfo.AutoSize = true;
			this.rdbRWInfo.Location = new System.Drawing.Point(14, 20);
			this.rdbRWInfo.Name = "rdbRWInfo";
			this.rdbRWInfo.Size = new System.Drawing.Size(59, 16);
			this.rdbRWInfo.TabIndex = 0;
			this.rdbRWInfo.Text = "信息区";
			this.rdbRWInfo.UseVisualStyleBackColor = true;
			// 
			// txbRWPwd
			// 
			this.txbRWPwd.Location = new System.Drawing.Point(619, 53);
			this.txbRWPwd.MaxLength = 11;
			this.txbRWPwd.Name = "txbRWPwd";
			this.txbRWPwd.Size = new System.Drawing.Size(78, 21);
			this.txbRWPwd.TabIndex = 12;
			this.txbRWPwd.Text = "00 00 00 00";
			this.txbRWPwd.TextChanged += new System.EventHandler(this.textBox_TextChanged);
			this.txbRWPwd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
			// 
			// txbRWLen
			// 
			this.txbRWLen.Location = new System.Drawing.Point(582, 19);
			this.txbRWLen.Name = "txbRWLen";
			this.txbRWLen.Size = new System.Drawing.Size(46, 21);
			this.txbRWLen.TabIndex = 8;
			this.txbRWLen.Text = "2";
			// 
			// txbRWWordPtr
			// 
			this.txbRWWordPtr.Location = new System.Drawing.Point(415, 19);
			this.txbRWWordPtr.MaxLength = 4;
			this.txbRWWordPtr.Name = "txbRWWordPtr";
			this.txbRWWordPtr.Size = new System.Drawing.Size(48, 21);
			this.txbRWWordPtr.TabIndex = 6;
			this.txbRWWordPtr.Text = "0";
			// 
			// btnRead
			// 
			this.btnRead.Location = new System.Drawing.Point(634, 14);
			this.btnRead.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.btnRead.Name = "btnRead";
			this.btnRead.Size = new System.Drawing.Size(63, 28);
			this.btnRead.TabIndex = 13;
			this.btnRead.Text = "读标签";
			this.btnRead.UseVisualStyleBackColor = true;
			this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
			// 
			// btnWrite
			// 
			this.btnWrite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnWrite.Location = new System.Drawing.Point(703, 48);
			this.btnWrite.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.btnWrite.Name = "btnWrite";
			this.btnWrite.Size = new System.Drawing.Size(63, 28);
			this.btnWrite.TabIndex = 15;
			this.btnWrite.Text = "写标签";
			this.btnWrite.UseVisualStyleBackColor = true;
			this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
			// 
			// btnErase
			// 
			this.btnErase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnErase.Location = new System.Drawing.Point(703, 14);
			this.btnErase.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.btnErase.Name = "btnErase";
			this.btnErase.Size = new System.Drawing.Size(63, 28);
			this.btnErase.TabIndex = 14;
			this.btnErase.Text = "擦除标签";
			this.btnErase.UseVisualStyleBackColor = true;
			this.btnErase.Click += new System.EventHandler(this.btnErase_Click);
			// 
			// label45
			// 
			this.label45.AutoSize = true;
			this.label45.Location = new System.Drawing.Point(518, 56);
			this.label45.Name = "label45";
			this.label45.Size = new System.Drawing.Size(95, 12);
			this.label45.TabIndex = 11;
			this.label45.Text = "读写口令(HEX)：";
			// 
			// label46
			// 
			this.label46.AutoSize = true;
			this.label46.Location = new System.Drawing.Point(469, 22);
			this.label46.Name = "label46";
			this.label46.Size = new System.Drawing.Size(107, 12);
			this.label46.TabIndex = 7;
			this.label46.Text = "读/擦长度(WORD)：";
			// 
			// label48
			// 
			this.label48.AutoSize = true;
			this.label48.Location = new System.Drawing.Point(308, 22);
			this.label48.Name = "label48";
			this.label48.Size = new System.Drawing.Size(101, 12);
			this.label48.TabIndex = 5;
			this.label48.Text = "起始地址(WORD)：";
			// 
			// groupBox21
			// 
			this.groupBox21.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox21.Controls.Add(this.rdbLCfgSecurity);
			this.groupBox21.Controls.Add(this.rdbLCfgMem);
			this.groupBox21.Controls.Add(this.grpLCfgSecurity);
			this.groupBox21.Controls.Add(this.grpLCfgMem);
			this.groupBox21.Controls.Add(this.btnLock);
			this.groupBox21.Controls.Add(this.groupBox24);
			this.groupBox21.Controls.Add(this.txbLPwd);
			this.groupBox21.Controls.Add(this.label42);
			this.groupBox21.Location = new System.Drawing.Point(3, 146);
			this.groupBox21.Name = "groupBox21";
			this.groupBox21.Size = new System.Drawing.Size(773, 145);
			this.groupBox21.TabIndex = 2;
			this.groupBox21.TabStop = false;
			this.groupBox21.Text = "设置锁定状态";
			// 
			// rdbLCfgSecurity
			// 
			this.rdbLCfgSecurity.AutoSize = true;
			this.rdbLCfgSecurity.Location = new System.Drawing.Point(220, 65);
			this.rdbLCfgSecurity.Name = "rdbLCfgSecurity";
			this.rdbLCfgSecurity.Size = new System.Drawing.Size(95, 16);
			this.rdbLCfgSecurity.TabIndex = 2;
			this.rdbLCfgSecurity.Text = "配置安全模式";
			this.rdbLCfgSecurity.UseVisualStyleBackColor = true;
			this.rdbLCfgSecurity.CheckedChanged += new System.EventHandler(this.rdbLCfgSecurity_CheckedChanged);
			// 
			// rdbLCfgMem
			// 
			this.rdbLCfgMem.AutoSize = true;
			this.rdbLCfgMem.Checked = true;
			this.rdbLCfgMem.Location = new System.Drawing.Point(17, 65);
			this.rdbLCfgMem.Name = "rdbLCfgMem";
			this.rdbLCfgMem.Size = new System.Drawing.Size(107, 16);
			this.rdbLCfgMem.TabIndex = 1;
			this.rdbLCfgMem.TabStop = true;
			this.rdbLCfgMem.Text = "配置存储区属性";
			this.rdbLCfgMem.UseVisualStyleBackColor = true;
			this.rdbLCfgMem.CheckedChanged += new System.EventHandler(this.rdbLCfgMem_CheckedChanged);
			// 
			// grpLCfgSecurity
			// 
			this.grpLCfgSecurity.Controls.Add(this.rdbLas);
			this.grpLCfgSecurity.Controls.Add(this.rdbLaus);
			this.grpLCfgSecurity.Controls.Add(this.rdbLua);
			this.grpLCfgSecurity.Controls.Add(this.rdbLrsv);
			this.grpLCfgSecurity.Enabled = false;
			this.grpLCfgSecurity.Location = new System.Drawing.Point(214, 81);
			this.grpLCfgSecurity.Name = "grpLCfgSecurity";
			this.grpLCfgSecurity.Size = new System.Drawing.Size(281, 57);
			this.grpLCfgSecurity.TabIndex = 4;
			this.grpLCfgSecurity.TabStop = false;
			// 
			// rdbLas
			// 
			this.rdbLas.AutoSize = true;
			this.rdbLas.Location = new System.Drawing.Point(95, 35);
			this.rdbLas.Name = "rdbLas";
			this.rdbLas.Size = new System.Drawing.Size(155, 16);
			this.rdbLas.TabIndex = 3;
			this.rdbLas.Text = "需要鉴别，需要安全通信";
			this.rdbLas.UseVisualStyleBackColor = true;
			// 
			// rdbLaus
			// 
			this.rdbLaus.AutoSize = true;
			this.rdbLaus.Location = new System.Drawing.Point(95, 13);
			this.rdbLaus.Name = "rdbLaus";
			this.rdbLaus.Size = new System.Drawing.Size(167, 16);
			this.rdbLaus.TabIndex = 1;
			this.rdbLaus.Text = "需要鉴别，不需要安全通信";
			this.rdbLaus.UseVisualStyleBackColor = true;
			// 
			// rdbLua
			// 
			this.rdbLua.AutoSize = true;
			this.rdbLua.Location = new System.Drawing.Point(6, 35);
			this.rdbLua.Name = "rdbLua";
			this.rdbLua.Size = new System.Drawing.Size(83, 16);
			this.rdbLua.TabIndex = 2;
			this.rdbLua.Text = "不需要鉴别";
			this.rdbLua.UseVisualStyleBackColor = true;
			// 
			// rdbLrsv
			// 
			this.rdbLrsv.AutoSize = true;
			this.rdbLrsv.Checked = true;
			this.rdbLrsv.Location = new System.Drawing.Point(6, 13);
			this.rdbLrsv.Name = "rdbLrsv";
			this.rdbLrsv.Size = new System.Drawing.Size(47, 16);
			this.rdbLrsv.TabIndex = 0;
			this.rdbLrsv.TabStop = true;
			this.rdbLrsv.Text = "保留";
			this.rdbLrsv.UseVisualStyleBackColor = true;
			// 
			// grpLCfgMem
			// 
			this.grpLCfgMem.Controls.Add(this.rdbLuruw);
			this.grpLCfgMem.Controls.Add(this.rdbLurw);
			this.grpLCfgMem.Controls.Add(this.rdbLruw);
			this.grpLCfgMem.Controls.Add(this.rdbLrw);
			this.grpLCfgMem.Location = new System.Drawing.Point(14, 81);
			this.grpLCfgMem.Name = "grpLCfgMem";
			this.grpLCfgMem.Size = new System.Drawing.Size(194, 57);
			this.grpLCfgMem.TabIndex = 3;
			this.grpLCfgMem.TabStop = false;
			// 
			// rdbLuruw
			// 
			this.rdbLuruw.AutoSize = true;
			this.rdbLuruw.Location = new System.Drawing.Point(95, 35);
			this.rdbLuruw.Name = "rdbLuruw";
			this.rdbLuruw.Size = new System.Drawing.Size(95, 16);
			this.rdbLuruw.TabIndex = 3;
			this.rdbLuruw.Text = "不可读不可写";
			this.rdbLuruw.UseVisualStyleBackColor = true;
			// 
			// rdbLurw
			// 
			this.rdbLurw.AutoSize = true;
			this.rdbLurw.Location = new System.Drawing.Point(95, 13);
			this.rdbLurw.Name = "rdbLurw";
			this.rdbLurw.Size = new System.Drawing.Size(83, 16);
			this.rdbLurw.TabIndex = 1;
			this.rdbLurw.Text = "不可读可写";
			this.rdbLurw.UseVisualStyleBackColor = true;
			// 
			// rdbLruw
			// 
			this.rdbLruw.AutoSize = true;
			this.rdbLruw.Location = new System.Drawing.Point(6, 35);
			this.rdbLruw.Name = "rdbLruw";
			this.rdbLruw.Size = new System.Drawing.Size(83, 16);
			this.rdbLruw.TabIndex = 2;
			this.rdbLruw.Text = "可读不可写";
			this.rdbLruw.UseVisualStyleBackColor = true;
			// 
			// rdbLrw
			// 
			this.rdbLrw.AutoSize = true;
			this.rdbLrw.Checked = true;
			this.rdbLrw.Location = new System.Drawing.Point(6, 13);
			this.rdbLrw.Name = "rdbLrw";
			this.rdbLrw.Size = new System.Drawing.Size(71, 16);
			this.rdbLrw.TabIndex = 0;
			this.rdbLrw.TabStop = true;
			this.rdbLrw.Text = "可读可写";
			this.rdbLrw.UseVisualStyleBackColor = true;
			// 
			// btnLock
			// 
			this.btnLock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnLock.Location = new System.Drawing.Point(703, 21);
			this.btnLock.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.btnLock.Name = "btnLock";
			this.btnLock.Size = new System.Drawing.Size(63, 28);
			this.btnLock.TabIndex = 7;
			this.btnLock.Text = "设置锁定";
			this.btnLock.UseVisualStyleBackColor = true;
			this.btnLock.Click += new System.EventHandler(this.btnLock_Click);
			// 
			// groupBox24
			// 
			this.groupBox24.Controls.Add(this.cmbLUser);
			this.groupBox24.Controls.Add(this.rdbLUser);
			this.groupBox24.Controls.Add(this.rdbLSecurity);
			this.groupBox24.Controls.Add(this.rdbLCode);
			this.groupBox24.Controls.Add(this.rdbLInfo);
			this.groupBox24.Location = new System.Drawing.Point(14, 15);
			this.groupBox24.Name = "groupBox24";
			this.groupBox24.Size = new System.Drawing.Size(332, 44);
			this.groupBox24.TabIndex = 0;
			this.groupBox24.TabStop = false;
			// 
			// cmbLUser
			// 
			this.cmbLUser.Enabled = false;
			this.cmbLUser.FormattingEnabled = true;
			this.cmbLUser.Items.AddRange(new object[] {
            "1",
            "2",
            "3"});
			this.cmbLUser.Location = new System.Drawing.Point(289, 17);
			this.cmbLUser.Name = "cmbLUser";
			this.cmbLUser.Size = new System.Drawing.Size(37, 20);
			this.cmbLUser.TabIndex = 4;
			// 
			// rdbLUser
			// 
			this.rdbLUser.AutoSize = true;
			this.rdbLUser.Location = new System.Drawing.Point(221, 18);
			this.rdbLUser.Name = "rdbLUser";
			this.rdbLUser.Size = new System.Drawing.Size(59, 16);
			this.rdbLUser.TabIndex = 3;
			this.rdbLUser.Text = "用户区";
			this.rdbLUser.UseVisualStyleBackColor = true;
			this.rdbLUser.CheckedChanged += new System.EventHandler(this.rdbLUser_CheckedChanged);
			// 
			// rdbLSecurity
			// 
			this.rdbLSecurity.AutoSize = true;
			this.rdbLSecurity.Location = new System.Drawing.Point(148, 18);
			this.rdbLSecurity.Name = "rdbLSecurity";
			this.rdbLSecurity.Size = new System.Drawing.Size(59, 16);
			this.rdbLSecurity.TabIndex = 2;
			this.rdbLSecurity.Text = "安全区";
			this.rdbLSecurity.UseVisualStyleBackColor = true;
			// 
			// rdbLCode
			// 
			this.rdbLCode.AutoSize = true;
			this.rdbLCode.Checked = true;
			this.rdbLCode.Location = new System.Drawing.Point(75, 18);
			this.rdbLCode.Name = "rdbLCode";
			this.rdbLCode.Size = new System.Drawing.Size(59, 16);
			this.rdbLCode.TabIndex = 1;
			this.rdbLCode.TabStop = true;
			this.rdbLCode.Text = "编码区";
			this.rdbLCode.UseVisualStyleBackColor = true;
			// 
			// rdbLInfo
			// 
			this.rdbLInfo.AutoSize = true;
			this.rdbLInfo.Location = new System.Drawing.Point(3, 18);
			this.rdbLInfo.Name = "rdbLInfo";
			this.rdbLInfo.Size = new System.Drawing.Size(59, 16);
			this.rdbLInfo.TabIndex = 0;
			this.rdbLInfo.Text = "信息区";
			this.rdbLInfo.UseVisualStyleBackColor = true;
			// 
			// txbLPwd
			// 
			this.txbLPwd.Location = new System.Drawing.Point(619, 26);
			this.txbLPwd.MaxLength = 11;
			this.txbLPwd.Name = "txbLPwd";
			this.txbLPwd.Size = new System.Drawing.Size(78, 21);
			this.txbLPwd.TabIndex = 6;
			this.txbLPwd.Text = "00 00 00 00";
			this.txbLPwd.TextChanged += new System.EventHandler(this.textBox_TextChanged);
			this.txbLPwd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
			// 
			// label42
			// 
			this.label42.AutoSize = true;
			this.label42.Location = new System.Drawing.Point(518, 29);
			this.label42.Name = "label42";
			this.label42.Size = new System.Drawing.Size(95, 12);
			this.label42.TabIndex = 5;
			this.label42.Text = "锁定口令(HEX)：";
			// 
			// groupBox19
			// 
			this.groupBox19.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox19.Controls.Add(this.txbKillPwd);
			this.groupBox19.Controls.Add(this.label38);
			this.groupBox19.Controls.Add(this.btnKillTag);
			this.groupBox19.Location = new System.Drawing.Point(3, 297);
			this.groupBox19.Name = "groupBox19";
			this.groupBox19.Size = new System.Drawing.Size(773, 49);
			this.groupBox19.TabIndex = 3;
			this.groupBox19.TabStop = false;
			this.groupBox19.Text = "灭活标签";
			// 
			// txbKillPwd
			// 
			this.txbKillPwd.Location = new System.Drawing.Point(619, 19);
			this.txbKillPwd.MaxLength = 11;
			this.txbKillPwd.Name = "txbKillPwd";
			this.txbKillPwd.Size = new System.Drawing.Size(78, 21);
			this.txbKillPwd.TabIndex = 1;
			this.txbKillPwd.Text = "00 00 00 00";
			this.txbKillPwd.TextChanged += new System.EventHandler(this.textBox_TextChanged);
			this.txbKillPwd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
			// 
			// label38
			// 
			this.label38.AutoSize = true;
			this.label38.Location = new System.Drawing.Point(518, 22);
			this.label38.Name = "label38";
			this.label38.Size = new System.Drawing.Size(95, 12);
			this.label38.TabIndex = 0;
			this.label38.Text = "灭活口令(HEX)：";
			// 
			// btnKillTag
			// 
			this.btnKillTag.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnKillTag.Location = new System.Drawing.Point(703, 14);
			this.btnKillTag.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.btnKillTag.Name = "btnKillTag";
			this.btnKillTag.Size = new System.Drawing.Size(63, 28);
			this.btnKillTag.TabIndex = 2;
			this.btnKillTag.Text = "灭活标签";
			this.btnKillTag.UseVisualStyleBackColor = true;
			this.btnKillTag.Click += new System.EventHandler(this.btnKillTag_Click);
			// 
			// lsvTags
			// 
			this.lsvTags.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lsvTags.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colNum,
            this.colPC,
            this.colCRC,
            this.colCode,
            this.colDataLen,
            this.colData,
            this.colAnt,
            this.colCount});
			this.lsvTags.FullRowSelect = true;
			this.lsvTags.HideSelection = false;
			this.lsvTags.Location = new System.Drawing.Point(3, 380);
			this.lsvTags.Name = "lsvTags";
			this.lsvTags.Size = new System.Drawing.Size(774, 87);
			this.lsvTags.TabIndex = 6;
			this.lsvTags.UseCompatibleStateImageBehavior = false;
			this.lsvTags.View = System.Windows.Forms.View.Details;
			// 
			// colNum
			// 
			this.colNum.Text = "序号";
			this.colNum.Width = 65;
			// 
			// colPC
			// 
			this.colPC.Text = "PC";
			this.colPC.Width = 49;
			// 
			// colCRC
			// 
			this.colCRC.Text = "CRC";
			this.colCRC.Width = 42;
			// 
			// colCode
			// 
			this.colCode.Text = "编码";
			this.colCode.Width = 226;
			// 
			// colDataLen
			// 
			this.colDataLen.Text = "数据长度";
			// 
			// colData
			// 
			this.colData.Text = "数据";
			this.colData.Width = 184;
			// 
			// colAnt
			// 
			this.colAnt.Text = "天线";
			this.colAnt.Width = 40;
			// 
			// colCount
			// 
			this.colCount.Text = "操作次数";
			this.colCount.Width = 65;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.ForeColor = System.Drawing.Color.Red;
			this.label2.Location = new System.Drawing.Point(8, 351);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(365, 12);
			this.label2.TabIndex = 4;
			this.label2.Text = "注意：所有口令和数据都是十六进制格式，地址和长度是十进制格式";
			// 
			// btnClear
			// 
			this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClear.Location = new System.Drawing.Point(706, 349);
			this.btnClear.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(63, 28);
			this.btnClear.TabIndex = 5;
			this.btnClear.Text = "清除数据";
			this.btnClear.UseVisualStyleBackColor = true;
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.Controls.Add(this.ckbSelTag);
			this.groupBox3.Controls.Add(this.btnSelectTag);
			this.groupBox3.Controls.Add(this.txbCode);
			this.groupBox3.Controls.Add(this.cmbTags);
			this.groupBox3.Controls.Add(this.label1);
			this.groupBox3.Location = new System.Drawing.Point(3, 3);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(773, 49);
			this.groupBox3.TabIndex = 0;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "选定标签操作";
			// 
			// ckbSelTag
			// 
			this.ckbSelTag.AutoSize = true;
			this.ckbSelTag.Location = new System.Drawing.Point(14, 22);
			this.ckbSelTag.Name = "ckbSelTag";
			this.ckbSelTag.Size = new System.Drawing.Size(96, 16);
			this.ckbSelTag.TabIndex = 0;
			this.ckbSelTag.Text = "已选定标签：";
			this.ckbSelTag.UseVisualStyleBackColor = true;
			this.ckbSelTag.CheckedChanged += new System.EventHandler(this.ckbSelTag_CheckedChanged);
			// 
			// btnSelectTag
			// 
			this.btnSelectTag.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSelectTag.Location = new System.Drawing.Point(703, 12);
			this.btnSelectTag.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.btnSelectTag.Name = "btnSelectTag";
			this.btnSelectTag.Size = new System.Drawing.Size(63, 28);
			this.btnSelectTag.TabIndex = 4;
			this.btnSelectTag.Text = "选定标签";
			this.btnSelectTag.UseVisualStyleBackColor = true;
			this.btnSelectTag.Click += new System.EventHandler(this.btnSelectTag_Click);
			// 
			// txbCode
			// 
			this.txbCode.Location = new System.Drawing.Point(116, 20);
			this.txbCode.Name = "txbCode";
			this.txbCode.ReadOnly = true;
			this.txbCode.Size = new System.Drawing.Size(244, 21);
			this.txbCode.TabIndex = 1;
			// 
			// cmbTags
			// 
			this.cmbTags.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbTags.FormattingEnabled = true;
			this.cmbTags.Location = new System.Drawing.Point(437, 20);
			this.cmbTags.Name = "cmbTags";
			this.cmbTags.Size = new System.Drawing.Size(260, 20);
			this.cmbTags.TabIndex = 3;
			this.cmbTags.DropDown += new System.EventHandler(this.cmbTags_DropDown);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(366, 23);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 12);
			this.label1.TabIndex = 2;
			this.label1.Text = "标签列表：";
			// 
			// btnSave
			// 
			this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSave.Location = new System.Drawing.Point(625, 352);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(75, 23);
			this.btnSave.TabIndex = 41;
			this.btnSave.Text = "导出数据";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// sfd
			// 
			this.sfd.Filter = "*.txt|*.txt|*.*|*.*";
			// 
			// GJBPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.btnClear);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lsvTags);
			this.Controls.Add(this.groupBox19);
			this.Controls.Add(this.groupBox21);
			this.Controls.Add(this.groupBox25);
			this.Name = "GJBPanel";
			this.Size = new System.Drawing.Size(780, 470);
			this.Load += new System.EventHandler(this.GJBPanel_Load);
			this.groupBox25.ResumeLayout(false);
			this.groupBox25.PerformLayout();
			this.groupBox21.ResumeLayout(false);
			this.groupBox21.PerformLayout();
			this.grpLCfgSecurity.ResumeLayout(false);
			this.grpLCfgSecurity.PerformLayout();
			this.grpLCfgMem.ResumeLayout(false);
			this.grpLCfgMem.PerformLayout();
			this.groupBox24.ResumeLayout(false);
			this.groupBox24.PerformLayout();
			this.groupBox19.ResumeLayout(false);
			this.groupBox19.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.GroupBox groupBox25;
		private System.Windows.Forms.ComboBox cmbRWUser;
		private System.Windows.Forms.RadioButton rdbRWUser;
		private System.Windows.Forms.RadioButton rdbRWSecurity;
		private System.Windows.Forms.RadioButton rdbRWCode;
		private System.Windows.Forms.RadioButton rdbRWInfo;
		private System.Windows.Forms.TextBox txbRWPwd;
		private System.Windows.Forms.TextBox txbRWLen;
		private System.Windows.Forms.TextBox txbRWWordPtr;
		private System.Windows.Forms.Button btnRead;
		private System.Windows.Forms.Button btnWrite;
		private System.Windows.Forms.Button btnErase;
		private System.Windows.Forms.Label label45;
		private System.Windows.Forms.Label label46;
		private System.Windows.Forms.Label label48;
		private System.Windows.Forms.TextBox txbWData;
		private System.Windows.Forms.Label label98;
		private System.Windows.Forms.GroupBox groupBox21;
		private System.Windows.Forms.RadioButton rdbLCfgSecurity;
		private System.Windows.Forms.RadioButton rdbLCfgMem;
		private System.Windows.Forms.GroupBox grpLCfgSecurity;
		private System.Windows.Forms.RadioButton rdbLas;
		private System.Windows.Forms.RadioButton rdbLaus;
		private System.Windows.Forms.RadioButton rdbLua;
		private System.Windows.Forms.RadioButton rdbLrsv;
		private System.Windows.Forms.GroupBox grpLCfgMem;
		private System.Windows.Forms.RadioButton rdbLuruw;
		private System.Windows.Forms.RadioButton rdbLurw;
		private System.Windows.Forms.RadioButton rdbLruw;
		private System.Windows.Forms.RadioButton rdbLrw;
		private System.Windows.Forms.Button btnLock;
		private System.Windows.Forms.GroupBox groupBox24;
		private System.Windows.Forms.ComboBox cmbLUser;
		private System.Windows.Forms.RadioButton rdbLUser;
		private System.Windows.Forms.RadioButton rdbLSecurity;
		private System.Windows.Forms.RadioButton rdbLCode;
		private System.Windows.Forms.RadioButton rdbLInfo;
		private System.Windows.Forms.TextBox txbLPwd;
		private System.Windows.Forms.Label label42;
		private System.Windows.Forms.GroupBox groupBox19;
		private System.Windows.Forms.TextBox txbKillPwd;
		private System.Windows.Forms.Label label38;
		private System.Windows.Forms.Button btnKillTag;
		private System.Windows.Forms.ListView lsvTags;
		private System.Windows.Forms.ColumnHeader colNum;
		private System.Windows.Forms.ColumnHeader colPC;
		private System.Windows.Forms.ColumnHeader colCRC;
		private System.Windows.Forms.ColumnHeader colCode;
		private System.Windows.Forms.ColumnHeader colDataLen;
		private System.Windows.Forms.ColumnHeader colData;
		private System.Windows.Forms.ColumnHeader colCount;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.CheckBox ckbSelTag;
		private System.Windows.Forms.Button btnSelectTag;
		private System.Windows.Forms.TextBox txbCode;
		private System.Windows.Forms.ComboBox cmbTags;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ColumnHeader colAnt;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.SaveFileDialog sfd;
	}
}
