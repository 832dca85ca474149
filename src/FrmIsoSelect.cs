/*
 * Shows a select/sort parameter and a query parameter in text boxes, and hands back new parameter
 * objects built from the edited text once OK passes validation. The constructor fills the boxes
 * from the objects passed in. btnOK_Click parses every box through NumberFromTextBox and the hex
 * mask parser. It swaps the stored objects only after all of them succeed, so the caller reads
 * IsoSelectParam and IsoQueryParam after the dialog returns OK. FrmGbSort reuses the same fields
 * and changes only the title.
 */
using System;
using System.Windows.Forms;
using ZRM100_Net;

namespace CYNERO
{
    /// <summary>
    /// 匹配设置对话框：显示设备的匹配（select/sort）和查询参数，确定后交回修改后的新参数
    /// </summary>
    public class FrmIsoSelect : Form
    {
        /// <summary>
        /// Holds the caller's objects until OK succeeds, so cancelling hands back the very objects
        /// that were passed in.
        /// </summary>
        private SelectSortParam m_select;
        private QueryParam m_query;

        public FrmIsoSelect(SelectSortParam select, QueryParam query)
        {
            InitializeComponent();

            m_select = select;
            m_query = query;

            txbMemBank.Text = select.MemBank.ToString();
            txbPointer.Text = select.Pointer.ToString();
            // Rounds the bit length up to whole bytes; MaskLen 12 gives (12 + 7) / 8 = 2 bytes
            // shown.
            byte[] mask = new byte[(select.MaskLen + 7) / 8];
            // MaskData must hold at least that many bytes, or Array.Copy throws.
            Array.Copy(select.MaskData, mask, mask.Length);
            txbMask.Text = Util.HexArrayToString(mask);
            txbSession.Text = query.Session.ToString();
            txbTarget.Text = query.Target.ToString();
        }

        public SelectSortParam IsoSelectParam
        {
            get { return m_select; }
        }

        public QueryParam IsoQueryParam
        {
            get { return m_query; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                SelectSortParam select = new SelectSortParam();
                // The label text names the field in error messages, and the max keeps the value
                // inside the cast's range so it cannot wrap.
                select.MemBank = (byte)NumberFromTextBox(txbMemBank, label1.Text, 255);
                select.Pointer = (ushort)NumberFromTextBox(txbPointer, label2.Text, 65535);
                byte[] mask = Util.HexArrayFromString(txbMask.Text);
                // The mask length in bits must fit in a byte: 31 bytes give 248 bits.
                if (mask.Length > 31)
                {
                    throw new Exception("输入的掩码不能超过31字节");
                }
                // The stored length is always a whole number of bytes: three hex bytes give 24
                // bits, so a mask loaded as 12 bits comes back as 16.
                select.MaskLen = (byte)(mask.Length * 8);
                Array.Copy(mask, select.MaskData, mask.Length);

                QueryParam query = new QueryParam();
                query.Session = (byte)NumberFromTextBox(txbSession, label4.Text, 255);
                query.Target = (byte)NumberFromTextBox(txbTarget, label5.Text, 255);

                // Both fields are replaced only here, after every box has parsed, so a failure
                // partway leaves the previous parameters in place.
                m_select = select;
                m_query = query;
                // Setting DialogResult closes the modal dialog; on an exception it stays open and
                // shows the message instead.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, this.Text);
            }
        }

        /// <summary>
        /// Trims the box text and names the field by its label minus the trailing full-width colon.
        /// It throws on empty text or on a parsed value outside 0..max, for example "300" with max
        /// 255.
        /// </summary>
        private static int NumberFromTextBox(TextBox txb, string caption, int max)
        {
            string name = caption.TrimEnd('：');
            string s = txb.Text.Trim();
            if (s.Length == 0)
            {
                throw new Exception("请输入\"" + name + "\"");
            }
            int i = Util.NumberFromString(s);
            if (i < 0 || i > max)
            {
                throw new Exception("输入的\"" + name + "\"值必须是0~" + max + "之间的整数");
            }
            return i;
        }

        #region Windows 窗体设计器生成的代码
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txbMemBank;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txbPointer;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txbMask;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txbSession;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txbTarget;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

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
            this.label1 = new System.Windows.Forms.Label();
            this.txbMemBank = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txbPointer = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txbMask = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txbSession = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txbTarget = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "存储区：";
            // 
            // txbMemBank
            // 
            this.txbMemBank.Location = new System.Drawing.Point(130, 12);
            this.txbMemBank.Name = "txbMemBank";
            this.txbMemBank.Size = new System.Drawing.Size(60, 21);
            this.txbMemBank.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(101, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "起始地址(BIT)：";
            // 
            // txbPointer
            // 
            this.txbPointer.Location = new System.Drawing.Point(130, 39);
            this.txbPointer.Name = "txbPointer";
            this.txbPointer.Size = new System.Drawing.Size(60, 21);
            this.txbPointer.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 69);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(77, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "掩码(HEX)：";
            // 
            // txbMask
            // 
            this.txbMask.Location = new System.Drawing.Point(130, 66);
            this.txbMask.Name = "txbMask";
            this.txbMask.Size = new System.Drawing.Size(260, 21);
            this.txbMask.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 96);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(59, 12);
            this.label4.TabIndex = 6;
            this.label4.Text = "Session：";
            // 
            // txbSession
            // 
            this.txbSession.Location = new System.Drawing.Point(130, 93);
            this.txbSession.Name = "txbSession";
            this.txbSession.Size = new System.Drawing.Size(60, 21);
            this.txbSession.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 123);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 8;
            this.label5.Text = "Target：";
            // 
            // txbTarget
            // 
            this.txbTarget.Location = new System.Drawing.Point(130, 120);
            this.txbTarget.Name = "txbTarget";
            this.txbTarget.Size = new System.Drawing.Size(60, 21);
            this.txbTarget.TabIndex = 9;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(234, 155);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(315, 155);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FrmIsoSelect
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(404, 190);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txbMemBank);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txbPointer);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txbMask);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txbSession);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txbTarget);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmIsoSelect";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ISO匹配设置";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }

    /// <summary>
    /// 国标、国军标匹配设置对话框：与ISO匹配设置相同的字段
    /// </summary>
    public class FrmGbSort : FrmIsoSelect
    {
        public FrmGbSort(byte proto, SelectSortParam sort, QueryParam query)
            : base(sort, query)
        {
            // Protocol code 1 gives the GB title; any other value gives the GJB title.
            this.Text = (proto == 1) ? "国标匹配设置" : "国军标匹配设置";
        }

        public SelectSortParam SortP
        {
            get { return IsoSelectParam; }
        }

        public QueryParam QueryP
        {
            get { return IsoQueryParam; }
        }
    }
}
