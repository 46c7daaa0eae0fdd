/*
 * Imports oil lab sample files into Access or SQL Server databases, and exports stored samples as
 * tagged text or comma-separated files. DoImport unpacks an optional zip, reads the first sample
 * through the hidden LabImport control to learn ZenlelixNRID, and routes the file to a lab-number
 * reader, a dotted-unit-ID reader or a UnitID hash reader. The last two save each sample through
 * SampleProcessing, which upserts Sample and SampleDetails rows and numbers the sample in a batch
 * through AddToBatch. Export collects the sample keys of the node selected in gblInfo, loads each
 * sample and writes it out. Both directions run on the UI thread and share gCancel and the per-tab
 * log grid.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using Util;



namespace OilLabData
{
	/// <summary>
	/// Summary description for ucImport.
	/// </summary>
	public class ucImport : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Lab types passed to LabImport.LetLabType. cmdStart_Click maps the single entry of
		/// cbImportType to GENERIC, and DoImport reads the first sample for ZenlelixNRID only when
		/// the type is GENERIC.
		/// </summary>
		private enum Lab : int
		{
			GENERIC = 4,
		}
		/// <summary>
		/// Zip entries are tested for this name and then for .dat, and the first entry in archive
		/// order that matches either test is the one imported.
		/// </summary>
		private const string EXP_MAIN = "MAINEXP.TMP";

		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tpImport;
		private System.Windows.Forms.TabPage tpExport;
		private System.Windows.Forms.Button cmdImportFile;
		private System.Windows.Forms.ComboBox	cbImportType;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbImportFileName;
		private System.Windows.Forms.Label label2;
		private C1.Win.C1FlexGrid.C1FlexGrid fgLog_0;
		private System.Windows.Forms.Button cmdStart;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.ComboBox cbImportInto;
		private System.ComponentModel.Container components;
		private System.Windows.Forms.OpenFileDialog openFileDialog;

		private System.Windows.Forms.Splitter splitter1;
		/// <summary>
		/// Set by ucImport_Load and cleared through Start by the first UpdateTabs call.
		/// </summary>
		private bool   gStartup;
		/// <summary>
		/// False while an import or export button handler runs, and true again once that handler
		/// has restored the controls.
		/// </summary>
		private bool   gSwitchOK;
		/// <summary>
		/// Set by either Cancel button. The import loops see it only because they call
		/// Application.DoEvents, which lets the click handler run while the synchronous import is
		/// still going.
		/// </summary>
		private bool   gCancel;
		/// <summary>
		/// Samples read from the lab file that passed the date check; reported as the second $ of
		/// the completion message.
		/// </summary>
		private int    gNumLabSamples;
		/// <summary>
		/// Samples written to a database; reported as the first $ of the completion message.
		/// </summary>
		private int    gNumPlacedSamples;
		/// <summary>
		/// True once the template database connection is open and has been handed to
		/// LabImport.DBParm, so it is opened at most once per control.
		/// </summary>
		private bool   gDBset;
		/// <summary>
		/// Joins several values into the single argument passed to Utilities.ReplaceTokens, one
		/// value per $ token in the calls below. FilterForbidden turns it into ? inside IDs.
		/// </summary>
		public const string Pipe = "|";
		/// <summary>
		/// Holds one double quote character, set in ucImport_Load. ExportComma wraps text fields in
		/// it and doubles any quote found inside them.
		/// </summary>
		private string Q;
		/// <summary>
		/// Next log row to write for each tab, indexed by tabControl.SelectedIndex (0 for import, 1
		/// for export).
		/// </summary>
		private int[]  gFlexLogRow = new Int32[2];
		/// <summary>
		/// Visible log rows for each tab, computed in ucImport_Resize. Both stay 0 until the first
		/// resize.
		/// </summary>
		private int[]  gFlexLogRows = new Int32[2];

		/// <summary>
		/// Column ordinals that LoadclsSample looks up on its first call and caches for later
		/// calls. iComments still being 0 is the sign that the lookup has not happened yet.
		/// </summary>
		private int iAlarm;
		private int iUnitUsage;
		private int iOilUsage;
		private int iOilAdded;
		private int iWearSev;
		private int iContamSev;
		private int iChemSev;
		private int iComments;
		private int iSampleKey;
		private int iAreaID;
		private int iAreaDesc;
		private int iEquipmentID;
		private int iEquipmentDesc;
		private int iPointID;
		private int iPointDesc;
		private int iUnitID;
		private int iSampleDate;
		private int iSampleNum;


		public const int    TV_WEAR       = 0;
		public const int    TV_CONT       = 1;
		public const int    TV_CHEM       = 2;
		public const int    TV_OVERALL    = 3;

		//Info necessary for HashValue() and Parse--------------
		private int[]		MyHashBin   =   new System.Int32[223];
		/// <summary>
		/// Nodes of the UnitID hash, each holding the list index of the next node in its bucket,
		/// with -1 ending the chain. MyHashBin above has one slot for each of the 223 buckets of
		/// HashValue and holds the index of the chain's first node, or -1 when the bucket is empty.
		/// </summary>
		private ArrayList	MyHashTable =   new ArrayList ();

		/// <summary>
		/// Weights that HashValue applies to successive characters, cycling through all 21 entries;
		/// the first weight is 1 and the others are the primes from 2 to 71.
		/// </summary>
		private Int32[]     PrimaryNum  =   {1,2,3,5,7,11,13,17,19,23,29,31,37,41,43,47,53,59,61,67,71};
		//------------------------------------------------------
		public const string ovNull = "";
		/// <summary>
		/// Separator placed between the parts of the sample text shown in the log. FilterForbidden
		/// replaces this sequence inside IDs with three spaces, so an ID cannot contain it.
		/// </summary>
		public const string ovMinus = " - ";

		/// <summary>
		/// Batch number reserved from NextBatch for the current run and database. -1 means
		/// AddToBatch must reserve a new one; it is reset at the start of each import and on every
		/// database switch.
		/// </summary>
		private Int32       gBatchNum	= -1;
		/// <summary>
		/// Number of log lines purgeFlexLog keeps when it trims a grid.
		/// </summary>
		public const int    MAX_FLEXLINES   =   500;
		private System.Windows.Forms.Button cmdSaveAs;
		private System.Windows.Forms.TextBox tbSaveAs;
		private System.Windows.Forms.GroupBox frmFormat;
		private System.Windows.Forms.RadioButton rbExport0;
		private System.Windows.Forms.RadioButton rbExport1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbAEPDBName;
		private System.Windows.Forms.RadioButton rbExport2;
		private System.Windows.Forms.GroupBox frmDateFilter;
		private System.Windows.Forms.CheckBox rbExport3;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.TextBox tbEnd;
		private System.Windows.Forms.PictureBox picStart;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbStart;
		private System.Windows.Forms.Label label4;
		private C1.Win.C1FlexGrid.C1FlexGrid fgLog_1;
		private System.Windows.Forms.Button cmdStartExp;
		private System.Windows.Forms.Button cmdCancelExp;

		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		/// <summary>
		/// Hidden control that reads the lab file one sample at a time through GetSample and
		/// exposes the current sample's fields as properties.
		/// </summary>
		private ucLabImports LabImport;

		/// <summary>
		/// InitializeComponent must run first, because it creates LabImport before its RaiseWarning
		/// event is hooked.
		/// </summary>
		public ucImport()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			LabImport.RaiseWarning += new RaiseWarningDelegate(LabImport_RaiseWarning);		// Allow the librararies to display messages in our list box.
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components holds non-control components created by the designer and stays null when
			// there are none.
			if( disposing  &&  components != null)
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucImport));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tpImport = new System.Windows.Forms.TabPage();
            this.LabImport = new OilLabData.ucLabImports();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdStart = new System.Windows.Forms.Button();
            this.fgLog_0 = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.cbImportInto = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbImportFileName = new System.Windows.Forms.TextBox();
            this.cmdImportFile = new System.Windows.Forms.Button();
            this.cbImportType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tpExport = new System.Windows.Forms.TabPage();
            this.cmdCancelExp = new System.Windows.Forms.Button();
            this.cmdStartExp = new System.Windows.Forms.Button();
            this.fgLog_1 = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.frmDateFilter = new System.Windows.Forms.GroupBox();
            this.rbExport3 = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tbEnd = new System.Windows.Forms.TextBox();
            this.picStart = new System.Windows.Forms.PictureBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbStart = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.frmFormat = new System.Windows.Forms.GroupBox();
            this.rbExport2 = new System.Windows.Forms.RadioButton();
            this.tbAEPDBName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.rbExport1 = new System.Windows.Forms.RadioButton();
            this.rbExport0 = new System.Windows.Forms.RadioButton();
            this.tbSaveAs = new System.Windows.Forms.TextBox();
            this.cmdSaveAs = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.tabControl.SuspendLayout();
            this.tpImport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgLog_0)).BeginInit();
            this.tpExport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgLog_1)).BeginInit();
            this.frmDateFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStart)).BeginInit();
            this.frmFormat.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControl.Controls.Add(this.tpImport);
            this.tabControl.Controls.Add(this.tpExport);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(661, 492);
            this.tabControl.TabIndex = 3;
            // 
            // tpImport
            // 
            this.tpImport.Controls.Add(this.LabImport);
            this.tpImport.Controls.Add(this.splitter1);
            this.tpImport.Controls.Add(this.cmdCancel);
            this.tpImport.Controls.Add(this.cmdStart);
            this.tpImport.Controls.Add(this.fgLog_0);
            this.tpImport.Controls.Add(this.cbImportInto);
            this.tpImport.Controls.Add(this.label2);
            this.tpImport.Controls.Add(this.tbImportFileName);
            this.tpImport.Controls.Add(this.cmdImportFile);
            this.tpImport.Controls.Add(this.cbImportType);
            this.tpImport.Controls.Add(this.label1);
            this.tpImport.Location = new System.Drawing.Point(4, 4);
            this.tpImport.Name = "tpImport";
            this.tpImport.Size = new System.Drawing.Size(653, 466);
            this.tpImport.TabIndex = 0;
            this.tpImport.Text = "Import";
            this.tpImport.UseVisualStyleBackColor = true;
            // 
            // LabImport
            // 
            this.LabImport.Location = new System.Drawing.Point(440, 384);
            this.LabImport.Name = "LabImport";
            this.LabImport.Size = new System.Drawing.Size(112, 40);
            this.LabImport.TabIndex = 15;
            this.LabImport.Visible = false;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(0, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 466);
            this.splitter1.TabIndex = 13;
            this.splitter1.TabStop = false;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Enabled = false;
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.Location = new System.Drawing.Point(312, 408);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(112, 48);
            this.cmdCancel.TabIndex = 11;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdStart
            // 
            this.cmdStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdStart.Location = new System.Drawing.Point(176, 408);
            this.cmdStart.Name = "cmdStart";
            this.cmdStart.Size = new System.Drawing.Size(112, 48);
            this.cmdStart.TabIndex = 10;
            this.cmdStart.Text = "Start";
            this.cmdStart.Click += new System.EventHandler(this.cmdStart_Click);
            // 
            // fgLog_0
            // 
            this.fgLog_0.AllowEditing = false;
            this.fgLog_0.ColumnInfo = "1,0,0,0,0,85,Columns:";
            this.fgLog_0.ExtendLastCol = true;
            this.fgLog_0.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.fgLog_0.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.fgLog_0.Location = new System.Drawing.Point(16, 120);
            this.fgLog_0.Name = "fgLog_0";
            this.fgLog_0.Rows.DefaultSize = 17;
            this.fgLog_0.Rows.Fixed = 0;
            this.fgLog_0.Size = new System.Drawing.Size(576, 256);
            this.fgLog_0.StyleInfo = resources.GetString("fgLog_0.StyleInfo");
            this.fgLog_0.TabIndex = 9;
            this.fgLog_0.Tree.LineColor = System.Drawing.Color.White;
            // 
            // cbImportInto
            // 
            this.cbImportInto.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbImportInto.Items.AddRange(new object[] {
            "All Databases",
            "Current Database"});
            this.cbImportInto.Location = new System.Drawing.Point(176, 80);
            this.cbImportInto.Name = "cbImportInto";
            this.cbImportInto.Size = new System.Drawing.Size(176, 21);
            this.cbImportInto.TabIndex = 8;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(24, 80);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(136, 24);
            this.label2.TabIndex = 7;
            this.label2.Text = "Import Into:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbImportFileName
            // 
            this.tbImportFileName.Location = new System.Drawing.Point(176, 48);
            this.tbImportFileName.Name = "tbImportFileName";
            this.tbImportFileName.Size = new System.Drawing.Size(312, 20);
            this.tbImportFileName.TabIndex = 6;
            // 
            // cmdImportFile
            // 
            this.cmdImportFile.Location = new System.Drawing.Point(32, 48);
            this.cmdImportFile.Name = "cmdImportFile";
            this.cmdImportFile.Size = new System.Drawing.Size(128, 24);
            this.cmdImportFile.TabIndex = 5;
            this.cmdImportFile.Text = "Import File";
            this.cmdImportFile.Click += new System.EventHandler(this.cmdImportFile_Click);
            // 
            // cbImportType
            // 
            this.cbImportType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbImportType.Items.AddRange(new object[] {
            "Generic File"});
            this.cbImportType.Location = new System.Drawing.Point(176, 16);
            this.cbImportType.Name = "cbImportType";
            this.cbImportType.Size = new System.Drawing.Size(176, 21);
            this.cbImportType.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(24, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(136, 24);
            this.label1.TabIndex = 3;
            this.label1.Text = "Import Type:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tpExport
            // 
            this.tpExport.Controls.Add(this.cmdCancelExp);
            this.tpExport.Controls.Add(this.cmdStartExp);
            this.tpExport.Controls.Add(this.fgLog_1);
            this.tpExport.Controls.Add(this.frmDateFilter);
            this.tpExport.Controls.Add(this.frmFormat);
            this.tpExport.Controls.Add(this.tbSaveAs);
            this.tpExport.Controls.Add(this.cmdSaveAs);
            this.tpExport.Location = new System.Drawing.Point(4, 4);
            this.tpExport.Name = "tpExport";
            this.tpExport.Size = new System.Drawing.Size(640, 502);
            this.tpExport.TabIndex = 1;
            this.tpExport.Text = "Export";
            this.tpExport.UseVisualStyleBackColor = true;
            // 
            // cmdCancelExp
            // 
            this.cmdCancelExp.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancelExp.Location = new System.Drawing.Point(256, 408);
            this.cmdCancelExp.Name = "cmdCancelExp";
            this.cmdCancelExp.Size = new System.Drawing.Size(96, 40);
            this.cmdCancelExp.TabIndex = 6;
            this.cmdCancelExp.Text = "Cancel";
            this.cmdCancelExp.Click += new System.EventHandler(this.cmdCancelExp_Click);
            // 
            // cmdStartExp
            // 
            this.cmdStartExp.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdStartExp.Location = new System.Drawing.Point(136, 408);
            this.cmdStartExp.Name = "cmdStartExp";
            this.cmdStartExp.Size = new System.Drawing.Size(96, 40);
            this.cmdStartExp.TabIndex = 5;
            this.cmdStartExp.Text = "Start";
            this.cmdStartExp.Click += new System.EventHandler(this.cmdStartExp_Click);
            // 
            // fgLog_1
            // 
            this.fgLog_1.AllowEditing = false;
            this.fgLog_1.ColumnInfo = "1,0,0,0,0,85,Columns:";
            this.fgLog_1.ExtendLastCol = true;
            this.fgLog_1.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.fgLog_1.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.fgLog_1.Location = new System.Drawing.Point(8, 232);
            this.fgLog_1.Name = "fgLog_1";
            this.fgLog_1.Rows.DefaultSize = 17;
            this.fgLog_1.Rows.Fixed = 0;
            this.fgLog_1.Size = new System.Drawing.Size(456, 160);
            this.fgLog_1.StyleInfo = resources.GetString("fgLog_1.StyleInfo");
            this.fgLog_1.TabIndex = 4;
            this.fgLog_1.Tree.LineColor = System.Drawing.Color.White;
            // 
            // frmDateFilter
            // 
            this.frmDateFilter.Controls.Add(this.rbExport3);
            this.frmDateFilter.Controls.Add(this.pictureBox1);
            this.frmDateFilter.Controls.Add(this.tbEnd);
            this.frmDateFilter.Controls.Add(this.picStart);
            this.frmDateFilter.Controls.Add(this.label5);
            this.frmDateFilter.Controls.Add(this.tbStart);
            this.frmDateFilter.Controls.Add(this.label4);
            this.frmDateFilter.Location = new System.Drawing.Point(8, 160);
            this.frmDateFilter.Name = "frmDateFilter";
            this.frmDateFilter.Size = new System.Drawing.Size(456, 64);
            this.frmDateFilter.TabIndex = 3;
            this.frmDateFilter.TabStop = false;
            this.frmDateFilter.Text = "Date Filter";
            // 
            // rbExport3
            // 
            this.rbExport3.Location = new System.Drawing.Point(16, 24);
            this.rbExport3.Name = "rbExport3";
            this.rbExport3.Size = new System.Drawing.Size(96, 24);
            this.rbExport3.TabIndex = 7;
            this.rbExport3.Text = "Enable";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(416, 24);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(24, 24);
            this.pictureBox1.TabIndex = 6;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // tbEnd
            // 
            this.tbEnd.Location = new System.Drawing.Point(328, 24);
            this.tbEnd.Name = "tbEnd";
            this.tbEnd.Size = new System.Drawing.Size(80, 20);
            this.tbEnd.TabIndex = 5;
            // 
            // picStart
            // 
            this.picStart.Image = ((System.Drawing.Image)(resources.GetObject("picStart.Image")));
            this.picStart.Location = new System.Drawing.Point(256, 24);
            this.picStart.Name = "picStart";
            this.picStart.Size = new System.Drawing.Size(24, 24);
            this.picStart.TabIndex = 4;
            this.picStart.TabStop = false;
            this.picStart.Click += new System.EventHandler(this.picStart_Click);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(288, 24);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(32, 24);
            this.label5.TabIndex = 3;
            this.label5.Text = "End:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbStart
            // 
            this.tbStart.Location = new System.Drawing.Point(168, 24);
            this.tbStart.Name = "tbStart";
            this.tbStart.Size = new System.Drawing.Size(80, 20);
            this.tbStart.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(112, 24);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(48, 24);
            this.label4.TabIndex = 1;
            this.label4.Text = "Start:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmFormat
            // 
            this.frmFormat.Controls.Add(this.rbExport2);
            this.frmFormat.Controls.Add(this.tbAEPDBName);
            this.frmFormat.Controls.Add(this.label3);
            this.frmFormat.Controls.Add(this.rbExport1);
            this.frmFormat.Controls.Add(this.rbExport0);
            this.frmFormat.Location = new System.Drawing.Point(8, 40);
            this.frmFormat.Name = "frmFormat";
            this.frmFormat.Size = new System.Drawing.Size(456, 112);
            this.frmFormat.TabIndex = 2;
            this.frmFormat.TabStop = false;
            this.frmFormat.Text = "Format";
            // 
            // rbExport2
            // 
            this.rbExport2.Location = new System.Drawing.Point(16, 80);
            this.rbExport2.Name = "rbExport2";
            this.rbExport2.Size = new System.Drawing.Size(416, 24);
            this.rbExport2.TabIndex = 4;
            this.rbExport2.Text = "Comma Delimited";
            // 
            // tbAEPDBName
            // 
            this.tbAEPDBName.Location = new System.Drawing.Point(296, 50);
            this.tbAEPDBName.Name = "tbAEPDBName";
            this.tbAEPDBName.Size = new System.Drawing.Size(96, 20);
            this.tbAEPDBName.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(224, 50);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 16);
            this.label3.TabIndex = 2;
            this.label3.Text = "DB Name:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rbExport1
            // 
            this.rbExport1.Location = new System.Drawing.Point(16, 48);
            this.rbExport1.Name = "rbExport1";
            this.rbExport1.Size = new System.Drawing.Size(200, 24);
            this.rbExport1.TabIndex = 1;
            this.rbExport1.Text = "Area/Equipment/Point";
            // 
            // rbExport0
            // 
            this.rbExport0.Location = new System.Drawing.Point(16, 24);
            this.rbExport0.Name = "rbExport0";
            this.rbExport0.Size = new System.Drawing.Size(416, 16);
            this.rbExport0.TabIndex = 0;
            this.rbExport0.Text = "ZENLELIX Generic";
            // 
            // tbSaveAs
            // 
            this.tbSaveAs.Location = new System.Drawing.Point(136, 8);
            this.tbSaveAs.Name = "tbSaveAs";
            this.tbSaveAs.Size = new System.Drawing.Size(328, 20);
            this.tbSaveAs.TabIndex = 1;
            // 
            // cmdSaveAs
            // 
            this.cmdSaveAs.Location = new System.Drawing.Point(8, 8);
            this.cmdSaveAs.Name = "cmdSaveAs";
            this.cmdSaveAs.Size = new System.Drawing.Size(112, 24);
            this.cmdSaveAs.TabIndex = 0;
            this.cmdSaveAs.Text = "Save As";
            this.cmdSaveAs.Click += new System.EventHandler(this.cmdSaveAs_Click);
            // 
            // ucImport
            // 
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.tabControl);
            this.Name = "ucImport";
            this.Size = new System.Drawing.Size(661, 492);
            this.Load += new System.EventHandler(this.ucImport_Load);
            this.Resize += new System.EventHandler(this.ucImport_Resize);
            this.tabControl.ResumeLayout(false);
            this.tpImport.ResumeLayout(false);
            this.tpImport.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgLog_0)).EndInit();
            this.tpExport.ResumeLayout(false);
            this.tpExport.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgLog_1)).EndInit();
            this.frmDateFilter.ResumeLayout(false);
            this.frmDateFilter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStart)).EndInit();
            this.frmFormat.ResumeLayout(false);
            this.frmFormat.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Only clears gStartup, so UpdateTabs does its work only once after each load.
		/// </summary>
		private void Start()
		{
			gStartup = false;
		}

		/// <summary>
		/// Restores the last used file paths, export format, date filter and DB name from the
		/// IMPORT section of OilLabData.ini. A missing key falls back to empty text or an unchecked
		/// box.
		/// </summary>
		private void ucImport_Load(object sender, System.EventArgs e)
		{
			gStartup = true;

			Q = Convert.ToString('"');

			// Both combo boxes are drop-down lists, so an index is chosen here before
			// cmdStart_Click reads SelectedIndex. Index 0 of cbImportInto is All Databases.
			cbImportType.SelectedIndex = 0;
			cbImportInto.SelectedIndex = 0;

			Config.INI			ini			= new Config.INI(gblInfo.gDataDirectory + "\\OilLabData.ini");		

			tbImportFileName.Text			= ini.GetPrivateProfileString("IMPORT", "IMPORT FILE", "");
			tbSaveAs.Text					= ini.GetPrivateProfileString("IMPORT", "SAVEAS FILE", "");

			// These keys hold 1 or 0 as written by ZeroOrOne, and anything other than exactly 1
			// reads as unchecked.
			rbExport0.Checked				= TrueOrFalse(ini.GetPrivateProfileString("IMPORT", "RBEXPORT0", "0"));
			rbExport1.Checked				= TrueOrFalse(ini.GetPrivateProfileString("IMPORT", "RBEXPORT1", "0"));
			rbExport2.Checked				= TrueOrFalse(ini.GetPrivateProfileString("IMPORT", "RBEXPORT2", "0"));
			rbExport3.Checked				= TrueOrFalse(ini.GetPrivateProfileString("IMPORT", "RBEXPORT3", "0"));

			tbAEPDBName.Text				= ini.GetPrivateProfileString("IMPORT", "AEPDBNAME", "");
			tbStart.Text					= ini.GetPrivateProfileString("IMPORT", "STARTEXP", "");
			tbEnd.Text						= ini.GetPrivateProfileString("IMPORT", "ENDEXP", "");
		}

		/// <summary>
		/// Runs Start only while gStartup is set, so only the first call after a load has any
		/// effect.
		/// </summary>
		public void UpdateTabs(int NewTab)
		{
			if (gStartup)
			{
				Start();
			}
		}

		/// <summary>
		/// Lets the user pick the import file, starting in the folder of the current one. The
		/// choice is written to the ini at once, so it is kept even if no import is run.
		/// </summary>
		private void cmdImportFile_Click(object sender, System.EventArgs e)
		{
			string				Path;
			string				FName;
			string				Ext;
			string				FileName;

			Utilities.SplitPath(tbImportFileName.Text, out Path, out FName, out Ext, out FileName);
			openFileDialog.FileName = "";
			openFileDialog.Title = "Import Data File";
			openFileDialog.Filter = "Zip File (*.zip)|*.zip|"+
				"Lab File (*.lab)|*.lab|"+
				"Dat File (*.dat)|*.dat|"+
				"CSV File (*.csv)|*.csv|"+
				"All Files (*.*)|*.*";
			// FilterIndex is 1-based, so the zip filter is preselected.
			openFileDialog.FilterIndex = 1;
			openFileDialog.InitialDirectory = Path;
			openFileDialog.CheckFileExists = true;

			if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				tbImportFileName.Text = openFileDialog.FileName;
				Config.INI			ini			= new Config.INI(gblInfo.gDataDirectory + "\\OilLabData.ini");		
				ini.WritePrivateProfileString("IMPORT", "IMPORT FILE", tbImportFileName.Text);
				ini.Close();
			}
		}

		/// <summary>
		/// Locks the import controls, runs DoImport synchronously and then unlocks them. Only
		/// Cancel stays enabled during the run, and it can be clicked because the import loops pump
		/// messages with Application.DoEvents.
		/// </summary>
		private void cmdStart_Click(object sender, System.EventArgs e)
		{
			// curtype maps the cbImportType index to a lab type. Its only entry is
			// Lab.GENERIC.
			int[]   curtype= {(int) Lab.GENERIC};

			// Counters and the batch number are reset for each run, so the completion message and
			// batch numbering start fresh.
			gNumLabSamples = 0;
			gNumPlacedSamples = 0;
			gCancel = false;
			gSwitchOK = false;
			cbImportType.Enabled = false;
			cmdImportFile.Enabled = false;
			cbImportInto.Enabled = false;
			cmdStart.Enabled = false;
			cmdCancel.Enabled = true;
			gBatchNum = -1;
			this.Cursor = Cursors.WaitCursor;

			// clearFlexLog acts on the selected tab, which is the import tab while this button is
			// being clicked.
			clearFlexLog();
			// ImportInto is the index in cbImportInto: 0 for all databases and 1 for the current
			// one, as GetDBList tests.
			DoImport(curtype[cbImportType.SelectedIndex], tbImportFileName.Text, cbImportInto.SelectedIndex);

			gSwitchOK = true;
			cbImportType.Enabled = true;
			cmdImportFile.Enabled = true;
			cbImportInto.Enabled = true;
			cmdStart.Enabled = true;
			cmdCancel.Enabled = false;
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Prepares the file, the template connection and LabImport, then dispatches on the
		/// ZenlelixNRID of the first sample. For a zip it picks the entry to import and rejects the
		/// archive if any entry name resolves outside the data directory, or if the chosen entry
		/// resolves outside the zip's folder. It then extracts the archive and points ImportFile at
		/// the extracted copy. bCloseIt ends up true only when that copy did not exist before, so
		/// the cleanup at the end deletes only a file this call created.
		/// </summary>
		private void DoImport(int LabType, string ImportFile, int ImportInto)
		{
			int				RetVal = 0;
			int				ZenlelixNRID = 0;
			string				Message;
			string				ImportHoldingFile;
			bool			bCloseIt = false;
			int				ZipIt;

			ImportHoldingFile = "";
			// This is a substring test, in any case, anywhere after the first character, not an
			// extension check.
			ZipIt = ImportFile.ToLower().IndexOf(".zip");
			if (ZipIt > 0)
			{
				C1.C1Zip.C1ZipFile	cZipFile = new C1.C1Zip.C1ZipFile();
				try
				{
					cZipFile.Open(ImportFile);
					// At this point bCloseIt only records that the archive opened; it is reused
					// further down for the delete decision.
					bCloseIt = true;
				}
				catch (Exception e)
				{
					DisplayMessage(e.Message);
					return;
				}

				if (bCloseIt)
				{
					foreach (C1.C1Zip.C1ZipEntry ze in cZipFile.Entries)
					{
						// IndexOf on the entry name is case-sensitive, so an entry whose name
						// differs only in letter case does not match.
						ZipIt = ze.FileName.IndexOf(ucImport.EXP_MAIN);
						if (ZipIt >= 0)
						{
							ImportHoldingFile = ze.FileName;
							break;
						}

						ZipIt = ze.FileName.IndexOf(".dat");
						if (ZipIt >= 0)
						{
							ImportHoldingFile = ze.FileName;
							break;
						}
					}

					// With no matching entry there is nothing to import. The message goes to both
					// a message box and the log, and the archive is not extracted.
					if (ImportHoldingFile == "")
					{
						Message = Utilities.ReplaceTokens("Unable to find: $ or *.dat in zip.  Import file is invalid.", ucImport.EXP_MAIN);
						MessageBox.Show(Message, "", MessageBoxButtons.OK);
						DisplayMessage(Message);
						return;
					}

					// Every entry is checked before anything is written, because ExtractFolder
					// below extracts the whole archive into the data directory.
					foreach (C1.C1Zip.C1ZipEntry ze in cZipFile.Entries)
					{
						if (!IsInsideFolder(gblInfo.gDataDirectory, ze.FileName))
						{
							Message = Utilities.ReplaceTokens("Zip entry $ lies outside the extraction folder.  Import file is invalid.", ze.FileName);
							MessageBox.Show(Message, "", MessageBoxButtons.OK);
							DisplayMessage(Message);
							return;
						}
					}

					// The chosen entry is also resolved against the zip's own folder, where
					// ImportFile will point after extraction.
					if (!IsInsideFolder(System.IO.Path.GetDirectoryName(ImportFile), ImportHoldingFile))
					{
						Message = Utilities.ReplaceTokens("Zip entry $ lies outside the extraction folder.  Import file is invalid.", ImportHoldingFile);
						MessageBox.Show(Message, "", MessageBoxButtons.OK);
						DisplayMessage(Message);
						return;
					}

					// The whole archive goes into the data directory. The chosen entry is also
					// extracted by name next to the zip file and then read as the import file; it is
					// deleted after the import unless a file of that name was there already.
					cZipFile.Entries.ExtractFolder(gblInfo.gDataDirectory);
					ImportFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ImportFile), ImportHoldingFile);
					bCloseIt = !System.IO.File.Exists(ImportFile);
					cZipFile.Entries.Extract(ImportHoldingFile);
					ImportHoldingFile = ImportFile;
				}
			}

			// LabImport receives the lab type and file before any read, and every GetSample call
			// below reads from this file.
			LabImport.LetLabType = (short) LabType;
			LabImport.ImportFileName = ImportFile;

			// The template database is opened once and given to LabImport as DBParm. A failure
			// here is only logged, and the import goes on.
			if (!gDBset)
			{
				System.Data.OleDb.OleDbConnection  conn    = new System.Data.OleDb.OleDbConnection();
				conn.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data source="+gblInfo.gDataDirectory+"\\OilLabData.tpl";
				try
				{
					conn.Open();
					LabImport.DBParm = conn;
					gDBset = true;
				}
				catch (Exception e)
				{
					DisplayMessage("Failed to Open "+gblInfo.gDataDirectory+"\\OilLabData.tpl\r\n"+e.Message);
					DisplayMessage(e.Message);
				}
			}

			if (LabType == (int) Lab.GENERIC)
			{
				// This first GetSample call serves to read ZenlelixNRID. A negative result means
				// the file has no samples, and the import ends here.
				RetVal = LabImport.GetSample();
				if (RetVal < 0)
				{
					return;
				}

				ZenlelixNRID =	LabImport.ZenlelixNRID;
				// The file name is set again after this probe read, and each reader below then
				// pulls samples in its own GetSample loop.
				LabImport.ImportFileName =	ImportFile;
			}

			// ZenlelixNRID is read from the file's first sample. 1 and 3 update by lab number, 11
			// and 21 place samples by their dotted unit ID, and all others use the UnitID hash.
			switch (ZenlelixNRID)
			{
				case 1:
				case 3:
					DoImportLabID();
					break;
		
				case 11:
				case 21:
					// DoImportAEP returns a non-negative result after a block of at most 1000
					// samples, so this loop keeps calling it until the file runs out (negative
					// result) or Cancel is pressed.
					for(;;)
					{
						RetVal = DoImportAEP(ZenlelixNRID);
						if (gCancel) break;
						if (RetVal < 0) break;
					}
					break;
		
				case 2:
				default:
					DoImportHash(ImportInto);
					break;
			}

			// LabImport.CleanUp runs after every dispatch path that got past the probe read.
			LabImport.CleanUp();

			// The extracted copy next to the zip is deleted only when this call created it.
			if (bCloseIt)
			{
				if (System.IO.File.Exists(ImportHoldingFile)) 
				{
					System.IO.File.Delete(ImportHoldingFile);
				}
			}
		}

		/// <summary>
		/// Reports whether entryName, joined to baseFolder and normalised, stays inside baseFolder;
		/// an empty base means the current directory. The trailing separator keeps a sibling such
		/// as Data2 from matching a base of Data. With base C:\Data the root becomes C:\Data\, so
		/// sub\a.dat resolves to C:\Data\sub\a.dat and passes, while ..\a.dat resolves to C:\a.dat
		/// and fails. A rooted entry name replaces the root in Path.Combine and passes only if it
		/// lies under the root. Any exception from path handling returns false.
		/// </summary>
		private static bool IsInsideFolder(string baseFolder, string entryName)
		{
			try
			{
				string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
				if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
					root += System.IO.Path.DirectorySeparatorChar;
				string full = System.IO.Path.GetFullPath(System.IO.Path.Combine(root, entryName));
				return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Reads up to 1000 samples whose unit ID has the form database.area.equipment.point,
		/// builds a clsSample for each and writes the block through DoImportAEP_2. It returns the
		/// last GetSample result: negative once the file is exhausted, otherwise non-negative so
		/// DoImport calls it again for the next block. A bad unit ID or a missing database file
		/// skips only that sample.
		/// </summary>
		private int DoImportAEP(int ZenlelixNRID)
		{
			int				RetVal = 0;
			int                     i;
			DateTime        SampleDT;
			ArrayList		SampleList = new ArrayList();
			// A sample date is accepted when it lies between these two bounds, both bounds
			// included.
			DateTime		minDateTime = DateTime.Parse("Jan 1, 1970");
			DateTime		maxDateTime = DateTime.Parse("Dec 31, 2036");
			clsSample		cSample;
			int				Sev;
			short			NParms;

			DisplayMessage("Opening Data File");
			while (true)
			{
				// A new clsSample is made for each read, because each one is stored in SampleList
				// by reference.
				cSample = new clsSample();

				RetVal = LabImport.GetSample();
				if (RetVal < 0)	//No more samples
				{
					break;
				}

				SampleDT = LabImport.SampleDateTime;
				// A date out of range ends this block rather than skipping the one sample. The
				// samples gathered so far are still written below, and DoImport's loop then goes
				// on with the next sample in the file.
				if (DateTime.Compare(SampleDT, minDateTime) < 0 ||
					DateTime.Compare(maxDateTime, SampleDT) < 0)
				{
					DisplayMessage(Utilities.ReplaceTokens("Invalid Date: $.  Sample can not be added.", SampleDT.ToShortDateString()));
					break;
				}

				gNumLabSamples ++;

				// DoEvents lets a Cancel click set gCancel. On cancel, the samples gathered in
				// this block are dropped without being written.
				Application.DoEvents();

				if (gCancel)
				{
					DisplayMessage("Import Canceled");
					return 0;
				}

				//Parse the AEP unit ID (db.Area.Equip.Point) and validate the database exists
				//---------------------------------------------------------------------------
				string      Unit;
				int         iParseRet;
				Unit =LabImport.UnitID.Trim();

				// For example, Plant1.A1.PUMP01.IN yields database Plant1, area A1, equipment
				// PUMP01 and point IN. Any other number of dots fails.
				iParseRet = ParseAEPUnitId (Unit, out cSample.DatabaseName, out cSample.AreaID, out cSample.EquipmentID, out cSample.PointID);
				if (iParseRet != 0)
				{
					DisplayMessage(Utilities.ReplaceTokens("Invalid AEP format!!! [$]", Unit), true);
				}
				else if (!gblInfo.cbSQLServer && !gblInfo.cbHasDBLevel)
				{
					// With file-based Access and no database level, the first part names an .mdb
					// file in the data directory, so Plant1 becomes the data directory plus
					// \Plant1.mdb, and the sample is skipped if that file is absent. With SQL
					// Server or a database level, the name is used as parsed.
					cSample.DatabaseName = gblInfo.gDataDirectory + "\\" + cSample.DatabaseName + ".mdb";
					if (System.IO.File.Exists(cSample.DatabaseName))
					{
						iParseRet = 0;
					}
					else
					{
						iParseRet = -1;
					}
				}

				// iParseRet is non-zero for either a parse failure or a missing file. In both
				// cases the sample is logged and skipped, and gNumLabSamples still counts it.
				if (iParseRet != 0)
				{
					DisplayMessage(Utilities.ReplaceTokens("Database not found: [$]", cSample.DatabaseName), true);
				}
				else
				{
					cSample.SampleDate = SampleDT;
					cSample.SampleID = LabImport.SampleID;
					cSample.AreaDesc = LabImport.AreaDesc;
					cSample.EquipmentDesc = LabImport.EquipDesc;
					cSample.PointDesc = LabImport.MPDesc;
					cSample.LUID = LabImport.LUID;
					// A null LUID or Comments is replaced with empty text, because both are later
					// bound as parameter values.
					if (cSample.LUID == null) cSample.LUID = "";

					cSample.WearSev = LabImport.TriWear;
					cSample.ContamSev = LabImport.TriContam;
					cSample.ChemSev = LabImport.TriChem;
					cSample.Alarm = LabImport.TriOverall;
					// When the lab gave all four severity values as zero, the single overall oil
					// value is copied into all of them; for example, OverallOil 2 with no others
					// sets Alarm, WearSev, ContamSev and ChemSev to 2.
					if (cSample.Alarm == 0 && cSample.WearSev == 0 && cSample.ContamSev == 0 && cSample.ChemSev == 0)
					{
						cSample.Alarm      = (short) LabImport.OverallOil;
						cSample.WearSev    = cSample.Alarm;
						cSample.ContamSev  = cSample.Alarm;
						cSample.ChemSev    = cSample.Alarm;
					}
					cSample.UnitUsage = LabImport.UnitHours;
					cSample.OilUsage = LabImport.OilHours;
					cSample.OilAdded = LabImport.OilAdded;
					cSample.Comments = LabImport.Comments;
					if (cSample.Comments == null) cSample.Comments = "";
					cSample.ISO11171 = LabImport.NewISO;

					cSample.NumParms = LabImport.NumParms;
					NParms = 0;

					// Keeps only tags outside the TEST_HOURS to TEST_LUBEADD range (both ends
					// excluded) and packs them at the front of the arrays. With tags x, TEST_HOURS
					// and y, the arrays get x at 0 and y at 1, and NumParms becomes 2.
					for (i=0; i<cSample.NumParms; i++)
					{
						int iTag;
						iTag = LabImport.APSType((short) i);
						if (iTag < (int) clsAPS.APS.TEST_HOURS  || iTag > (int) clsAPS.APS.TEST_LUBEADD)
						{
							cSample.ParmID[NParms] = iTag;
							cSample.ItemValue[NParms] = LabImport.ItemValue((short) i);
							Sev = LabImport.Severity((short) i);
							// A negative severity from the lab is stored as 0, since the stored
							// value is a byte.
							if (Sev < 0)
							{
								cSample.Severity[NParms] = 0;
							}
							else
							{
								cSample.Severity[NParms] = (byte) Sev;
							}
							NParms ++;
						}
					}

					cSample.NumParms = NParms;

					SampleList.Add (cSample);		// Add current sample to the list of samples

					// Caps a block at 1000 samples; DoImport calls again for the rest.
					if (SampleList.Count >= 1000)
						break;


					// Logs a progress line for every 100 collected samples.
					if (SampleList.Count % 100 == 0) DisplayMessage("Processing Samples...");
				}
			}

			// The block is written even when reading stopped on a bad date.
			DoImportAEP_2 (SampleList);
			SampleList.Clear();

			// The completion message appears only on the call that reached the end of the file, so
			// its counts cover every block of the run.
			if (gCancel)
			{
				DisplayMessage("Import Canceled");
				purgeFlexLog ();
			}
			else if (RetVal < 0)
			{
				DisplayMessage(Utilities.ReplaceTokens("$ of $ samples successfully imported", gNumPlacedSamples.ToString()+Pipe+gNumLabSamples.ToString()));
				DisplayMessage("Import Complete");
				purgeFlexLog ();
			}
			return RetVal;
		}

		/* DoImportAEP_2()
		 *  After DoImportAEP has collected a set of samples in its str of Lab-specific samples,
		 *  this routine is called to move the bundles into the database.
		 */
		private void DoImportAEP_2 (ArrayList IptList)
		{
			string               OrigDBName = "";				// original DB name
			string				 SQLStmt;						// any generic SQL stmt string buffer
			int					 DBKey = -1;					// DB -- from Databases table
			int					 AreaKey;						// DB -- later from Area table
			int					 EquipmentKey;					// DB -- later from Equipment table
			int					 PointKey;						// DB -- later from Point table
			// Stays a fresh, closed connection unless cbHasDBLevel replaces it with gblInfo.gDB.
			// Without that level, it is reopened below whenever the sample's database changes.
			System.Data.OleDb.OleDbConnection	DB = new System.Data.OleDb.OleDbConnection	();	// DB -- the currently-open DB
			System.Data.OleDb.OleDbDataReader	dbr;						// DB -- data-reader through the DB
			int					 fldN;							// DB -- column number for data-accesses
			System.Data.OleDb.OleDbCommand		Com       = new System.Data.OleDb.OleDbCommand();				// DB -- for performing queries                                           
			System.Data.OleDb.OleDbCommand		Com2      = new System.Data.OleDb.OleDbCommand();				// DB -- for performing inserts/updates 
			
			if (gblInfo.cbHasDBLevel)							// If we permit connections to DB level object
				DB = gblInfo.gDB;								//  point to the already-open database file
	        
			// For each sample, finds or creates the Databases, Area, Equipment and Point rows in
			// turn, each step using the previous RecKey as its OwnerKey, and passes the point's
			// RecKey to SampleProcessing.
			foreach (clsSample Ipt in IptList)					// For each new sample we'll be adding
			{
				Application.DoEvents();							// First, let the UI process pending events
				if (gCancel) break;								// Abort, if user requests

				// Check only the database name for a new one.  If we have a new database,
				// close the current one and open the new database.  Set gBatchNum to reflect
				// that we do not have a batch number.
				//-----------------------------------------------------------------------
				if (!gblInfo.cbHasDBLevel && Ipt.DatabaseName != OrigDBName)
				{
					// Closing a connection that is not open does nothing, so the first sample can
					// also take this path.
					DB.Close();
					DB.ConnectionString = gblInfo.GetDBConnectionString(Ipt.DatabaseName);
					try
					{
						DB.Open();
						OrigDBName = Ipt.DatabaseName;
						gBatchNum = -1;
					}
					catch (Exception e)
					{
						DisplayMessage("Failed to Open " + Ipt.DatabaseName + "\r\n" + e.Message);
						DisplayMessage(e.Message);
						// A database that fails to open ends the whole block, and the remaining
						// samples are not written.
						break;
					}
				}

				Com.Connection = DB;
				Com2.Connection = DB;

				//Get or add the DB level.  Its RecKey will be the OwnerKey for the area level.
				// If we have a valid DB, don't use the database&area level.
				// Otherwise, find/create the db level first.
				//------------------------------------------------------------------------------
				if (gblInfo.cbHasDBLevel)
				{
					Com.Parameters.Clear ();
					// The Databases row is matched on Description, which holds the first part of
					// the dotted unit ID. If it is absent, it is inserted and the same query is
					// run again to fetch its new RecKey.
					SQLStmt = "SELECT * FROM Databases WHERE (Description = ?)";
					Com.CommandText = SQLStmt;
					Com.Parameters.Add ("@Description", System.Data.OleDb.OleDbType.VarChar, 40).Value = Ipt.DatabaseName;
					dbr = Com.ExecuteReader();
					dbr.Read();
					if (!dbr.HasRows)
					{
						dbr.Close ();
						Com2.Parameters.Clear ();
						SQLStmt = "INSERT INTO Databases (Description) VALUES (?)";
						DisplayMessage(Utilities.ReplaceTokens("Adding Database: $", Ipt.DatabaseName));
						Com2.CommandText = SQLStmt;
						Com2.Parameters.Add ("@Description", System.Data.OleDb.OleDbType.VarChar, 40).Value = Ipt.DatabaseName;
						try
						{
							Com2.ExecuteNonQuery();
							dbr = Com.ExecuteReader();
							dbr.Read();
						}
						catch (Exception e)
						{
							DisplayMessage(Utilities.ReplaceTokens("Failed to add: $", Ipt.DatabaseName));
							DisplayMessage(e.Message);
						}
					}

					fldN = dbr.GetOrdinal ("RecKey");				// which column holds the information we need?
					DBKey = dbr.GetInt32 (fldN);						// Extract the primary index from the DB file
					gblInfo.DbKey = DBKey;								// Save the DB's index as a safety measure
					dbr.Close();
				}

				//Get or add the area level.  Its RecKey will be the OwnerKey for the equipment level.
				//-----------------------------------------------------------------------------------
				Com.Parameters.Clear ();
				SQLStmt = "SELECT * FROM Area WHERE (OwnerKey = ? AND ID = ?)";
				Com.CommandText = SQLStmt;
				// Areas hang off the Databases row's RecKey when that level exists, and off
				// OwnerKey -1 otherwise.
				if (gblInfo.cbHasDBLevel)
				{
					Com.Parameters.Add ("@OwnerKey", System.Data.OleDb.OleDbType.Integer).Value = DBKey;
				}
				else
				{
					Com.Parameters.Add ("@OwnerKey", System.Data.OleDb.OleDbType.Integer).Value = -1;
				}
				// The Char widths 4, 10 and 3 used for the area, equipment and point IDs match the
				// lengths that ParseAEPUnitId warns about.
				Com.Parameters.Add ("@ID", System.Data.OleDb.OleDbType.Char, 4).Value = Ipt.AreaID;
				dbr = Com.ExecuteReader();
				dbr.Read();
				if (!dbr.HasRows)
				{
					dbr.Close ();
					Com2.Parameters.Clear ();
					SQLStmt = "INSERT INTO Area (OwnerKey,ID,Description) VALUES (?,?,?)";
					DisplayMessage(Utilities.ReplaceTokens("Adding Area: $ - $", Ipt.AreaID+Pipe+Ipt.AreaDesc));
					Com2.CommandText = SQLStmt;
					if (gblInfo.cbHasDBLevel)
					{
						Com2.Parameters.Add ("@OwnerKey", System.Data.OleDb.OleDbType.Integer).Value = DBKey;
					}
					else
					{
						Com2.Parameters.Add ("@OwnerKey", System.Data.OleDb.OleDbType.Integer).Value = -1;
					}								
					Com2.Parameters.Add ("@ID", System.Data.OleDb.OleDbType.Char, 4).Value = Ipt.AreaID;
					Com2.Parameters.Add ("@Description", System.Data.OleDb.OleDbType.Char, 32).Value = Ipt.AreaDesc;
					try
					{
						Com2.ExecuteNonQuery ();
						// Running the select again after the insert is how the new row's RecKey is
						// found. Both commands share one connection, and OleDb allows one open
						// reader per connection, so the reader is closed before the insert runs.
						dbr = Com.ExecuteReader ();
						dbr.Read ();
					}
					catch (Exception e)
					{
						DisplayMessage(Utilities.ReplaceTokens("Failed to add: $ - $", Ipt.AreaID+Pipe+Ipt.AreaDesc));
						DisplayMessage(e.Message);
					}
				}

				fldN = dbr.GetOrdinal ("RecKey");				// which column holds the information we need?
				AreaKey = dbr.GetInt32 (fldN);						// Extract the primary index from the DB file
				dbr.Close();


				//Get or add the equipment level.  Its RecKey will be the OwnerKey for the point level.
				//-----------------------------------------------------------------------------------
				Com.Parameters.Clear ();
				// Same get-or-insert step for equipment, owned by the area's RecKey.
				SQLStmt = "SELECT * FROM Equipment WHERE (OwnerKey = ? AND ID = ?)";
				Com.CommandText = SQLStmt;
				Com.Parameters.Add ("@OwnerKey", System.Data.OleDb.OleDbType.Integer).Value = AreaKey;
				Com.Parameters.Add ("@ID", System.Data.OleDb.OleDbType.Char, 10).Value = Ipt.EquipmentID;

				dbr = Com.ExecuteReader();
				dbr.Read();
				if (!dbr.HasRows)
				{
					dbr.Close();
					Com2.Parameters.Clear();
					SQLStmt = "INSERT INTO Equipment (OwnerKey,ID,Description) VALUES (?,?,?)";
					DisplayMessage(Utilities.ReplaceTokens("Adding Equipment: $ - $", Ipt.EquipmentID+Pipe+Ipt.EquipmentDesc));
					Com2.CommandText = SQLStmt;
					Com2.Parameters.Add ("@OwnerKey", System.Data.OleDb.OleDbType.Integer).Value = AreaKey;
					Com2.Parameters.Add ("@ID", System.Data.OleDb.OleDbType.Char, 10).Value = Ipt.EquipmentID;
					Com2.Parameters.Add ("@Description", System.Data.OleDb.OleDbType.Char, 28).Value = Ipt.EquipmentDesc;
					DisplayMessage ("Debug version 1.0");
					Com2.ExecuteNonQuery ();
					dbr = Com.ExecuteReader ();
					dbr.Read ();
				}

				fldN = dbr.GetOrdinal ("RecKey");				// which column holds the information we need?
				EquipmentKey = dbr.GetInt32 (fldN);						// Extract the primary index from the DB file
				dbr.Close();


				//Get or add the point level.  Its RecKey will be the OwnerKey for the sample level.
				//-----------------------------------------------------------------------------------
				Com.Parameters.Clear ();
				SQLStmt = "SELECT * FROM Point WHERE (OwnerKey = ? AND ID = ?)";
				Com.CommandText = SQLStmt;
				Com.Parameters.Add ("@OwnerKey", System.Data.OleDb.OleDbType.Integer).Value = EquipmentKey;
				Com.Parameters.Add ("@ID", System.Data.OleDb.OleDbType.Char, 3).Value = Ipt.PointID;
				dbr = Com.ExecuteReader ();
				dbr.Read ();
				if (!dbr.HasRows)
				{
					dbr.Close ();
					Com2.Parameters.Clear ();
					// A new point also stores the sample's LUID as its UnitID, which MakeHashTable
					// later uses as the key for imports by UnitID.
					SQLStmt = "INSERT INTO Point (OwnerKey,ID,Description,UnitID) VALUES (?,?,?,?)";
					DisplayMessage(Utilities.ReplaceTokens("Adding Point: $ - $", Ipt.PointID+Pipe+Ipt.PointDesc));
					Com2.CommandText = SQLStmt;
					Com2.Parameters.Add ("@OwnerKey", System.Data.OleDb.OleDbType.Integer).Value = EquipmentKey;
					Com2.Parameters.Add ("@ID", System.Data.OleDb.OleDbType.Char, 3).Value = Ipt.PointID;
					Com2.Parameters.Add ("@Description", System.Data.OleDb.OleDbType.Char, 32).Value = Ipt.PointDesc;
					Com2.Parameters.Add ("@UnitID", System.Data.OleDb.OleDbType.Char, 26).Value = Ipt.LUID;
					try
					{
						Com2.ExecuteNonQuery ();
						dbr = Com.ExecuteReader ();
						dbr.Read ();
					}
					catch (Exception e)
					{
						DisplayMessage(Utilities.ReplaceTokens("Failed to add: $ - $", Ipt.PointID+Pipe+Ipt.PointDesc));
						DisplayMessage(e.Message);
					}
				}

				fldN = dbr.GetOrdinal ("RecKey");				// which column holds the information we need?
				PointKey = dbr.GetInt32 (fldN);						// Extract the primary index from the DB file
				dbr.Close();

				Com.Dispose();
				Com2.Dispose();

				//Handle creation and addition to batchinfo table
				//-----------------------------------------------------------------------------------
				SampleProcessing (DB, PointKey, Ipt);
			}
			if (!gblInfo.cbHasDBLevel)							// The database opened here is closed again
				DB.Close();
		}

		/* SampleProcessing (DB, PointKey, Ipt)
		 *  	Wrapper routine used by all labs to actually insert/update samples.
 		 */
		private void SampleProcessing (System.Data.OleDb.OleDbConnection DB, int PointKey, clsSample Ipt)
		{
			System.Int32        SampleKey;						// DB primary key for the sample we're about to add
			System.Data.OleDb.OleDbCommand		Com       = new System.Data.OleDb.OleDbCommand();				// DB -- for performing queries                                           
			System.Data.OleDb.OleDbCommand		Com2      = new System.Data.OleDb.OleDbCommand();				// DB -- for performing inserts/updates 
			string				 SQLStmt;						// -aid- for generic SQL-stmt buffer
			System.Data.OleDb.OleDbDataReader	dbr;						// -aid- data-reader through the DB
			int					 fldN;							// DB -- column number for data-accesses
			int					 i;								// generic counter
			string				 SampID;						// The composite sample string (date-mp-num)

			Com.Connection = DB;
			Com2.Connection = DB;

			Com.Parameters.Clear ();
			// Only the file-name part of DatabaseName goes into the log text, so a full .mdb path
			// from DoImportAEP shows as just its file name.
			string file_name = System.IO.Path.GetFileName (Ipt.DatabaseName);

			SampID = Ipt.SampleDate.ToShortDateString () + ovMinus + Ipt.SampleID;				// The composite 
			SampID = SampID + "  " + file_name + ovMinus + Ipt.AreaID + ovMinus + Ipt.EquipmentID + ovMinus + Ipt.PointID;	// sample text string.

			// A sample is identified by its point, sample number and sample date together. A match
			// is updated in place; otherwise a new row is inserted.
			SQLStmt = "SELECT * FROM Sample WHERE (OwnerKey = ? AND SampleNum = ? AND SampleDate = ?)";
			Com.CommandText = SQLStmt;					// Most of the arguments are obvious, but some are not:
			Com.Parameters.Add ("@OwnerKey", System.Data.OleDb.OleDbType.Integer).Value = PointKey;				// Point_Key, the unique integer index of the machine part
			Com.Parameters.Add ("@SampleNum", System.Data.OleDb.OleDbType.Char, 10).Value = Ipt.SampleID;			// Ipt.SampleID, the sample marker (021, 322, etc)
			Com.Parameters.Add ("@SampleDate", System.Data.OleDb.OleDbType.DBTimeStamp).Value = Ipt.SampleDate;	// Ipt.SampleDate, the sample date&time as stored in the struct.

			dbr = Com.ExecuteReader ();
			dbr.Read ();				// Attempt to find the sample we're about to add, by sample dae and mp-id
			if (!dbr.HasRows)			// If the sample we're about to add isn't in the table already ...
			{
				dbr.Close ();
				Com2.Parameters.Clear ();		// This is the insert section
				SQLStmt = "INSERT INTO Sample (OwnerKey,SampleNum,SampleDate,WearSev,ContamSev,ChemSev,Alarm,UnitUsage,OilUsage,OilAdded,Comments) VALUES (?,?,?,?,?,?,?,?,?,?,?)";
				DisplayMessage("Adding Sample: " + SampID);
				Com2.CommandText = SQLStmt;
				// OleDb binds ? placeholders by position, not by name, so the parameter names here
				// do not need to match the column names.
				Com2.Parameters.Add ("@OwnderKey", System.Data.OleDb.OleDbType.Integer).Value = PointKey;
				Com2.Parameters.Add ("@SampleNum", System.Data.OleDb.OleDbType.Char, 10).Value = Ipt.SampleID;
				Com2.Parameters.Add ("@SampleDate", System.Data.OleDb.OleDbType.DBTimeStamp).Value = Ipt.SampleDate;
				Com2.Parameters.Add ("@WearSev", System.Data.OleDb.OleDbType.SmallInt).Value = Ipt.WearSev;
				Com2.Parameters.Add ("@ContamSev", System.Data.OleDb.OleDbType.SmallInt).Value = Ipt.ContamSev;
				Com2.Parameters.Add ("@ChemSev", System.Data.OleDb.OleDbType.SmallInt).Value = Ipt.ChemSev;
				Com2.Parameters.Add ("@Alarm", System.Data.OleDb.OleDbType.SmallInt).Value = Ipt.Alarm;
				// It is important to make sure that the parameter values added to the Com2 command
				// are in the same order as the SQL entries are in the SQLStmt above.
				Com2.Parameters.Add ("@UnitUsage", System.Data.OleDb.OleDbType.Single).Value = Ipt.UnitUsage;
				Com2.Parameters.Add ("@OilUsage", System.Data.OleDb.OleDbType.Single).Value = Ipt.OilUsage;
				Com2.Parameters.Add ("@OilAdded", System.Data.OleDb.OleDbType.Single).Value = Ipt.OilAdded;
				Com2.Parameters.Add ("@Comments", System.Data.OleDb.OleDbType.Char).Value = Ipt.Comments;

				try
				{
					Com2.ExecuteNonQuery();				// Perform the actual command
				}
				catch (Exception e)
				{
					DisplayMessage("Failed to add: "+SampID);
					DisplayMessage(e.Message);
				}
				// The select is run again to read the RecKey of the row just inserted, which the
				// detail rows and the batch row then use as their key.
				dbr = Com.ExecuteReader();					// Get the reader again, to retrieve the sample's data and set up primary index
				dbr.Read();
				fldN = dbr.GetOrdinal ("RecKey");				// which column holds the information we need?
				SampleKey = dbr.GetInt32 (fldN);						// Extract the primary index from the DB file
				dbr.Close();
			}
			else
			{
				// For an existing sample, every stored field is overwritten with the imported
				// values, keyed by RecKey.
				DisplayMessage("Modifying Sample: " + SampID);

				fldN = dbr.GetOrdinal ("RecKey");				// which column holds the information we need?
				SampleKey = dbr.GetInt32 (fldN);						// Extract the primary index from the DB file
				dbr.Close();

				Com2.Parameters.Clear();
				SQLStmt = "UPDATE Sample SET SampleNum=?,SampleDate=?,WearSev=?,ContamSev=?,ChemSev=?,Alarm=?,UnitUsage=?,OilUsage=?,OilAdded=?,Comments=? WHERE RecKey=?";
				Com2.CommandText = SQLStmt;
				Com2.Parameters.Add ("@SampleNum", System.Data.OleDb.OleDbType.Char, 10).Value = Ipt.SampleID;
				Com2.Parameters.Add ("@SampleDate", System.Data.OleDb.OleDbType.DBTimeStamp).Value = Ipt.SampleDate;
				Com2.Parameters.Add ("@WearSev", System.Data.OleDb.OleDbType.SmallInt).Value = Ipt.WearSev;
				Com2.Parameters.Add ("@ContamSev", System.Data.OleDb.OleDbType.SmallInt).Value = Ipt.ContamSev;
				Com2.Parameters.Add ("@ChemSev", System.Data.OleDb.OleDbType.SmallInt).Value = Ipt.ChemSev;
				Com2.Parameters.Add ("@Alarm", System.Data.OleDb.OleDbType.SmallInt).Value = Ipt.Alarm;

				// It is important to make sure that the parameter values added to the Com2 command
				// are in the same order as the SQL entries are in the SQLStmt above.
				Com2.Parameters.Add ("@UnitUsage", System.Data.OleDb.OleDbType.Single).Value = Ipt.UnitUsage;
				Com2.Parameters.Add ("@OilUsage", System.Data.OleDb.OleDbType.Single).Value = Ipt.OilUsage;
				Com2.Parameters.Add ("@OilAdded", System.Data.OleDb.OleDbType.Single).Value = Ipt.OilAdded;
				Com2.Parameters.Add ("@Comments", System.Data.OleDb.OleDbType.Char).Value = Ipt.Comments;
				Com2.Parameters.Add ("@RecKey", System.Data.OleDb.OleDbType.Integer).Value = SampleKey;

				try
				{
					Com2.ExecuteNonQuery();
				}
				catch (Exception e)
				{
					DisplayMessage("Failed to modify: "+SampID);
					DisplayMessage(e.Message);
				}
			}

			//Add the SampleDetails information for this sample
			//-------------------------------------------------
			for (i=0;i<Ipt.NumParms;i++)
			{
				// Each parameter is upserted by sample RecKey and ParmID, so importing the same
				// file twice updates the values instead of duplicating them.
				Com.Parameters.Clear();
				SQLStmt = "SELECT * FROM SampleDetails WHERE (OwnerKey = ? AND ParmID = ?)";
				Com.CommandText = SQLStmt;
				Com.Parameters.Add ("@OwnerKey", System.Data.OleDb.OleDbType.Integer).Value = SampleKey;
				Com.Parameters.Add ("@ParmID", System.Data.OleDb.OleDbType.SmallInt).Value = Ipt.ParmID[i];
				dbr = Com.ExecuteReader();
				dbr.Read();				// Attempt to find the detail we're about to add
				if (!dbr.HasRows)			// If the detail we're about to add isn't in the table already ...
				{
					dbr.Close ();
					Com2.Parameters.Clear();		// This is the insert section
					SQLStmt = "INSERT INTO SampleDetails (OwnerKey,ParmID,ItemValue,Severity) VALUES (?,?,?,?)";
					Com2.CommandText = SQLStmt;
					Com2.Parameters.Add ("@OwnerKey", System.Data.OleDb.OleDbType.Integer).Value = SampleKey;
					Com2.Parameters.Add ("@ParmID", System.Data.OleDb.OleDbType.SmallInt).Value = Ipt.ParmID[i];
					Com2.Parameters.Add ("@ItemValue", System.Data.OleDb.OleDbType.Single).Value = Ipt.ItemValue[i];
					Com2.Parameters.Add ("@Severity", System.Data.OleDb.OleDbType.TinyInt).Value = Ipt.Severity[i];
					try
					{
						Com2.ExecuteNonQuery();
					}
					catch (Exception e)
					{
						DisplayMessage("Failed to add: "+SampID+"\r\n"+e.Message);
					}
				}
				else
				{
					dbr.Close ();
					Com2.Parameters.Clear();
					// In this update the WHERE parameters come after the SET ones, which matches
					// the placeholder order.
					SQLStmt = "UPDATE SampleDetails SET ItemValue = ?, Severity = ? WHERE OwnerKey = ? AND ParmID = ?";
					Com2.CommandText = SQLStmt;
					Com2.Parameters.Add ("@ItemValue", System.Data.OleDb.OleDbType.Single).Value = Ipt.ItemValue[i];
					Com2.Parameters.Add ("@Severity", System.Data.OleDb.OleDbType.TinyInt).Value = Ipt.Severity[i];
					Com2.Parameters.Add ("@OwnderKey", System.Data.OleDb.OleDbType.Integer).Value = SampleKey;
					Com2.Parameters.Add ("@ParmID", System.Data.OleDb.OleDbType.SmallInt).Value = Ipt.ParmID[i];

					try
					{
						Com2.ExecuteNonQuery();
					}
					catch (Exception e)
					{
						DisplayMessage("Failed to modify: "+SampID+"\r\n"+e.Message);
					}
				}
			}

			//Handle batch info
			//------------------------
			AddToBatch(DB, SampleKey);

			// Counts each sample that got this far, after its batch row was added.
			gNumPlacedSamples++;
		}

		/// <summary>
		/// Gives the sample a LabNumber within a batch in BatchInfo. When no batch is reserved, it
		/// takes BatchNumber from the NextBatch row with ID 1, advances that row by 100, and writes
		/// a header row whose LabNumber is the batch number and whose SampleKey is 0. Each sample
		/// then gets the batch's highest LabNumber plus one. With NextBatch at 500, the header
		/// holds 500, the samples get 501, 502 and so on, and NextBatch becomes 600. After the
		/// sample numbered 599, gBatchNum returns to -1, so one batch holds up to 99 samples.
		/// </summary>
		private void AddToBatch(System.Data.OleDb.OleDbConnection DB, int SampleKey)
		{
			DateTime				BatchDate;
			string					SQLStmt;
			Int32					MaxBatch;
			int						i;
			System.Data.OleDb.OleDbDataReader		dbr;
			System.Data.OleDb.OleDbCommand			Com       = new System.Data.OleDb.OleDbCommand();
			System.Data.OleDb.OleDbCommand			Com2      = new System.Data.OleDb.OleDbCommand();

			Com.Connection = DB;
			Com2.Connection = DB;

			if (gBatchNum < 0)
			{
				// The date of a new batch is today's date, with no time part.
				BatchDate = System.DateTime.Today;

				SQLStmt = "SELECT * FROM NextBatch WHERE (ID = ?)";
				Com.CommandText = SQLStmt;
				Com.Parameters.Add ("@ID", System.Data.OleDb.OleDbType.Integer).Value = 1;
				dbr = Com.ExecuteReader();
				dbr.Read();

				i = dbr.GetOrdinal ("BatchNumber");				// which column holds the information we need?
				gBatchNum = dbr.GetInt32 (i);						// Extract the primary index from the DB file
				dbr.Close();

				SQLStmt = "UPDATE NextBatch SET BatchNumber = ? WHERE ID = ?";
				Com2.CommandText = SQLStmt;
				// NextBatch is advanced by 100, so the next batch starts past every LabNumber this
				// one can use.
				Com2.Parameters.Add ("@BatchNumber", System.Data.OleDb.OleDbType.Integer).Value = gBatchNum+100;
				Com2.Parameters.Add ("@ID", System.Data.OleDb.OleDbType.Integer).Value = 1;

				try
				{
					Com2.ExecuteNonQuery ();
				}
				catch (Exception e)
				{
					DisplayMessage("Failed to modify NextBatch\r\n"+e.Message);
				}

				// With a database level, the batch rows also carry the Databases RecKey that
				// DoImportAEP_2 stored in gblInfo.DbKey.
				if (gblInfo.cbHasDBLevel) 
				{
					SQLStmt = "INSERT INTO BatchInfo (BatchType, BatchDate, BatchNumber, LabNumber, SampleKey, OwnerKey) VALUES (?,?,?,?,?,?)";
				}
				else
				{
					SQLStmt = "INSERT INTO BatchInfo (BatchType, BatchDate, BatchNumber, LabNumber, SampleKey) VALUES (?,?,?,?,?)";
				}
				Com2.Parameters.Clear();
				Com2.CommandText = SQLStmt;
				Com2.Parameters.Add ("@BatchType", System.Data.OleDb.OleDbType.Integer).Value = 0;
				Com2.Parameters.Add ("@BatchDate", System.Data.OleDb.OleDbType.DBTimeStamp).Value = BatchDate;
				Com2.Parameters.Add ("@BatchNumber", System.Data.OleDb.OleDbType.Integer).Value = gBatchNum;
				Com2.Parameters.Add ("@LabNumber", System.Data.OleDb.OleDbType.Integer).Value = gBatchNum;
				// SampleKey 0 marks the header row. GetSampleList skips keys of 0 when it loads
				// samples for export.
				Com2.Parameters.Add ("@SampleKey", System.Data.OleDb.OleDbType.Integer).Value = 0;
				if (gblInfo.cbHasDBLevel) 
				{
					Com2.Parameters.Add ("@OwnerKey", System.Data.OleDb.OleDbType.Integer).Value = gblInfo.DbKey;
				}
				try
				{
					Com2.ExecuteNonQuery ();
				}
				catch (Exception e)
				{
					DisplayMessage("Failed to modify BatchTable: "+gBatchNum+"\r\n"+e.Message);
				}
			}
             
			// gBatchNum is an int, so only digits are built into this SQL text. Grouping by number
			// and date returns the batch's highest LabNumber and its date. The fallback of 1 and
			// the current time is used only when the batch has no rows.
			SQLStmt = "SELECT BatchInfo.BatchNumber, Max(BatchInfo.LabNumber) AS MaxOfLabNumber, BatchInfo.BatchDate FROM BatchInfo GROUP BY BatchInfo.BatchNumber, BatchInfo.BatchDate HAVING BatchInfo.BatchNumber=" + gBatchNum.ToString() + ";";
			Com.Parameters.Clear();
			Com.CommandText = SQLStmt;
			dbr = Com.ExecuteReader();
			dbr.Read();
			if (dbr.HasRows)
			{
				i = dbr.GetOrdinal ("MaxOfLabNumber");				// which column holds the information we need?
				MaxBatch = dbr.GetInt32 (i);						// Extract the highest lab number of the batch

				i = dbr.GetOrdinal ("BatchDate");					// which column holds the information we need?
				BatchDate = dbr.GetDateTime (i);						// Extract the batch date
			}
			else
			{
				MaxBatch = 1;
				BatchDate = System.DateTime.Now;
			}
			dbr.Close();

			if (gblInfo.cbHasDBLevel) 
			{
				SQLStmt = "INSERT INTO BatchInfo (BatchDate, BatchNumber, LabNumber, SampleKey, BatchType, OwnerKey) VALUES (?,?,?,?,?,?)";
			}
			else
			{
				SQLStmt = "INSERT INTO BatchInfo (BatchDate, BatchNumber, LabNumber, SampleKey, BatchType) VALUES (?,?,?,?,?)";
			}
			Com2.CommandText = SQLStmt;
			Com2.Parameters.Clear();
			Com2.Parameters.Add ("@BatchDate", System.Data.OleDb.OleDbType.DBDate).Value = BatchDate;
			Com2.Parameters.Add ("@BatchNumber", System.Data.OleDb.OleDbType.Integer).Value = gBatchNum;
			Com2.Parameters.Add ("@LabNumber", System.Data.OleDb.OleDbType.Integer).Value = MaxBatch+1;
			Com2.Parameters.Add ("@SampleKey", System.Data.OleDb.OleDbType.Integer).Value = SampleKey;
			Com2.Parameters.Add ("@BatchType", System.Data.OleDb.OleDbType.Integer).Value = 0;	
			if (gblInfo.cbHasDBLevel) 
			{
				Com2.Parameters.Add ("@OwnerKey", System.Data.OleDb.OleDbType.Integer).Value = gblInfo.DbKey;
			}
			try
			{
				Com2.ExecuteNonQuery ();
			}
			catch (Exception e)
			{
				DisplayMessage("Failed to modify BatchTable: "+gBatchNum+"\r\n"+e.Message);
			}

			// Resetting here means the next sample reserves a fresh batch, so the LabNumbers of
			// one batch stay below the start of the next batch.
			if (MaxBatch+1>=gBatchNum+99) 
			{
				gBatchNum = -1;//We have to get a new batch number
			}
		}

		/// <summary>
		/// Reads every sample and places each one by looking up its trimmed UnitID in the hash of
		/// points built from the target databases. It then writes the samples with
		/// SampleProcessing, using the point key found there. Unlike DoImportAEP, it holds the
		/// whole file in memory and creates no area, equipment or point rows. A UnitID with no
		/// matching point is logged and skipped.
		/// </summary>
		private void DoImportHash(int ImportInto)
		{
			int				RetVal;
			DateTime        SampleDT;
			ArrayList		SampleList = new ArrayList();
			DateTime		minDateTime = DateTime.Parse("Jan 1, 1970");
			DateTime		maxDateTime = DateTime.Parse("Dec 31, 2036");
			clsSample		cSample;
			clsMyHash		MyNodePtr;
			int				Sev;
			bool			bFirst = true;

			DisplayMessage("Opening Data File");
			while (true)
			{
				cSample = new clsSample();

				RetVal = LabImport.GetSample();
				if (RetVal < 0)	//No more samples
				{
					break;
				}

				SampleDT = LabImport.SampleDateTime;
				if (DateTime.Compare(SampleDT, minDateTime) < 0 ||
					DateTime.Compare(maxDateTime, SampleDT) < 0)
				{
					DisplayMessage(Utilities.ReplaceTokens("Invalid Date: $.  Sample can not be added.", SampleDT.ToShortDateString()));
					// A date out of range stops reading entirely. RetVal is then non-negative, so
					// the samples already read are written, but no completion message is logged.
					break;
				}
		
				gNumLabSamples ++;
				
				// The hash table is built only after a sample with a valid date has been read, so
				// an empty file never opens the databases.
				if (bFirst)
				{
					DisplayMessage("Creating Hash Table");
					MakeHashTable(ImportInto);
					bFirst = false;
				}

				Application.DoEvents();
				if (gCancel)
				{
					DisplayMessage("Import Canceled");
					return;
				}

				string UnitIDDesc = LabImport.UnitID.Trim();
				// HashValue gives a bucket from 0 to 222. -1 in MyHashBin means no point in any
				// database hashed to that bucket.
				int RealKey = HashValue(UnitIDDesc);
				if (MyHashBin[RealKey] == -1) 
				{
					DisplayMessage(Utilities.ReplaceTokens("Warning - UnitId [$] NOT Found", UnitIDDesc), true);
					continue;
				}

				int Key = MyHashBin[RealKey];
				// Walks the bucket's chain until it finds a node with the same UnitID text. Key is
				// -1 after the loop when the chain ended without a match.
				do 
				{
					MyNodePtr = (clsMyHash) MyHashTable[Key];
					if (MyNodePtr.UnitIDDesc == UnitIDDesc) 
					{
						break;
					}
					Key = MyNodePtr.Next;
				}while (Key != -1);

				if (Key == -1) 
				{
					DisplayMessage(Utilities.ReplaceTokens("Warning - UnitId [$] NOT Found", UnitIDDesc), true);
					continue;
				}

				MyNodePtr = (clsMyHash) MyHashTable[Key];

				cSample.DatabaseName = MyNodePtr.DatabaseName;
				cSample.AreaID = MyNodePtr.AreaID;
				cSample.EquipmentID = MyNodePtr.EquipmentID;
				cSample.PointID = MyNodePtr.PointID;
				// PointKey comes straight from the hash node, so SampleProcessing writes the
				// sample under a point that already exists.
				cSample.PointKey = MyNodePtr.MPRec;
				cSample.SampleDate = SampleDT;
				cSample.SampleID = LabImport.SampleID;
				cSample.AreaDesc = LabImport.AreaDesc;
				cSample.EquipmentDesc = LabImport.EquipDesc;
				cSample.PointDesc = LabImport.MPDesc;
				cSample.LUID = LabImport.LUID;
				if (cSample.LUID == null) cSample.LUID = "";

				cSample.WearSev = LabImport.TriWear;
				cSample.ContamSev = LabImport.TriContam;
				cSample.ChemSev = LabImport.TriChem;
				cSample.Alarm = LabImport.TriOverall;
				if (cSample.Alarm == 0 && cSample.WearSev == 0 && cSample.ContamSev == 0 && cSample.ChemSev == 0)
				{
					cSample.Alarm      = (short) LabImport.OverallOil;
					cSample.WearSev    = cSample.Alarm;
					cSample.ContamSev  = cSample.Alarm;
					cSample.ChemSev    = cSample.Alarm;
				}
				cSample.UnitUsage = LabImport.UnitHours;
				cSample.OilUsage = LabImport.OilHours;
				cSample.OilAdded = LabImport.OilAdded;
				cSample.Comments = LabImport.Comments;
				if (cSample.Comments == null) cSample.Comments = "";
				cSample.ISO11171 = LabImport.NewISO;

				cSample.NumParms = LabImport.NumParms;
				short NParms = 0;

				for (short i = 0; i < cSample.NumParms; i++)
				{
					int iTag = LabImport.APSType(i);
					if (iTag < (int) clsAPS.APS.TEST_HOURS || iTag > (int) clsAPS.APS.TEST_LUBEADD)
					{
						cSample.ParmID[NParms] = iTag;
						cSample.ItemValue[NParms] = LabImport.ItemValue(i);
						Sev = LabImport.Severity(i);
						if (Sev < 0)
						{
							cSample.Severity[NParms] = 0;
						}
						else
						{
							cSample.Severity[NParms] = (byte) Sev;
						}
						NParms ++;
					}
				}

				cSample.NumParms = NParms;

				SampleList.Add (cSample);
					
				if (SampleList.Count % 100 == 0) DisplayMessage("Processing Samples...");
			}

			String OrigDBName = "";
			System.Data.OleDb.OleDbConnection	DB = new System.Data.OleDb.OleDbConnection	();

			// Samples are written in file order, and the connection is reopened whenever the
			// database changes, so a file that alternates between databases reopens a connection
			// each time.
			foreach (clsSample Ipt in SampleList)
			{
				// Get the Database name.  Check for a new dba name
				// If we have a new database, close the current
				// database and open the new one.  Set gBatchNum to 
				// reflect that we do not
				//    have a batch number
				//-------------------------------------------------
				Application.DoEvents();

				if (gCancel) break;

				if (Ipt.DatabaseName != OrigDBName)
				{
					DB.Close();	 
					DB.ConnectionString = gblInfo.GetDBConnectionString(Ipt.DatabaseName);
					try
					{
						DB.Open();
						OrigDBName = Ipt.DatabaseName;
						gBatchNum = -1;
					}
					catch (Exception e)
					{
						DisplayMessage("Failed to Open "+Ipt.DatabaseName+"\r\n"+e.Message);
						DisplayMessage(e.Message);
						break;
					}
				}

				// Do the sample processing
				//--------------------------
				SampleProcessing (DB, Ipt.PointKey, Ipt);
			}
			// Closing here also covers a loop that ended on cancel or on a failed open.
			DB.Close();
			SampleList.Clear();

			if (gCancel)
			{
				DisplayMessage("Import Canceled");
				purgeFlexLog();
			}
			else if (RetVal < 0)
			{
				DisplayMessage(Utilities.ReplaceTokens("$ of $ samples successfully imported", gNumPlacedSamples.ToString()+Pipe+gNumLabSamples.ToString()));
				DisplayMessage("Import Complete");
				purgeFlexLog ();
			}
		}

		/// <summary>
		/// Reads samples whose UnitID is a numeric lab number and stores their parameter values
		/// through gblInfo.SetData, against the sample that BatchInfo already gives that LabNumber.
		/// It works on the current gblInfo.gDB connection and creates no samples; a lab number with
		/// no BatchInfo row is logged and skipped. Unlike the other readers, it applies no date
		/// check and keeps every parameter tag.
		/// </summary>
		private void DoImportLabID()
		{
			int				RetVal = 0;
			int				i;
			int				j;
			int				RNum = 0;
			int				iTag;
			ArrayList		SampleList = new ArrayList();
			clsSample		cSample;

			DisplayMessage("Opening Data File");
			while (true)
			{
				cSample = new clsSample();
				RetVal = LabImport.GetSample();
				if (RetVal < 0)	//No more samples
				{
					break;
				}

				gNumLabSamples ++;
				Application.DoEvents();
				if (gCancel)
				{
					DisplayMessage("Import Canceled");
					return;
				}
				string Unit;
				Unit =LabImport.UnitID.Trim();
				// ParseLabID returns 0 when the trimmed text is numeric and has no comma, and puts
				// a copy of the text into cSample.UnitID.
				RNum =ParseLabID(Unit, out cSample.UnitID);
				if (RNum != 0)
				{
					DisplayMessage(Utilities.ReplaceTokens("Invalid Lab ID format!!! [$]", Unit), true);
					continue;
				}

				cSample.NumParms = LabImport.NumParms;
				i = 0;

				for (int iParm = 0; iParm < cSample.NumParms; iParm++)
				{
					iTag = LabImport.APSType((short) iParm);
					cSample.ParmID[i] = iTag;
					cSample.ItemValue[i] = LabImport.ItemValue((short) iParm);
					i ++;
				}

				cSample.NumParms = i;
				SampleList.Add (cSample);
				
				if (SampleList.Count % 100 == 0) DisplayMessage("Processing Samples...");
			}

			int				RealKey;
			string			SQLStmt = "";
			// One command on the current database is reused for every lookup, with its parameter
			// list cleared each time.
			System.Data.OleDb.OleDbCommand		Com       = new System.Data.OleDb.OleDbCommand(SQLStmt, gblInfo.gDB);
			System.Data.OleDb.OleDbDataReader		dbr;
			foreach (clsSample Ipt in SampleList)
			{
				Application.DoEvents();
				if (gCancel) break;
				SQLStmt = "Select SampleKey FROM BatchInfo WHERE LabNumber = ?";
				Com.CommandText = SQLStmt;
				try
				{
					Com.Parameters.Clear();
					// LabNumber is matched as a double converted from the UnitID text. For
					// example, 501 matches the LabNumber AddToBatch gave to the first sample of a
					// batch starting at 500.
					Com.Parameters.Add ("@LabNumber", System.Data.OleDb.OleDbType.Double).Value = Convert.ToDouble(Ipt.UnitID);
					dbr = Com.ExecuteReader ();
					dbr.Read();
					if (dbr.HasRows)
					{
						// Column 0 is SampleKey, and only the first matching row is used.
						RealKey = dbr.GetInt32(0);
						gNumPlacedSamples++;
						for (j=0;j<Ipt.NumParms;j++)
						{
							gblInfo.SetData (RealKey, Ipt.ParmID[j], Ipt.ItemValue[j].ToString());
						}
					}
					else
					{
						DisplayMessage(Utilities.ReplaceTokens("Lab ID not found!!! [$]", Ipt.UnitID), true);
					}
					dbr.Close();
				}
				catch (Exception e)
				{
					// Any database or conversion error stops the whole import, and no completion
					// message is logged.
					DisplayMessage("Select Batch Failed.\r\n"+e.Message);
					SampleList.Clear();
					return;
				}
			}
			SampleList.Clear();

			if (gCancel)
			{
				DisplayMessage("Import Canceled");
				purgeFlexLog();
			}
			else if (RetVal < 0)
			{
				DisplayMessage(Utilities.ReplaceTokens("$ of $ samples successfully imported", gNumPlacedSamples.ToString()+Pipe+gNumLabSamples.ToString()));
				DisplayMessage("Import Complete");
				purgeFlexLog ();
			}
		}

		/// <summary>
		/// Returns 0 and copies the text to UnitID when Utilities.IsNumeric accepts it and it has
		/// no comma after the first character. Otherwise it returns -1 and leaves UnitID empty.
		/// </summary>
		private int ParseLabID (string inUnitID, out string UnitID)
		{
			UnitID = "";

			if (!Utilities.IsNumeric (inUnitID)) return -1;
			if (inUnitID.IndexOf(',') > 0) return -1;

			//Assign pieces that are good
			//---------------------------
			UnitID = inUnitID;
			return 0;			//Success
		}

		/// <summary>
		/// Sums each character's ASCII code times a weight from PrimaryNum, cycling through the 21
		/// weights, and returns the sum modulo 223, which is one of the MyHashBin buckets. For AB:
		/// 65*1 + 66*2 = 197, so the bucket is 197. An empty string gives bucket 0. The running sum
		/// is kept in a long until the modulo is taken.
		/// </summary>
		private int HashValue (string Str)
		{
			int				i;
			int				len = Str.Length;
			int				PrimaryIndex;
			long			lValue = 0;
	
			PrimaryIndex = 0;
			byte[]			str		= Encoding.ASCII.GetBytes (Str);

			for (i=0; i < len; i++)
			{
				lValue += PrimaryNum[PrimaryIndex]*Convert.ToInt32(str[i]);
				if (PrimaryIndex < 20)
				{
					PrimaryIndex ++;
				}
				else
				{
					PrimaryIndex = 0;
				}
			}
			
			return Convert.ToInt32 (lValue % 223);
		}

		/// <summary>
		/// Splits on dots and needs exactly four parts: database, area, equipment and point. Each
		/// of the last three is trimmed and passed through FilterForbidden. A part over 4, 10 or 3
		/// characters only draws a warning, but an empty part fails. Returns 0 on success and 1 on
		/// failure, leaving any outputs not yet reached empty.
		/// </summary>
		private int ParseAEPUnitId (string UnitID, out string DatabaseName, out string AreaID, out string EquipmentID, out string PointID)
		{
			int				RV = 1;			//Assume a failure
			string[]		strs = null;
			string			sep = ".";
			char[]			parms = sep.ToCharArray();

			DatabaseName = "";
			AreaID = "";
			EquipmentID = "";
			PointID = "";

			strs = UnitID.Split (parms);
			// An upper bound of 3 means four parts, so A.B.C with three parts and A.B.C.D.E with
			// five are both rejected.
			if (strs.GetUpperBound(0) != 3)
			{
				return RV;
			}
			
			DatabaseName  =  strs[0];
			if (DatabaseName == "")
			{
				return RV;
			}

			AreaID = FilterForbidden(strs[1].Trim());
			// The length checks use the untrimmed part, while the stored ID is the trimmed one.
			if (strs[1].Length > 4)
			{
				DisplayMessage(Utilities.ReplaceTokens("Area Id > 4 [$]", strs[1]), true);
			}
			if (AreaID  == "")
			{
				return RV;
			}

			EquipmentID    =  FilterForbidden(strs[2].Trim());
			if (strs[2].Length > 10)
			{
				DisplayMessage(Utilities.ReplaceTokens("Equipment Id > 10 [$]", strs[2]), true);
			}
			if (EquipmentID=="")
			{
				return RV;
			}

			PointID        =  FilterForbidden(strs[3].Trim());
			if (strs[3].Length > 3)
			{
				DisplayMessage(Utilities.ReplaceTokens("Point Id > 3 [$]", strs[3]), true);
			}
			if (PointID == "")
			{
				return RV;
			}

			RV = 0;			//Success!
			return RV;
		}


		/// <summary>
		/// Replaces text used as a separator elsewhere in this class: dots, semicolons and Pipe
		/// become ?, and the ovMinus sequence becomes three spaces. For example, A|1 is stored as
		/// A?1.
		/// </summary>
		private string FilterForbidden (string Str)
		{
			Str = Str.Replace (".", "?");
			Str = Str.Replace (ovMinus, "   ");
			Str = Str.Replace (";", "?");
			Str = Str.Replace (Pipe, "?");
			return Str;
		}

		/* clearFlexLog
		 * Utility routine to blank out the current log.
		 */
		private void clearFlexLog ()
		{
			// Works on the log of whichever tab is selected and resets that tab's row counter,
			// leaving 50 empty rows to write into.
			C1.Win.C1FlexGrid.C1FlexGrid _fgLog ;
			
			if (tabControl.SelectedIndex == 0)
				_fgLog = fgLog_0;
			else
				_fgLog = fgLog_1;

			// The row count is set before Clear, so extra rows left from an earlier long run are
			// dropped.
			_fgLog.Rows.Count = 50;
			_fgLog.Clear ();							// purge any old text
			_fgLog.Row = 0;								// go to the top
			_fgLog.TopRow = 0;							// make sure that the display is set on the top-most line
			gFlexLogRow [tabControl.SelectedIndex] = 0;					// Clear the row counter
		}

		/* DisplayMessage (string MSG, bool bLog)
		 *  This utility routine adds a new line to the current-tab's flex-grid.
		 */
		private void DisplayMessage(string MSG, bool Logit)
		{
			DisplayMessage (MSG);
		}

		/// <summary>
		/// Writes MSG into the next row of the selected tab's log. Once the row counter passes the
		/// visible row count, it scrolls so the newest lines show. With 13 visible rows, the
		/// fourteenth message makes the counter 14 and TopRow 14 - 13 - 1 = 0, and the twentieth
		/// sets TopRow to 6. Refresh repaints at once, because the import keeps the UI thread busy
		/// between DoEvents calls.
		/// </summary>
		private void DisplayMessage(string MSG)
		{
			C1.Win.C1FlexGrid.C1FlexGrid _fgLog ;
			
			if (tabControl.SelectedIndex == 0)
				_fgLog = fgLog_0;
			else
				_fgLog = fgLog_1;

			int i		= tabControl.SelectedIndex;

			_fgLog.SetData( gFlexLogRow[i], 0, MSG );					// Add the current string to the flex-grid's cell
			gFlexLogRow[i] = gFlexLogRow[i] + 1;						// and go to the next line

			if (gFlexLogRow[i]>gFlexLogRows[i])
			{
				_fgLog.TopRow = gFlexLogRow[i]-gFlexLogRows[i]-1;
			}
			// Adds 100 rows when the counter reaches the second-last row; starting from 50 rows,
			// the grid grows to 150 when the counter reaches 49.
			if (gFlexLogRow[i] == _fgLog.Rows.Count-1)
			{
				_fgLog.Rows.Count += 100;
			}
			_fgLog.Refresh();
		}

		/*  purgeFlexLog
		 *   When the number of lines that we have output goes above MAX_FLEXLINES, 
		 * then we must copy the last MAX_FLEXLINES lines to the front of the display
		 * and then reset the top-row
		 */
		private void purgeFlexLog ()
		{
			int    i;
			int    current;

			// Does nothing until the log has reached MAX_FLEXLINES lines. With 730 lines written,
			// row i receives row i + 230, so rows 230 to 729 move to rows 0 to 499 before the grid
			// is cut to 500 rows.
			int iIndex = tabControl.SelectedIndex;
			current = gFlexLogRow[iIndex];
			if (current < ucImport.MAX_FLEXLINES)
				return;

			C1.Win.C1FlexGrid.C1FlexGrid _fgLog ;
			
			if (tabControl.SelectedIndex == 0)
				_fgLog = fgLog_0;
			else
				_fgLog = fgLog_1;

			for (i=0;i<ucImport.MAX_FLEXLINES;i++)				// Copy the bottom 500 lines of the grid ...
				_fgLog.SetData (i, 0, _fgLog.GetData ((i+current-ucImport.MAX_FLEXLINES),0));
			_fgLog.Rows.Count = ucImport.MAX_FLEXLINES;			// purge any old text
			// Scrolls so that the last screenful of the 500 kept lines is shown.
			_fgLog.TopRow = ucImport.MAX_FLEXLINES-gFlexLogRows[iIndex];		// make sure that the display is set on the top-most line
		}		

		/// <summary>
		/// Visible rows per log are the grid height divided by the 17-pixel default row height,
		/// minus 2, and never below 4. The import log's 256 pixels give 15 - 2 = 13 rows, and the
		/// export log's 160 pixels give 9 - 2 = 7.
		/// </summary>
		private void ucImport_Resize(object sender, System.EventArgs e)
		{
			gFlexLogRows[0] = fgLog_0.Height/fgLog_0.Rows.DefaultSize - 2;
			if (gFlexLogRows[0] <4) gFlexLogRows[0] = 4;

			gFlexLogRows[1] = fgLog_1.Height/fgLog_1.Rows.DefaultSize - 2;
			if (gFlexLogRows[1] <4) gFlexLogRows[1] = 4;
		}

		/// <summary>
		/// Only sets the flag; the running import notices it at its next check after DoEvents.
		/// </summary>
		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			gCancel = true;
		}

		/// <summary>
		/// Chooses the export file, starting in the current file's folder. Unlike the import
		/// picker, the choice is saved to the ini only after an export that was not cancelled.
		/// </summary>
		private void cmdSaveAs_Click(object sender, System.EventArgs e)
		{
			string				Path;
			string				FName;
			string				Ext;
			string				FileName;

			Utilities.SplitPath(tbSaveAs.Text, out Path, out FName, out Ext, out FileName);
			saveFileDialog.FileName = "";
			saveFileDialog.Title = "Export Data File";
			saveFileDialog.Filter = "Txt File (*.txt)|*.txt";
			saveFileDialog.InitialDirectory = Path;
			saveFileDialog.CheckFileExists = false;

			if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				tbSaveAs.Text = saveFileDialog.FileName;
			}
		}

		/// <summary>
		/// Checks the inputs, locks the format and filter controls, and then exports the samples of
		/// the node selected in gblInfo in the chosen format. The Area/Equipment/Point format needs
		/// a DB name with no dot, because that name becomes the first dotted part of each exported
		/// unit ID. With the date filter on, both dates must convert here, and the export methods
		/// convert them again.
		/// </summary>
		private void cmdStartExp_Click(object sender, System.EventArgs e)
		{
			ArrayList	SampleList = new ArrayList();

			if (tbSaveAs.Text == "")
			{
				MessageBox.Show("Please specify an export file name.", "", MessageBoxButtons.OK);
				return;
			}

			if (rbExport1.Checked)
			{
				if (tbAEPDBName.Text == "")
				{
					MessageBox.Show("Please specify a DB Name for the Area/Equipment/Point export.", "", MessageBoxButtons.OK);
					return;
				}
				if (tbAEPDBName.Text.IndexOf(".") > -1)
				{
					MessageBox.Show("Invalid DB Name.  Please remove [.].", "", MessageBoxButtons.OK);
					return;
				}
			}

			if (rbExport3.Checked)
			{
				try
				{
					Convert.ToDateTime(tbStart.Text);
					Convert.ToDateTime(tbEnd.Text);
				}
				catch
				{
					MessageBox.Show("Invalid start and/or end date.", "", MessageBoxButtons.OK);
					return;
				}
			}

			this.Cursor = Cursors.WaitCursor;
			gCancel = false;
			gSwitchOK = false;
			frmFormat.Enabled = false;
			frmDateFilter.Enabled = false;
			cmdStartExp.Enabled = false;
			cmdCancelExp.Enabled = true;

			clearFlexLog();
			SampleList = GetSampleList();
			if (SampleList.Count > 0)
			{
				// rbExport0 and rbExport1 both go to ExportGeneric, which branches on them. With
				// no format button checked, nothing is written.
				if (rbExport0.Checked || rbExport1.Checked)
				{
					ExportGeneric(SampleList);
				}
				else if (rbExport2.Checked)
				{
					ExportComma(SampleList);
				}
			}
			else
			{
				DisplayMessage("No data!");
			}

			gSwitchOK = true;
			frmFormat.Enabled = true;
			frmDateFilter.Enabled = true;
			cmdStartExp.Enabled = true;
			cmdCancelExp.Enabled = false;
			this.Cursor = Cursors.Default;

			// The ini keys written here are the same ones ucImport_Load reads back.
			if (!gCancel)
			{
				Config.INI			ini			= new Config.INI(gblInfo.gDataDirectory + "\\OilLabData.ini");		

				ini.WritePrivateProfileString("IMPORT", "SAVEAS FILE", tbSaveAs.Text);
				ini.WritePrivateProfileString("IMPORT", "RBEXPORT0", ZeroOrOne(rbExport0.Checked));
				ini.WritePrivateProfileString("IMPORT", "RBEXPORT1", ZeroOrOne(rbExport1.Checked));
				ini.WritePrivateProfileString("IMPORT", "RBEXPORT2", ZeroOrOne(rbExport2.Checked));
				ini.WritePrivateProfileString("IMPORT", "RBEXPORT3", ZeroOrOne(rbExport3.Checked));

				ini.WritePrivateProfileString("IMPORT", "AEPDBNAME", tbAEPDBName.Text);
				ini.WritePrivateProfileString("IMPORT", "STARTEXP", tbStart.Text);
				ini.WritePrivateProfileString("IMPORT", "ENDEXP", tbEnd.Text);
				ini.Close();
			}
		}

		/// <summary>
		/// Writes a text file of tag:value lines. The header gives the NRID tag and, for the
		/// Area/Equipment/Point format, a CSINRID of 11, which is one of the values DoImport sends
		/// to its dotted-ID reader; six level lines follow. Each sample then writes its unit ID,
		/// descriptions, sample number, date and time, its nonzero severities and usages, its
		/// comments if any, and one line per SampleDetails row with the value and severity.
		/// </summary>
		private void ExportGeneric(ArrayList SampleList)
		{
			int					iParmID=0;
			int				iItemValue=0;
			int				iSeverity=0;
			string				SQLStmt;
			System.Data.OleDb.OleDbDataReader		dbr;
			DateTime			minDateTime = DateTime.Now;
			DateTime			maxDateTime = DateTime.Now;
			bool				skipIt;
			int				iSampleCount = 0;

			if (rbExport3.Checked)
			{
				minDateTime = Convert.ToDateTime(tbStart.Text);
				maxDateTime = Convert.ToDateTime(tbEnd.Text);
			}

			DisplayMessage("Begin Export");
			// StreamWriter overwrites any file already at the chosen path.
			System.IO.StreamWriter  sw = new System.IO.StreamWriter (tbSaveAs.Text);

			sw.WriteLine(GTag((int) clsAPS.APS.NRID) + ":1.04");

			if (rbExport1.Checked) sw.WriteLine(GTag((int) clsAPS.APS.CSINRID)+":11");

			// The level tags count down from APS_LEVEL00, so line ii carries tag APS_LEVEL00 - ii
			// with the value ii.
			for (int ii = 0; ii < 6; ii++)
			{
				sw.WriteLine(GTag(gblInfo.APS_LEVEL00 - ii)+":"+ii.ToString());
			}

			System.Data.OleDb.OleDbCommand		Com       = new System.Data.OleDb.OleDbCommand();
			Com.Connection = gblInfo.gDB;

			foreach (clsSample Ipt in SampleList)
			{
				skipIt = false;

				// | binds tighter than &&, so this reads as Checked && (before start | after end).
				// Dates from the text boxes are midnight, so a sample timed later on the end day
				// counts as after the end and is skipped.
				if (rbExport3.Checked && DateTime.Compare(Ipt.SampleDate, minDateTime) < 0 | DateTime.Compare(Ipt.SampleDate, maxDateTime) > 0)
				{
					skipIt = true;
				}

				if (rbExport0.Checked && !skipIt)
				{
					// The generic format needs the point's UnitID, and a sample without one is
					// logged and left out.
					if (Ipt.UnitID == "")
					{
						DisplayMessage("Unable to export sample, missing UnitID for "+Ipt.AreaID+"/"+Ipt.EquipmentID+"/"+Ipt.PointID);
						skipIt = true;
					}
					else
					{
						sw.WriteLine(GTag((int) clsAPS.APS.UNITID) + ":" + Ipt.UnitID);
					}
				}

				if (rbExport1.Checked && !skipIt)
				{
					// Builds the unit ID from the DB name, area, equipment and point joined with
					// dots, the shape ParseAEPUnitId reads on import.
					sw.WriteLine(GTag((int) clsAPS.APS.UNITID) + ":" + tbAEPDBName.Text+"."+Ipt.AreaID+"."+Ipt.EquipmentID+"."+Ipt.PointID);
				}
			
				if (!skipIt)
				{
					DisplayMessage("Exporting: "+Ipt.SampleID+", "+Ipt.SampleDate.ToShortDateString());
					sw.WriteLine(GTag((int) clsAPS.APS.TREND_PT_DESC) + ":"+Ipt.PointDesc);
					sw.WriteLine(GTag((int) clsAPS.APS.TREND_COMP_DESC) + ":"+Ipt.EquipmentDesc);
					sw.WriteLine(GTag((int) clsAPS.APS.TREND_AREA_DESC) + ":"+Ipt.AreaDesc);
					sw.WriteLine(GTag((int) clsAPS.APS.TEST_NUMBER) + ":"+Ipt.SampleID);
					sw.WriteLine(GTag((int) clsAPS.APS.TEST_DATE) + ":"+ExpDate(Ipt.SampleDate));
					sw.WriteLine(GTag((int) clsAPS.APS.TEST_TIME) + ":"+ExpTime(Ipt.SampleDate));

					// WearSev and Alarm are each written twice, under the U and V variables here
					// and again under TREND_L and TREND_O. Zero values are left out.
					if (Ipt.WearSev>0)
					{
						sw.WriteLine(GTag((int) clsAPS.APS.U_VARIABLE) + ":"+Ipt.WearSev.ToString());
					}

					if (Ipt.Alarm>0)
					{
						sw.WriteLine(GTag((int) clsAPS.APS.V_VARIABLE) + ":"+Ipt.Alarm.ToString());
					}

					if (Ipt.Comments != "")
					{
						sw.WriteLine(GTag((int) clsAPS.APS.Y_VARIABLE) + ":"+Ipt.Comments);
					}

					if (Ipt.WearSev>0)
					{
						sw.WriteLine(GTag((int) clsAPS.APS.TREND_L) + ":"+Ipt.WearSev.ToString());
					}
					if (Ipt.ContamSev>0)
					{
						sw.WriteLine(GTag((int) clsAPS.APS.TREND_M) + ":"+Ipt.ContamSev.ToString());
					}

					if (Ipt.ChemSev>0)
					{
						sw.WriteLine(GTag((int) clsAPS.APS.TREND_N) + ":"+Ipt.ChemSev.ToString());
					}
					if (Ipt.Alarm>0)
					{
						sw.WriteLine(GTag((int) clsAPS.APS.TREND_O) + ":"+Ipt.Alarm.ToString());
					}

					if (Ipt.UnitUsage>0)
					{
						sw.WriteLine(GTagAP(gblInfo.APS_UNITTIME)+ ":"+Ipt.UnitUsage.ToString());
					}

					if (Ipt.OilUsage>0)
					{
						sw.WriteLine(GTagAP(gblInfo.APS_OILTIME)+ ":"+Ipt.OilUsage.ToString());
					}
					if (Ipt.OilAdded>0)
					{
						sw.WriteLine(GTagAP(gblInfo.APS_OILADDED)+ ":"+Ipt.OilAdded.ToString());
					}

					// SampleKey is an int, so only digits are built into this SQL text.
					SQLStmt = "SELECT * FROM SampleDetails WHERE OwnerKey = "+Ipt.SampleKey.ToString();
					Com.CommandText = SQLStmt;
					dbr = Com.ExecuteReader();
					while (dbr.Read())
					{
						// iSeverity of 0 means the ordinals have not been looked up yet. They are
						// read from the first row and reused for the rest of the export.
						if (iSeverity == 0)
						{
							iParmID = dbr.GetOrdinal ("ParmID");						// which column holds the information we need?
							iItemValue = dbr.GetOrdinal ("ItemValue");						// which column holds the information we need?
							iSeverity = dbr.GetOrdinal ("Severity");						// which column holds the information we need?
						}

						// Each detail line is the parameter's tag, a colon, the value, a comma and
						// the severity.
						sw.Write(GTagAP(dbr.GetInt16(iParmID))+":");
						sw.Write(dbr.GetFloat(iItemValue).ToString()+",");
						sw.WriteLine(dbr.GetByte(iSeverity).ToString());
					}
					dbr.Close();
					iSampleCount ++;
				}
			}
			DisplayMessage("Export Complete, "+iSampleCount.ToString()+" samples");
			sw.Flush();
			sw.Close();
		}

		/// <summary>
		/// Writes one CSV header row and one row per sample in the date range. The header has the
		/// fixed columns followed by one column per distinct ParmID found in SampleDetails, in
		/// ascending order. Each sample row fills those columns from its own details and leaves the
		/// others empty, so the columns line up across rows.
		/// </summary>
		private void ExportComma(ArrayList SampleList)
		{
			string				Hdr1;
			string				SQLStmt;
			string				instr;
			int				ii;
			int					APID=0;
			bool				[]Parms = new bool[gblInfo.APS_MAX];
			string				[]PVal = new string[gblInfo.APS_MAX];
			bool				skipIt;
			int					iParmID=0, iItemValue=0, iSeverity=0;
			DateTime			minDateTime = DateTime.Now;
			DateTime			maxDateTime = DateTime.Now;
			int				iSampleCount = 0;

			Hdr1 = "UNITID,AREAID,AREADESC,EQUIPID,EQUIPDESC,POINTID,POINTDESC,SAMPLEID,TAKEDATE,UNITOVER,OILOVER,WEARSTAT,CONTSTAT,CHEMSTAT,OVERSTAT,UNITUSAGE,OILUSAGE,OILADDED,COMMENTS";

			System.Data.OleDb.OleDbDataReader		dbr;
			System.Data.OleDb.OleDbCommand			Com = new System.Data.OleDb.OleDbCommand();
			Com.Connection = gblInfo.gDB;

			SQLStmt = "SELECT SampleDetails.ParmID FROM SampleDetails GROUP BY SampleDetails.ParmID ORDER BY SampleDetails.ParmID;";
			Com.CommandText = SQLStmt;
			dbr = Com.ExecuteReader();
			while (dbr.Read())
			{
				APID = dbr.GetInt16(0);
				// Parms marks which parameter IDs have a column. The loop near the end walks the
				// same array in index order, which matches the order of these header columns.
				Parms[APID] = true;
				Hdr1 = Hdr1 + ","+gblInfo.gAPS[APID].Generic;
			}
			dbr.Close();

			if (rbExport3.Checked)
			{
				minDateTime = Convert.ToDateTime(tbStart.Text);
				maxDateTime = Convert.ToDateTime(tbEnd.Text);
			}

			DisplayMessage("Begin Export");
			System.IO.StreamWriter  sw = new System.IO.StreamWriter (tbSaveAs.Text);

			sw.WriteLine(Hdr1);

			foreach (clsSample Ipt in SampleList)
			{
				// PVal is cleared for each sample, so values from the previous sample never carry
				// over.
				for (ii=0;ii<gblInfo.APS_MAX;ii++)
				{
					PVal[ii]="";
				}

				instr = "";

				skipIt = false;
				if (rbExport3.Checked && DateTime.Compare(Ipt.SampleDate, minDateTime) < 0 | DateTime.Compare(Ipt.SampleDate, maxDateTime) > 0)
				{
					skipIt = true;
				}

				if (!skipIt)
				{
					DisplayMessage("Exporting: "+Ipt.SampleID+", "+Ipt.SampleDate.ToShortDateString());
					instr = Q+Ipt.UnitID+Q;
					instr = instr + "," + Q+Ipt.AreaID+Q;
					// Descriptions are quoted, with any inner quote doubled: a description 12"
					// pipe is written as "12"" pipe".
					instr = instr + "," + Q+Ipt.AreaDesc.Replace(Q, Q+Q)+Q;
					instr = instr + "," + Q+Ipt.EquipmentID+Q;
					instr = instr + "," + Q+Ipt.EquipmentDesc.Replace(Q, Q+Q)+Q;
					instr = instr + "," + Q+Ipt.PointID+Q;
					instr = instr + "," + Q+Ipt.PointDesc.Replace(Q, Q+Q)+Q;
					instr = instr + "," + Q+Ipt.SampleID+Q;
					instr = instr + "," + Q+Ipt.SampleDate.ToShortDateString()+Q;
					// The six status columns take WearSev, Alarm, WearSev, ContamSev, ChemSev and
					// Alarm, in that order. A zero or negative value leaves the field empty but
					// keeps its comma.
					if (Ipt.WearSev>0)
					{
						instr = instr + "," + Ipt.WearSev.ToString();
					}
					else
					{
						instr += ",";
					}

					if (Ipt.Alarm>0)
					{
						instr = instr + "," + Ipt.Alarm.ToString();
					}
					else
					{
						instr += ",";
					}

					if (Ipt.WearSev>0)
					{
						instr = instr + "," + Ipt.WearSev.ToString();
					}
					else
					{
						instr += ",";
					}

					if (Ipt.ContamSev>0)
					{
						instr = instr + "," + Ipt.ContamSev.ToString();
					}
					else
					{
						instr += ",";
					}

					if (Ipt.ChemSev>0)
					{
						instr = instr + "," + Ipt.ChemSev.ToString();
					}
					else
					{
						instr += ",";
					}

					if (Ipt.Alarm>0)
					{
						instr = instr + "," + Ipt.Alarm.ToString();
					}
					else
					{
						instr += ",";
					}

					if (Ipt.UnitUsage>0)
					{
						instr = instr + "," + Ipt.UnitUsage.ToString();
					}
					else
					{
						instr += ",";
					}

					if (Ipt.OilUsage>0)
					{
						instr = instr + "," + Ipt.OilUsage.ToString();
					}
					else
					{
						instr += ",";
					}
					if (Ipt.OilAdded>0)
					{
						instr = instr + "," + Ipt.OilAdded.ToString();
					}
					else
					{
						instr += ",";
					}
					// LoadclsSample sets Comments only when the column is not null, hence the ??
					// fallback.
					instr = instr + "," + Q+(Ipt.Comments ?? "").Replace(Q, Q+Q)+Q;

					SQLStmt = "SELECT * FROM SampleDetails WHERE OwnerKey = ?;";
					Com.CommandText = SQLStmt;
					Com.Parameters.Clear ();
					Com.Parameters.Add ("@OwnerKey", System.Data.OleDb.OleDbType.Integer).Value = Ipt.SampleKey;

					dbr = Com.ExecuteReader();
					while (dbr.Read())
					{
						if (iSeverity == 0)
						{
							iParmID = dbr.GetOrdinal ("ParmID");						// which column holds the information we need?
							iItemValue = dbr.GetOrdinal ("ItemValue");						// which column holds the information we need?
							iSeverity = dbr.GetOrdinal ("Severity");						// which column holds the information we need?
						}

						APID = dbr.GetInt16(iParmID);
						// A later row with the same ParmID overwrites the earlier value.
						PVal[APID] = dbr.GetFloat(iItemValue).ToString();
					}
					dbr.Close();

					// Values are appended in ascending ParmID order, the same order in which the
					// header columns were added.
					for (ii=0;ii<gblInfo.APS_MAX;ii++)
					{
						if (Parms[ii])
						{
							instr = instr + "," + PVal[ii];
						}
					}
					sw.WriteLine(instr);
					iSampleCount ++;
				}
			}

			DisplayMessage("Export Complete, "+iSampleCount.ToString()+" samples");
			sw.Flush();
			sw.Close();
		}

		/// <summary>
		/// Loads one sample, with its point, equipment and area IDs and descriptions, through inner
		/// joins, so a sample whose chain of owners is incomplete yields no row. Column ordinals
		/// are looked up on the first call and cached in the class fields for later calls.
		/// </summary>
		private clsSample LoadclsSample (int SampleKey)
		{
			clsSample		cSample = new clsSample();
			string				SQLStmt;
			System.Data.OleDb.OleDbDataReader		dbr;
			System.Data.OleDb.OleDbCommand			Com = new System.Data.OleDb.OleDbCommand();

			Com.Connection = gblInfo.gDB;

			// SampleKey is an int. The aliases keep apart the ID and Description columns that
			// share a name across tables.
			SQLStmt = "SELECT Sample.RecKey AS SRecKey, Area.ID AS AID, Area.Description AS ADescription, Point.ID, Equipment.ID AS EID, Equipment.Description AS EDescription, Point.ID AS PID, Point.Description AS PDescription, Point.UnitID, Sample.* FROM ((Area INNER JOIN Equipment ON Area.RecKey = Equipment.OwnerKey) INNER JOIN Point ON Equipment.RecKey = Point.OwnerKey) INNER JOIN Sample ON Point.RecKey = Sample.OwnerKey WHERE Sample.RecKey = " + SampleKey.ToString();
			Com.CommandText = SQLStmt;
			dbr = Com.ExecuteReader();
			dbr.Read();

			if (iComments == 0)
			{
				iSampleKey = dbr.GetOrdinal ("SRecKey");						// which column holds the information we need?
				iAreaID = dbr.GetOrdinal ("AID");						// which column holds the information we need?
				iAreaDesc = dbr.GetOrdinal ("ADescription");						// which column holds the information we need?
				iEquipmentID = dbr.GetOrdinal ("EID");						// which column holds the information we need?
				iEquipmentDesc = dbr.GetOrdinal ("EDescription");						// which column holds the information we need?
				iPointID = dbr.GetOrdinal ("PID");						// which column holds the information we need?
				iPointDesc = dbr.GetOrdinal ("PDescription");						// which column holds the information we need?
				iUnitID = dbr.GetOrdinal ("UnitID");						// which column holds the information we need?
				iAlarm = dbr.GetOrdinal ("Alarm");						// which column holds the information we need?
				iSampleDate = dbr.GetOrdinal ("SampleDate");						// which column holds the information we need?
				iSampleNum = dbr.GetOrdinal ("SampleNum");						// which column holds the information we need?
				iUnitUsage = dbr.GetOrdinal ("UnitUsage");						// which column holds the information we need?
				iOilUsage = dbr.GetOrdinal ("OilUsage");						// which column holds the information we need?
				iOilAdded = dbr.GetOrdinal ("OilAdded");						// which column holds the information we need?
				iWearSev = dbr.GetOrdinal ("WearSev");						// which column holds the information we need?
				iContamSev = dbr.GetOrdinal ("ContamSev");						// which column holds the information we need?
				iChemSev = dbr.GetOrdinal ("ChemSev");						// which column holds the information we need?
				iComments = dbr.GetOrdinal ("Comments");						// which column holds the information we need?
			}

			cSample.SampleKey = dbr.GetInt32 (iSampleKey);						// Extract the primary index from the DB file
			// Text fields are trimmed to drop any padding around the stored values.
			cSample.AreaID = dbr.GetString (iAreaID).Trim();
			cSample.AreaDesc = dbr.GetString (iAreaDesc).Trim();
			cSample.EquipmentID = dbr.GetString (iEquipmentID).Trim();
			cSample.EquipmentDesc = dbr.GetString (iEquipmentDesc).Trim();
			cSample.PointID = dbr.GetString (iPointID).Trim();
			cSample.PointDesc = dbr.GetString (iPointDesc).Trim();
			cSample.UnitID = dbr.GetString (iUnitID).Trim();
			cSample.Alarm = dbr.GetInt16 (iAlarm);
			cSample.SampleDate = dbr.GetDateTime (iSampleDate);
			cSample.SampleID = dbr.GetString (iSampleNum).Trim();
			cSample.UnitUsage = dbr.GetFloat (iUnitUsage);
			cSample.OilUsage = dbr.GetFloat (iOilUsage);
			cSample.OilAdded = dbr.GetFloat (iOilAdded);
			cSample.WearSev = dbr.GetInt16 (iWearSev);
			cSample.ContamSev = dbr.GetInt16 (iContamSev);
			cSample.ChemSev = dbr.GetInt16 (iChemSev);

			// Comments is left unset when the column is null.
			if (!dbr.IsDBNull(iComments)) cSample.Comments = dbr.GetString (iComments);
			dbr.Close();
			return cSample;
		}

		/// <summary>
		/// Returns the generic tag text for a tag ID stored at an offset of gblInfo.NEGATIVES in
		/// gAPS; GTagAP below indexes gAPS directly.
		/// </summary>
		private string GTag(int APID)
		{
			return gblInfo.gAPS[gblInfo.NEGATIVES + APID].Generic;
		}

		private string GTagAP(int APID)
		{
			return gblInfo.gAPS[APID].Generic;
		}

		/// <summary>
		/// Writes month/day/year without zero padding, whatever the culture: the seventh day of the
		/// third month is written 3/7/ followed by the year.
		/// </summary>
		private string ExpDate (DateTime dt)
		{
			return dt.Month.ToString() +"/"+ dt.Day.ToString() +"/"+ dt.Year.ToString();
		}

		/// <summary>
		/// Writes 24-hour hour:minute:second without padding, so 9:05:00 is written 9:5:0.
		/// </summary>
		private string ExpTime (DateTime dt)
		{
			return dt.Hour.ToString() +":"+ dt.Minute.ToString() +":"+ dt.Second.ToString();
		}

		/// <summary>
		/// Collects the RecKeys of the samples under the node named by gblInfo.NodeType on
		/// gblInfo.gDB, then loads each one with LoadclsSample. Database, admin and all nodes take
		/// every sample; the database node is narrowed to gblInfo.DbKey when there is a database
		/// level. Area and equipment nodes first collect their point keys, a sample node yields
		/// just itself, and batch nodes filter BatchInfo by fields taken from NodeDesc. A failed
		/// first query shows a message box and leaves the list as collected so far.
		/// </summary>
		private ArrayList GetSampleList()
		{
			ArrayList		SampleKeyList = new ArrayList();
			ArrayList		PointKeyList = new ArrayList();
			System.Data.OleDb.OleDbDataReader		dbr;
			string				SQLStmt;
			string[]		Desc = null;
			string			sep = ",";
			char[]			parms = sep.ToCharArray();
			ArrayList		Work = new ArrayList();

			System.Data.OleDb.OleDbCommand			Com = new System.Data.OleDb.OleDbCommand();
			Com.Connection = gblInfo.gDB;

			switch (gblInfo.NodeType)
			{
				case (int) Node.DATABASE:
					if (gblInfo.cbHasDBLevel) 
					{
						SQLStmt = "SELECT Sample.RecKey FROM Databases INNER JOIN (((Area INNER JOIN Equipment ON Area.RecKey = Equipment.OwnerKey) INNER JOIN Point ON Equipment.RecKey = Point.OwnerKey) INNER JOIN Sample ON Point.RecKey = Sample.OwnerKey) ON Databases.RecKey = Area.OwnerKey WHERE (Databases.RecKey=" + gblInfo.DbKey.ToString() + ");";
					}
					else
					{
						SQLStmt = "SELECT RecKey From Sample;";
					}
					Com.CommandText = SQLStmt;
					try
					{
						dbr = Com.ExecuteReader();
						while (dbr.Read())
						{
							SampleKeyList.Add (dbr.GetInt32(0));
						}
						dbr.Close();
					}
					catch (Exception e)
					{
						MessageBox.Show("Select Failed.\r\n"+e.Message);
					}
					break;

				case (int) Node.ADMIN:
				case (int) Node.ALL:
					SQLStmt = "SELECT RecKey From Sample;";
					Com.CommandText = SQLStmt;
					try
					{
						dbr = Com.ExecuteReader();
						while (dbr.Read())
						{
							SampleKeyList.Add (dbr.GetInt32(0));
						}
						dbr.Close();
					}
					catch (Exception e)
					{
						MessageBox.Show("Select Failed.\r\n"+e.Message);
					}
					break;

				case (int) Node.AREA:
					// The keys built into the SQL text here are ints, so only digits are inserted.
					SQLStmt = "SELECT Point.RecKey FROM (Area LEFT JOIN Equipment ON Area.RecKey = Equipment.OwnerKey) LEFT JOIN Point ON Equipment.RecKey = Point.OwnerKey WHERE Area.RecKey=" + gblInfo.AreaKey.ToString();
					Com.CommandText = SQLStmt;
					try
					{
						dbr = Com.ExecuteReader();
						while (dbr.Read())
						{
							PointKeyList.Add (dbr.GetInt32(0));
						}
						dbr.Close();
					}
					catch (Exception e)
					{
						MessageBox.Show("Select Failed.\r\n"+e.Message);
					}

					foreach (int iKey in PointKeyList)
					{
						SQLStmt = "SELECT RecKey From Sample WHERE Sample.OwnerKey = " + iKey.ToString();						
						Com.CommandText = SQLStmt;
						dbr = Com.ExecuteReader();
						while (dbr.Read())
						{
							SampleKeyList.Add (dbr.GetInt32(0));
						}
						dbr.Close();
					}
					break;

				case (int) Node.COMPONENT:
					SQLStmt = "SELECT Point.RecKey FROM Equipment LEFT JOIN Point ON Equipment.RecKey = Point.OwnerKey WHERE Equipment.RecKey=" + gblInfo.EquipmentKey.ToString();
					Com.CommandText = SQLStmt;
					try
					{
						dbr = Com.ExecuteReader();
						while (dbr.Read())
						{
							PointKeyList.Add (dbr.GetInt32(0));
						}
						dbr.Close();
					}
					catch (Exception e)
					{
						MessageBox.Show("Select Failed.\r\n"+e.Message);
					}

					foreach (int iKey in PointKeyList)
					{
						SQLStmt = "SELECT RecKey From Sample WHERE Sample.OwnerKey = " + iKey.ToString();						
						Com.CommandText = SQLStmt;
						dbr = Com.ExecuteReader();
						while (dbr.Read())
						{
							SampleKeyList.Add (dbr.GetInt32(0));
						}
						dbr.Close();
					}
					break;

				case (int) Node.MONITORPOINT:
					SQLStmt = "SELECT RecKey From Sample WHERE Sample.OwnerKey = " + gblInfo.PointKey.ToString();				
					Com.CommandText = SQLStmt;
					try
					{
						dbr = Com.ExecuteReader();
						while (dbr.Read())
						{
							SampleKeyList.Add (dbr.GetInt32(0));
						}
						dbr.Close();
					}
					catch (Exception e)
					{
						MessageBox.Show("Select Failed.\r\n"+e.Message);
					}
					break;

				case (int) Node.MPSAMPLE:            
					SampleKeyList.Add(gblInfo.SampleKey);
					break;

				case (int) Node.BATCH_BATCHTYPE:
					// NodeDesc is a comma list of batch type and year, followed by month, day and
					// batch number for the deeper nodes, in that order.
					Desc = gblInfo.NodeDesc.Split (parms);
					SQLStmt = "SELECT BatchInfo.BatchType, BatchInfo.SampleKey, Year(BatchInfo.BatchDate) AS xYear FROM BatchInfo GROUP BY BatchInfo.BatchType, BatchInfo.SampleKey, Year(BatchInfo.BatchDate) HAVING BatchInfo.BatchType=? AND Year(BatchInfo.BatchDate)= ?";					
					Com.CommandText = SQLStmt;
					try
					{
						Com.Parameters.Add ("@BatchType", System.Data.OleDb.OleDbType.Integer).Value = Convert.ToInt32(Desc[0]);
						Com.Parameters.Add ("@Year", System.Data.OleDb.OleDbType.Integer).Value = Convert.ToInt32(Desc[1]);
						dbr = Com.ExecuteReader();
						while (dbr.Read())
						{
							// Column 1 is SampleKey. Grouping makes each sample appear once per
							// batch type and year.
							SampleKeyList.Add (dbr.GetInt32(1));
						}
						dbr.Close();
					}
					catch (Exception e)
					{
						MessageBox.Show("Select Failed.\r\n"+e.Message);
					}
					break;

				case (int) Node.BATCH_BATCHTYPEYEAR:
					Desc = gblInfo.NodeDesc.Split (parms);
					SQLStmt = "SELECT BatchInfo.BatchType, BatchInfo.SampleKey, Year(BatchInfo.BatchDate) AS xYear, Month(BatchInfo.BatchDate) AS xMonth FROM BatchInfo GROUP BY BatchInfo.BatchType, BatchInfo.SampleKey, Year(BatchInfo.BatchDate), Month(BatchInfo.BatchDate) HAVING BatchInfo.BatchType=? AND Year(BatchInfo.BatchDate)= ? AND Month(BatchInfo.BatchDate)= ?";					
					Com.CommandText = SQLStmt;
					try
					{
						Com.Parameters.Add ("@BatchType", System.Data.OleDb.OleDbType.Integer).Value = Convert.ToInt32(Desc[0]);
						Com.Parameters.Add ("@Year", System.Data.OleDb.OleDbType.Integer).Value = Convert.ToInt32(Desc[1]);
						Com.Parameters.Add ("@Month", System.Data.OleDb.OleDbType.Integer).Value = Convert.ToInt32(Desc[2]);
						dbr = Com.ExecuteReader();
						while (dbr.Read())
						{
							SampleKeyList.Add (dbr.GetInt32(1));
						}
						dbr.Close();
					}
					catch (Exception e)
					{
						MessageBox.Show("Select Failed.\r\n"+e.Message);
					}
					break;

				case (int) Node.BATCH_BATCHTYPEDATE:
					Desc = gblInfo.NodeDesc.Split (parms);
					SQLStmt = "SELECT BatchInfo.BatchType, BatchInfo.SampleKey, Year(BatchInfo.BatchDate) AS xYear, Month(BatchInfo.BatchDate) AS xMonth, Day(BatchInfo.BatchDate) AS xDay FROM BatchInfo GROUP BY BatchInfo.BatchType, BatchInfo.SampleKey, Year(BatchInfo.BatchDate), Month(BatchInfo.BatchDate), Day(BatchInfo.BatchDate) HAVING BatchInfo.BatchType=? AND Year(BatchInfo.BatchDate)= ? AND Month(BatchInfo.BatchDate)= ? AND Day(BatchInfo.BatchDate)= ?";					
					Com.CommandText = SQLStmt;
					try
					{
						Com.Parameters.Add ("@BatchType", System.Data.OleDb.OleDbType.Integer).Value = Convert.ToInt32(Desc[0]);
						Com.Parameters.Add ("@Year", System.Data.OleDb.OleDbType.Integer).Value = Convert.ToInt32(Desc[1]);
						Com.Parameters.Add ("@Month", System.Data.OleDb.OleDbType.Integer).Value = Convert.ToInt32(Desc[2]);
						Com.Parameters.Add ("@Day", System.Data.OleDb.OleDbType.Integer).Value = Convert.ToInt32(Desc[3]);
						dbr = Com.ExecuteReader();
						while (dbr.Read())
						{
							SampleKeyList.Add (dbr.GetInt32(1));
						}
						dbr.Close();
					}
					catch (Exception e)
					{
						MessageBox.Show("Select Failed.\r\n"+e.Message);
					}
					break;

				case (int) Node.BATCH_BATCHTYPEDATENUM:
					Desc = gblInfo.NodeDesc.Split (parms);
					SQLStmt = "SELECT BatchInfo.BatchType, BatchInfo.SampleKey, Year(BatchInfo.BatchDate) AS xYear, Month(BatchInfo.BatchDate) AS xMonth, Day(BatchInfo.BatchDate) AS xDay, BatchInfo.BatchNumber FROM BatchInfo GROUP BY BatchInfo.BatchType, BatchInfo.SampleKey, Year(BatchInfo.BatchDate), Month(BatchInfo.BatchDate), Day(BatchInfo.BatchDate), BatchInfo.BatchNumber HAVING BatchInfo.BatchType=? AND Year(BatchInfo.BatchDate)= ? AND Month(BatchInfo.BatchDate)= ? AND Day(BatchInfo.BatchDate)= ? AND BatchInfo.BatchNumber = ?";					
					Com.CommandText = SQLStmt;
					try
					{
						Com.Parameters.Add ("@BatchType", System.Data.OleDb.OleDbType.Integer).Value = Convert.ToInt32(Desc[0]);
						Com.Parameters.Add ("@Year", System.Data.OleDb.OleDbType.Integer).Value = Convert.ToInt32(Desc[1]);
						Com.Parameters.Add ("@Month", System.Data.OleDb.OleDbType.Integer).Value = Convert.ToInt32(Desc[2]);
						Com.Parameters.Add ("@Day", System.Data.OleDb.OleDbType.Integer).Value = Convert.ToInt32(Desc[3]);
						Com.Parameters.Add ("@BatchNumber", System.Data.OleDb.OleDbType.Integer).Value = Convert.ToInt32(Desc[4]);
						dbr = Com.ExecuteReader();
						while (dbr.Read())
						{
							SampleKeyList.Add (dbr.GetInt32(1));
						}
						dbr.Close();
					}
					catch (Exception e)
					{
						MessageBox.Show("Select Failed.\r\n"+e.Message);
					}
					break;
			}
					
			foreach (int SampleKey in SampleKeyList)
			{
				// Keys of 0 are the batch header rows that AddToBatch writes, which have no
				// sample, so they are left out.
				if (SampleKey > 0) Work.Add (LoadclsSample(SampleKey));
			}
			return Work;
		}

		/// <summary>
		/// Builds the UnitID lookup that DoImportHash uses, from every point with a non-empty
		/// UnitID in the databases GetDBList returns. Each node is appended to MyHashTable and
		/// linked at the tail of its bucket's chain. A UnitID that is already present, from the
		/// same or an earlier database, is reported and left out, so samples are written to the
		/// first point found with that UnitID.
		/// </summary>
		private void MakeHashTable (int ImportInto)
		{
			string					SQLStmt;
			int						Key;
			int						RealKey;
			int						i;
			bool					DupExists;
			string					UnitIDDesc;
			string					AreaID;
			string					EquipmentID;
			string					PointID;
			int						MarchingKey;
			clsMyHash				MyHashNode;
			clsMyHash				MyNodePtr;
			System.Data.OleDb.OleDbConnection		DB = new System.Data.OleDb.OleDbConnection	();
			System.Data.OleDb.OleDbDataReader		dbr;
			ArrayList				DBList = GetDBList(ImportInto);

			// Both structures are reset, so the table reflects only this run's databases.
			MyHashTable.Clear();
			for (i=0;i<=MyHashBin.GetUpperBound(0);i++)
			{
				MyHashBin[i] = -1;
			}

			foreach (string DBName in DBList)
			{
				Application.DoEvents();
				if (gCancel) break;
				DB.ConnectionString = gblInfo.GetDBConnectionString(DBName);
				try
				{
					DB.Open();
				}
				catch (Exception e)
				{
					DisplayMessage("Failed to Open "+DBName+"\r\n"+e.Message);
					DisplayMessage(e.Message);
					// A database that fails to open is skipped, and the others are still indexed.
					continue;
				}

				SQLStmt = "SELECT Point.RecKey, Area.ID, Equipment.ID, Point.ID, Point.UnitID FROM (Area INNER JOIN Equipment ON Area.RecKey = Equipment.OwnerKey) INNER JOIN Point ON Equipment.RecKey = Point.OwnerKey; ";
				dbr = new System.Data.OleDb.OleDbCommand (SQLStmt, DB).ExecuteReader();

				// for the selected database(s), get all of the stuffs. (SQLs)
				while (dbr.Read())
				{
					// Columns come in select order: point RecKey, area ID, equipment ID, point ID
					// and point UnitID.
					Key = dbr.GetInt32(0);
					AreaID = dbr.GetString(1).Trim();
					EquipmentID = dbr.GetString(2).Trim();
					PointID = dbr.GetString(3).Trim();
					UnitIDDesc = dbr.GetString(4).Trim();
	
					if (UnitIDDesc != "")
					{
						//Set up the node
						//---------------
						MyHashNode = new clsMyHash ();
						MyHashNode.DatabaseName = DBName;
						MyHashNode.MPRec = Key;
						MyHashNode.UnitIDDesc = UnitIDDesc;
						MyHashNode.AreaID = AreaID;
						MyHashNode.EquipmentID = EquipmentID;
						MyHashNode.PointID = PointID;
	
						//Deal with the Hash Bin
						//----------------------
						RealKey = HashValue(UnitIDDesc);
						// In an empty bucket, the node becomes the chain's head at the next list
						// index.
						if (MyHashBin[RealKey] == -1)
						{
							MyHashBin[RealKey] = MyHashTable.Count;
							MyHashNode.Next = -1;
							MyHashTable.Add (MyHashNode);
						}
						else
						{
							DupExists = false;
							MarchingKey = MyHashBin[RealKey];
							// Stops at a node with the same UnitID or at the tail. MyNodePtr is
							// then that node, so the append below links from the last node of the
							// chain.
							do 
							{
								MyNodePtr = (clsMyHash) MyHashTable[MarchingKey];
								if (UnitIDDesc == MyNodePtr.UnitIDDesc) 
								{
									DupExists = true;
									break;
								}
								if (MyNodePtr.Next != -1) MarchingKey = MyNodePtr.Next;
							}while (MyNodePtr.Next != -1);

							if (DupExists) 
							{
								DisplayMessage(Utilities.ReplaceTokens("Warning - UnitId [$] Duplicate, cannot import data for:", UnitIDDesc), true);
								DisplayMessage(Utilities.ReplaceTokens("   $ - $ - $ - $", DBName+Pipe+AreaID+Pipe+EquipmentID+Pipe+PointID), true);
								DisplayMessage("   Because the UnitID has already been used for:", true);
								MyNodePtr = (clsMyHash) MyHashTable[MarchingKey];
								DisplayMessage(Utilities.ReplaceTokens("   $ - $ - $ - $", MyNodePtr.DatabaseName+Pipe+MyNodePtr.AreaID+Pipe+MyNodePtr.EquipmentID+Pipe+MyNodePtr.PointID), true);
							}
							else
							{
								MyHashNode.Next = -1;
								MyHashTable.Add (MyHashNode);
								// Right after Add, the new node's index is Count - 1.
								MyNodePtr.Next = MyHashTable.Count-1;
							}
						}
					}

				}
				dbr.Close();
				DB.Close();
			}
		}

		/* GetDBList ()
		 *  Return an array of databases to process, either all DBs or the one currently loaded.
		 */
		private ArrayList GetDBList (int ImportInto)
		{
			// ImportInto 1, the Current Database choice, returns only the current database name,
			// with .mdb added for Access. Any other value lists every database.
			ArrayList    DBList = new ArrayList();
	
			if (ImportInto == 1)
			{
				DBList.Add(gblInfo.cbSQLServer ? gblInfo.DBName : gblInfo.DBName + ".mdb");
				return (DBList);
			}

			Microsoft.SqlServer.Management.Smo.Server                srv;						// SQLServ -- server object for SQL operations
			
			System.IO.DirectoryInfo	di;
			System.IO.FileInfo[]		MDBFiles;

			// For SQL Server, SMO lists the server's databases, leaving out system ones. An unset
			// server name or an empty list shows a message and returns what was found.
			if (gblInfo.cbSQLServer)
			{
				if (gblInfo.ServerName == "")
				{
					MessageBox.Show("Please select the SQL Server on the Setup tab.");
					return DBList;
				}
				srv = new Microsoft.SqlServer.Management.Smo.Server (gblInfo.ServerName); 	// Create a server-object out of the parameter-string
				foreach (Microsoft.SqlServer.Management.Smo.Database db in srv.Databases)
				{
					if (!db.IsSystemObject)
					{
						DBList.Add (db.Name);
					}
				}
				if (DBList.Count == 0)
				{
					MessageBox.Show("No databases found.");
					return DBList;
				}
			}
			else		// MS Access
			{
				// For Access, every .mdb file in the data directory is listed, by file name only.
				di = new System.IO.DirectoryInfo (gblInfo.gDataDirectory);
				MDBFiles = di.GetFiles ("*.mdb");
				foreach (System.IO.FileInfo fi in MDBFiles)
				{
					DBList.Add (fi.Name);
				}
			}

			return DBList;
		}

		/// <summary>
		/// Turns a check state into the 1 or 0 stored in the ini; TrueOrFalse below reads it back.
		/// </summary>
		private string ZeroOrOne (bool TrueFalse)
		{
			if (TrueFalse)
			{
				return "1";
			}
			return "0";
		}

		private bool TrueOrFalse (string TrueFalse)
		{
			if (TrueFalse == "1")
			{
				return true;
			}
			return false;
		}

		private void cmdCancelExp_Click(object sender, System.EventArgs e)
		{
			gCancel = true;
		}

		/// <summary>
		/// Opens the calendar form and copies its date into the start box only when the user
		/// confirmed with OK.
		/// </summary>
		private void picStart_Click(object sender, System.EventArgs e)
		{
			frmCalendar		f				= new frmCalendar ();					// Create the calendar form instance.
			f.ShowDialog();
			if (f.OkCancel)
			{
				tbStart.Text = f.CalDate.ToShortDateString();
			}
		}

		/// <summary>
		/// Same as picStart_Click, but fills the end date box.
		/// </summary>
		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
			frmCalendar		f				= new frmCalendar ();					// Create the calendar form instance.
			f.ShowDialog();
			if (f.OkCancel)
			{
				tbEnd.Text = f.CalDate.ToShortDateString();
			}
		}
		/// <summary>
		/// Handles LabImport.RaiseWarning, so warnings from the reader appear in the log of the
		/// selected tab.
		/// </summary>
		private void LabImport_RaiseWarning(string Message)
		{
			DisplayMessage(Message);
		}
	}
}
