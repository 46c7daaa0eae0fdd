namespace OilLabData
{
    partial class ucSetup
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucSetup));
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] { "", "1", "2" }, -1);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] { "", "21", "22" }, -1);
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new string[] { "", "1", "2" }, -1);
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new string[] { "", "21", "22" }, -1);
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new string[] { "", "1", "2" }, -1);
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(new string[] { "", "21", "22" }, -1);
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new string[] { "", "1", "2" }, -1);
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new string[] { "", "21", "22" }, -1);
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tpReport = new System.Windows.Forms.TabPage();
            this.gbCustomizeReport = new System.Windows.Forms.GroupBox();
            this.cbLargeLogo = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cmdBrowseFile = new System.Windows.Forms.Button();
            this.tbReport6 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbReport5 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbReport4 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbReport3 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbReport2 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbReport1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbReport0 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tpReportDB = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cmdBrowseFileDB = new System.Windows.Forms.Button();
            this.tbReport13 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbReport12 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbReport11 = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tbReport10 = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.tbReport9 = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.tbReport8 = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.tbReport7 = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.tpSystem = new System.Windows.Forms.TabPage();
            this.cbTrendAlarm = new System.Windows.Forms.CheckBox();
            this.cb3Color = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.picStart = new System.Windows.Forms.PictureBox();
            this.tbSinceDate = new System.Windows.Forms.TextBox();
            this.rbSinceDate = new System.Windows.Forms.RadioButton();
            this.tbLastCount = new System.Windows.Forms.TextBox();
            this.rbLast = new System.Windows.Forms.RadioButton();
            this.rbAllSamples = new System.Windows.Forms.RadioButton();
            this.tpSQL = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rbModeSQL = new System.Windows.Forms.RadioButton();
            this.rbModeWindows = new System.Windows.Forms.RadioButton();
            this.label21 = new System.Windows.Forms.Label();
            this.gbUserName = new System.Windows.Forms.GroupBox();
            this.tbPassWord = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.tbUserName = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.ServerNamesComboBox = new System.Windows.Forms.ComboBox();
            this.label17 = new System.Windows.Forms.Label();
            this.cbSQLServer = new System.Windows.Forms.CheckBox();
            this.tbSeverity = new System.Windows.Forms.TabPage();
            this.cbShowSev = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.tbSevText0 = new System.Windows.Forms.TextBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.tbSevText1 = new System.Windows.Forms.TextBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.tbSevText2 = new System.Windows.Forms.TextBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.tbSevText3 = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tbSevText4 = new System.Windows.Forms.TextBox();
            this.tpLabels = new System.Windows.Forms.TabPage();
            this.tbDefPrinter = new System.Windows.Forms.TextBox();
            this.cmdDefPrinter = new System.Windows.Forms.Button();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.cBoxLabel = new System.Windows.Forms.ComboBox();
            this.label20 = new System.Windows.Forms.Label();
            this.tbLabel7 = new System.Windows.Forms.TextBox();
            this.lblLabel8 = new System.Windows.Forms.Label();
            this.udLabel7 = new System.Windows.Forms.NumericUpDown();
            this.tbLabel6 = new System.Windows.Forms.TextBox();
            this.lblLabel7 = new System.Windows.Forms.Label();
            this.udLabel6 = new System.Windows.Forms.NumericUpDown();
            this.tbLabel5 = new System.Windows.Forms.TextBox();
            this.lblLabel6 = new System.Windows.Forms.Label();
            this.udLabel5 = new System.Windows.Forms.NumericUpDown();
            this.tbLabel4 = new System.Windows.Forms.TextBox();
            this.lblLabel5 = new System.Windows.Forms.Label();
            this.udLabel4 = new System.Windows.Forms.NumericUpDown();
            this.tbLabel3 = new System.Windows.Forms.TextBox();
            this.lblLabel4 = new System.Windows.Forms.Label();
            this.udLabel3 = new System.Windows.Forms.NumericUpDown();
            this.tbLabel2 = new System.Windows.Forms.TextBox();
            this.lblLabel3 = new System.Windows.Forms.Label();
            this.udLabel2 = new System.Windows.Forms.NumericUpDown();
            this.tbLabel1 = new System.Windows.Forms.TextBox();
            this.lblLabel2 = new System.Windows.Forms.Label();
            this.udLabel1 = new System.Windows.Forms.NumericUpDown();
            this.tbLabel0 = new System.Windows.Forms.TextBox();
            this.lblLabel1 = new System.Windows.Forms.Label();
            this.udLabel0 = new System.Windows.Forms.NumericUpDown();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.tbCustID = new System.Windows.Forms.TextBox();
            this.cbBarcode11 = new System.Windows.Forms.CheckBox();
            this.cbBarcode10 = new System.Windows.Forms.CheckBox();
            this.cbBarcode9 = new System.Windows.Forms.CheckBox();
            this.cbBarcode8 = new System.Windows.Forms.CheckBox();
            this.cbBarcode7 = new System.Windows.Forms.CheckBox();
            this.cbBarcode6 = new System.Windows.Forms.CheckBox();
            this.cbBarcode5 = new System.Windows.Forms.CheckBox();
            this.cbBarcode4 = new System.Windows.Forms.CheckBox();
            this.cbBarcode3 = new System.Windows.Forms.CheckBox();
            this.cbBarcode2 = new System.Windows.Forms.CheckBox();
            this.cbBarcode1 = new System.Windows.Forms.CheckBox();
            this.cbBarcode0 = new System.Windows.Forms.CheckBox();
            this.tpMisc = new System.Windows.Forms.TabPage();
            this.cbDisplayRef = new System.Windows.Forms.CheckBox();
            this.cbDisplayUnits = new System.Windows.Forms.CheckBox();
            this.cbReportStyle = new System.Windows.Forms.CheckBox();
            this.cbCsiTvector = new System.Windows.Forms.CheckBox();
            this.cbNewISO = new System.Windows.Forms.CheckBox();
            this.tpRefOils = new System.Windows.Forms.TabPage();
            this.cmdUpdate = new System.Windows.Forms.Button();
            this.cmdDeleteRef = new System.Windows.Forms.Button();
            this.lvRefs = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.cmdAddRef = new System.Windows.Forms.Button();
            this.tpComm = new System.Windows.Forms.TabPage();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.fgSerial = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.tpUsers = new System.Windows.Forms.TabPage();
            this.lvUserDBs = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.lvDatabases = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.cmdRemoveFromUser = new System.Windows.Forms.Button();
            this.cmdAddToUser = new System.Windows.Forms.Button();
            this.cmdAddDatabase = new System.Windows.Forms.Button();
            this.cmdDeleteUser = new System.Windows.Forms.Button();
            this.lvUsers = new System.Windows.Forms.ListView();
            this.Users = new System.Windows.Forms.ColumnHeader();
            this.cmdAddUser = new System.Windows.Forms.Button();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.printDlg = new System.Windows.Forms.PrintDialog();
            this.CommTest = new System.IO.Ports.SerialPort(this.components);
            this.tabControl.SuspendLayout();
            this.tpReport.SuspendLayout();
            this.gbCustomizeReport.SuspendLayout();
            this.tpReportDB.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tpSystem.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStart)).BeginInit();
            this.tpSQL.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.gbUserName.SuspendLayout();
            this.tbSeverity.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tpLabels.SuspendLayout();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udLabel7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udLabel6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udLabel5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udLabel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udLabel0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            this.groupBox5.SuspendLayout();
            this.tpMisc.SuspendLayout();
            this.tpRefOils.SuspendLayout();
            this.tpComm.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgSerial)).BeginInit();
            this.tpUsers.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControl.Controls.Add(this.tpReport);
            this.tabControl.Controls.Add(this.tpReportDB);
            this.tabControl.Controls.Add(this.tpSystem);
            this.tabControl.Controls.Add(this.tpSQL);
            this.tabControl.Controls.Add(this.tbSeverity);
            this.tabControl.Controls.Add(this.tpLabels);
            this.tabControl.Controls.Add(this.tpMisc);
            this.tabControl.Controls.Add(this.tpRefOils);
            this.tabControl.Controls.Add(this.tpComm);
            this.tabControl.Controls.Add(this.tpUsers);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(792, 560);
            this.tabControl.TabIndex = 0;
            this.tabControl.TabIndexChanged += new System.EventHandler(this.tabControl_TabIndexChanged);
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_TabIndexChanged);
            // 
            // tpReport
            // 
            this.tpReport.Controls.Add(this.gbCustomizeReport);
            this.tpReport.Location = new System.Drawing.Point(4, 4);
            this.tpReport.Name = "tpReport";
            this.tpReport.Size = new System.Drawing.Size(784, 534);
            this.tpReport.TabIndex = 0;
            this.tpReport.Text = "Report - Global";
            this.tpReport.UseVisualStyleBackColor = true;
            // 
            // gbCustomizeReport
            // 
            this.gbCustomizeReport.Controls.Add(this.cbLargeLogo);
            this.gbCustomizeReport.Controls.Add(this.label8);
            this.gbCustomizeReport.Controls.Add(this.cmdBrowseFile);
            this.gbCustomizeReport.Controls.Add(this.tbReport6);
            this.gbCustomizeReport.Controls.Add(this.label7);
            this.gbCustomizeReport.Controls.Add(this.tbReport5);
            this.gbCustomizeReport.Controls.Add(this.label6);
            this.gbCustomizeReport.Controls.Add(this.tbReport4);
            this.gbCustomizeReport.Controls.Add(this.label5);
            this.gbCustomizeReport.Controls.Add(this.tbReport3);
            this.gbCustomizeReport.Controls.Add(this.label4);
            this.gbCustomizeReport.Controls.Add(this.tbReport2);
            this.gbCustomizeReport.Controls.Add(this.label3);
            this.gbCustomizeReport.Controls.Add(this.tbReport1);
            this.gbCustomizeReport.Controls.Add(this.label2);
            this.gbCustomizeReport.Controls.Add(this.tbReport0);
            this.gbCustomizeReport.Controls.Add(this.label1);
            this.gbCustomizeReport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbCustomizeReport.Location = new System.Drawing.Point(8, 8);
            this.gbCustomizeReport.Name = "gbCustomizeReport";
            this.gbCustomizeReport.Size = new System.Drawing.Size(560, 326);
            this.gbCustomizeReport.TabIndex = 0;
            this.gbCustomizeReport.TabStop = false;
            this.gbCustomizeReport.Text = "Customize Reports";
            // 
            // cbLargeLogo
            // 
            this.cbLargeLogo.AutoSize = true;
            this.cbLargeLogo.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbLargeLogo.Location = new System.Drawing.Point(132, 252);
            this.cbLargeLogo.Name = "cbLargeLogo";
            this.cbLargeLogo.Size = new System.Drawing.Size(90, 17);
            this.cbLargeLogo.TabIndex = 16;
            this.cbLargeLogo.Text = "Large Logo";
            this.cbLargeLogo.UseVisualStyleBackColor = true;
            this.cbLargeLogo.CheckedChanged += new System.EventHandler(this.cbLargeLogo_CheckedChanged);
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(31, 282);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(512, 32);
            this.label8.TabIndex = 15;
            this.label8.Text = "Customize Global Report Settings";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmdBrowseFile
            // 
            this.cmdBrowseFile.Location = new System.Drawing.Point(512, 184);
            this.cmdBrowseFile.Name = "cmdBrowseFile";
            this.cmdBrowseFile.Size = new System.Drawing.Size(24, 24);
            this.cmdBrowseFile.TabIndex = 14;
            this.cmdBrowseFile.Text = "...";
            this.cmdBrowseFile.Click += new System.EventHandler(this.cmdBrowseFile_Click);
            // 
            // tbReport6
            // 
            this.tbReport6.Location = new System.Drawing.Point(200, 216);
            this.tbReport6.Name = "tbReport6";
            this.tbReport6.Size = new System.Drawing.Size(296, 20);
            this.tbReport6.TabIndex = 13;
            this.tbReport6.TextChanged += new System.EventHandler(this.tbReport6_TextChanged);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(32, 216);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(160, 24);
            this.label7.TabIndex = 12;
            this.label7.Text = "Report Footer:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbReport5
            // 
            this.tbReport5.Location = new System.Drawing.Point(200, 184);
            this.tbReport5.Name = "tbReport5";
            this.tbReport5.Size = new System.Drawing.Size(296, 20);
            this.tbReport5.TabIndex = 11;
            this.tbReport5.TextChanged += new System.EventHandler(this.tbReport5_TextChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(32, 184);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(160, 24);
            this.label6.TabIndex = 10;
            this.label6.Text = "Logo Bitmap:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbReport4
            // 
            this.tbReport4.Location = new System.Drawing.Point(200, 152);
            this.tbReport4.Name = "tbReport4";
            this.tbReport4.Size = new System.Drawing.Size(296, 20);
            this.tbReport4.TabIndex = 9;
            this.tbReport4.TextChanged += new System.EventHandler(this.tbReport4_TextChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(32, 152);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(160, 24);
            this.label5.TabIndex = 8;
            this.label5.Text = "E Mail:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbReport3
            // 
            this.tbReport3.Location = new System.Drawing.Point(200, 120);
            this.tbReport3.Name = "tbReport3";
            this.tbReport3.Size = new System.Drawing.Size(296, 20);
            this.tbReport3.TabIndex = 7;
            this.tbReport3.TextChanged += new System.EventHandler(this.tbReport3_TextChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(32, 120);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(160, 24);
            this.label4.TabIndex = 6;
            this.label4.Text = "Telephone:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbReport2
            // 
            this.tbReport2.Location = new System.Drawing.Point(200, 88);
            this.tbReport2.Name = "tbReport2";
            this.tbReport2.Size = new System.Drawing.Size(296, 20);
            this.tbReport2.TabIndex = 5;
            this.tbReport2.TextChanged += new System.EventHandler(this.tbReport2_TextChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(32, 88);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(160, 24);
            this.label3.TabIndex = 4;
            this.label3.Text = "Address:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbReport1
            // 
            this.tbReport1.Location = new System.Drawing.Point(200, 56);
            this.tbReport1.Name = "tbReport1";
            this.tbReport1.Size = new System.Drawing.Size(296, 20);
            this.tbReport1.TabIndex = 3;
            this.tbReport1.TextChanged += new System.EventHandler(this.tbReport1_TextChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(32, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(160, 24);
            this.label2.TabIndex = 2;
            this.label2.Text = "Address:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbReport0
            // 
            this.tbReport0.Location = new System.Drawing.Point(200, 24);
            this.tbReport0.Name = "tbReport0";
            this.tbReport0.Size = new System.Drawing.Size(296, 20);
            this.tbReport0.TabIndex = 1;
            this.tbReport0.TextChanged += new System.EventHandler(this.tbReport0_TextChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(32, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(160, 24);
            this.label1.TabIndex = 0;
            this.label1.Text = "Company Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tpReportDB
            // 
            this.tpReportDB.Controls.Add(this.groupBox1);
            this.tpReportDB.Location = new System.Drawing.Point(4, 4);
            this.tpReportDB.Name = "tpReportDB";
            this.tpReportDB.Size = new System.Drawing.Size(784, 534);
            this.tpReportDB.TabIndex = 1;
            this.tpReportDB.Text = "Report - DB";
            this.tpReportDB.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.cmdBrowseFileDB);
            this.groupBox1.Controls.Add(this.tbReport13);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.tbReport12);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.tbReport11);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.tbReport10);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.tbReport9);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.tbReport8);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.tbReport7);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(560, 304);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Customize Reports";
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(32, 256);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(512, 32);
            this.label9.TabIndex = 15;
            this.label9.Text = "Customize DB Specific Report Settings";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmdBrowseFileDB
            // 
            this.cmdBrowseFileDB.Location = new System.Drawing.Point(512, 184);
            this.cmdBrowseFileDB.Name = "cmdBrowseFileDB";
            this.cmdBrowseFileDB.Size = new System.Drawing.Size(24, 24);
            this.cmdBrowseFileDB.TabIndex = 14;
            this.cmdBrowseFileDB.Text = "...";
            this.cmdBrowseFileDB.Click += new System.EventHandler(this.cmdBrowseFile_ClickDB);
            // 
            // tbReport13
            // 
            this.tbReport13.Location = new System.Drawing.Point(200, 216);
            this.tbReport13.Name = "tbReport13";
            this.tbReport13.Size = new System.Drawing.Size(296, 20);
            this.tbReport13.TabIndex = 13;
            this.tbReport13.TextChanged += new System.EventHandler(this.tbReport13_TextChanged);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(32, 216);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(160, 24);
            this.label10.TabIndex = 12;
            this.label10.Text = "Report Footer:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbReport12
            // 
            this.tbReport12.Location = new System.Drawing.Point(200, 184);
            this.tbReport12.Name = "tbReport12";
            this.tbReport12.Size = new System.Drawing.Size(296, 20);
            this.tbReport12.TabIndex = 11;
            this.tbReport12.TextChanged += new System.EventHandler(this.tbReport12_TextChanged);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(32, 184);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(160, 24);
            this.label11.TabIndex = 10;
            this.label11.Text = "Logo Bitmap:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbReport11
            // 
            this.tbReport11.Location = new System.Drawing.Point(200, 152);
            this.tbReport11.Name = "tbReport11";
            this.tbReport11.Size = new System.Drawing.Size(296, 20);
            this.tbReport11.TabIndex = 9;
            this.tbReport11.TextChanged += new System.EventHandler(this.tbReport11_TextChanged);
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(32, 152);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(160, 24);
            this.label12.TabIndex = 8;
            this.label12.Text = "E Mail:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbReport10
            // 
            this.tbReport10.Location = new System.Drawing.Point(200, 120);
            this.tbReport10.Name = "tbReport10";
            this.tbReport10.Size = new System.Drawing.Size(296, 20);
            this.tbReport10.TabIndex = 7;
            this.tbReport10.TextChanged += new System.EventHandler(this.tbReport10_TextChanged);
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(32, 120);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(160, 24);
            this.label13.TabIndex = 6;
            this.label13.Text = "Telephone:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbReport9
            // 
            this.tbReport9.Location = new System.Drawing.Point(200, 88);
            this.tbReport9.Name = "tbReport9";
            this.tbReport9.Size = new System.Drawing.Size(296, 20);
            this.tbReport9.TabIndex = 5;
            this.tbReport9.TextChanged += new System.EventHandler(this.tbReport9_TextChanged);
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(32, 88);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(160, 24);
            this.label14.TabIndex = 4;
            this.label14.Text = "Address:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbReport8
            // 
            this.tbReport8.Location = new System.Drawing.Point(200, 56);
            this.tbReport8.Name = "tbReport8";
            this.tbReport8.Size = new System.Drawing.Size(296, 20);
            this.tbReport8.TabIndex = 3;
            this.tbReport8.TextChanged += new System.EventHandler(this.tbReport8_TextChanged);
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(32, 56);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(160, 24);
            this.label15.TabIndex = 2;
            this.label15.Text = "Address:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbReport7
            // 
            this.tbReport7.Location = new System.Drawing.Point(200, 24);
            this.tbReport7.Name = "tbReport7";
            this.tbReport7.Size = new System.Drawing.Size(296, 20);
            this.tbReport7.TabIndex = 1;
            this.tbReport7.TextChanged += new System.EventHandler(this.tbReport7_TextChanged);
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(32, 24);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(160, 24);
            this.label16.TabIndex = 0;
            this.label16.Text = "Company Name:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tpSystem
            // 
            this.tpSystem.Controls.Add(this.cbTrendAlarm);
            this.tpSystem.Controls.Add(this.cb3Color);
            this.tpSystem.Controls.Add(this.groupBox2);
            this.tpSystem.Location = new System.Drawing.Point(4, 4);
            this.tpSystem.Name = "tpSystem";
            this.tpSystem.Size = new System.Drawing.Size(784, 534);
            this.tpSystem.TabIndex = 2;
            this.tpSystem.Text = "Trend";
            this.tpSystem.UseVisualStyleBackColor = true;
            // 
            // cbTrendAlarm
            // 
            this.cbTrendAlarm.Location = new System.Drawing.Point(8, 174);
            this.cbTrendAlarm.Name = "cbTrendAlarm";
            this.cbTrendAlarm.Size = new System.Drawing.Size(208, 24);
            this.cbTrendAlarm.TabIndex = 3;
            this.cbTrendAlarm.Text = "Display Plot Alarms";
            this.cbTrendAlarm.CheckedChanged += new System.EventHandler(this.cbTrendAlarm_CheckedChanged);
            // 
            // cb3Color
            // 
            this.cb3Color.Location = new System.Drawing.Point(8, 8);
            this.cb3Color.Name = "cb3Color";
            this.cb3Color.Size = new System.Drawing.Size(208, 24);
            this.cb3Color.TabIndex = 2;
            this.cb3Color.Text = "3 Alarm Colors";
            this.cb3Color.CheckedChanged += new System.EventHandler(this.cb3Color_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.picStart);
            this.groupBox2.Controls.Add(this.tbSinceDate);
            this.groupBox2.Controls.Add(this.rbSinceDate);
            this.groupBox2.Controls.Add(this.tbLastCount);
            this.groupBox2.Controls.Add(this.rbLast);
            this.groupBox2.Controls.Add(this.rbAllSamples);
            this.groupBox2.Location = new System.Drawing.Point(8, 40);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(224, 128);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Trend Plot Display";
            // 
            // picStart
            // 
            this.picStart.Image = ((System.Drawing.Image)(resources.GetObject("picStart.Image")));
            this.picStart.Location = new System.Drawing.Point(184, 88);
            this.picStart.Name = "picStart";
            this.picStart.Size = new System.Drawing.Size(24, 24);
            this.picStart.TabIndex = 5;
            this.picStart.TabStop = false;
            this.picStart.Click += new System.EventHandler(this.picStart_Click);
            // 
            // tbSinceDate
            // 
            this.tbSinceDate.Location = new System.Drawing.Point(96, 88);
            this.tbSinceDate.Name = "tbSinceDate";
            this.tbSinceDate.Size = new System.Drawing.Size(80, 20);
            this.tbSinceDate.TabIndex = 4;
            this.tbSinceDate.TextChanged += new System.EventHandler(this.tbSinceDate_TextChanged);
            // 
            // rbSinceDate
            // 
            this.rbSinceDate.Location = new System.Drawing.Point(16, 88);
            this.rbSinceDate.Name = "rbSinceDate";
            this.rbSinceDate.Size = new System.Drawing.Size(88, 24);
            this.rbSinceDate.TabIndex = 3;
            this.rbSinceDate.Text = "Since Date:";
            this.rbSinceDate.CheckedChanged += new System.EventHandler(this.rbSinceDate_CheckedChanged);
            // 
            // tbLastCount
            // 
            this.tbLastCount.Location = new System.Drawing.Point(72, 56);
            this.tbLastCount.Name = "tbLastCount";
            this.tbLastCount.Size = new System.Drawing.Size(32, 20);
            this.tbLastCount.TabIndex = 2;
            this.tbLastCount.Text = "0";
            this.tbLastCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tbLastCount.TextChanged += new System.EventHandler(this.tbLastCount_TextChanged);
            // 
            // rbLast
            // 
            this.rbLast.Location = new System.Drawing.Point(16, 56);
            this.rbLast.Name = "rbLast";
            this.rbLast.Size = new System.Drawing.Size(48, 24);
            this.rbLast.TabIndex = 1;
            this.rbLast.Text = "Last:";
            this.rbLast.CheckedChanged += new System.EventHandler(this.rbLast_CheckedChanged);
            // 
            // rbAllSamples
            // 
            this.rbAllSamples.Checked = true;
            this.rbAllSamples.Location = new System.Drawing.Point(16, 24);
            this.rbAllSamples.Name = "rbAllSamples";
            this.rbAllSamples.Size = new System.Drawing.Size(152, 24);
            this.rbAllSamples.TabIndex = 0;
            this.rbAllSamples.TabStop = true;
            this.rbAllSamples.Text = "All Samples";
            this.rbAllSamples.CheckedChanged += new System.EventHandler(this.rbAllSamples_CheckedChanged);
            // 
            // tpSQL
            // 
            this.tpSQL.Controls.Add(this.groupBox3);
            this.tpSQL.Location = new System.Drawing.Point(4, 4);
            this.tpSQL.Name = "tpSQL";
            this.tpSQL.Size = new System.Drawing.Size(784, 534);
            this.tpSQL.TabIndex = 3;
            this.tpSQL.Text = "SQL Server";
            this.tpSQL.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rbModeSQL);
            this.groupBox3.Controls.Add(this.rbModeWindows);
            this.groupBox3.Controls.Add(this.label21);
            this.groupBox3.Controls.Add(this.gbUserName);
            this.groupBox3.Controls.Add(this.ServerNamesComboBox);
            this.groupBox3.Controls.Add(this.label17);
            this.groupBox3.Controls.Add(this.cbSQLServer);
            this.groupBox3.Location = new System.Drawing.Point(13, 13);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(453, 260);
            this.groupBox3.TabIndex = 5;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "SQL Server";
            // 
            // rbModeSQL
            // 
            this.rbModeSQL.AutoSize = true;
            this.rbModeSQL.Location = new System.Drawing.Point(19, 131);
            this.rbModeSQL.Name = "rbModeSQL";
            this.rbModeSQL.Size = new System.Drawing.Size(248, 17);
            this.rbModeSQL.TabIndex = 12;
            this.rbModeSQL.Text = "SQL Server and Windows Authentication mode";
            this.rbModeSQL.UseVisualStyleBackColor = true;
            // 
            // rbModeWindows
            // 
            this.rbModeWindows.AutoSize = true;
            this.rbModeWindows.Checked = true;
            this.rbModeWindows.Location = new System.Drawing.Point(19, 108);
            this.rbModeWindows.Name = "rbModeWindows";
            this.rbModeWindows.Size = new System.Drawing.Size(169, 17);
            this.rbModeWindows.TabIndex = 11;
            this.rbModeWindows.TabStop = true;
            this.rbModeWindows.Text = "Windows Authentication mode";
            this.rbModeWindows.UseVisualStyleBackColor = true;
            this.rbModeWindows.CheckedChanged += new System.EventHandler(this.rbModeWindows_CheckedChanged);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(18, 81);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(109, 13);
            this.label21.TabIndex = 10;
            this.label21.Text = "Server Authentication";
            // 
            // gbUserName
            // 
            this.gbUserName.Controls.Add(this.tbPassWord);
            this.gbUserName.Controls.Add(this.label19);
            this.gbUserName.Controls.Add(this.tbUserName);
            this.gbUserName.Controls.Add(this.label18);
            this.gbUserName.Location = new System.Drawing.Point(21, 164);
            this.gbUserName.Name = "gbUserName";
            this.gbUserName.Size = new System.Drawing.Size(360, 76);
            this.gbUserName.TabIndex = 9;
            this.gbUserName.TabStop = false;
            this.gbUserName.Text = "SQL Server account for SQL Server Authentication mode";
            // 
            // tbPassWord
            // 
            this.tbPassWord.Location = new System.Drawing.Point(94, 45);
            this.tbPassWord.Name = "tbPassWord";
            this.tbPassWord.PasswordChar = '*';
            this.tbPassWord.Size = new System.Drawing.Size(154, 20);
            this.tbPassWord.TabIndex = 3;
            this.tbPassWord.TextChanged += new System.EventHandler(this.tbPassword_TextChanged);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(16, 48);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(56, 13);
            this.label19.TabIndex = 2;
            this.label19.Text = "Password:";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbUserName
            // 
            this.tbUserName.Location = new System.Drawing.Point(94, 19);
            this.tbUserName.Name = "tbUserName";
            this.tbUserName.Size = new System.Drawing.Size(154, 20);
            this.tbUserName.TabIndex = 1;
            this.tbUserName.TextChanged += new System.EventHandler(this.tbUserName_TextChanged);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(16, 22);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(63, 13);
            this.label18.TabIndex = 0;
            this.label18.Text = "User Name:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ServerNamesComboBox
            // 
            this.ServerNamesComboBox.FormattingEnabled = true;
            this.ServerNamesComboBox.Location = new System.Drawing.Point(91, 48);
            this.ServerNamesComboBox.Name = "ServerNamesComboBox";
            this.ServerNamesComboBox.Size = new System.Drawing.Size(294, 21);
            this.ServerNamesComboBox.TabIndex = 8;
            this.ServerNamesComboBox.DropDown += new System.EventHandler(this.ServerNamesComboBox_DropDown);
            this.ServerNamesComboBox.TextChanged += new System.EventHandler(this.ServerNamesComboBox_TextChanged);
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(16, 48);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(80, 16);
            this.label17.TabIndex = 5;
            this.label17.Text = "Server Name:";
            // 
            // cbSQLServer
            // 
            this.cbSQLServer.Location = new System.Drawing.Point(16, 16);
            this.cbSQLServer.Name = "cbSQLServer";
            this.cbSQLServer.Size = new System.Drawing.Size(160, 24);
            this.cbSQLServer.TabIndex = 4;
            this.cbSQLServer.Text = "Use SQL Server Database";
            this.cbSQLServer.CheckedChanged += new System.EventHandler(this.cbSQLServer_CheckedChanged);
            // 
            // tbSeverity
            // 
            this.tbSeverity.Controls.Add(this.cbShowSev);
            this.tbSeverity.Controls.Add(this.groupBox4);
            this.tbSeverity.Location = new System.Drawing.Point(4, 4);
            this.tbSeverity.Name = "tbSeverity";
            this.tbSeverity.Size = new System.Drawing.Size(784, 534);
            this.tbSeverity.TabIndex = 4;
            this.tbSeverity.Text = "Severity";
            this.tbSeverity.UseVisualStyleBackColor = true;
            // 
            // cbShowSev
            // 
            this.cbShowSev.Location = new System.Drawing.Point(21, 12);
            this.cbShowSev.Name = "cbShowSev";
            this.cbShowSev.Size = new System.Drawing.Size(208, 24);
            this.cbShowSev.TabIndex = 3;
            this.cbShowSev.Text = "Display Severity";
            this.cbShowSev.CheckedChanged += new System.EventHandler(this.cbShowSev_CheckedChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.pictureBox5);
            this.groupBox4.Controls.Add(this.tbSevText0);
            this.groupBox4.Controls.Add(this.pictureBox4);
            this.groupBox4.Controls.Add(this.tbSevText1);
            this.groupBox4.Controls.Add(this.pictureBox3);
            this.groupBox4.Controls.Add(this.tbSevText2);
            this.groupBox4.Controls.Add(this.pictureBox2);
            this.groupBox4.Controls.Add(this.tbSevText3);
            this.groupBox4.Controls.Add(this.pictureBox1);
            this.groupBox4.Controls.Add(this.tbSevText4);
            this.groupBox4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox4.Location = new System.Drawing.Point(21, 42);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(320, 211);
            this.groupBox4.TabIndex = 2;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Severity Level";
            // 
            // pictureBox5
            // 
            this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
            this.pictureBox5.Location = new System.Drawing.Point(23, 164);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(28, 24);
            this.pictureBox5.TabIndex = 24;
            this.pictureBox5.TabStop = false;
            // 
            // tbSevText0
            // 
            this.tbSevText0.Location = new System.Drawing.Point(66, 164);
            this.tbSevText0.Name = "tbSevText0";
            this.tbSevText0.Size = new System.Drawing.Size(212, 20);
            this.tbSevText0.TabIndex = 23;
            this.tbSevText0.TextChanged += new System.EventHandler(this.tbSevText0_TextChanged);
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
            this.pictureBox4.Location = new System.Drawing.Point(23, 129);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(28, 24);
            this.pictureBox4.TabIndex = 22;
            this.pictureBox4.TabStop = false;
            // 
            // tbSevText1
            // 
            this.tbSevText1.Location = new System.Drawing.Point(66, 129);
            this.tbSevText1.Name = "tbSevText1";
            this.tbSevText1.Size = new System.Drawing.Size(212, 20);
            this.tbSevText1.TabIndex = 21;
            this.tbSevText1.TextChanged += new System.EventHandler(this.tbSevText1_TextChanged);
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.Location = new System.Drawing.Point(23, 94);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(28, 24);
            this.pictureBox3.TabIndex = 20;
            this.pictureBox3.TabStop = false;
            // 
            // tbSevText2
            // 
            this.tbSevText2.Location = new System.Drawing.Point(66, 94);
            this.tbSevText2.Name = "tbSevText2";
            this.tbSevText2.Size = new System.Drawing.Size(212, 20);
            this.tbSevText2.TabIndex = 19;
            this.tbSevText2.TextChanged += new System.EventHandler(this.tbSevText2_TextChanged);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(23, 59);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(28, 24);
            this.pictureBox2.TabIndex = 18;
            this.pictureBox2.TabStop = false;
            // 
            // tbSevText3
            // 
            this.tbSevText3.Location = new System.Drawing.Point(66, 59);
            this.tbSevText3.Name = "tbSevText3";
            this.tbSevText3.Size = new System.Drawing.Size(212, 20);
            this.tbSevText3.TabIndex = 17;
            this.tbSevText3.TextChanged += new System.EventHandler(this.tbSevText3_TextChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(23, 24);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(28, 24);
            this.pictureBox1.TabIndex = 16;
            this.pictureBox1.TabStop = false;
            // 
            // tbSevText4
            // 
            this.tbSevText4.Location = new System.Drawing.Point(66, 24);
            this.tbSevText4.Name = "tbSevText4";
            this.tbSevText4.Size = new System.Drawing.Size(212, 20);
            this.tbSevText4.TabIndex = 1;
            this.tbSevText4.TextChanged += new System.EventHandler(this.tbSevText4_TextChanged);
            // 
            // tpLabels
            // 
            this.tpLabels.Controls.Add(this.tbDefPrinter);
            this.tpLabels.Controls.Add(this.cmdDefPrinter);
            this.tpLabels.Controls.Add(this.groupBox6);
            this.tpLabels.Controls.Add(this.groupBox5);
            this.tpLabels.Location = new System.Drawing.Point(4, 4);
            this.tpLabels.Name = "tpLabels";
            this.tpLabels.Size = new System.Drawing.Size(784, 534);
            this.tpLabels.TabIndex = 5;
            this.tpLabels.Text = "Labels";
            this.tpLabels.UseVisualStyleBackColor = true;
            // 
            // tbDefPrinter
            // 
            this.tbDefPrinter.Location = new System.Drawing.Point(284, 464);
            this.tbDefPrinter.Name = "tbDefPrinter";
            this.tbDefPrinter.Size = new System.Drawing.Size(237, 20);
            this.tbDefPrinter.TabIndex = 3;
            this.tbDefPrinter.TextChanged += new System.EventHandler(this.tbDefPrinter_TextChanged);
            // 
            // cmdDefPrinter
            // 
            this.cmdDefPrinter.Location = new System.Drawing.Point(9, 462);
            this.cmdDefPrinter.Name = "cmdDefPrinter";
            this.cmdDefPrinter.Size = new System.Drawing.Size(255, 21);
            this.cmdDefPrinter.TabIndex = 2;
            this.cmdDefPrinter.Text = "Label Printer (if not Windows default)";
            this.cmdDefPrinter.UseVisualStyleBackColor = true;
            this.cmdDefPrinter.Click += new System.EventHandler(this.cmdDefPrinter_Click);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.cBoxLabel);
            this.groupBox6.Controls.Add(this.label20);
            this.groupBox6.Controls.Add(this.tbLabel7);
            this.groupBox6.Controls.Add(this.lblLabel8);
            this.groupBox6.Controls.Add(this.udLabel7);
            this.groupBox6.Controls.Add(this.tbLabel6);
            this.groupBox6.Controls.Add(this.lblLabel7);
            this.groupBox6.Controls.Add(this.udLabel6);
            this.groupBox6.Controls.Add(this.tbLabel5);
            this.groupBox6.Controls.Add(this.lblLabel6);
            this.groupBox6.Controls.Add(this.udLabel5);
            this.groupBox6.Controls.Add(this.tbLabel4);
            this.groupBox6.Controls.Add(this.lblLabel5);
            this.groupBox6.Controls.Add(this.udLabel4);
            this.groupBox6.Controls.Add(this.tbLabel3);
            this.groupBox6.Controls.Add(this.lblLabel4);
            this.groupBox6.Controls.Add(this.udLabel3);
            this.groupBox6.Controls.Add(this.tbLabel2);
            this.groupBox6.Controls.Add(this.lblLabel3);
            this.groupBox6.Controls.Add(this.udLabel2);
            this.groupBox6.Controls.Add(this.tbLabel1);
            this.groupBox6.Controls.Add(this.lblLabel2);
            this.groupBox6.Controls.Add(this.udLabel1);
            this.groupBox6.Controls.Add(this.tbLabel0);
            this.groupBox6.Controls.Add(this.lblLabel1);
            this.groupBox6.Controls.Add(this.udLabel0);
            this.groupBox6.Controls.Add(this.pictureBox6);
            this.groupBox6.Location = new System.Drawing.Point(7, 119);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(513, 335);
            this.groupBox6.TabIndex = 1;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Sheet Labels! - Use Windows to set label size for single label printers";
            // 
            // cBoxLabel
            // 
            this.cBoxLabel.FormattingEnabled = true;
            this.cBoxLabel.Location = new System.Drawing.Point(153, 304);
            this.cBoxLabel.Name = "cBoxLabel";
            this.cBoxLabel.Size = new System.Drawing.Size(271, 21);
            this.cBoxLabel.TabIndex = 51;
            this.cBoxLabel.SelectedIndexChanged += new System.EventHandler(this.cBoxLabel_SelectedIndexChanged);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(93, 306);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(38, 13);
            this.label20.TabIndex = 50;
            this.label20.Text = "Labels";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbLabel7
            // 
            this.tbLabel7.Location = new System.Drawing.Point(432, 239);
            this.tbLabel7.Name = "tbLabel7";
            this.tbLabel7.Size = new System.Drawing.Size(50, 20);
            this.tbLabel7.TabIndex = 49;
            this.tbLabel7.Leave += new System.EventHandler(this.tbLabel0_Leave);
            // 
            // lblLabel8
            // 
            this.lblLabel8.AutoSize = true;
            this.lblLabel8.Location = new System.Drawing.Point(351, 243);
            this.lblLabel8.Name = "lblLabel8";
            this.lblLabel8.Size = new System.Drawing.Size(75, 13);
            this.lblLabel8.TabIndex = 48;
            this.lblLabel8.Text = "Number Down";
            this.lblLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // udLabel7
            // 
            this.udLabel7.Location = new System.Drawing.Point(488, 239);
            this.udLabel7.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.udLabel7.Name = "udLabel7";
            this.udLabel7.Size = new System.Drawing.Size(17, 20);
            this.udLabel7.TabIndex = 47;
            // 
            // tbLabel6
            // 
            this.tbLabel6.Location = new System.Drawing.Point(431, 214);
            this.tbLabel6.Name = "tbLabel6";
            this.tbLabel6.Size = new System.Drawing.Size(50, 20);
            this.tbLabel6.TabIndex = 46;
            this.tbLabel6.Leave += new System.EventHandler(this.tbLabel0_Leave);
            // 
            // lblLabel7
            // 
            this.lblLabel7.AutoSize = true;
            this.lblLabel7.Location = new System.Drawing.Point(346, 218);
            this.lblLabel7.Name = "lblLabel7";
            this.lblLabel7.Size = new System.Drawing.Size(79, 13);
            this.lblLabel7.TabIndex = 45;
            this.lblLabel7.Text = "Number Across";
            this.lblLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // udLabel6
            // 
            this.udLabel6.Location = new System.Drawing.Point(487, 214);
            this.udLabel6.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.udLabel6.Name = "udLabel6";
            this.udLabel6.Size = new System.Drawing.Size(17, 20);
            this.udLabel6.TabIndex = 44;
            // 
            // tbLabel5
            // 
            this.tbLabel5.Location = new System.Drawing.Point(257, 269);
            this.tbLabel5.Name = "tbLabel5";
            this.tbLabel5.Size = new System.Drawing.Size(50, 20);
            this.tbLabel5.TabIndex = 43;
            this.tbLabel5.Leave += new System.EventHandler(this.tbLabel0_Leave);
            // 
            // lblLabel6
            // 
            this.lblLabel6.AutoSize = true;
            this.lblLabel6.Location = new System.Drawing.Point(170, 273);
            this.lblLabel6.Name = "lblLabel6";
            this.lblLabel6.Size = new System.Drawing.Size(81, 13);
            this.lblLabel6.TabIndex = 42;
            this.lblLabel6.Text = "Horizontal Pitch";
            this.lblLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // udLabel5
            // 
            this.udLabel5.Location = new System.Drawing.Point(313, 269);
            this.udLabel5.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.udLabel5.Name = "udLabel5";
            this.udLabel5.Size = new System.Drawing.Size(17, 20);
            this.udLabel5.TabIndex = 41;
            // 
            // tbLabel4
            // 
            this.tbLabel4.Location = new System.Drawing.Point(257, 243);
            this.tbLabel4.Name = "tbLabel4";
            this.tbLabel4.Size = new System.Drawing.Size(50, 20);
            this.tbLabel4.TabIndex = 40;
            this.tbLabel4.Leave += new System.EventHandler(this.tbLabel0_Leave);
            // 
            // lblLabel5
            // 
            this.lblLabel5.AutoSize = true;
            this.lblLabel5.Location = new System.Drawing.Point(187, 247);
            this.lblLabel5.Name = "lblLabel5";
            this.lblLabel5.Size = new System.Drawing.Size(64, 13);
            this.lblLabel5.TabIndex = 39;
            this.lblLabel5.Text = "Label Width";
            this.lblLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // udLabel4
            // 
            this.udLabel4.Location = new System.Drawing.Point(313, 243);
            this.udLabel4.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.udLabel4.Name = "udLabel4";
            this.udLabel4.Size = new System.Drawing.Size(17, 20);
            this.udLabel4.TabIndex = 38;
            // 
            // tbLabel3
            // 
            this.tbLabel3.Location = new System.Drawing.Point(257, 216);
            this.tbLabel3.Name = "tbLabel3";
            this.tbLabel3.Size = new System.Drawing.Size(50, 20);
            this.tbLabel3.TabIndex = 37;
            this.tbLabel3.Leave += new System.EventHandler(this.tbLabel0_Leave);
            // 
            // lblLabel4
            // 
            this.lblLabel4.AutoSize = true;
            this.lblLabel4.Location = new System.Drawing.Point(184, 220);
            this.lblLabel4.Name = "lblLabel4";
            this.lblLabel4.Size = new System.Drawing.Size(67, 13);
            this.lblLabel4.TabIndex = 36;
            this.lblLabel4.Text = "Label Height";
            this.lblLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // udLabel3
            // 
            this.udLabel3.Location = new System.Drawing.Point(313, 216);
            this.udLabel3.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.udLabel3.Name = "udLabel3";
            this.udLabel3.Size = new System.Drawing.Size(17, 20);
            this.udLabel3.TabIndex = 35;
            // 
            // tbLabel2
            // 
            this.tbLabel2.Location = new System.Drawing.Point(81, 271);
            this.tbLabel2.Name = "tbLabel2";
            this.tbLabel2.Size = new System.Drawing.Size(50, 20);
            this.tbLabel2.TabIndex = 34;
            this.tbLabel2.Leave += new System.EventHandler(this.tbLabel0_Leave);
            // 
            // lblLabel3
            // 
            this.lblLabel3.AutoSize = true;
            this.lblLabel3.Location = new System.Drawing.Point(7, 274);
            this.lblLabel3.Name = "lblLabel3";
            this.lblLabel3.Size = new System.Drawing.Size(69, 13);
            this.lblLabel3.TabIndex = 33;
            this.lblLabel3.Text = "Vertical Pitch";
            this.lblLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // udLabel2
            // 
            this.udLabel2.Location = new System.Drawing.Point(137, 271);
            this.udLabel2.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.udLabel2.Name = "udLabel2";
            this.udLabel2.Size = new System.Drawing.Size(17, 20);
            this.udLabel2.TabIndex = 32;
            // 
            // tbLabel1
            // 
            this.tbLabel1.Location = new System.Drawing.Point(82, 243);
            this.tbLabel1.Name = "tbLabel1";
            this.tbLabel1.Size = new System.Drawing.Size(50, 20);
            this.tbLabel1.TabIndex = 31;
            this.tbLabel1.Leave += new System.EventHandler(this.tbLabel0_Leave);
            // 
            // lblLabel2
            // 
            this.lblLabel2.AutoSize = true;
            this.lblLabel2.Location = new System.Drawing.Point(13, 246);
            this.lblLabel2.Name = "lblLabel2";
            this.lblLabel2.Size = new System.Drawing.Size(63, 13);
            this.lblLabel2.TabIndex = 30;
            this.lblLabel2.Text = "Side Margin";
            this.lblLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // udLabel1
            // 
            this.udLabel1.Location = new System.Drawing.Point(138, 243);
            this.udLabel1.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.udLabel1.Name = "udLabel1";
            this.udLabel1.Size = new System.Drawing.Size(17, 20);
            this.udLabel1.TabIndex = 29;
            // 
            // tbLabel0
            // 
            this.tbLabel0.Location = new System.Drawing.Point(82, 217);
            this.tbLabel0.Name = "tbLabel0";
            this.tbLabel0.Size = new System.Drawing.Size(50, 20);
            this.tbLabel0.TabIndex = 28;
            this.tbLabel0.Leave += new System.EventHandler(this.tbLabel0_Leave);
            // 
            // lblLabel1
            // 
            this.lblLabel1.AutoSize = true;
            this.lblLabel1.Location = new System.Drawing.Point(15, 220);
            this.lblLabel1.Name = "lblLabel1";
            this.lblLabel1.Size = new System.Drawing.Size(61, 13);
            this.lblLabel1.TabIndex = 27;
            this.lblLabel1.Text = "Top Margin";
            this.lblLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // udLabel0
            // 
            this.udLabel0.Location = new System.Drawing.Point(138, 217);
            this.udLabel0.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.udLabel0.Name = "udLabel0";
            this.udLabel0.Size = new System.Drawing.Size(17, 20);
            this.udLabel0.TabIndex = 26;
            // 
            // pictureBox6
            // 
            this.pictureBox6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox6.Image = global::OilLabData.Properties.Resources.label;
            this.pictureBox6.Location = new System.Drawing.Point(13, 24);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(481, 178);
            this.pictureBox6.TabIndex = 0;
            this.pictureBox6.TabStop = false;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.tbCustID);
            this.groupBox5.Controls.Add(this.cbBarcode11);
            this.groupBox5.Controls.Add(this.cbBarcode10);
            this.groupBox5.Controls.Add(this.cbBarcode9);
            this.groupBox5.Controls.Add(this.cbBarcode8);
            this.groupBox5.Controls.Add(this.cbBarcode7);
            this.groupBox5.Controls.Add(this.cbBarcode6);
            this.groupBox5.Controls.Add(this.cbBarcode5);
            this.groupBox5.Controls.Add(this.cbBarcode4);
            this.groupBox5.Controls.Add(this.cbBarcode3);
            this.groupBox5.Controls.Add(this.cbBarcode2);
            this.groupBox5.Controls.Add(this.cbBarcode1);
            this.groupBox5.Controls.Add(this.cbBarcode0);
            this.groupBox5.Location = new System.Drawing.Point(7, 9);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(514, 94);
            this.groupBox5.TabIndex = 0;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Label Fields";
            // 
            // tbCustID
            // 
            this.tbCustID.Location = new System.Drawing.Point(76, 16);
            this.tbCustID.MaxLength = 8;
            this.tbCustID.Name = "tbCustID";
            this.tbCustID.Size = new System.Drawing.Size(61, 20);
            this.tbCustID.TabIndex = 12;
            this.tbCustID.TextChanged += new System.EventHandler(this.tbCustID_TextChanged);
            // 
            // cbBarcode11
            // 
            this.cbBarcode11.AutoSize = true;
            this.cbBarcode11.Location = new System.Drawing.Point(410, 64);
            this.cbBarcode11.Name = "cbBarcode11";
            this.cbBarcode11.Size = new System.Drawing.Size(66, 17);
            this.cbBarcode11.TabIndex = 11;
            this.cbBarcode11.Text = "Barcode";
            this.cbBarcode11.UseVisualStyleBackColor = true;
            this.cbBarcode11.CheckedChanged += new System.EventHandler(this.cbBarcode0_CheckedChanged);
            // 
            // cbBarcode10
            // 
            this.cbBarcode10.AutoSize = true;
            this.cbBarcode10.Location = new System.Drawing.Point(410, 42);
            this.cbBarcode10.Name = "cbBarcode10";
            this.cbBarcode10.Size = new System.Drawing.Size(72, 17);
            this.cbBarcode10.TabIndex = 10;
            this.cbBarcode10.Text = "Oil Added";
            this.cbBarcode10.UseVisualStyleBackColor = true;
            this.cbBarcode10.CheckedChanged += new System.EventHandler(this.cbBarcode0_CheckedChanged);
            // 
            // cbBarcode9
            // 
            this.cbBarcode9.AutoSize = true;
            this.cbBarcode9.Location = new System.Drawing.Point(410, 19);
            this.cbBarcode9.Name = "cbBarcode9";
            this.cbBarcode9.Size = new System.Drawing.Size(72, 17);
            this.cbBarcode9.TabIndex = 9;
            this.cbBarcode9.Text = "Oil Usage";
            this.cbBarcode9.UseVisualStyleBackColor = true;
            this.cbBarcode9.CheckedChanged += new System.EventHandler(this.cbBarcode0_CheckedChanged);
            // 
            // cbBarcode8
            // 
            this.cbBarcode8.AutoSize = true;
            this.cbBarcode8.Location = new System.Drawing.Point(277, 64);
            this.cbBarcode8.Name = "cbBarcode8";
            this.cbBarcode8.Size = new System.Drawing.Size(79, 17);
            this.cbBarcode8.TabIndex = 8;
            this.cbBarcode8.Text = "Unit Usage";
            this.cbBarcode8.UseVisualStyleBackColor = true;
            this.cbBarcode8.CheckedChanged += new System.EventHandler(this.cbBarcode0_CheckedChanged);
            // 
            // cbBarcode7
            // 
            this.cbBarcode7.AutoSize = true;
            this.cbBarcode7.Location = new System.Drawing.Point(277, 41);
            this.cbBarcode7.Name = "cbBarcode7";
            this.cbBarcode7.Size = new System.Drawing.Size(87, 17);
            this.cbBarcode7.TabIndex = 7;
            this.cbBarcode7.Text = "Sample Date";
            this.cbBarcode7.UseVisualStyleBackColor = true;
            this.cbBarcode7.CheckedChanged += new System.EventHandler(this.cbBarcode0_CheckedChanged);
            // 
            // cbBarcode6
            // 
            this.cbBarcode6.AutoSize = true;
            this.cbBarcode6.Location = new System.Drawing.Point(277, 18);
            this.cbBarcode6.Name = "cbBarcode6";
            this.cbBarcode6.Size = new System.Drawing.Size(75, 17);
            this.cbBarcode6.TabIndex = 6;
            this.cbBarcode6.Text = "Sample ID";
            this.cbBarcode6.UseVisualStyleBackColor = true;
            this.cbBarcode6.CheckedChanged += new System.EventHandler(this.cbBarcode0_CheckedChanged);
            // 
            // cbBarcode5
            // 
            this.cbBarcode5.AutoSize = true;
            this.cbBarcode5.Location = new System.Drawing.Point(144, 64);
            this.cbBarcode5.Name = "cbBarcode5";
            this.cbBarcode5.Size = new System.Drawing.Size(80, 17);
            this.cbBarcode5.TabIndex = 5;
            this.cbBarcode5.Text = "Lab Unit ID";
            this.cbBarcode5.UseVisualStyleBackColor = true;
            this.cbBarcode5.CheckedChanged += new System.EventHandler(this.cbBarcode0_CheckedChanged);
            // 
            // cbBarcode4
            // 
            this.cbBarcode4.AutoSize = true;
            this.cbBarcode4.Location = new System.Drawing.Point(144, 41);
            this.cbBarcode4.Name = "cbBarcode4";
            this.cbBarcode4.Size = new System.Drawing.Size(50, 17);
            this.cbBarcode4.TabIndex = 4;
            this.cbBarcode4.Text = "Point";
            this.cbBarcode4.UseVisualStyleBackColor = true;
            this.cbBarcode4.CheckedChanged += new System.EventHandler(this.cbBarcode0_CheckedChanged);
            // 
            // cbBarcode3
            // 
            this.cbBarcode3.AutoSize = true;
            this.cbBarcode3.Location = new System.Drawing.Point(144, 18);
            this.cbBarcode3.Name = "cbBarcode3";
            this.cbBarcode3.Size = new System.Drawing.Size(76, 17);
            this.cbBarcode3.TabIndex = 3;
            this.cbBarcode3.Text = "Equipment";
            this.cbBarcode3.UseVisualStyleBackColor = true;
            this.cbBarcode3.CheckedChanged += new System.EventHandler(this.cbBarcode0_CheckedChanged);
            // 
            // cbBarcode2
            // 
            this.cbBarcode2.AutoSize = true;
            this.cbBarcode2.Location = new System.Drawing.Point(11, 64);
            this.cbBarcode2.Name = "cbBarcode2";
            this.cbBarcode2.Size = new System.Drawing.Size(48, 17);
            this.cbBarcode2.TabIndex = 2;
            this.cbBarcode2.Text = "Area";
            this.cbBarcode2.UseVisualStyleBackColor = true;
            this.cbBarcode2.CheckedChanged += new System.EventHandler(this.cbBarcode0_CheckedChanged);
            // 
            // cbBarcode1
            // 
            this.cbBarcode1.AutoSize = true;
            this.cbBarcode1.Location = new System.Drawing.Point(11, 41);
            this.cbBarcode1.Name = "cbBarcode1";
            this.cbBarcode1.Size = new System.Drawing.Size(72, 17);
            this.cbBarcode1.TabIndex = 1;
            this.cbBarcode1.Text = "Database";
            this.cbBarcode1.UseVisualStyleBackColor = true;
            this.cbBarcode1.CheckedChanged += new System.EventHandler(this.cbBarcode0_CheckedChanged);
            // 
            // cbBarcode0
            // 
            this.cbBarcode0.AutoSize = true;
            this.cbBarcode0.Location = new System.Drawing.Point(11, 18);
            this.cbBarcode0.Name = "cbBarcode0";
            this.cbBarcode0.Size = new System.Drawing.Size(61, 17);
            this.cbBarcode0.TabIndex = 0;
            this.cbBarcode0.Text = "Cust ID";
            this.cbBarcode0.UseVisualStyleBackColor = true;
            this.cbBarcode0.CheckedChanged += new System.EventHandler(this.cbBarcode0_CheckedChanged);
            // 
            // tpMisc
            // 
            this.tpMisc.Controls.Add(this.cbDisplayRef);
            this.tpMisc.Controls.Add(this.cbDisplayUnits);
            this.tpMisc.Controls.Add(this.cbReportStyle);
            this.tpMisc.Controls.Add(this.cbCsiTvector);
            this.tpMisc.Controls.Add(this.cbNewISO);
            this.tpMisc.Location = new System.Drawing.Point(4, 4);
            this.tpMisc.Name = "tpMisc";
            this.tpMisc.Size = new System.Drawing.Size(784, 534);
            this.tpMisc.TabIndex = 6;
            this.tpMisc.Text = "Misc.";
            this.tpMisc.UseVisualStyleBackColor = true;
            // 
            // cbDisplayRef
            // 
            this.cbDisplayRef.Location = new System.Drawing.Point(13, 132);
            this.cbDisplayRef.Name = "cbDisplayRef";
            this.cbDisplayRef.Size = new System.Drawing.Size(208, 24);
            this.cbDisplayRef.TabIndex = 7;
            this.cbDisplayRef.Text = "Display Reference Oil";
            this.cbDisplayRef.CheckedChanged += new System.EventHandler(this.cbDisplayRef_CheckedChanged);
            // 
            // cbDisplayUnits
            // 
            this.cbDisplayUnits.Location = new System.Drawing.Point(13, 102);
            this.cbDisplayUnits.Name = "cbDisplayUnits";
            this.cbDisplayUnits.Size = new System.Drawing.Size(208, 24);
            this.cbDisplayUnits.TabIndex = 6;
            this.cbDisplayUnits.Text = "Display Units";
            this.cbDisplayUnits.CheckedChanged += new System.EventHandler(this.cbDisplayUnits_CheckedChanged);
            // 
            // cbReportStyle
            // 
            this.cbReportStyle.Location = new System.Drawing.Point(13, 72);
            this.cbReportStyle.Name = "cbReportStyle";
            this.cbReportStyle.Size = new System.Drawing.Size(208, 24);
            this.cbReportStyle.TabIndex = 5;
            this.cbReportStyle.Text = "Trend Report Syle '2'";
            this.cbReportStyle.CheckedChanged += new System.EventHandler(this.cbReportStyle_CheckedChanged);
            // 
            // cbCsiTvector
            // 
            this.cbCsiTvector.Location = new System.Drawing.Point(13, 42);
            this.cbCsiTvector.Name = "cbCsiTvector";
            this.cbCsiTvector.Size = new System.Drawing.Size(208, 24);
            this.cbCsiTvector.TabIndex = 4;
            this.cbCsiTvector.Text = "Display CSI Style TriVector";
            this.cbCsiTvector.CheckedChanged += new System.EventHandler(this.cbCsiTvector_CheckedChanged);
            // 
            // cbNewISO
            // 
            this.cbNewISO.Location = new System.Drawing.Point(13, 12);
            this.cbNewISO.Name = "cbNewISO";
            this.cbNewISO.Size = new System.Drawing.Size(208, 24);
            this.cbNewISO.TabIndex = 3;
            this.cbNewISO.Text = "Display New ISO parameters";
            this.cbNewISO.CheckedChanged += new System.EventHandler(this.cbNewISO_CheckedChanged);
            // 
            // tpRefOils
            // 
            this.tpRefOils.Controls.Add(this.cmdUpdate);
            this.tpRefOils.Controls.Add(this.cmdDeleteRef);
            this.tpRefOils.Controls.Add(this.lvRefs);
            this.tpRefOils.Controls.Add(this.cmdAddRef);
            this.tpRefOils.Location = new System.Drawing.Point(4, 4);
            this.tpRefOils.Name = "tpRefOils";
            this.tpRefOils.Size = new System.Drawing.Size(784, 534);
            this.tpRefOils.TabIndex = 9;
            this.tpRefOils.Text = "Ref Oils";
            this.tpRefOils.UseVisualStyleBackColor = true;
            // 
            // cmdUpdate
            // 
            this.cmdUpdate.Location = new System.Drawing.Point(173, 13);
            this.cmdUpdate.Name = "cmdUpdate";
            this.cmdUpdate.Size = new System.Drawing.Size(110, 25);
            this.cmdUpdate.TabIndex = 7;
            this.cmdUpdate.Text = "Edit";
            this.cmdUpdate.UseVisualStyleBackColor = true;
            this.cmdUpdate.Click += new System.EventHandler(this.cmdUpdate_Click);
            // 
            // cmdDeleteRef
            // 
            this.cmdDeleteRef.Location = new System.Drawing.Point(313, 13);
            this.cmdDeleteRef.Name = "cmdDeleteRef";
            this.cmdDeleteRef.Size = new System.Drawing.Size(110, 25);
            this.cmdDeleteRef.TabIndex = 6;
            this.cmdDeleteRef.Text = "Delete";
            this.cmdDeleteRef.UseVisualStyleBackColor = true;
            this.cmdDeleteRef.Click += new System.EventHandler(this.cmdDeleteRef_Click);
            // 
            // lvRefs
            // 
            this.lvRefs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnHeader3 });
            this.lvRefs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvRefs.HideSelection = false;
            this.lvRefs.Items.AddRange(new System.Windows.Forms.ListViewItem[] { listViewItem1, listViewItem2 });
            this.lvRefs.Location = new System.Drawing.Point(35, 53);
            this.lvRefs.MultiSelect = false;
            this.lvRefs.Name = "lvRefs";
            this.lvRefs.Size = new System.Drawing.Size(431, 116);
            this.lvRefs.TabIndex = 5;
            this.lvRefs.UseCompatibleStateImageBehavior = false;
            this.lvRefs.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Width = 300;
            // 
            // cmdAddRef
            // 
            this.cmdAddRef.Location = new System.Drawing.Point(35, 13);
            this.cmdAddRef.Name = "cmdAddRef";
            this.cmdAddRef.Size = new System.Drawing.Size(110, 25);
            this.cmdAddRef.TabIndex = 4;
            this.cmdAddRef.Text = "Add";
            this.cmdAddRef.UseVisualStyleBackColor = true;
            this.cmdAddRef.Click += new System.EventHandler(this.cmdAddRef_Click);
            // 
            // tpComm
            // 
            this.tpComm.Controls.Add(this.label23);
            this.tpComm.Controls.Add(this.label22);
            this.tpComm.Controls.Add(this.fgSerial);
            this.tpComm.Location = new System.Drawing.Point(4, 4);
            this.tpComm.Name = "tpComm";
            this.tpComm.Size = new System.Drawing.Size(784, 534);
            this.tpComm.TabIndex = 8;
            this.tpComm.Text = "Com Ports";
            this.tpComm.UseVisualStyleBackColor = true;
            // 
            // label23
            // 
            this.label23.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label23.Location = new System.Drawing.Point(28, 221);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(427, 50);
            this.label23.TabIndex = 2;
            this.label23.Text = "Restart program to apply changes.";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label22.Location = new System.Drawing.Point(21, 11);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(143, 24);
            this.label22.TabIndex = 1;
            this.label22.Text = "PC Comm Ports";
            // 
            // fgSerial
            // 
            this.fgSerial.ColumnInfo = "10,1,0,0,0,85,Columns:";
            this.fgSerial.ExtendLastCol = true;
            this.fgSerial.Location = new System.Drawing.Point(25, 48);
            this.fgSerial.Name = "fgSerial";
            this.fgSerial.Rows.Count = 9;
            this.fgSerial.Rows.DefaultSize = 17;
            this.fgSerial.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.fgSerial.Size = new System.Drawing.Size(240, 158);
            this.fgSerial.TabIndex = 0;
            this.fgSerial.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgSerial_AfterEdit);
            this.fgSerial.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgSerial_BeforeEdit);
            // 
            // tpUsers
            // 
            this.tpUsers.Controls.Add(this.lvUserDBs);
            this.tpUsers.Controls.Add(this.lvDatabases);
            this.tpUsers.Controls.Add(this.cmdRemoveFromUser);
            this.tpUsers.Controls.Add(this.cmdAddToUser);
            this.tpUsers.Controls.Add(this.cmdAddDatabase);
            this.tpUsers.Controls.Add(this.cmdDeleteUser);
            this.tpUsers.Controls.Add(this.lvUsers);
            this.tpUsers.Controls.Add(this.cmdAddUser);
            this.tpUsers.Location = new System.Drawing.Point(4, 4);
            this.tpUsers.Name = "tpUsers";
            this.tpUsers.Size = new System.Drawing.Size(784, 534);
            this.tpUsers.TabIndex = 7;
            this.tpUsers.Text = "Users";
            this.tpUsers.UseVisualStyleBackColor = true;
            // 
            // lvUserDBs
            // 
            this.lvUserDBs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnHeader2 });
            this.lvUserDBs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvUserDBs.HideSelection = false;
            this.lvUserDBs.Items.AddRange(new System.Windows.Forms.ListViewItem[] { listViewItem3, listViewItem4 });
            this.lvUserDBs.Location = new System.Drawing.Point(169, 69);
            this.lvUserDBs.MultiSelect = false;
            this.lvUserDBs.Name = "lvUserDBs";
            this.lvUserDBs.Size = new System.Drawing.Size(138, 154);
            this.lvUserDBs.TabIndex = 9;
            this.lvUserDBs.UseCompatibleStateImageBehavior = false;
            this.lvUserDBs.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Width = 300;
            // 
            // lvDatabases
            // 
            this.lvDatabases.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnHeader1 });
            this.lvDatabases.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvDatabases.HideSelection = false;
            this.lvDatabases.Items.AddRange(new System.Windows.Forms.ListViewItem[] { listViewItem5, listViewItem6 });
            this.lvDatabases.Location = new System.Drawing.Point(324, 69);
            this.lvDatabases.MultiSelect = false;
            this.lvDatabases.Name = "lvDatabases";
            this.lvDatabases.Size = new System.Drawing.Size(138, 257);
            this.lvDatabases.TabIndex = 8;
            this.lvDatabases.UseCompatibleStateImageBehavior = false;
            this.lvDatabases.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 300;
            // 
            // cmdRemoveFromUser
            // 
            this.cmdRemoveFromUser.Location = new System.Drawing.Point(169, 38);
            this.cmdRemoveFromUser.Name = "cmdRemoveFromUser";
            this.cmdRemoveFromUser.Size = new System.Drawing.Size(138, 25);
            this.cmdRemoveFromUser.TabIndex = 6;
            this.cmdRemoveFromUser.Text = "> Remove From User";
            this.cmdRemoveFromUser.UseVisualStyleBackColor = true;
            this.cmdRemoveFromUser.Click += new System.EventHandler(this.cmdRemoveFromUser_Click);
            // 
            // cmdAddToUser
            // 
            this.cmdAddToUser.Location = new System.Drawing.Point(324, 38);
            this.cmdAddToUser.Name = "cmdAddToUser";
            this.cmdAddToUser.Size = new System.Drawing.Size(138, 25);
            this.cmdAddToUser.TabIndex = 5;
            this.cmdAddToUser.Text = "< Add To User";
            this.cmdAddToUser.UseVisualStyleBackColor = true;
            this.cmdAddToUser.Click += new System.EventHandler(this.cmdAddToUser_Click);
            // 
            // cmdAddDatabase
            // 
            this.cmdAddDatabase.Location = new System.Drawing.Point(324, 8);
            this.cmdAddDatabase.Name = "cmdAddDatabase";
            this.cmdAddDatabase.Size = new System.Drawing.Size(138, 25);
            this.cmdAddDatabase.TabIndex = 4;
            this.cmdAddDatabase.Text = "Add Database";
            this.cmdAddDatabase.UseVisualStyleBackColor = true;
            this.cmdAddDatabase.Click += new System.EventHandler(this.cmdAddDatabase_Click);
            // 
            // cmdDeleteUser
            // 
            this.cmdDeleteUser.Location = new System.Drawing.Point(12, 38);
            this.cmdDeleteUser.Name = "cmdDeleteUser";
            this.cmdDeleteUser.Size = new System.Drawing.Size(138, 25);
            this.cmdDeleteUser.TabIndex = 3;
            this.cmdDeleteUser.Text = "Delete User";
            this.cmdDeleteUser.UseVisualStyleBackColor = true;
            this.cmdDeleteUser.Click += new System.EventHandler(this.cmdDeleteUser_Click);
            // 
            // lvUsers
            // 
            this.lvUsers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.Users });
            this.lvUsers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvUsers.HideSelection = false;
            this.lvUsers.Items.AddRange(new System.Windows.Forms.ListViewItem[] { listViewItem7, listViewItem8 });
            this.lvUsers.Location = new System.Drawing.Point(12, 69);
            this.lvUsers.MultiSelect = false;
            this.lvUsers.Name = "lvUsers";
            this.lvUsers.Size = new System.Drawing.Size(138, 257);
            this.lvUsers.TabIndex = 1;
            this.lvUsers.UseCompatibleStateImageBehavior = false;
            this.lvUsers.View = System.Windows.Forms.View.Details;
            this.lvUsers.SelectedIndexChanged += new System.EventHandler(this.lvUsers_SelectedIndexChanged);
            // 
            // Users
            // 
            this.Users.Width = 300;
            // 
            // cmdAddUser
            // 
            this.cmdAddUser.Location = new System.Drawing.Point(12, 8);
            this.cmdAddUser.Name = "cmdAddUser";
            this.cmdAddUser.Size = new System.Drawing.Size(138, 25);
            this.cmdAddUser.TabIndex = 0;
            this.cmdAddUser.Text = "Add User";
            this.cmdAddUser.UseVisualStyleBackColor = true;
            this.cmdAddUser.Click += new System.EventHandler(this.cmdAddUser_Click);
            // 
            // printDlg
            // 
            this.printDlg.UseEXDialog = true;
            // 
            // ucSetup
            // 
            this.Controls.Add(this.tabControl);
            this.Name = "ucSetup";
            this.Size = new System.Drawing.Size(792, 560);
            this.Load += new System.EventHandler(this.ucSetup_Load);
            this.Resize += new System.EventHandler(this.ucSetup_Resize);
            this.tabControl.ResumeLayout(false);
            this.tpReport.ResumeLayout(false);
            this.gbCustomizeReport.ResumeLayout(false);
            this.gbCustomizeReport.PerformLayout();
            this.tpReportDB.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tpSystem.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStart)).EndInit();
            this.tpSQL.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.gbUserName.ResumeLayout(false);
            this.gbUserName.PerformLayout();
            this.tbSeverity.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tpLabels.ResumeLayout(false);
            this.tpLabels.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udLabel7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udLabel6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udLabel5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udLabel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udLabel0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.tpMisc.ResumeLayout(false);
            this.tpRefOils.ResumeLayout(false);
            this.tpComm.ResumeLayout(false);
            this.tpComm.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgSerial)).EndInit();
            this.tpUsers.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tpReport;
        private System.Windows.Forms.GroupBox gbCustomizeReport;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button cmdBrowseFile;
        private System.Windows.Forms.TextBox tbReport0;
        private System.Windows.Forms.TextBox tbReport1;
        private System.Windows.Forms.TextBox tbReport2;
        private System.Windows.Forms.TextBox tbReport3;
        private System.Windows.Forms.TextBox tbReport4;
        private System.Windows.Forms.TextBox tbReport5;
        private System.Windows.Forms.TextBox tbReport6;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.TabPage tpReportDB;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button cmdBrowseFileDB;
        private System.Windows.Forms.TextBox tbReport13;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox tbReport12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox tbReport11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox tbReport10;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox tbReport9;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox tbReport8;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox tbReport7;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TabPage tpSystem;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rbAllSamples;
        private System.Windows.Forms.RadioButton rbLast;
        private System.Windows.Forms.TextBox tbLastCount;
        private System.Windows.Forms.PictureBox picStart;
        private System.Windows.Forms.RadioButton rbSinceDate;
        private System.Windows.Forms.TextBox tbSinceDate;
        private System.Windows.Forms.CheckBox cb3Color;
        private System.Windows.Forms.TabPage tpSQL;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.CheckBox cbSQLServer;
        private System.Windows.Forms.ComboBox ServerNamesComboBox;
        private System.Windows.Forms.GroupBox gbUserName;
        private System.Windows.Forms.TextBox tbUserName;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox tbPassWord;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TabPage tbSeverity;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox tbSevText4;
        private System.Windows.Forms.CheckBox cbShowSev;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.TextBox tbSevText3;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.TextBox tbSevText0;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.TextBox tbSevText1;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.TextBox tbSevText2;
        private System.Windows.Forms.CheckBox cbTrendAlarm;
        private System.Windows.Forms.TabPage tpLabels;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.CheckBox cbBarcode4;
        private System.Windows.Forms.CheckBox cbBarcode3;
        private System.Windows.Forms.CheckBox cbBarcode2;
        private System.Windows.Forms.CheckBox cbBarcode1;
        private System.Windows.Forms.CheckBox cbBarcode0;
        private System.Windows.Forms.CheckBox cbBarcode9;
        private System.Windows.Forms.CheckBox cbBarcode8;
        private System.Windows.Forms.CheckBox cbBarcode7;
        private System.Windows.Forms.CheckBox cbBarcode6;
        private System.Windows.Forms.CheckBox cbBarcode5;
        private System.Windows.Forms.CheckBox cbBarcode11;
        private System.Windows.Forms.CheckBox cbBarcode10;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.TextBox tbLabel7;
        private System.Windows.Forms.Label lblLabel8;
        private System.Windows.Forms.NumericUpDown udLabel7;
        private System.Windows.Forms.TextBox tbLabel6;
        private System.Windows.Forms.Label lblLabel7;
        private System.Windows.Forms.NumericUpDown udLabel6;
        private System.Windows.Forms.TextBox tbLabel5;
        private System.Windows.Forms.Label lblLabel6;
        private System.Windows.Forms.NumericUpDown udLabel5;
        private System.Windows.Forms.TextBox tbLabel4;
        private System.Windows.Forms.Label lblLabel5;
        private System.Windows.Forms.NumericUpDown udLabel4;
        private System.Windows.Forms.TextBox tbLabel3;
        private System.Windows.Forms.Label lblLabel4;
        private System.Windows.Forms.NumericUpDown udLabel3;
        private System.Windows.Forms.TextBox tbLabel2;
        private System.Windows.Forms.Label lblLabel3;
        private System.Windows.Forms.NumericUpDown udLabel2;
        private System.Windows.Forms.TextBox tbLabel1;
        private System.Windows.Forms.Label lblLabel2;
        private System.Windows.Forms.NumericUpDown udLabel1;
        private System.Windows.Forms.TextBox tbLabel0;
        private System.Windows.Forms.Label lblLabel1;
        private System.Windows.Forms.NumericUpDown udLabel0;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox tbCustID;
        private System.Windows.Forms.Button cmdDefPrinter;
        private System.Windows.Forms.TextBox tbDefPrinter;
        private System.Windows.Forms.ComboBox cBoxLabel;
        private System.Windows.Forms.PrintDialog printDlg;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.RadioButton rbModeSQL;
        private System.Windows.Forms.RadioButton rbModeWindows;
        private System.Windows.Forms.CheckBox cbLargeLogo;
        private System.Windows.Forms.TabPage tpMisc;
        private System.Windows.Forms.CheckBox cbNewISO;
        private System.Windows.Forms.TabPage tpUsers;
        private System.Windows.Forms.Button cmdAddUser;
        private System.Windows.Forms.ListView lvUsers;
        private System.Windows.Forms.Button cmdAddDatabase;
        private System.Windows.Forms.Button cmdDeleteUser;
        private System.Windows.Forms.Button cmdRemoveFromUser;
        private System.Windows.Forms.Button cmdAddToUser;
        private System.Windows.Forms.ColumnHeader Users;
        private System.Windows.Forms.ListView lvDatabases;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ListView lvUserDBs;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.CheckBox cbReportStyle;
        private System.Windows.Forms.CheckBox cbCsiTvector;
        private System.Windows.Forms.TabPage tpComm;
        private C1.Win.C1FlexGrid.C1FlexGrid fgSerial;
        private System.Windows.Forms.Label label22;
        private System.IO.Ports.SerialPort CommTest;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.CheckBox cbDisplayRef;
        private System.Windows.Forms.CheckBox cbDisplayUnits;
        private System.Windows.Forms.TabPage tpRefOils;
        private System.Windows.Forms.Button cmdDeleteRef;
        private System.Windows.Forms.ListView lvRefs;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Button cmdAddRef;
        private System.Windows.Forms.Button cmdUpdate;
    }
}
