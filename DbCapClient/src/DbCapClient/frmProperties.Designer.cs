namespace DbCapClient
{
    partial class frmProperties
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.chkLineItems = new System.Windows.Forms.CheckBox();
            this.gboxOCR = new System.Windows.Forms.GroupBox();
            this.chkFlattenDuplex = new System.Windows.Forms.CheckBox();
            this.optOCRFrontBack = new System.Windows.Forms.RadioButton();
            this.optOCRAll = new System.Windows.Forms.RadioButton();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.gboxRowPartition = new System.Windows.Forms.GroupBox();
            this.btnDeleteRule = new System.Windows.Forms.Button();
            this.btnAddRule = new System.Windows.Forms.Button();
            this.ultraLineDataRules = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.gboxEntitySep = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.cmdFtrMultiCondition = new System.Windows.Forms.Button();
            this.cbFtrSingleCondition = new System.Windows.Forms.ComboBox();
            this.optFtrMultiCondition = new System.Windows.Forms.RadioButton();
            this.optFtrSingleCondition = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmdHdrMultiCondition = new System.Windows.Forms.Button();
            this.cbHdrSingleCondition = new System.Windows.Forms.ComboBox();
            this.optHdrMultiCondition = new System.Windows.Forms.RadioButton();
            this.optHdrSingleCondition = new System.Windows.Forms.RadioButton();
            this.lblpxlsmultiline = new System.Windows.Forms.Label();
            this.lblpxlsentity = new System.Windows.Forms.Label();
            this.chkDetailsInFtr = new System.Windows.Forms.CheckBox();
            this.chkDiscardFtr = new System.Windows.Forms.CheckBox();
            this.chkDiscardHdr = new System.Windows.Forms.CheckBox();
            this.cbMultiLinePitch = new System.Windows.Forms.ComboBox();
            this.cbEntityPitch = new System.Windows.Forms.ComboBox();
            this.lblMultiLinePitch = new System.Windows.Forms.Label();
            this.lblEntityPitch = new System.Windows.Forms.Label();
            this.chkFooter = new System.Windows.Forms.CheckBox();
            this.chkHeader = new System.Windows.Forms.CheckBox();
            this.optMultiLine = new System.Windows.Forms.RadioButton();
            this.optSingleLine = new System.Windows.Forms.RadioButton();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.gboxOCR.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.gboxRowPartition.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraLineDataRules)).BeginInit();
            this.gboxEntitySep.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(506, 542);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.chkLineItems);
            this.tabPage1.Controls.Add(this.gboxOCR);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(498, 516);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "General";
            this.tabPage1.UseVisualStyleBackColor = true;
            this.tabPage1.Click += new System.EventHandler(this.tabPage1_Click);
            // 
            // chkLineItems
            // 
            this.chkLineItems.AutoSize = true;
            this.chkLineItems.Location = new System.Drawing.Point(44, 158);
            this.chkLineItems.Name = "chkLineItems";
            this.chkLineItems.Size = new System.Drawing.Size(73, 17);
            this.chkLineItems.TabIndex = 1;
            this.chkLineItems.Text = "Line items";
            this.chkLineItems.UseVisualStyleBackColor = true;
            // 
            // gboxOCR
            // 
            this.gboxOCR.Controls.Add(this.chkFlattenDuplex);
            this.gboxOCR.Controls.Add(this.optOCRFrontBack);
            this.gboxOCR.Controls.Add(this.optOCRAll);
            this.gboxOCR.Dock = System.Windows.Forms.DockStyle.Top;
            this.gboxOCR.Location = new System.Drawing.Point(3, 3);
            this.gboxOCR.Name = "gboxOCR";
            this.gboxOCR.Size = new System.Drawing.Size(492, 128);
            this.gboxOCR.TabIndex = 0;
            this.gboxOCR.TabStop = false;
            this.gboxOCR.Text = "OCR pages";
            // 
            // chkFlattenDuplex
            // 
            this.chkFlattenDuplex.AutoSize = true;
            this.chkFlattenDuplex.Location = new System.Drawing.Point(41, 90);
            this.chkFlattenDuplex.Name = "chkFlattenDuplex";
            this.chkFlattenDuplex.Size = new System.Drawing.Size(92, 17);
            this.chkFlattenDuplex.TabIndex = 2;
            this.chkFlattenDuplex.Text = "Flatten duplex";
            this.chkFlattenDuplex.UseVisualStyleBackColor = true;
            // 
            // optOCRFrontBack
            // 
            this.optOCRFrontBack.AutoSize = true;
            this.optOCRFrontBack.Location = new System.Drawing.Point(41, 57);
            this.optOCRFrontBack.Name = "optOCRFrontBack";
            this.optOCRFrontBack.Size = new System.Drawing.Size(100, 17);
            this.optOCRFrontBack.TabIndex = 1;
            this.optOCRFrontBack.TabStop = true;
            this.optOCRFrontBack.Text = "Front/back only";
            this.optOCRFrontBack.UseVisualStyleBackColor = true;
            // 
            // optOCRAll
            // 
            this.optOCRAll.AutoSize = true;
            this.optOCRAll.Location = new System.Drawing.Point(41, 34);
            this.optOCRAll.Name = "optOCRAll";
            this.optOCRAll.Size = new System.Drawing.Size(36, 17);
            this.optOCRAll.TabIndex = 0;
            this.optOCRAll.TabStop = true;
            this.optOCRAll.Text = "All";
            this.optOCRAll.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.gboxRowPartition);
            this.tabPage2.Controls.Add(this.gboxEntitySep);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(498, 516);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Line Level";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // gboxRowPartition
            // 
            this.gboxRowPartition.Controls.Add(this.btnDeleteRule);
            this.gboxRowPartition.Controls.Add(this.btnAddRule);
            this.gboxRowPartition.Controls.Add(this.ultraLineDataRules);
            this.gboxRowPartition.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gboxRowPartition.Location = new System.Drawing.Point(3, 356);
            this.gboxRowPartition.Name = "gboxRowPartition";
            this.gboxRowPartition.Size = new System.Drawing.Size(492, 157);
            this.gboxRowPartition.TabIndex = 1;
            this.gboxRowPartition.TabStop = false;
            this.gboxRowPartition.Text = "Row Data Processing";
            this.gboxRowPartition.Enter += new System.EventHandler(this.gboxRowPartition_Enter);
            // 
            // btnDeleteRule
            // 
            this.btnDeleteRule.Location = new System.Drawing.Point(398, 128);
            this.btnDeleteRule.Name = "btnDeleteRule";
            this.btnDeleteRule.Size = new System.Drawing.Size(75, 23);
            this.btnDeleteRule.TabIndex = 30;
            this.btnDeleteRule.Text = "Delete";
            this.btnDeleteRule.UseVisualStyleBackColor = true;
            this.btnDeleteRule.Click += new System.EventHandler(this.btnDeleteRule_Click);
            // 
            // btnAddRule
            // 
            this.btnAddRule.Location = new System.Drawing.Point(317, 128);
            this.btnAddRule.Name = "btnAddRule";
            this.btnAddRule.Size = new System.Drawing.Size(75, 23);
            this.btnAddRule.TabIndex = 29;
            this.btnAddRule.Text = "Add";
            this.btnAddRule.UseVisualStyleBackColor = true;
            this.btnAddRule.Click += new System.EventHandler(this.btnAddRule_Click);
            // 
            // ultraLineDataRules
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ultraLineDataRules.DisplayLayout.Appearance = appearance1;
            this.ultraLineDataRules.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraLineDataRules.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.ultraLineDataRules.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ultraLineDataRules.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.ultraLineDataRules.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ultraLineDataRules.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.ultraLineDataRules.DisplayLayout.MaxColScrollRegions = 1;
            this.ultraLineDataRules.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ultraLineDataRules.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ultraLineDataRules.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.ultraLineDataRules.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ultraLineDataRules.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.ultraLineDataRules.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ultraLineDataRules.DisplayLayout.Override.CellAppearance = appearance8;
            this.ultraLineDataRules.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ultraLineDataRules.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.ultraLineDataRules.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.ultraLineDataRules.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.ultraLineDataRules.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ultraLineDataRules.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.ultraLineDataRules.DisplayLayout.Override.RowAppearance = appearance11;
            this.ultraLineDataRules.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ultraLineDataRules.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.ultraLineDataRules.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ultraLineDataRules.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ultraLineDataRules.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ultraLineDataRules.Location = new System.Drawing.Point(6, 19);
            this.ultraLineDataRules.Name = "ultraLineDataRules";
            this.ultraLineDataRules.Size = new System.Drawing.Size(467, 100);
            this.ultraLineDataRules.TabIndex = 28;
            this.ultraLineDataRules.Text = "ultraGrid1";
            // 
            // gboxEntitySep
            // 
            this.gboxEntitySep.Controls.Add(this.panel2);
            this.gboxEntitySep.Controls.Add(this.panel1);
            this.gboxEntitySep.Controls.Add(this.lblpxlsmultiline);
            this.gboxEntitySep.Controls.Add(this.lblpxlsentity);
            this.gboxEntitySep.Controls.Add(this.chkDetailsInFtr);
            this.gboxEntitySep.Controls.Add(this.chkDiscardFtr);
            this.gboxEntitySep.Controls.Add(this.chkDiscardHdr);
            this.gboxEntitySep.Controls.Add(this.cbMultiLinePitch);
            this.gboxEntitySep.Controls.Add(this.cbEntityPitch);
            this.gboxEntitySep.Controls.Add(this.lblMultiLinePitch);
            this.gboxEntitySep.Controls.Add(this.lblEntityPitch);
            this.gboxEntitySep.Controls.Add(this.chkFooter);
            this.gboxEntitySep.Controls.Add(this.chkHeader);
            this.gboxEntitySep.Controls.Add(this.optMultiLine);
            this.gboxEntitySep.Controls.Add(this.optSingleLine);
            this.gboxEntitySep.Dock = System.Windows.Forms.DockStyle.Top;
            this.gboxEntitySep.Location = new System.Drawing.Point(3, 3);
            this.gboxEntitySep.Name = "gboxEntitySep";
            this.gboxEntitySep.Size = new System.Drawing.Size(492, 347);
            this.gboxEntitySep.TabIndex = 0;
            this.gboxEntitySep.TabStop = false;
            this.gboxEntitySep.Text = "Entity Separation";
            this.gboxEntitySep.Enter += new System.EventHandler(this.gboxEntitySep_Enter);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.cmdFtrMultiCondition);
            this.panel2.Controls.Add(this.cbFtrSingleCondition);
            this.panel2.Controls.Add(this.optFtrMultiCondition);
            this.panel2.Controls.Add(this.optFtrSingleCondition);
            this.panel2.Location = new System.Drawing.Point(26, 192);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(447, 56);
            this.panel2.TabIndex = 22;
            // 
            // cmdFtrMultiCondition
            // 
            this.cmdFtrMultiCondition.Location = new System.Drawing.Point(94, 24);
            this.cmdFtrMultiCondition.Name = "cmdFtrMultiCondition";
            this.cmdFtrMultiCondition.Size = new System.Drawing.Size(103, 23);
            this.cmdFtrMultiCondition.TabIndex = 11;
            this.cmdFtrMultiCondition.Text = "Build expression";
            this.cmdFtrMultiCondition.UseVisualStyleBackColor = true;
            this.cmdFtrMultiCondition.Click += new System.EventHandler(this.cmdFtrMultiCondition_Click);
            // 
            // cbFtrSingleCondition
            // 
            this.cbFtrSingleCondition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFtrSingleCondition.FormattingEnabled = true;
            this.cbFtrSingleCondition.Location = new System.Drawing.Point(225, 3);
            this.cbFtrSingleCondition.Name = "cbFtrSingleCondition";
            this.cbFtrSingleCondition.Size = new System.Drawing.Size(211, 21);
            this.cbFtrSingleCondition.TabIndex = 9;
            // 
            // optFtrMultiCondition
            // 
            this.optFtrMultiCondition.AutoSize = true;
            this.optFtrMultiCondition.Location = new System.Drawing.Point(9, 27);
            this.optFtrMultiCondition.Name = "optFtrMultiCondition";
            this.optFtrMultiCondition.Size = new System.Drawing.Size(51, 17);
            this.optFtrMultiCondition.TabIndex = 10;
            this.optFtrMultiCondition.TabStop = true;
            this.optFtrMultiCondition.Text = "Other";
            this.optFtrMultiCondition.UseVisualStyleBackColor = true;
            this.optFtrMultiCondition.CheckedChanged += new System.EventHandler(this.optFtrMultiCondition_CheckedChanged);
            // 
            // optFtrSingleCondition
            // 
            this.optFtrSingleCondition.AutoSize = true;
            this.optFtrSingleCondition.Location = new System.Drawing.Point(9, 4);
            this.optFtrSingleCondition.Name = "optFtrSingleCondition";
            this.optFtrSingleCondition.Size = new System.Drawing.Size(160, 17);
            this.optFtrSingleCondition.TabIndex = 8;
            this.optFtrSingleCondition.TabStop = true;
            this.optFtrSingleCondition.Text = "Existence of value in column";
            this.optFtrSingleCondition.UseVisualStyleBackColor = true;
            this.optFtrSingleCondition.CheckedChanged += new System.EventHandler(this.optFtrSingleCondition_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cmdHdrMultiCondition);
            this.panel1.Controls.Add(this.cbHdrSingleCondition);
            this.panel1.Controls.Add(this.optHdrMultiCondition);
            this.panel1.Controls.Add(this.optHdrSingleCondition);
            this.panel1.Location = new System.Drawing.Point(26, 107);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(447, 56);
            this.panel1.TabIndex = 21;
            // 
            // cmdHdrMultiCondition
            // 
            this.cmdHdrMultiCondition.Location = new System.Drawing.Point(94, 23);
            this.cmdHdrMultiCondition.Name = "cmdHdrMultiCondition";
            this.cmdHdrMultiCondition.Size = new System.Drawing.Size(103, 23);
            this.cmdHdrMultiCondition.TabIndex = 6;
            this.cmdHdrMultiCondition.Text = "Build expression";
            this.cmdHdrMultiCondition.UseVisualStyleBackColor = true;
            this.cmdHdrMultiCondition.Click += new System.EventHandler(this.cmdHdrMultiCondition_Click);
            // 
            // cbHdrSingleCondition
            // 
            this.cbHdrSingleCondition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbHdrSingleCondition.FormattingEnabled = true;
            this.cbHdrSingleCondition.Location = new System.Drawing.Point(225, 3);
            this.cbHdrSingleCondition.Name = "cbHdrSingleCondition";
            this.cbHdrSingleCondition.Size = new System.Drawing.Size(211, 21);
            this.cbHdrSingleCondition.TabIndex = 4;
            // 
            // optHdrMultiCondition
            // 
            this.optHdrMultiCondition.AutoSize = true;
            this.optHdrMultiCondition.Location = new System.Drawing.Point(10, 27);
            this.optHdrMultiCondition.Name = "optHdrMultiCondition";
            this.optHdrMultiCondition.Size = new System.Drawing.Size(51, 17);
            this.optHdrMultiCondition.TabIndex = 5;
            this.optHdrMultiCondition.TabStop = true;
            this.optHdrMultiCondition.Text = "Other";
            this.optHdrMultiCondition.UseVisualStyleBackColor = true;
            this.optHdrMultiCondition.CheckedChanged += new System.EventHandler(this.optHdrMultiCondition_CheckedChanged);
            // 
            // optHdrSingleCondition
            // 
            this.optHdrSingleCondition.AutoSize = true;
            this.optHdrSingleCondition.Location = new System.Drawing.Point(10, 4);
            this.optHdrSingleCondition.Name = "optHdrSingleCondition";
            this.optHdrSingleCondition.Size = new System.Drawing.Size(160, 17);
            this.optHdrSingleCondition.TabIndex = 3;
            this.optHdrSingleCondition.TabStop = true;
            this.optHdrSingleCondition.Text = "Existence of value in column";
            this.optHdrSingleCondition.UseVisualStyleBackColor = true;
            this.optHdrSingleCondition.CheckedChanged += new System.EventHandler(this.optHdrSingleCondition_CheckedChanged);
            // 
            // lblpxlsmultiline
            // 
            this.lblpxlsmultiline.AutoSize = true;
            this.lblpxlsmultiline.Location = new System.Drawing.Point(273, 314);
            this.lblpxlsmultiline.Name = "lblpxlsmultiline";
            this.lblpxlsmultiline.Size = new System.Drawing.Size(39, 13);
            this.lblpxlsmultiline.TabIndex = 17;
            this.lblpxlsmultiline.Text = "(pixels)";
            // 
            // lblpxlsentity
            // 
            this.lblpxlsentity.AutoSize = true;
            this.lblpxlsentity.Location = new System.Drawing.Point(273, 274);
            this.lblpxlsentity.Name = "lblpxlsentity";
            this.lblpxlsentity.Size = new System.Drawing.Size(39, 13);
            this.lblpxlsentity.TabIndex = 14;
            this.lblpxlsentity.Text = "(pixels)";
            // 
            // chkDetailsInFtr
            // 
            this.chkDetailsInFtr.AutoSize = true;
            this.chkDetailsInFtr.Location = new System.Drawing.Point(327, 314);
            this.chkDetailsInFtr.Name = "chkDetailsInFtr";
            this.chkDetailsInFtr.Size = new System.Drawing.Size(99, 17);
            this.chkDetailsInFtr.TabIndex = 20;
            this.chkDetailsInFtr.Text = "Details in footer";
            this.chkDetailsInFtr.UseVisualStyleBackColor = true;
            // 
            // chkDiscardFtr
            // 
            this.chkDiscardFtr.AutoSize = true;
            this.chkDiscardFtr.Location = new System.Drawing.Point(327, 291);
            this.chkDiscardFtr.Name = "chkDiscardFtr";
            this.chkDiscardFtr.Size = new System.Drawing.Size(92, 17);
            this.chkDiscardFtr.TabIndex = 19;
            this.chkDiscardFtr.Text = "Discard footer";
            this.chkDiscardFtr.UseVisualStyleBackColor = true;
            // 
            // chkDiscardHdr
            // 
            this.chkDiscardHdr.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.chkDiscardHdr.AutoSize = true;
            this.chkDiscardHdr.Location = new System.Drawing.Point(327, 268);
            this.chkDiscardHdr.Name = "chkDiscardHdr";
            this.chkDiscardHdr.Size = new System.Drawing.Size(98, 17);
            this.chkDiscardHdr.TabIndex = 18;
            this.chkDiscardHdr.Text = "Discard header";
            this.chkDiscardHdr.UseVisualStyleBackColor = true;
            this.chkDiscardHdr.CheckedChanged += new System.EventHandler(this.chkDiscardHdr_CheckedChanged);
            // 
            // cbMultiLinePitch
            // 
            this.cbMultiLinePitch.FormattingEnabled = true;
            this.cbMultiLinePitch.Location = new System.Drawing.Point(174, 310);
            this.cbMultiLinePitch.Name = "cbMultiLinePitch";
            this.cbMultiLinePitch.Size = new System.Drawing.Size(93, 21);
            this.cbMultiLinePitch.TabIndex = 16;
            // 
            // cbEntityPitch
            // 
            this.cbEntityPitch.FormattingEnabled = true;
            this.cbEntityPitch.Location = new System.Drawing.Point(173, 271);
            this.cbEntityPitch.Name = "cbEntityPitch";
            this.cbEntityPitch.Size = new System.Drawing.Size(94, 21);
            this.cbEntityPitch.TabIndex = 13;
            // 
            // lblMultiLinePitch
            // 
            this.lblMultiLinePitch.Location = new System.Drawing.Point(20, 313);
            this.lblMultiLinePitch.Name = "lblMultiLinePitch";
            this.lblMultiLinePitch.Size = new System.Drawing.Size(148, 13);
            this.lblMultiLinePitch.TabIndex = 15;
            this.lblMultiLinePitch.Text = "Multi-line entity pitch threshold";
            this.lblMultiLinePitch.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblEntityPitch
            // 
            this.lblEntityPitch.Location = new System.Drawing.Point(63, 274);
            this.lblEntityPitch.Name = "lblEntityPitch";
            this.lblEntityPitch.Size = new System.Drawing.Size(105, 13);
            this.lblEntityPitch.TabIndex = 12;
            this.lblEntityPitch.Text = "Entity pitch threshold";
            this.lblEntityPitch.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkFooter
            // 
            this.chkFooter.AutoSize = true;
            this.chkFooter.Location = new System.Drawing.Point(26, 169);
            this.chkFooter.Name = "chkFooter";
            this.chkFooter.Size = new System.Drawing.Size(142, 17);
            this.chkFooter.TabIndex = 7;
            this.chkFooter.Text = "Specify footer conditions";
            this.chkFooter.UseVisualStyleBackColor = true;
            this.chkFooter.CheckedChanged += new System.EventHandler(this.chkFooter_CheckedChanged);
            // 
            // chkHeader
            // 
            this.chkHeader.AutoSize = true;
            this.chkHeader.Location = new System.Drawing.Point(26, 79);
            this.chkHeader.Name = "chkHeader";
            this.chkHeader.Size = new System.Drawing.Size(148, 17);
            this.chkHeader.TabIndex = 2;
            this.chkHeader.Text = "Specify header conditions";
            this.chkHeader.UseVisualStyleBackColor = true;
            this.chkHeader.CheckedChanged += new System.EventHandler(this.chkHeader_CheckedChanged);
            // 
            // optMultiLine
            // 
            this.optMultiLine.AutoSize = true;
            this.optMultiLine.Location = new System.Drawing.Point(26, 52);
            this.optMultiLine.Name = "optMultiLine";
            this.optMultiLine.Size = new System.Drawing.Size(120, 17);
            this.optMultiLine.TabIndex = 1;
            this.optMultiLine.TabStop = true;
            this.optMultiLine.Text = "Multi-line description";
            this.optMultiLine.UseVisualStyleBackColor = true;
            this.optMultiLine.CheckedChanged += new System.EventHandler(this.optMultiLine_CheckedChanged);
            // 
            // optSingleLine
            // 
            this.optSingleLine.AutoSize = true;
            this.optSingleLine.Location = new System.Drawing.Point(26, 29);
            this.optSingleLine.Name = "optSingleLine";
            this.optSingleLine.Size = new System.Drawing.Size(127, 17);
            this.optSingleLine.TabIndex = 0;
            this.optSingleLine.TabStop = true;
            this.optSingleLine.Text = "Single line description";
            this.optSingleLine.UseVisualStyleBackColor = true;
            this.optSingleLine.CheckedChanged += new System.EventHandler(this.optSingleLine_CheckedChanged);
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(170, 560);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 23);
            this.cmdOK.TabIndex = 1;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(270, 560);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 2;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // frmProperties
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(506, 595);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProperties";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Properties";
            this.Load += new System.EventHandler(this.frmProperties_Load);
            this.Shown += new System.EventHandler(this.frmProperties_Shown);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.gboxOCR.ResumeLayout(false);
            this.gboxOCR.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.gboxRowPartition.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraLineDataRules)).EndInit();
            this.gboxEntitySep.ResumeLayout(false);
            this.gboxEntitySep.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox gboxOCR;
        private System.Windows.Forms.CheckBox chkFlattenDuplex;
        private System.Windows.Forms.RadioButton optOCRFrontBack;
        private System.Windows.Forms.RadioButton optOCRAll;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.CheckBox chkLineItems;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.GroupBox gboxRowPartition;
        private System.Windows.Forms.GroupBox gboxEntitySep;
        private System.Windows.Forms.CheckBox chkHeader;
        private System.Windows.Forms.RadioButton optMultiLine;
        private System.Windows.Forms.RadioButton optSingleLine;
        private System.Windows.Forms.CheckBox chkFooter;
        private System.Windows.Forms.CheckBox chkDetailsInFtr;
        private System.Windows.Forms.CheckBox chkDiscardFtr;
        private System.Windows.Forms.CheckBox chkDiscardHdr;
        private System.Windows.Forms.ComboBox cbMultiLinePitch;
        private System.Windows.Forms.ComboBox cbEntityPitch;
        private System.Windows.Forms.Label lblMultiLinePitch;
        private System.Windows.Forms.Label lblEntityPitch;
        private System.Windows.Forms.Label lblpxlsentity;
        private System.Windows.Forms.Label lblpxlsmultiline;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button cmdHdrMultiCondition;
        private System.Windows.Forms.ComboBox cbHdrSingleCondition;
        private System.Windows.Forms.RadioButton optHdrMultiCondition;
        private System.Windows.Forms.RadioButton optHdrSingleCondition;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button cmdFtrMultiCondition;
        private System.Windows.Forms.ComboBox cbFtrSingleCondition;
        private System.Windows.Forms.RadioButton optFtrMultiCondition;
        private System.Windows.Forms.RadioButton optFtrSingleCondition;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraLineDataRules;
        private System.Windows.Forms.Button btnAddRule;
        private System.Windows.Forms.Button btnDeleteRule;
    }
}
