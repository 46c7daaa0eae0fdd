using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Data.OleDb;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.IO;
using System.IO.Ports;
using Util;

namespace OilLabData
{
	/// <summary>
	/// Summary description for ucLims.
	/// </summary>
	public class ucLims : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TabControl TabControl; //The main tab 
		private System.Windows.Forms.TabPage tbAssign;      //Samples assign tab
		private System.Windows.Forms.TabPage tbManual;       //Manual entry tab

		bool gStartup = true;               //Flag that we are starting up

		#region Assign Datatab
		private C1.Win.C1FlexGrid.C1FlexGrid fgAssign;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Button cmdRemove;
		private System.Windows.Forms.Button cmdAdd;
		private System.Windows.Forms.TreeView treeView;
		private bool[] gTrendDataLoaded = new bool[2];
		private const int T_ASSIGN = 0;
		private const int T_MANUAL = 1;
		#endregion

		#region Manual Tab
	  	private const  int COL_SAMPLEKEY   =0;
		private const  int COL_A           =1;
		private const  int COL_E           =2;
		private const  int COL_P           =3;
		private const  int COL_LAB         =4;
		private const  int COL_DATE        =5;
		private const  int COL_DESC        =6;
		private const  int COL_UNITUSAGE   =7;
		private const  int COL_OILUSAGE    =8;
		private const  int COL_OILADDED    =9;

		private C1.Win.C1FlexGrid.C1FlexGrid fgManual;
		private System.Windows.Forms.ContextMenu cmSeverity;
		private System.Windows.Forms.MenuItem mnuPickGood;
		private System.Windows.Forms.MenuItem mnuPickFair;
		private System.Windows.Forms.MenuItem mnuPickMarinal;
		private System.Windows.Forms.MenuItem mnuPickBad;
		private System.Windows.Forms.MenuItem mnuPickExtreme;
		private System.Windows.Forms.ContextMenu cmTree;
		private System.Windows.Forms.MenuItem mnuAdd;
		private System.Windows.Forms.MenuItem mnuEdit;
		private System.Windows.Forms.MenuItem mnuDelete;
		private System.Windows.Forms.ImageList imageList2;
		private bool[] gManual = new bool[375];//bit array for all parms - manual true
		private int gManualCnt;                 //Number of manual params in sample
		private ArrayList gManualSortList = new ArrayList(); //New order for manual display 
		private System.Windows.Forms.MenuItem mnuPickNoAlarm;
		private System.Windows.Forms.MenuItem mnuPickNoData;
		private PictureBox DisplayPic;
		private PictureBox DisplayPic1;
		#endregion
		private int NodeType;
		private System.Windows.Forms.TreeNode gSelectedNode = null;
		private treeNodeTag gSelectedNodeTag = null;

		private int gCurBatch       =0;             //Cur Batch Displayed
		private Object gCell;                           //Cell to retreat
		private int gRow            =0;                 //Row of cell menu
		private int gCol            =0;                 //Col of cell menu
		private Button cmdBarcode;
		bool gManualOrderFound = false;
		private System.IO.Ports.SerialPort CommPort0 = new System.IO.Ports.SerialPort();

		public ucLims()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				CommPort0.Close();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucLims));
            this.TabControl = new System.Windows.Forms.TabControl();
            this.tbAssign = new System.Windows.Forms.TabPage();
            this.DisplayPic = new System.Windows.Forms.PictureBox();
            this.treeView = new System.Windows.Forms.TreeView();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.cmdBarcode = new System.Windows.Forms.Button();
            this.cmdRemove = new System.Windows.Forms.Button();
            this.cmdAdd = new System.Windows.Forms.Button();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.fgAssign = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.tbManual = new System.Windows.Forms.TabPage();
            this.DisplayPic1 = new System.Windows.Forms.PictureBox();
            this.fgManual = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.cmSeverity = new System.Windows.Forms.ContextMenu();
            this.mnuPickGood = new System.Windows.Forms.MenuItem();
            this.mnuPickFair = new System.Windows.Forms.MenuItem();
            this.mnuPickMarinal = new System.Windows.Forms.MenuItem();
            this.mnuPickBad = new System.Windows.Forms.MenuItem();
            this.mnuPickExtreme = new System.Windows.Forms.MenuItem();
            this.mnuPickNoAlarm = new System.Windows.Forms.MenuItem();
            this.mnuPickNoData = new System.Windows.Forms.MenuItem();
            this.cmTree = new System.Windows.Forms.ContextMenu();
            this.mnuAdd = new System.Windows.Forms.MenuItem();
            this.mnuEdit = new System.Windows.Forms.MenuItem();
            this.mnuDelete = new System.Windows.Forms.MenuItem();
            this.TabControl.SuspendLayout();
            this.tbAssign.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DisplayPic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgAssign)).BeginInit();
            this.tbManual.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DisplayPic1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgManual)).BeginInit();
            this.SuspendLayout();
            // 
            // TabControl
            // 
            this.TabControl.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.TabControl.Controls.Add(this.tbAssign);
            this.TabControl.Controls.Add(this.tbManual);
            this.TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabControl.Location = new System.Drawing.Point(0, 0);
            this.TabControl.Name = "TabControl";
            this.TabControl.SelectedIndex = 0;
            this.TabControl.Size = new System.Drawing.Size(768, 495);
            this.TabControl.TabIndex = 0;
            this.TabControl.SelectedIndexChanged += new System.EventHandler(this.TabControl_SelectedIndexChanged);
            // 
            // tbAssign
            // 
            this.tbAssign.Controls.Add(this.DisplayPic);
            this.tbAssign.Controls.Add(this.treeView);
            this.tbAssign.Controls.Add(this.cmdBarcode);
            this.tbAssign.Controls.Add(this.cmdRemove);
            this.tbAssign.Controls.Add(this.cmdAdd);
            this.tbAssign.Controls.Add(this.splitter1);
            this.tbAssign.Controls.Add(this.fgAssign);
            this.tbAssign.Location = new System.Drawing.Point(4, 4);
            this.tbAssign.Name = "tbAssign";
            this.tbAssign.Padding = new System.Windows.Forms.Padding(3);
            this.tbAssign.Size = new System.Drawing.Size(760, 469);
            this.tbAssign.TabIndex = 0;
            this.tbAssign.Text = "Assign Samples";
            this.tbAssign.UseVisualStyleBackColor = true;
            // 
            // DisplayPic
            // 
            this.DisplayPic.Image = global::OilLabData.Properties.Resources.limsSplash;
            this.DisplayPic.Location = new System.Drawing.Point(74, 149);
            this.DisplayPic.Name = "DisplayPic";
            this.DisplayPic.Size = new System.Drawing.Size(377, 219);
            this.DisplayPic.TabIndex = 9;
            this.DisplayPic.TabStop = false;
            this.DisplayPic.Visible = false;
            // 
            // treeView
            // 
            this.treeView.AllowDrop = true;
            this.treeView.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.treeView.ImageIndex = 0;
            this.treeView.ImageList = this.imageList2;
            this.treeView.Location = new System.Drawing.Point(558, 53);
            this.treeView.Name = "treeView";
            this.treeView.SelectedImageIndex = 0;
            this.treeView.Size = new System.Drawing.Size(199, 413);
            this.treeView.TabIndex = 4;
            this.treeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeExpand);
            this.treeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView_DragDrop);
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            this.treeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseDown);
            this.treeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView_DragEnter);
            this.treeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView_ItemDrag);
            this.treeView.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView_DragOver);
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            // The .resx holds no image strip, so 29 blank images fill the list for the key names set below.
            for (int i = 0; i < 29; i++) this.imageList2.Images.Add(new System.Drawing.Bitmap(16, 16));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "OPENFLD.BMP");
            this.imageList2.Images.SetKeyName(1, "");
            this.imageList2.Images.SetKeyName(2, "");
            this.imageList2.Images.SetKeyName(3, "");
            this.imageList2.Images.SetKeyName(4, "");
            this.imageList2.Images.SetKeyName(5, "");
            this.imageList2.Images.SetKeyName(6, "");
            this.imageList2.Images.SetKeyName(7, "");
            this.imageList2.Images.SetKeyName(8, "");
            this.imageList2.Images.SetKeyName(9, "");
            this.imageList2.Images.SetKeyName(10, "");
            this.imageList2.Images.SetKeyName(11, "");
            this.imageList2.Images.SetKeyName(12, "");
            this.imageList2.Images.SetKeyName(13, "");
            this.imageList2.Images.SetKeyName(14, "");
            this.imageList2.Images.SetKeyName(15, "");
            this.imageList2.Images.SetKeyName(16, "");
            this.imageList2.Images.SetKeyName(17, "");
            this.imageList2.Images.SetKeyName(18, "");
            this.imageList2.Images.SetKeyName(19, "");
            this.imageList2.Images.SetKeyName(20, "");
            this.imageList2.Images.SetKeyName(21, "");
            this.imageList2.Images.SetKeyName(22, "");
            this.imageList2.Images.SetKeyName(23, "");
            this.imageList2.Images.SetKeyName(24, "");
            this.imageList2.Images.SetKeyName(25, "");
            this.imageList2.Images.SetKeyName(26, "");
            this.imageList2.Images.SetKeyName(27, "");
            this.imageList2.Images.SetKeyName(28, "");
            // 
            // cmdBarcode
            // 
            this.cmdBarcode.Location = new System.Drawing.Point(697, 8);
            this.cmdBarcode.Name = "cmdBarcode";
            this.cmdBarcode.Size = new System.Drawing.Size(67, 39);
            this.cmdBarcode.TabIndex = 10;
            this.cmdBarcode.Text = "< Barcode";
            this.cmdBarcode.UseVisualStyleBackColor = true;
            this.cmdBarcode.Visible = false;
            this.cmdBarcode.Click += new System.EventHandler(this.cmdBarcode_Click);
            // 
            // cmdRemove
            // 
            this.cmdRemove.Location = new System.Drawing.Point(624, 8);
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.Size = new System.Drawing.Size(65, 39);
            this.cmdRemove.TabIndex = 3;
            this.cmdRemove.Text = "> Remove";
            this.cmdRemove.UseVisualStyleBackColor = true;
            this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
            // 
            // cmdAdd
            // 
            this.cmdAdd.Location = new System.Drawing.Point(567, 8);
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.Size = new System.Drawing.Size(51, 39);
            this.cmdAdd.TabIndex = 2;
            this.cmdAdd.Text = "< Add";
            this.cmdAdd.UseVisualStyleBackColor = true;
            this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(550, 3);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(8, 463);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
            // 
            // fgAssign
            // 
            this.fgAssign.ColumnInfo = "10,0,0,0,0,85,Columns:";
            this.fgAssign.Dock = System.Windows.Forms.DockStyle.Left;
            this.fgAssign.Location = new System.Drawing.Point(3, 3);
            this.fgAssign.Name = "fgAssign";
            this.fgAssign.Rows.DefaultSize = 17;
            this.fgAssign.Size = new System.Drawing.Size(547, 463);
            this.fgAssign.TabIndex = 0;
            this.fgAssign.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgAssign_AfterEdit);
            this.fgAssign.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgAssign_BeforeEdit);
            // 
            // tbManual
            // 
            this.tbManual.Controls.Add(this.DisplayPic1);
            this.tbManual.Controls.Add(this.fgManual);
            this.tbManual.Location = new System.Drawing.Point(4, 4);
            this.tbManual.Name = "tbManual";
            this.tbManual.Padding = new System.Windows.Forms.Padding(3);
            this.tbManual.Size = new System.Drawing.Size(760, 469);
            this.tbManual.TabIndex = 1;
            this.tbManual.Text = "Manual Entry";
            this.tbManual.UseVisualStyleBackColor = true;
            // 
            // DisplayPic1
            // 
            this.DisplayPic1.Image = global::OilLabData.Properties.Resources.limsSplash;
            this.DisplayPic1.Location = new System.Drawing.Point(192, 125);
            this.DisplayPic1.Name = "DisplayPic1";
            this.DisplayPic1.Size = new System.Drawing.Size(377, 219);
            this.DisplayPic1.TabIndex = 10;
            this.DisplayPic1.TabStop = false;
            this.DisplayPic1.Visible = false;
            // 
            // fgManual
            // 
            this.fgManual.ColumnInfo = "9,1,0,0,0,85,Columns:";
            this.fgManual.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fgManual.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.fgManual.Location = new System.Drawing.Point(3, 3);
            this.fgManual.Name = "fgManual";
            this.fgManual.Rows.DefaultSize = 17;
            this.fgManual.Size = new System.Drawing.Size(754, 463);
            this.fgManual.StyleInfo = resources.GetString("fgManual.StyleInfo");
            this.fgManual.TabIndex = 1;
            this.fgManual.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgManual_AfterEdit);
            this.fgManual.MouseDown += new System.Windows.Forms.MouseEventHandler(this.fgManual_MouseDown);
            this.fgManual.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgManual_BeforeEdit);
            // 
            // cmSeverity
            // 
            this.cmSeverity.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuPickGood,
            this.mnuPickFair,
            this.mnuPickMarinal,
            this.mnuPickBad,
            this.mnuPickExtreme,
            this.mnuPickNoAlarm,
            this.mnuPickNoData});
            // 
            // mnuPickGood
            // 
            this.mnuPickGood.Index = 0;
            this.mnuPickGood.Text = "Good";
            this.mnuPickGood.Click += new System.EventHandler(this.mnuPickGood_Click);
            // 
            // mnuPickFair
            // 
            this.mnuPickFair.Index = 1;
            this.mnuPickFair.Text = "Fair";
            this.mnuPickFair.Click += new System.EventHandler(this.mnuPickFair_Click);
            // 
            // mnuPickMarinal
            // 
            this.mnuPickMarinal.Index = 2;
            this.mnuPickMarinal.Text = "Marginal";
            this.mnuPickMarinal.Click += new System.EventHandler(this.mnuPickMarinal_Click);
            // 
            // mnuPickBad
            // 
            this.mnuPickBad.Index = 3;
            this.mnuPickBad.Text = "Bad";
            this.mnuPickBad.Click += new System.EventHandler(this.mnuPickBad_Click);
            // 
            // mnuPickExtreme
            // 
            this.mnuPickExtreme.Index = 4;
            this.mnuPickExtreme.Text = "Extreme";
            this.mnuPickExtreme.Click += new System.EventHandler(this.mnuPickExtreme_Click);
            // 
            // mnuPickNoAlarm
            // 
            this.mnuPickNoAlarm.Index = 5;
            this.mnuPickNoAlarm.Text = "No Alarm";
            this.mnuPickNoAlarm.Click += new System.EventHandler(this.mnuPickNoAlarm_Click);
            // 
            // mnuPickNoData
            // 
            this.mnuPickNoData.Index = 6;
            this.mnuPickNoData.Text = "No Data";
            this.mnuPickNoData.Click += new System.EventHandler(this.mnuPickNoData_Click);
            // 
            // cmTree
            // 
            this.cmTree.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuAdd,
            this.mnuEdit,
            this.mnuDelete});
            // 
            // mnuAdd
            // 
            this.mnuAdd.Index = 0;
            this.mnuAdd.Text = "Add";
            this.mnuAdd.Click += new System.EventHandler(this.mnuAdd_Click);
            // 
            // mnuEdit
            // 
            this.mnuEdit.Index = 1;
            this.mnuEdit.Text = "Edit";
            this.mnuEdit.Click += new System.EventHandler(this.mnuEdit_Click);
            // 
            // mnuDelete
            // 
            this.mnuDelete.Index = 2;
            this.mnuDelete.Text = "Delete";
            this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
            // 
            // ucLims
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TabControl);
            this.Name = "ucLims";
            this.Size = new System.Drawing.Size(768, 495);
            this.Load += new System.EventHandler(this.ucLims_Load);
            this.Resize += new System.EventHandler(this.ucLims_Resize);
            this.TabControl.ResumeLayout(false);
            this.tbAssign.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DisplayPic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgAssign)).EndInit();
            this.tbManual.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DisplayPic1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgManual)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		//Uset Control Load event
        private void ucLims_Load(object sender, EventArgs e)
        {

        }

		//Called on first UpdateTre call.
		private void Start()
		{
            ArrayList unmatchedNames = new ArrayList();
            bool foundit = false;

			// Cleared before the query so a failed APS read is not retried on every UpdateTabs
			// call.
			gStartup = false;
			gblInfo.NewLIMSDB = false;

			cmdBarcode.Visible = gblInfo.cbBcodeReader;

			treeView.BeginUpdate();
			treeView.Nodes.Clear();                             //Start from scratch
			treeNodeTag tag = new treeNodeTag(TreeNodeType.DBROOT,-1,-1,"",gblInfo.DBName);
			TreeNode rootNode = treeView.Nodes.Add(tag.Desc);
			rootNode.Tag = tag;
			rootNode.ImageIndex = 0;                          //Closed folder icon
			treeUtils.AddDummy(rootNode);
			treeView.EndUpdate();

			//Build Manual Data Table array
			String SQLString = "Select New, PARAMETER, Manual FROM APS WHERE Manual=1";
			OleDbCommand cmd = new OleDbCommand(SQLString,gblInfo.gDB);
		
			gManualCnt     = 0;                            //Number of manual parms
			Array.Clear(gManual, 0, gManual.Length);       //A database opened again starts from no manual parms
			gManualSortList.Clear();
			try
			{
				OleDbDataReader Reader = cmd.ExecuteReader();
				while(Reader.Read())
				{
					// Column 0, New, is used as the index into gManual, so it must be under 375.
					gManual[Reader.GetInt32(0)]   = true;
					gManualCnt++;
				}
				Reader.Close();
			}
			catch(Exception e1)
			{
				MessageBox.Show("Select APS Failed.\r\n" + e1.Message);
				return;
			}

			if (File.Exists("ManualEntryOrder.txt"))
			{
				StreamReader sr = new StreamReader("ManualEntryOrder.txt");
				while (!sr.EndOfStream)
				{
					gManualSortList.Add(sr.ReadLine().Trim());
				}
				sr.Close();
				gManualOrderFound = true;

				foreach (string ss in gManualSortList)
				{
					foundit = false;
					// Keeps a listed name only when it matches a parameter flagged manual;
					// unmatched names are collected and removed after the loop because the list
					// cannot change while it is enumerated.
					for (int i = 0; i < gManual.Length; i++)
					{
						if (gManual[i] && ss == gblInfo.gAPS[i].Name)
						{
							foundit = true;
							break;
						}
					}
					if (!foundit)
						unmatchedNames.Add(ss);
				}

				foreach (string ss in unmatchedNames)
					gManualSortList.Remove(ss);
			}
		}

		//Need a flag to know if we have already opened the ports
		bool gComPortInit   =false;     
		//Read the config array and init all the serial ports.
		private void ComPortInit()
		{
			gComPortInit=true;              //Remember I've been called
			string[] options;
			char[] SEPARATOR = ",".ToCharArray();

			//Loop through all the com ports attached to this system
			for (int i = 1;i<gblInfo.CFG_MAXPCPORT;i++)
			{
				//Need to find which is configured as barcode.  They have been reserved port >=9
				if (gblInfo.Port[i] >= 9)
				{
					if (gblInfo.PortSettings[i] == "")
						gblInfo.PortSettings[i]="9600,E,7,2,0";   //9600-0-even-7-2
					// Settings are "baud,parity,databits,stopbits,handshake"; an unknown parity,
					// stop-bit or handshake code falls back to None, One or None.
					options = gblInfo.PortSettings[i].Split(SEPARATOR);		//First unpack the string

					CommPort0.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.CommPort0_DataReceived);
					
					// Set the port number as "COMn"
					CommPort0.PortName = "COM" + i.ToString();

					//set all the values based upon the contents of 
					//key=gblInfo.PortSettings[i] = 9600,E,7,2,0
					CommPort0.BaudRate = Convert.ToInt32(options[0]);			//9600	
					System.IO.Ports.Parity p = Parity.None;
					switch(options[1])
					{
						case "E":
							p = Parity.Even;
							break;
						case "N":
							p = Parity.None;
							break;
						case "O":
							p = Parity.Odd;
							break;
						case "S":
							p = Parity.Space;
							break;
						case "M":
							p = Parity.Mark;
							break;
					}
					CommPort0.Parity = p;		//even

					CommPort0.DataBits = Convert.ToInt32(options[2]);    //7
					System.IO.Ports.StopBits s = StopBits.One;
					switch (options[3])
					{
						case "1":         
							s = StopBits.One;
							break;
						case "1.5":
							s = StopBits.OnePointFive;
							break;
						case "2":
							s = StopBits.Two;
							break;
					}
					CommPort0.StopBits = s;
					
					Handshake h = Handshake.None;
					switch (options[4])
					{
						case "0":
							h = Handshake.None;
							break;
						case "1":
							h = Handshake.XOnXOff;
							break;
						case "2":
							h = Handshake.RequestToSend;
							break;
						case "3":
							h = Handshake.RequestToSendXOnXOff;
							break;
					}
					CommPort0.Handshake = h;
					try
					{
						CommPort0.Open();
					}
					catch(Exception e)
					{
						MessageBox.Show("Unable to open serial port: " + e.Message);
					}
					break;                      //CommPort0 is the one barcode device: the first port configured as one
				}
				
			}
		}

		//Tell user control to update its tabs.
		bool gAddTrendShowing = false;          //If AddTrend is show, dont' update
        public void UpdateTabs(int NewTab)
        {
			// The barcode port is opened once, on the first tab update with the reader enabled.
			if (gblInfo.cbBcodeReader)
				if(!gComPortInit)
					ComPortInit();
      
			if (gStartup || gblInfo.NewLIMSDB)
				Start();

			int nt;
			if (NewTab == -1)
				nt = TabControl.SelectedIndex;
			else
				nt = NewTab;

			// Any open barcode form is closed whenever the selection leaves a batch node.
			if (gblInfo.NodeType != (int)TreeNodeType.BATCH)		//Must not be a batch
				if (gBarcodeFrm != null)
				{
					gBarcodeFrm.Close();
					gBarcodeFrm = null;
				}

			//This is to catch the maintanence edit lims 
			if(gCurBatch!=gblInfo.BatchNum || gblInfo.ForceLIMSUpdate)
			{                 
				gTrendDataLoaded[T_ASSIGN] = false;
				gTrendDataLoaded[T_MANUAL] = false;
				gCurBatch=gblInfo.BatchNum;
				gblInfo.ForceLIMSUpdate = false;
			}

			switch(nt)
			{
				case T_ASSIGN:      //Sample assign tab
					//Make sure we are displayed on a opened batch
					if (gblInfo.BatchType == 1 && (gblInfo.NodeType == (int)TreeNodeType.BATCH || gblInfo.NodeType == (int)TreeNodeType.BATCHSAMPLE))
					{
						DisplayPic.Visible = false;
						if (!gTrendDataLoaded[nt])
							GridAssignLoad();
					}
					else
						DisplayPic.Visible=true;

					if (gSelectedNodeTag != null)
					{
						if (gSelectedNodeTag.NodeType == TreeNodeType.SAMPLE || gSelectedNodeTag.NodeType == TreeNodeType.POINT)
							cmdAdd.Enabled=true;
						else
							cmdAdd.Enabled=false;
					}
					else
						cmdAdd.Enabled=false;

					if (gblInfo.NodeType == (int)TreeNodeType.BATCHSAMPLE)     //It's a sample
						cmdRemove.Enabled=true;
					else
						cmdRemove.Enabled=false;

					break;
					
				case T_MANUAL:      //Manual Entry tab
					//Make sure we are displayed on a open batch
					if (gblInfo.BatchType == 1 && (gblInfo.NodeType == (int)TreeNodeType.BATCH || gblInfo.NodeType == (int)TreeNodeType.BATCHSAMPLE))
					{
						DisplayPic1.Visible = false;
						if (!gTrendDataLoaded[nt])      
							GridManualTableLoad();
					}
					else
						DisplayPic1.Visible=true;
					break;
			}

        }

		//Size the splash page
        private void ucLims_Resize(object sender, System.EventArgs e)
        {
			treeView.Height = this.Height -80;

			DisplayPic.Left = 0;
			DisplayPic.Top = 0;
			DisplayPic.Width = this.Width;
			DisplayPic.Height = this.Height;

			DisplayPic1.Left = 0;
			DisplayPic1.Top = 0;
			DisplayPic1.Width = this.Width;
			DisplayPic1.Height = this.Height;
		}

		//--------------------------Assign Grid Stuff ---------------------------------
		private void splitter1_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			cmdAdd.Left     =  splitter1.Left + 5;
			cmdRemove.Left  = cmdAdd.Left + cmdAdd.Width + 10;
			cmdBarcode.Left = cmdRemove.Left + cmdRemove.Width + 10;
		}

		//Attach the grid to the treeview
		private void treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			gSelectedNode = e.Node;
			if(gSelectedNode!=null) 
			{
				gSelectedNodeTag = (treeNodeTag)gSelectedNode.Tag;     //pick up the type of node selected
				if (gSelectedNodeTag.NodeType == TreeNodeType.SAMPLE || gSelectedNodeTag.NodeType == TreeNodeType.POINT)
					cmdAdd.Enabled=true;
				else
					cmdAdd.Enabled=false;
				if (gSelectedNodeTag.NodeType == TreeNodeType.SAMPLE)
					cmdRemove.Enabled=true;
				else
					cmdRemove.Enabled=false;
				UpdateTabs(-1);
			}
		}

		//If expand the node, add child nodes
		private void treeView_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			gSelectedNode = e.Node;

			// Set the treeView1.SelectedNode as e.Node to update the SelectedNode value
			if(gSelectedNode!=null) 
			{
				treeView.SelectedNode = e.Node;
				treeView.BeginUpdate();
				gSelectedNodeTag = (treeNodeTag)gSelectedNode.Tag;     //pick up the type of node selected
				NodeType = (int)gSelectedNodeTag.NodeType;
				switch(gSelectedNodeTag.NodeType)
				{
					case TreeNodeType.DBROOT:
						treeUtils.TreeAddArea(gSelectedNode);
						break;
					case TreeNodeType.AREA:                 //Add samples under selected batch
						treeUtils.TreeAddEquipment(gSelectedNode);
						break;
					case TreeNodeType.EQUIPMENT:
						treeUtils.TreeAddPoint(gSelectedNode);  
						break;
					case TreeNodeType.POINT:
						treeUtils.TreeAddSample(gSelectedNode);  
						break;
					case TreeNodeType.SAMPLE:
						break;
				}
				if (gSelectedNode.Nodes.Count == 0)
					treeUtils.AddDummy(gSelectedNode);
				treeView.EndUpdate();
				UpdateTabs(-1); 
			}
		}

		//Show treeview popup menu on right mouse button
        private void treeView_MouseDown(object sender, MouseEventArgs e)           //Right click treeview
        {
			if (e.Button == MouseButtons.Right)
			{
				// Point where the mouse is clicked.
				System.Drawing.Point p = new System.Drawing.Point(e.X, e.Y);

				// Get the node at the current mouse pointer location.
				gSelectedNode = treeView.GetNodeAt(e.X, e.Y);
				// Set the SelectedNode property to the node at the mouse pointer location.
				treeView.SelectedNode = gSelectedNode;

				// Find out what node has been selected.
				// Don't do anything unless a node is selected.
				if (gSelectedNode != null)
				{
					gSelectedNodeTag = (treeNodeTag)gSelectedNode.Tag;     //pick up the type of node selected
					NodeType = (int)gSelectedNodeTag.NodeType;
					mnuAdd.Visible=true;
					mnuAdd.Enabled=true;
					mnuEdit.Visible=true;
					mnuEdit.Enabled=true;
					mnuDelete.Visible=true;
					mnuDelete.Enabled=true;
					switch(gSelectedNodeTag.NodeType)
					{
						case TreeNodeType.DBROOT:
							mnuDelete.Enabled=false;
							mnuEdit.Enabled=false;
							break;
						
						case TreeNodeType.DUMMY:
							return;

						case TreeNodeType.AREA:
							break;

						case TreeNodeType.EQUIPMENT:
							break;
							
						case TreeNodeType.POINT:
							break;

						case TreeNodeType.SAMPLE:
							break;
					}
					cmTree.Show(treeView,p);
				}
			}
        }

		//Display the grid associated with the trend display
		//Pick up new selected node from gSelectedNode and fill grid with new data
		bool gInTrendLoad   = false;            //Used to surprss update on trendsplit
		private void GridAssignLoad()
		{
			gInTrendLoad = true;

			fgAssign.Redraw  = false;           //Start cleanly
			fgAssign.Clear();
			fgAssign.Cols[COL_A].Width = 50;
			fgAssign.SetData(0,COL_A,"Area");

			fgAssign.Cols[COL_E].Width = 100;
			fgAssign.SetData(0,COL_E,"Equipment");

			fgAssign.Cols[COL_P].Width = 40;
			fgAssign.SetData(0,COL_P,"Point");

			fgAssign.Cols[COL_LAB].Width = 60;
			fgAssign.SetData(0,COL_LAB,"Lab #");

			fgAssign.Cols[COL_DATE].Width = 80;
			fgAssign.SetData(0,COL_DATE,"Date");

			fgAssign.Cols[COL_DESC].Width = 70;
			fgAssign.SetData(0,COL_DESC,"Sample ID");

			fgAssign.Cols[COL_UNITUSAGE].Width = 65;
			fgAssign.SetData(0,COL_UNITUSAGE,"Unit Usage");

			fgAssign.Cols[COL_OILUSAGE].Width = 65;
			fgAssign.SetData(0,COL_OILUSAGE,"Oil Usage");

			fgAssign.Cols[COL_OILADDED].Width = 65;
			fgAssign.SetData(0,COL_OILADDED,"Oil Added");

			fgAssign.Cols[COL_SAMPLEKEY].Visible = false;	//Don't show sample key

			ArrayList keys = new ArrayList();
			ArrayList lab  = new ArrayList();
			int sk;

			//First gather all the sample keys.
			string q = "";
			OleDbCommand cmd = new OleDbCommand(q,gblInfo.gDB);
			q="Select BatchNumber, LabNumber, SampleKey FROM BatchInfo WHERE BatchNumber = " + gblInfo.BatchNum.ToString() + " ORDER BY LabNumber";
			cmd.CommandText = q;
			try
			{
				OleDbDataReader Reader=cmd.ExecuteReader();  
				while(Reader.Read())
				{
					sk = Reader.GetInt32(2);
					if (sk > 0)
					{
						lab.Add(Reader.GetInt32(1));
						keys.Add(sk);
					}
				}     
				Reader.Close(); 
			}         
			catch(Exception e)   
			{            
				MessageBox.Show("Select Batch Failed.\r\n" + e.Message);   
				return;            
			}

			fgAssign.Rows.Count=keys.Count+1;		//Adjust the size of the grid

			int gridrow = 1;			
			for (int i=0; i<keys.Count; i++)
			{
				q = "SELECT Sample.RecKey, Sample.SampleNum, Sample.SampleDate, Sample.UnitUsage, " +
					  "Sample.OilUsage, Sample.OilAdded, Area.RecKey, Area.ID, Equipment.RecKey, Equipment.ID, Point.RecKey, Point.ID " +
					  "FROM ((Area INNER JOIN Equipment ON Area.RecKey = Equipment.OwnerKey) INNER JOIN Point ON " +
					  "Equipment.RecKey = Point.OwnerKey) INNER JOIN Sample ON Point.RecKey = Sample.OwnerKey " +
					  "WHERE Sample.RecKey=" + keys[i];
				cmd.CommandText = q;
				try
				{
					OleDbDataReader Reader=cmd.ExecuteReader();  
					while(Reader.Read())
					{
						fgAssign.SetData(gridrow,COL_A,Reader.GetString(7));
						fgAssign.SetData(gridrow,COL_E,Reader.GetString(9));
						fgAssign.SetData(gridrow,COL_P,Reader.GetString(11));
						fgAssign.SetData(gridrow,COL_LAB,lab[i].ToString());
						fgAssign.SetData(gridrow,COL_DATE,Reader.GetDateTime(2).ToShortDateString());
						fgAssign.SetData(gridrow,COL_DESC,Reader.GetString(1));
						if (Reader.GetFloat(3) >= 0)
							fgAssign.SetData(gridrow,COL_UNITUSAGE,Reader.GetFloat(3).ToString());
						if (Reader.GetFloat(4) >= 0)
							fgAssign.SetData(gridrow,COL_OILUSAGE,Reader.GetFloat(4).ToString());
						if (Reader.GetFloat(5) >= 0)
							fgAssign.SetData(gridrow,COL_OILADDED,Reader.GetFloat(5).ToString());
						fgAssign.SetData(gridrow,COL_SAMPLEKEY,keys[i].ToString());
						gridrow++;
					}
					Reader.Close(); 
				}         
				catch(Exception e)   
				{            
					MessageBox.Show("Select Failed.\r\n" + e.Message);   
				}
			}
			//Here is new rows gt the first empty row count instead of end
			if (fgAssign.Rows.Count > gridrow)
				fgAssign.Rows.Count = gridrow;

			fgAssign.Redraw        = true;		//Update grid
			gInTrendLoad           = false;		//Allow updates
			gTrendDataLoaded[T_ASSIGN]    = true;		//We have the data
		}  
		//Using the APS table, create a table to hold and display this sample set's manual parms
		private void GridManualTableLoad()
		{
			// objindx maps each grid column to its APS parameter index; columns 0 and 1 stay 0.
			int [] objindx = new int[gManualCnt+2];
		
			fgManual.Redraw  = false;           //Start cleanly
			fgManual.Clear();
			// Column 0 is the lab number, column 1 the hidden sample key, and columns 2 onward one
			// per manual parameter in APS index order.
			fgManual.Cols.Count = 2 + gManualCnt;       //Sample key, lab, + manual params;
			fgManual.Cols[0].Width   = 60;
			fgManual.SetData(0,0,"Lab #");

			int col = 2;
			for(int i=0;i<gManual.Length;i++)
			{
				if (gManual[i])
				{
					fgManual.Cols[col].Width = 70;                  //Width of parm names
					fgManual.SetData(0,col,gblInfo.gAPS[i].Name);
					fgManual.Cols[col].Name = gblInfo.gAPS[i].Name;
					objindx[col] = i;				

					//Row 1 holds the parameter index of the column
					fgManual.SetData(1,col++,i);
				}
			}

			//See how many samples are in this batch
			ArrayList keys = new ArrayList();
			ArrayList lab  = new ArrayList();
			int sk;

			//First gather all the sample keys.
			string q = "";
			OleDbCommand cmd = new OleDbCommand(q,gblInfo.gDB);
			q="Select BatchNumber, LabNumber, SampleKey FROM BatchInfo WHERE BatchNumber = " + gblInfo.BatchNum.ToString() + " ORDER BY LabNumber";
			cmd.CommandText = q;
			try
			{
				OleDbDataReader Reader=cmd.ExecuteReader();  
				while(Reader.Read())
				{
					sk = Reader.GetInt32(2);
					if (sk > 0)
					{
						lab.Add(Reader.GetInt32(1));
						keys.Add(sk);
					}
				}     
				Reader.Close(); 
			}         
			catch(Exception e)   
			{            
				MessageBox.Show("Select Batch Failed.\r\n" + e.Message);   
				return;            
			}

			// Row 0 holds titles, row 1 the parameter indexes, and samples start at row 2, hence
			// two extra rows plus one spare.
			fgManual.Rows.Count = keys.Count+3;		//Adjust the size of the grid

			int parmindx=0;                  
			int funcparm;
			int valueindx = 0;
			float funcitemvalue;
			int severityindx=0;
			byte severity;
			string format;

			int gridrow = 2;			//2, skip row 0 and 1, where the column titles and funciotn objs are

			q = "SELECT * FROM SampleDetails WHERE (OwnerKey = ?) ORDER BY ParmID;";
			cmd.CommandText = q;

			for (int i=0; i<keys.Count; i++)
			{
				fgManual.SetData(gridrow,0,lab[i].ToString());
				fgManual.SetData(gridrow,1,keys[i].ToString());

				int firstcol = 0;
				cmd.Parameters.Clear();
				cmd.Parameters.Add("@OwnerKey", System.Data.OleDb.OleDbType.Integer).Value = keys[i];
				OleDbDataReader Reader=cmd.ExecuteReader();   //Get all of the parms for this sample    
				while(Reader.Read())
				{
					// Column ordinals are looked up only once, on the first record of the first
					// sample, and reused for all later readers.
					if (severityindx == 0)
					{
						parmindx = Reader.GetOrdinal("ParmID");
						valueindx = Reader.GetOrdinal("ItemValue");
						severityindx = Reader.GetOrdinal("Severity");
					}

					funcparm = Reader.GetInt16(parmindx);
					funcitemvalue = Reader.GetFloat(valueindx);
					format = funcitemvalue.ToString(gblInfo.GetDisplayFormat(gblInfo.gAPS[funcparm].precision));             
					severity = Reader.GetByte(severityindx);
					// Details come sorted by ParmID and columns are in increasing parameter order,
					// so firstcol moves forward and each scan resumes from the last column not
					// above this parameter.
					for (int k=firstcol;k<gManualCnt+2;k++)
					{
						if (funcparm >= objindx[k])
						{
							if (funcparm == objindx[k])
							{
								fgManual.SetData(gridrow,k,format);
								// Severity 0 and 1 keep the default style; only 2 to 5 get a
								// colour.
								if (severity > 1)
									fgManual.SetCellStyle(gridrow,k,fgManual.Styles[GetDisplayColorX(severity)]);
							}
							firstcol = k;
						}
					}
				}
				Reader.Close();
				gridrow++;
			}

			//Hide the parms not visible
			fgManual.Cols[1].Visible = false;
			fgManual.Rows[1].Visible = false;

			//MUST by Index not the ordinal index
			if (gManualOrderFound)
			{
				int k = 2;
				foreach (string s in gManualSortList)
				{
					// The current Index is looked up each time because every Move shifts the other
					// columns.
					int ndx = fgManual.Cols[s].Index;
					fgManual.Cols.Move(ndx, k++);
				}
			}

			fgManual.Redraw        = true;		//Update grid
			gTrendDataLoaded[T_MANUAL]    = true;		//We have the data
		}

		//Used for manual tab
		//Get the string name to set styles
		private String GetDisplayColorX(int Severity)
		{
			// Fair and Bad colours depend on the three-colour option; any value outside 1 to 5
			// gets the Good style.
			if (Severity==1)                    //Good
				return "CustomStyle1";

			if (Severity == 2)                  //Fair
			{
				if (gblInfo.cb3Color)
					return "CustomStyle2";      //Yellow
				else
					return "CustomStyle7";      //Green
			}

			if (Severity == 3)                  //Marginal
				return "CustomStyle2";          //Yellow

			if (Severity == 4)                  //Bad
			{
				if (gblInfo.cb3Color)
					return "CustomStyle3";      //Red
				else
					return "CustomStyle8";      //Orange
			}

			if (Severity == 5)                  //Extreme
				return "CustomStyle3";          //Red

			//Should never get here
			return "CustomStyle1";              
		}

		//Add a sample tp batch
		private void cmdAdd_Click(object sender, System.EventArgs e)
		{
            OleDbCommand cmd2 = new OleDbCommand();
			string ss;
			int sk;

			//Add a sample from the sample assign tab
			if (gSelectedNodeTag.NodeType == TreeNodeType.SAMPLE)
			{
				sk = gSelectedNodeTag.dbKey;
				AddToBatch(sk);
				//Force the update trend panel to reload (it may have been showing a past batch)
				GridAssignLoad();
				return;
			}

			//Add a sample from the Area.Equip.Point addition
			//I need to add a new area+equip+point and then link it back to the trend in use for
			//selectedNodeType, which will be a trend, which carries hte area+equip+point key

			frmSampleEdit F = new frmSampleEdit();
			cmd2.Connection = gblInfo.gDB;
			cmd2.CommandText = "SELECT MAX(RecKey) FROM Sample";
			// The next record key is guessed as MAX(RecKey)+1 only to prefill the sample number;
			// an empty table returns DBNull and gives 1.
			object sresult = cmd2.ExecuteScalar();
			if (sresult is System.DBNull)
				sk = 1;
			else
				sk = Convert.ToInt32(sresult) + 1;

			F.SampleDate = DateTime.Today.ToShortDateString();
			F.SampleNum = sk.ToString();

			F.ShowDialog();
			if (F.DialogResult == System.Windows.Forms.DialogResult.OK)
			{
				DateTime tor = DateTime.Now;

				DateTime datetor = Convert.ToDateTime(F.SampleDate);
				// The date the user picked is combined with the current time of day so samples
				// entered on the same day still sort by entry time.
				DateTime mydate = new DateTime(datetor.Year,datetor.Month,datetor.Day,tor.Hour,tor.Minute,tor.Second);

				ss = "INSERT INTO Sample (OwnerKey,SampleNum,SampleDate,UnitUsage,OilUsage,OilAdded) " +
					"VALUES (?,?,?,?,?,?)";
				cmd2.CommandText = ss;
				cmd2.Parameters.Clear();
				cmd2.Parameters.Add("@OwnderKey", System.Data.OleDb.OleDbType.Integer).Value = gSelectedNodeTag.dbKey;
				// SampleNum is a key and may not be null, so an empty entry is stored as a single
				// space.
				cmd2.Parameters.Add("@SampleNum", System.Data.OleDb.OleDbType.Char, 10).Value = ValidString(F.SampleNum);
				cmd2.Parameters.Add("@SampleDate",System.Data.OleDb.OleDbType.DBTimeStamp).Value = mydate;
				// Non-numeric usage fields are stored as -1; GridAssignLoad shows a usage value
				// only when it is zero or more.
				cmd2.Parameters.Add("@UnitUsage", System.Data.OleDb.OleDbType.Single).Value = ValidNum(F.UnitUsage);
				cmd2.Parameters.Add("@OilUsage", System.Data.OleDb.OleDbType.Single).Value = ValidNum(F.OilUsage);
				cmd2.Parameters.Add("@OilAdded", System.Data.OleDb.OleDbType.Single).Value = ValidNum(F.OilAdded);

				try                                               //Do the update
				{
					cmd2.ExecuteNonQuery();
				}
				catch (Exception e4)
				{
					MessageBox.Show("Failed to add Sample: " + e4.Message);
					return;
				}

				cmd2.Parameters.Clear();
				// The new sample's key is read back as the highest RecKey, which assumes no other
				// insert happened in between.
				cmd2.CommandText = "SELECT MAX(RecKey) FROM Sample";
				sk = Convert.ToInt32(cmd2.ExecuteScalar());

				AddToBatch(sk);
			}
			// Collapsing and re-expanding makes BeforeExpand rebuild the children, so the new
			// sample shows under its point.
			if (treeView.SelectedNode.IsExpanded)
			{
				treeView.SelectedNode.Collapse();
				treeView.SelectedNode.Expand();
			}
			else
				treeView.SelectedNode.Expand();

			GridAssignLoad();
        }

		//Return a float number or a -1
		private float ValidNum(string NumText)
		{
			if (!Utilities.IsNumeric(NumText))
				return -1;
			else
				return Convert.ToSingle(NumText);
		}

		//Sample ID field is key and not null - allow it to be set to 1 space
		private string ValidString(String Str)
		{
			if (Str == null || Str == "")
				return " ";
			else
				return Str;
		}

		//Call the function in parent that will remove the highlighted sample
		public event AddToBatchDelegate AddToBatch;        
		public delegate void AddToBatchDelegate(int dbKey);
		public event RemoveBatchDelegate RemoveBatch;
		public delegate void RemoveBatchDelegate();
		private void cmdRemove_Click(object sender, System.EventArgs e)
		{
			// The removal is done by whoever subscribed to RemoveBatch; with no subscriber this
			// call throws.
			RemoveBatch();
		}


		//Barcode
		frmBarcode gBarcodeFrm          =null;          //Are we barcoding?
		bool gBarcodeing                =false;
		//User hit form close
		private void gBarcodeFrm_Finished()
		{
			gBarcodeFrm = null;
		}

		//Barcode buton hit
		private void cmdBarcode_Click(object sender, System.EventArgs e)
		{
			if (gBarcodeFrm == null)
			{
				gBarcodeFrm = new frmBarcode();
				gBarcodeFrm.Finished += new FinishedDelegate(gBarcodeFrm_Finished);     //Remember form has been closed
				// The barcode form is created once and reused; Finished clears the reference when
				// the user closes it.
				gBarcodeFrm.Left = treeView.Right + 500 - gBarcodeFrm.Width;                       //Put form off to the right
			}
			gBarcodeing = true;                 //Remember we have opened the form
			gBarcodeFrm.Focus();
			gBarcodeFrm.Show();
		}

		private void TabControl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateTabs(TabControl.SelectedIndex);
		}


		//Called when parameter is double clicked - allow edit
		//Saves cll in case of error
		private void fgManual_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			gCell = fgManual[e.Row,e.Col];                //Save orig in case of error
		}

		//Convert number to string and display as user entered
		private void fgManual_AfterEdit(object sender, RowColEventArgs e)
		{
		    float num;

			string val = fgManual[e.Row,e.Col].ToString();
			// Row 1 holds the parameter index and column 1 the sample key, both hidden.
			int objindx = Convert.ToInt32(fgManual[1,e.Col]);     //Get object, cnv as int
			int sampkey = Convert.ToInt32(fgManual[e.Row,1]);     //Get samplekey, cnv as int

			try
			{
				 num=Convert.ToSingle(val);
			}
			catch
			{
				//Not a valid number format - cancel and replace what was there
				//Show the rest of the parm update process if the string is valid
				e.Cancel = true;
				fgManual.SetData(e.Row,e.Col,gCell);
				return;
			}
			gblInfo.SetData(sampkey,objindx,val);     //Update the data
		}

		//sample severity context menu options
		private void mnuPickGood_Click(object sender, System.EventArgs e)
		{
			int sk = Convert.ToInt32(fgManual[gRow,1]);           //Get samplekey, cnv as int
			int j =  Convert.ToInt32(fgManual[1,gCol]);           //Get object, cnv as int
			gblInfo.SetSeverity(1,sk,j);                         //Update severity in grid and sample meta
			fgManual.SetCellStyle(gRow,gCol,"");            //Replace format to display as entered
		}

		private void mnuPickFair_Click(object sender, System.EventArgs e)
		{
			int sk = Convert.ToInt32(fgManual[gRow,1]);           //Get samplekey, cnv as int
			int j =  Convert.ToInt32(fgManual[1,gCol]);           //Get object, cnv as int
			gblInfo.SetSeverity(2,sk,j);                         //Update severity in grid and sample meta
			fgManual.SetCellStyle(gRow,gCol,fgManual.Styles[GetDisplayColorX(2)]);  //Fair
		}

		private void mnuPickMarinal_Click(object sender, System.EventArgs e)
		{
			int sk = Convert.ToInt32(fgManual[gRow,1]);           //Get samplekey, cnv as int
			int j =  Convert.ToInt32(fgManual[1,gCol]);           //Get object, cnv as int
			gblInfo.SetSeverity(3,sk,j);                         //Update severity in grid and sample meta
			fgManual.SetCellStyle(gRow,gCol,fgManual.Styles[GetDisplayColorX(3)]);  //Marginal
		}

		private void mnuPickBad_Click(object sender, System.EventArgs e)
		{
			int sk = Convert.ToInt32(fgManual[gRow,1]);           //Get samplekey, cnv as int
			int j =  Convert.ToInt32(fgManual[1,gCol]);           //Get object, cnv as int
			gblInfo.SetSeverity(4,sk,j);                         //Update severity in grid and sample meta
			fgManual.SetCellStyle(gRow,gCol,fgManual.Styles[GetDisplayColorX(4)]);  //Bad
		}

		private void mnuPickExtreme_Click(object sender, System.EventArgs e)
		{
			int sk = Convert.ToInt32(fgManual[gRow,1]);           //Get samplekey, cnv as int
			int j =  Convert.ToInt32(fgManual[1,gCol]);           //Get object, cnv as int
			gblInfo.SetSeverity(5,sk,j);                         //Update severity in grid and sample meta
			fgManual.SetCellStyle(gRow,gCol,fgManual.Styles[GetDisplayColorX(5)]); //Extreme
		}

		private void mnuPickNoAlarm_Click(object sender, System.EventArgs e)
		{
			int sk = Convert.ToInt32(fgManual[gRow,1]);           //Get samplekey, cnv as int
			int j =  Convert.ToInt32(fgManual[1,gCol]);           //Get object, cnv as int
			gblInfo.SetSeverity(0,sk,j);                         //Update severity in grid and sample meta
			fgManual.SetCellStyle(gRow,gCol,"");            //No background and 
		}

		private void mnuPickNoData_Click(object sender, System.EventArgs e)
		{
			int sk = Convert.ToInt32(fgManual[gRow,1]);           //Get samplekey, cnv as int
			int j =  Convert.ToInt32(fgManual[1,gCol]);           //Get object, cnv as int
			gblInfo.SetNoData(sk,j);
			fgManual.SetData(gRow,gCol,"");                 //Clear the cell        
			fgManual.SetCellStyle(gRow,gCol,"");            //No background and normal text color
		}

		//Really should be in a utility section
		private String BlankIfNull(Object inObj)
		{
			if (inObj== null)
				return "";
			else
				return inObj.ToString();
		}

		//ShowSample context menu sheckbox
		private void fgManual_MouseDown(object sender, MouseEventArgs e)
		{
      		if (e.Button == MouseButtons.Right)
			{
				gRow = fgManual.MouseRow;
				gCol = fgManual.MouseCol;
				// Rows 0 and 1 and columns 0 and 1 are titles or hidden keys; the severity menu
				// shows only on a cell that has a value.
				if (gRow > 1 && gCol > 1)               //Dont' show if clicking on header
				{
					string j = BlankIfNull(fgManual[gRow,gCol]);   //only show menu if value present
					if (j != "")
					{
						// Point where the mouse is clicked.
						System.Drawing.Point p = new System.Drawing.Point(e.X, e.Y);
						cmSeverity.Show(fgManual,p);
					}
				}
			}

		}

		//Allow edit of sampleDate, Unit usage, Oil Usage, Oil Added
		private void fgAssign_BeforeEdit(object sender, RowColEventArgs e)
		{
			gCell = fgAssign[e.Row,e.Col];                //Save orig in case of error
			// Only Unit Usage, Oil Usage and Oil Added, columns 7 to 9, can be edited.
			if(e.Col < COL_UNITUSAGE || e.Col >COL_OILADDED)
				e.Cancel = true;
		}

		private void fgAssign_AfterEdit(object sender, RowColEventArgs e)
		{
			//Pull the string out of the col field.
			string val = fgAssign[e.Row,e.Col].ToString();
			if (!Utilities.IsNumeric(val))
			{
				e.Cancel = true;
				fgAssign.SetData(e.Row,e.Col,gCell);
				return;
			}

			float f = Convert.ToSingle(val);
			// The sample key is kept in hidden column 0.
			int sk = Convert.ToInt32(fgAssign[e.Row,COL_SAMPLEKEY]);  //sample key is hidden in col 0

			switch(e.Col)
			{
				case COL_UNITUSAGE:
					gblInfo.UpdateUsage("UnitUsage",f,sk);
					break;

				case COL_OILADDED:
					gblInfo.UpdateUsage("OilAdded",f,sk);
					break;

				case COL_OILUSAGE:
					gblInfo.UpdateUsage("OilUsage",f,sk);
					break;
			}

		}

		//button down, context menu click
		private void mnuAdd_Click(object sender, System.EventArgs e)
		{
			//Have to check type of add operation also - add sample or add tree node? different diags
			if (gSelectedNodeTag.NodeType == TreeNodeType.POINT)
				cmdAdd_Click(sender,e);        //for the point node, add a sample
			else
				treeUtils.TreeLevelAdd(gSelectedNode);         //Add a different tree object
		}

		//Context Menu
		private void mnuEdit_Click(object sender, System.EventArgs e)
		{
			treeUtils.TreeLevelEdit(gSelectedNode);
			// Forces both grids to reload because the edit can change names shown in them.
			gblInfo.ForceLIMSUpdate = true;
			UpdateTabs(-1);     //Update trends if need be
		}

		//Context Menu
		private void mnuDelete_Click(object sender, System.EventArgs e)
		{
			treeUtils.TreeLevelDelete(gSelectedNode);
		}

		//Drag n Drop stuff
		//If left button down, start a drag event
		private void treeView_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				DoDragDrop(e.Item, DragDropEffects.Move);
		}

		//Always accept the formattings
		private void treeView_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Every drag is accepted here; TreeDragDrop decides whether the move is valid.
			e.Effect = e.AllowedEffect;
		}


		//Drag in operation, highlight the node the mouse is moving over
		private void treeView_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Retrieve the client coordinates of the drop location.
			System.Drawing.Point targetPoint = treeView.PointToClient(new System.Drawing.Point(e.X, e.Y));

			// Select the node at the mouse position.
			treeView.SelectedNode = treeView.GetNodeAt(targetPoint);   

		}

		//End of drag-n-drop operation, find node under it and move drop node there
		private void treeView_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Retrieve the client coordinates of the drop location.
			System.Drawing.Point targetPoint = treeView.PointToClient(new System.Drawing.Point(e.X, e.Y));

			// Retrieve the node at the drop location.
			TreeNode targetNode = treeView.GetNodeAt(targetPoint);
			if (targetNode == null)         //Dropped on empty space: nothing to move to
				return;

			// Retrieve the node that was dragged.
			TreeNode draggedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
        
			treeUtils.TreeDragDrop(targetNode,draggedNode);

			treeView.SelectedNode = targetNode;
			treeView.SelectedNode.Collapse();
			treeView.SelectedNode.Expand();
			// Flags the parent to reread the trend after nodes have moved.
			gblInfo.ReReadTrend = true;
		}
        
		private void CommPort0_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			int bytesAvailable = 0;
			// DataReceived fires on a thread-pool thread; drains every byte currently buffered,
			// handing each chunk to the barcode parser as device 9.
			while((bytesAvailable =CommPort0.BytesToRead) > 0)
			{
				byte[] buffer = new byte[bytesAvailable];
				CommPort0.Read(buffer, 0, bytesAvailable);
				ProcessSerialComm(9, buffer);
			}
		}

		private void ProcessSerialComm(int dev, byte[] buffer)
		{
			switch(dev)
			{
				case 9:		//First barcode device
					ComBarcode(buffer);
					break;
			}
		}

		String gComLine      = "";      //Complete delimited line from barcode
		byte[] gByteBuf      = new byte[128];
		int gByteIdx         = 0;       //How many bytes in ByteBuf now.
		bool gProcessing     = false;   //A barcode is being processed


		private void ComBarcode(byte[] buffer)
		{
			// Chunks arrive in arbitrary pieces, so text accumulates until a CR is seen;
			// everything after the CR in the same chunk is discarded when the line is reset.
			gComLine  += System.Text.Encoding.ASCII.GetString(buffer,0,buffer.Length);
			// The raw bytes are kept alongside the text only for the hex dump shown on a bad
			// version; bytes past the first 128 before a CR are left out of it.
			if (gByteIdx + buffer.Length <= gByteBuf.Length)
			{
				buffer.CopyTo(gByteBuf,gByteIdx);
				gByteIdx += buffer.Length;
			}
			if (gComLine.Contains("\r"))                          //All barcodes start with V and end with CR
			{
                // If a CR arrives while a barcode is still being processed, this chunk returns
                // early but its text stays in gComLine for the next complete line.
                if(gProcessing)
                    return;
                gProcessing = true;

				ProcessBarcode(gComLine);
                gProcessing = false; 
				gComLine = "";                                    //Reset for next read
				// Only the used part of the byte buffer is zeroed, then the fill index restarts at
				// 0.
				for (int i = 0; i < gByteIdx; i++)
					gByteBuf[i] = 0;
				gByteIdx = 0;
			}

		}

		//AreaID.EquipmentID.PointID, indicates the area key, equip key and point key of where this sample goes
		private bool findAEP(string AreaID, string EquipmentID, string PointID)
		{
			string query = "SELECT Area.RecKey, Area.ID, Area.Description, Equipment.RecKey, Equipment.ID, Equipment.Description, Point.RecKey, Point.ID, Point.Description " +
				"FROM ((Area INNER JOIN Equipment ON Area.RecKey = Equipment.OwnerKey) INNER JOIN Point ON Equipment.RecKey = Point.OwnerKey) " +
				"WHERE Area.ID=? AND Equipment.ID=? AND Point.ID=?;"; 

			OleDbCommand idcmd = new OleDbCommand(query,gblInfo.gDB);
			idcmd.Parameters.AddWithValue("@AreaID", AreaID);
			idcmd.Parameters.AddWithValue("@EquipmentID", EquipmentID);
			idcmd.Parameters.AddWithValue("@PointID", PointID);

			OleDbDataReader idtr=idcmd.ExecuteReader();     //Select Area by indicated Area ID

			//No match to what we are looking for.  Could be ok, however, PRIME can report obsolete
			//Area.Eq.Point data
			if(!idtr.HasRows)
			{
				idtr.Close();
				MessageBox.Show(string.Format("Area.Equipment.Point not found: {0}.{1}.{2}",AreaID,EquipmentID,PointID));
				return false;
			}

			int areakey=0;
			int eqkey=0;
			int pointkey=0;

			while(idtr.Read())
			{
				areakey = idtr.GetInt32(0);
				eqkey = idtr.GetInt32(3);
				pointkey = idtr.GetInt32(6);
			}
			idtr.Close();

			//Select the Batch tree node, high-light it
			treeView.SelectedNode  = treeView.Nodes[0];    //Select the batch tree node
			treeView.Nodes[0].Expand();                                         //Expand

			FindOnTree(areakey,TreeNodeType.AREA);                              //Open the area ksey
			FindOnTree(eqkey,TreeNodeType.EQUIPMENT);                  
			FindOnTree(pointkey,TreeNodeType.POINT);
			return true;

		}

		//On the current node look for the specifed nodetype and key
		private void FindOnTree(int dbKey,TreeNodeType NodeType)
		{
			// Searches only the direct children of the currently selected node; with no match the
			// selection stays put and later levels search the wrong parent.
			for(int i = 0; i< treeView.SelectedNode.Nodes.Count;i++)         //Searh node children
			{                                                   
				TreeNode N = treeView.SelectedNode.Nodes[i];
				treeNodeTag tag = (treeNodeTag)N.Tag;           //Get tag in tree node
				if(tag.NodeType==NodeType && tag.dbKey == dbKey)
				{
					treeView.SelectedNode = N;                  //Found match - select it and expand it
					if (NodeType !=TreeNodeType.SAMPLE)
						treeView.SelectedNode.Expand();
					break;
				}
			}
		}

		//All new barcode labels need these fields.
		//String starts wtih Vn (n=barcodeversion number), with keyword:values
		//keywords:
		//W=weight of sample, X=up weight, Y=down weight,
		//V=barcode format version
		//A=Area.Equipment.Point
		//D=date0
		//C=cust ID = PrimeDBName
        //I=Old IP address
		private void ProcessBarcode(string Str)
		{
			String StationID   =string.Empty;
			String EquipmentID =string.Empty;
			String PointID     =string.Empty;
			string CustID      =string.Empty;
			string key         =string.Empty;

			int i;

			//First check to make sure we are in a trend
			if (gblInfo.NodeType != (int)TreeNodeType.BATCH)
			{
				MessageBox.Show("Please select a Batch.");
				return;
			}

			//First strip off the leading nulls and trailing CR/LF
		    Str = Str.Trim('\0', '\r', '\n');

			//Then split the words up.
			string[] words = Str.Split(',');
            int r;           
            
			//Loop through the keyword collection
			for (i=0,r=words.Length;i<r; i++)
			{

				// Each comma-separated word must be "key:value"; a word with no colon has no
				// wds[1] and throws, which includes a trailing empty word.
				string[] wds = words[i].Split(new char[] { ':' }, 2);
				// The colon is appended back so the switch keys read as "V:", "A:" and so on.
				key = wds[0] + ":";                 //Pack back in the : for th eswitch statement
				string svalue = wds[1];
				switch(key)
				{
					case "V:":          //format of barcode
						if (!svalue.Equals("1"))
						{
							System.Text.StringBuilder sb = new StringBuilder(gByteIdx*3);
							for(int j=0;j<gByteIdx;j++){
								sb.AppendFormat("{0:x2},",gByteBuf[j]);
							}

							MessageBox.Show("Invalid label version number:" + svalue + "\nbarcode:"+Str +"\n"+sb);
							return;
						}
						break;

					case "A:":          //Indicates which AEq Pnt to add sample to.  For old PRIME2 Keys, this is used
						// The A value must hold four dot-separated parts:
						// CustID.Area.Equipment.Point, e.g. "DB1.10.PUMP3.2" gives CustID "DB1",
						// area "10", equipment "PUMP3", point "2".
						string[] ww = svalue.Split('.');
						CustID = ww[0];
						StationID = ww[1];
						EquipmentID = ww[2];
						PointID = ww[3];
						break;

					case "D:":          //Label create date
						// Expects M/D/YYYY HH:MM:SS; the year is the first four characters after
						// the second slash and the time is the last eight characters, e.g.
						// "3/7/2020 14:05:09" gives 2020-03-07 14:05:09.
						string[] wwd = svalue.Split('/');
						string MonthD = wwd[0];        //M/D/YYYY HH:MM:SS (24hr clock)
						string DayD = wwd[1];
						string YearD = wwd[2].Substring(0,4);
						svalue = svalue.Substring(svalue.Length-8);
						string[] www = svalue.Split(':');         //Time is second part
						string hour = www[0];
						string mins = www[1];
						string secs = www[2];
						DateTime oilDateTime = new DateTime(Convert.ToInt32(YearD), Convert.ToInt32(MonthD), Convert.ToInt32(DayD), Convert.ToInt32(hour), Convert.ToInt32(mins), Convert.ToInt32(secs));
						break;

					case "W:":          //Weight of sample
						float weight = Convert.ToSingle(svalue);
						break;

					case "X:":
						float oilUp = Convert.ToSingle(svalue);
						break;
  
					case "Y:":          //Weight - down of sample
						float oilDown = Convert.ToSingle(svalue);
						break;
                    default:
                        break;
				}
			}

			// Labels are accepted only when their CustID equals the open database name; a label
			// with no A field leaves CustID empty and is rejected unless DBName is empty too.
			if (!CustID.Equals(gblInfo.DBName))           //Is barcode for this prime? 
			{
				MessageBox.Show(string.Format("Unable to continue.  Labels specifies db: {0}.  This is db: {1}", CustID, gblInfo.DBName));
				return;
			}

			bool foundIt = false;
			// Runs on the serial-port thread, so tree lookup and sample add are marshalled to the
			// UI thread with Invoke; foundIt is read only after the synchronous Invoke returns.
			this.Invoke((MethodInvoker)delegate{foundIt = findAEP(StationID, EquipmentID, PointID);});
			if(foundIt)
				this.Invoke((MethodInvoker)delegate{cmdAdd_Click(new object(),new EventArgs());});
		}


        public event FindAEPPCDelegate FindAEPPC;
        public delegate bool FindAEPPCDelegate(string AreaID, string EquipmentID, string PointID);

    }
}
