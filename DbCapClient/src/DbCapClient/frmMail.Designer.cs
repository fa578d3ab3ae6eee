using System;
using SkinSoft.VisualStyler;

namespace DbCapClient
{
    partial class frmMail : BaseForm
    {
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager1;
        private System.Windows.Forms.Panel frmMail_Fill_Panel;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _frmMail_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _frmMail_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _frmMail_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _frmMail_Toolbars_Dock_Area_Bottom;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtMailBody;
        private System.Windows.Forms.Panel panel3;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtSubject;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtTo;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraLabel lbTo;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("UltraToolbar1");
            Infragistics.Win.UltraWinToolbars.ButtonTool tbiSend2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("tbiSend");
            Infragistics.Win.UltraWinToolbars.ButtonTool tbiSend = new Infragistics.Win.UltraWinToolbars.ButtonTool("tbiSend");
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMail));
            this.ultraToolbarsManager1 = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this.frmMail_Fill_Panel = new System.Windows.Forms.Panel();
            this.txtMailBody = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.txtSubject = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.txtTo = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.lbTo = new Infragistics.Win.Misc.UltraLabel();
            this._frmMail_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._frmMail_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._frmMail_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._frmMail_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
            this.frmMail_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailBody)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSubject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTo)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraToolbarsManager1
            // 
            this.ultraToolbarsManager1.DesignerFlags = 1;
            this.ultraToolbarsManager1.DockWithinContainer = this;
            this.ultraToolbarsManager1.DockWithinContainerBaseType = typeof(DbCapClient.BaseForm);
            this.ultraToolbarsManager1.LockToolbars = true;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            tbiSend2});
            ultraToolbar1.Text = "UltraToolbar1";
            this.ultraToolbarsManager1.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            this.ultraToolbarsManager1.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager1.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager1.ToolbarSettings.UseLargeImages = Infragistics.Win.DefaultableBoolean.True;
            appearance23.Image = ((object)(resources.GetObject("appearance23.Image")));
            tbiSend.SharedPropsInternal.AppearancesLarge.Appearance = appearance23;
            tbiSend.SharedPropsInternal.Caption = "Send mail";
            this.ultraToolbarsManager1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            tbiSend});
            this.ultraToolbarsManager1.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ultraToolbarsManager1_ToolClick);
            // 
            // frmMail_Fill_Panel
            // 
            this.frmMail_Fill_Panel.Controls.Add(this.txtMailBody);
            this.frmMail_Fill_Panel.Controls.Add(this.panel1);
            this.frmMail_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.frmMail_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.frmMail_Fill_Panel.Location = new System.Drawing.Point(0, 43);
            this.frmMail_Fill_Panel.Name = "frmMail_Fill_Panel";
            this.frmMail_Fill_Panel.Size = new System.Drawing.Size(627, 381);
            this.frmMail_Fill_Panel.TabIndex = 0;
            // 
            // txtMailBody
            // 
            this.txtMailBody.AcceptsReturn = true;
            this.txtMailBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtMailBody.Location = new System.Drawing.Point(0, 66);
            this.txtMailBody.Multiline = true;
            this.txtMailBody.Name = "txtMailBody";
            this.txtMailBody.Size = new System.Drawing.Size(627, 315);
            this.txtMailBody.TabIndex = 4;
            this.txtMailBody.WordWrap = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(627, 66);
            this.panel1.TabIndex = 0;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.txtSubject);
            this.panel3.Controls.Add(this.txtTo);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(107, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(520, 66);
            this.panel3.TabIndex = 1;
            this.panel3.Resize += new System.EventHandler(this.panel3_Resize);
            // 
            // txtSubject
            // 
            this.txtSubject.Location = new System.Drawing.Point(6, 33);
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.Size = new System.Drawing.Size(460, 21);
            this.txtSubject.TabIndex = 3;
            this.txtSubject.TextChanged += new System.EventHandler(this.txtSubject_TextChanged);
            // 
            // txtTo
            // 
            this.txtTo.Location = new System.Drawing.Point(6, 6);
            this.txtTo.Name = "txtTo";
            this.txtTo.Size = new System.Drawing.Size(460, 21);
            this.txtTo.TabIndex = 2;
            this.txtTo.TextChanged += new System.EventHandler(this.txtTo_TextChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.ultraLabel1);
            this.panel2.Controls.Add(this.lbTo);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(107, 66);
            this.panel2.TabIndex = 0;
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel1.Location = new System.Drawing.Point(9, 37);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(92, 23);
            this.ultraLabel1.TabIndex = 3;
            this.ultraLabel1.Text = "Subject";
            // 
            // lbTo
            // 
            this.lbTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbTo.Location = new System.Drawing.Point(9, 10);
            this.lbTo.Name = "lbTo";
            this.lbTo.Size = new System.Drawing.Size(92, 23);
            this.lbTo.TabIndex = 2;
            this.lbTo.Text = "To";
            // 
            // _frmMail_Toolbars_Dock_Area_Left
            // 
            this._frmMail_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._frmMail_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._frmMail_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._frmMail_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._frmMail_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 43);
            this._frmMail_Toolbars_Dock_Area_Left.Name = "_frmMail_Toolbars_Dock_Area_Left";
            this._frmMail_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 381);
            this._frmMail_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _frmMail_Toolbars_Dock_Area_Right
            // 
            this._frmMail_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._frmMail_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._frmMail_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._frmMail_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._frmMail_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(627, 43);
            this._frmMail_Toolbars_Dock_Area_Right.Name = "_frmMail_Toolbars_Dock_Area_Right";
            this._frmMail_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 381);
            this._frmMail_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _frmMail_Toolbars_Dock_Area_Top
            // 
            this._frmMail_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._frmMail_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._frmMail_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._frmMail_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._frmMail_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._frmMail_Toolbars_Dock_Area_Top.Name = "_frmMail_Toolbars_Dock_Area_Top";
            this._frmMail_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(627, 43);
            this._frmMail_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _frmMail_Toolbars_Dock_Area_Bottom
            // 
            this._frmMail_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._frmMail_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._frmMail_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._frmMail_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._frmMail_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 424);
            this._frmMail_Toolbars_Dock_Area_Bottom.Name = "_frmMail_Toolbars_Dock_Area_Bottom";
            this._frmMail_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(627, 0);
            this._frmMail_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // frmMail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(627, 424);
            this.Controls.Add(this.frmMail_Fill_Panel);
            this.Controls.Add(this._frmMail_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._frmMail_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._frmMail_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._frmMail_Toolbars_Dock_Area_Bottom);
            this.Name = "frmMail";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "frmMail";
            this.Shown += new System.EventHandler(this.frmMail_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMail_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
            this.frmMail_Fill_Panel.ResumeLayout(false);
            this.frmMail_Fill_Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailBody)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSubject)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTo)).EndInit();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        
        string m_to = "";
        public string To { get { return m_to; } }

        string m_subject = "";
        public string Subject { get { return m_subject; } }

        string m_message = "";
        public string Message { get { return m_message; } }

        private void panel3_Resize(object sender, EventArgs e)
        {
            txtTo.Width = panel3.Width - txtTo.Left - panel3.Margin.Right;
            txtSubject.Width = txtTo.Width;
        }

        private void ultraToolbarsManager1_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "tbiSend":
                    m_to = txtTo.Text;
                    m_subject = txtSubject.Text;
                    m_message = txtMailBody.Text;
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    break;

                default:
                    break;
            }
        }

        private void frmMail_Shown(object sender, EventArgs e)
        {
            SetToolbarStates();
        }

        private void SetToolbarStates()
        {
            ultraToolbarsManager1.Tools["tbiSend"].SharedProps.Enabled = !string.IsNullOrEmpty(txtTo.Text) && !string.IsNullOrEmpty(txtSubject.Text);
        }


        private void frmMail_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (WindowState != System.Windows.Forms.FormWindowState.Minimized)
            {
                QuaneRo.RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MailForm", "Left", Left);
                QuaneRo.RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MailForm", "Top", Top);
                QuaneRo.RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MailForm", "Width", Width);
                QuaneRo.RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MailForm", "Height", Height);
                QuaneRo.RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MailForm", "State", (int)WindowState);
            }
        }

        private void txtTo_TextChanged(object sender, EventArgs e)
        {
            SetToolbarStates();
        }

        private void txtSubject_TextChanged(object sender, EventArgs e)
        {
            SetToolbarStates();
        }

    }
}
