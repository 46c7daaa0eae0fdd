/*
 * Shows one measurement point's oil-sample results in an editable transposed grid, with one column
 * per sample and one row per parameter, plus three tabs of small trend charts, and builds print,
 * preview and PDF reports from the same data. GridDataTableLoad fills fgTrend from the shared
 * gblInfo state. Every chart, status table and report then reads values, dates and displayed cell
 * colours back out of fgTrend, so the grid must be loaded before TrendPlots, DrawTable or
 * PrintSampleReport run. UpdateTabs is the entry point; gTrendDataLoaded records which tabs are
 * current and is cleared when gblInfo asks for a re-read or the point changes. Cell edits,
 * severity menu picks and comment keystrokes are written straight back through gblInfo, and
 * DrawBar renders one scaled chart into any Graphics, for screen bitmaps and for print alike.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using C1.C1Preview;
using C1.C1Preview.Export;
using C1.Win.C1FlexGrid;
using Util;

namespace OilLabData
{
    public class ucTrend : UserControl
    {
        #region PRIVATE CONSTANTS
        /// <summary>
        /// Tab indexes. They must match the order in which the four pages are added to tabControl,
        /// because UpdateTabs and PrintReport switch on SelectedIndex and gTrendDataLoaded is
        /// indexed by the same values.
        /// </summary>
        public const int T_ALL = 0;
        public const int T_WEAR = 1;
        public const int T_CONTAM = 2;
        public const int T_CHEM = 3;
        
        /// <summary>
        /// Column layout of fgTrend: column 0 holds the row captions, column 1 holds each row's
        /// hidden gAPS parameter index, and samples start at column 2. Entry n of
        /// gblInfo.SampleList therefore sits in grid column n + COL_SAMPLE, e.g. the first sample
        /// in column 2.
        /// </summary>
        const int COL_DESC = 0;
        const int COL_PARM = 1;
        const int COL_SAMPLE = 2;
        
        /// <summary>
        /// Fixed rows of fgTrend. Parameter i sits in row ROW_PARAMETER + i, so the first parameter
        /// is row 11. The usage rows 8 to 10 are the only editable rows when LIMS is off, and
        /// PrintSampleReport copies the visible rows from 0 to ROW_OILADDED, skipping the three
        /// status rows.
        /// </summary>
        const int ROW_DATE = 0;
        const int ROW_DESC = 1;
        const int ROW_LABID = 2;
        const int ROW_ANALYST = 3;
        const int ROW_RECKEY = 4;
        const int ROW_WEAR = 5;
        const int ROW_CONT = 6;
        const int ROW_CHEM = 7;
        const int ROW_UNITUSAGE = 8;
        const int ROW_OILUSAGE = 9;
        const int ROW_OILADDED = 10;
        const int ROW_PARAMETER = 11;
        
        /// <summary>
        /// Pixel height given to the comment box for sample-type nodes; ucTrend_Resize takes it
        /// away from the grid height.
        /// </summary>
        const int NOTEHIGH = 95;
        
        /// <summary>
        /// Indexes into gblInfo.RepLabel: REP_BITMAP holds a logo file path (read through GetLabel)
        /// and REP_FOOTER the footer caption.
        /// </summary>
        const int REP_BITMAP = 5;
        const int REP_FOOTER = 6;
        
        const int REP_COLS0 = 4;
        
        /// <summary>
        /// EL is replaced by a space in comment text before tbComments_KeyUp saves it.
        /// </summary>
        const string CS = "|";
        const string EL = ";";

        /// <summary>
        /// Integer colours with red in the low byte, green in the next byte and blue in the third,
        /// the same layout GetRGBColor produces.
        /// </summary>
        const int clrWhite = 0x00FFFFFF;
        const int clrRed = 0x000000FF;
        const int clrLightGray = 0x00E4E4E4;
        const int clrGray = 0x00C0C0C0;

        /// <summary>
        /// DrawBar geometry in its scaled units: DOT_RADIOUS sizes the point markers,
        /// Xleft/Xright/Ytop/Ybot are the gaps between the outer frame and the plot area, and SCALE
        /// divides every incoming bound by 20 before drawing.
        /// </summary>
        const float DOT_RADIOUS = 3.0f;
        const float Xleft = 40.0f;
        const float Xright = 10.0f;
        const float Ytop = 12.0f;
        const float Ybot = 25.0f;
        private const float SCALE = 0.05f;

        /// <summary>
        /// Yn0fix is the marker that SingleOrEmpty and PlotDetail store for an empty cell; DrawBar
        /// leaves such points out of the minimum, the lines and the markers. A value equal to
        /// NULLNUMBER is drawn as a square at the series maximum and is never joined by a line.
        /// </summary>
        const float Yn0fix = -5e-18f;
        const float NULLNUMBER = 999.999f;
        #endregion

        #region CONTROLS
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tpAllData;
        private System.Windows.Forms.TextBox tbComments;
        private C1.Win.C1FlexGrid.C1FlexGrid fgTrend;
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.PictureBox picLogo;
        private System.Windows.Forms.Label lblAEP0;
        private ucDetailTrend ucDetailTrend1;
        private System.Windows.Forms.TabPage tpWear;
        private C1.Win.C1FlexGrid.C1FlexGrid fgPlot0;
        private System.Windows.Forms.Label lblAEP1;
        private System.Windows.Forms.PictureBox picB;
        private System.Windows.Forms.TabPage tpContam;
        private System.Windows.Forms.TabPage tpChem;
        private C1.Win.C1FlexGrid.C1FlexGrid fgPlot1;
        private C1.Win.C1FlexGrid.C1FlexGrid fgPlot2;
        private System.Windows.Forms.Label lblAEP3;
        private System.Windows.Forms.Label lblAEP2;
        private C1.C1Preview.C1PrintDocument PrintDoc;
        private C1.Win.C1Preview.C1PrintPreviewControl PrintPreview;
        private System.Windows.Forms.ContextMenu cmSeverity;
        private System.Windows.Forms.MenuItem mnuPickGood;
        private System.Windows.Forms.MenuItem mnuPickFair;
        private System.Windows.Forms.MenuItem mnuPickMarinal;
        private System.Windows.Forms.MenuItem mnuPickBad;
        private System.Windows.Forms.MenuItem mnuPickExtreme;
        private System.Windows.Forms.MenuItem mnuPickNoAlarm;
        private System.Windows.Forms.MenuItem mnuPickNoData;
        private System.Windows.Forms.TextBox txtToolTip;
        private System.Windows.Forms.PictureBox picRMS;
        private System.Windows.Forms.PictureBox picSPC;
        #endregion

        #region PRIVATE VARIABLES
        /// <summary>
        /// Set by Load and cleared by Start on the first UpdateTabs call.
        /// </summary>
        bool gStartup;
        /// <summary>
        /// One flag per tab index. Slot T_ALL means fgTrend holds the current point; the other
        /// slots mean that tab's chart grid has been built. UpdateTabs clears all four together.
        /// </summary>
        bool[] gTrendDataLoaded = new bool[4];
        /// <summary>
        /// Grid column that HighLightSample last highlighted, so the next call can restore its
        /// style. It starts at 0, which the COL_SAMPLE bounds check ignores.
        /// </summary>
        int gOldCol;
        /// <summary>
        /// True while the grid or the charts are being rebuilt, so fgTrend_RowColChange_1 ignores
        /// cursor moves made by the code and does not raise SelFromGrid.
        /// </summary>
        bool gInTrendLoad;
        /// <summary>
        /// Cell under the last right-click. The severity menu handlers and the detail-plot up/down
        /// handlers act on this cell, so they depend on fgTrend_MouseDown having run first.
        /// </summary>
        int gRow;
        int gCol;
        /// <summary>
        /// Column whose comment tooltip is showing, or -1. It lets fgTrend_MouseMove skip all work
        /// while the mouse stays in one column.
        /// </summary>
        int LastTipCol;
        /// <summary>
        /// Cell value captured in fgTrend_BeforeEdit; fgTrend_AfterEdit puts it back when the new
        /// text is not a number.
        /// </summary>
        object gCell;
        #endregion

        /// <summary>
        /// Raised with the sample key of the column the grid cursor moves to.
        /// fgTrend_RowColChange_1 invokes it directly, so the host must attach a handler before the
        /// user can move in the grid.
        /// </summary>
        public event SelFromGridDelegate SelFromGrid;

        #region INITIALIZATION
        /// <summary>
        /// Builds the controls and keeps the detail-trend overlay hidden until PlotDetail shows it.
        /// Its finish, down and up events are wired so the overlay can step through the parameter
        /// rows.
        /// </summary>
        public ucTrend()
        {
            InitializeComponent();
            ucDetailTrend1.Visible = false;

            ucDetailTrend1.RaiseFinish += ucDetailTrend1_RaiseFinish;
            ucDetailTrend1.RaiseDown += ucDetailTrend1_RaiseDown;
            ucDetailTrend1.RaiseUp += ucDetailTrend1_RaiseUp;
        }

        /// <summary>
        /// Disposes the designer-tracked components only on an explicit Dispose call, then lets the
        /// base class release the child controls.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Designer layout: four bottom-aligned tab pages, the editable fgTrend grid with four
        /// fixed rows, three read-only two-column plot grids, and hidden helpers (logo and header
        /// pictures, tooltip box, comment box, detail overlay). It also sets up the print document
        /// with its hidden preview and the seven-item severity context menu.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ucTrend ) );
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tpAllData = new System.Windows.Forms.TabPage();
            this.picRMS = new System.Windows.Forms.PictureBox();
            this.txtToolTip = new System.Windows.Forms.TextBox();
            this.ucDetailTrend1 = new ucDetailTrend();
            this.lblAEP0 = new System.Windows.Forms.Label();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.tbComments = new System.Windows.Forms.TextBox();
            this.fgTrend = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.tpWear = new System.Windows.Forms.TabPage();
            this.picB = new System.Windows.Forms.PictureBox();
            this.lblAEP1 = new System.Windows.Forms.Label();
            this.fgPlot0 = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.tpContam = new System.Windows.Forms.TabPage();
            this.lblAEP2 = new System.Windows.Forms.Label();
            this.fgPlot1 = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.tpChem = new System.Windows.Forms.TabPage();
            this.fgPlot2 = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.lblAEP3 = new System.Windows.Forms.Label();
            this.PrintDoc = new C1.C1Preview.C1PrintDocument();
            this.PrintPreview = new C1.Win.C1Preview.C1PrintPreviewControl();
            this.cmSeverity = new System.Windows.Forms.ContextMenu();
            this.mnuPickGood = new System.Windows.Forms.MenuItem();
            this.mnuPickFair = new System.Windows.Forms.MenuItem();
            this.mnuPickMarinal = new System.Windows.Forms.MenuItem();
            this.mnuPickBad = new System.Windows.Forms.MenuItem();
            this.mnuPickExtreme = new System.Windows.Forms.MenuItem();
            this.mnuPickNoAlarm = new System.Windows.Forms.MenuItem();
            this.mnuPickNoData = new System.Windows.Forms.MenuItem();
            this.picSPC = new System.Windows.Forms.PictureBox();
            this.tabControl.SuspendLayout();
            this.tpAllData.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.picRMS ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.picLogo ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.fgTrend ) ).BeginInit();
            this.tpWear.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.picB ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.fgPlot0 ) ).BeginInit();
            this.tpContam.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.fgPlot1 ) ).BeginInit();
            this.tpChem.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.fgPlot2 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.PrintPreview ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.PrintPreview.PreviewPane ) ).BeginInit();
            this.PrintPreview.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.picSPC ) ).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControl.Controls.Add( this.tpAllData );
            this.tabControl.Controls.Add( this.tpWear );
            this.tabControl.Controls.Add( this.tpContam );
            this.tabControl.Controls.Add( this.tpChem );
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabControl.Location = new System.Drawing.Point( 0, 0 );
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size( 760, 327 );
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler( this.tabControl_SelectedIndexChanged );
            // 
            // tpAllData
            // 
            this.tpAllData.Controls.Add( this.picRMS );
            this.tpAllData.Controls.Add( this.txtToolTip );
            this.tpAllData.Controls.Add( this.ucDetailTrend1 );
            this.tpAllData.Controls.Add( this.lblAEP0 );
            this.tpAllData.Controls.Add( this.picLogo );
            this.tpAllData.Controls.Add( this.tbComments );
            this.tpAllData.Controls.Add( this.fgTrend );
            this.tpAllData.Location = new System.Drawing.Point( 4, 4 );
            this.tpAllData.Name = "tpAllData";
            this.tpAllData.Size = new System.Drawing.Size( 752, 301 );
            this.tpAllData.TabIndex = 0;
            this.tpAllData.Text = "All Data";
            this.tpAllData.UseVisualStyleBackColor = true;
            // 
            // picRMS
            // 
            this.picRMS.BackColor = System.Drawing.SystemColors.Control;
            this.picRMS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picRMS.Image = Properties.Resources.OilAnalysisRMS1;
            this.picRMS.Location = new System.Drawing.Point( 437, 86 );
            this.picRMS.Name = "picRMS";
            this.picRMS.Size = new System.Drawing.Size( 46, 46 );
            this.picRMS.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picRMS.TabIndex = 10;
            this.picRMS.TabStop = false;
            this.picRMS.Visible = false;
            // 
            // txtToolTip
            // 
            this.txtToolTip.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtToolTip.Location = new System.Drawing.Point( 158, 113 );
            this.txtToolTip.Multiline = true;
            this.txtToolTip.Name = "txtToolTip";
            this.txtToolTip.Size = new System.Drawing.Size( 224, 58 );
            this.txtToolTip.TabIndex = 9;
            this.txtToolTip.TabStop = false;
            this.txtToolTip.Visible = false;
            // 
            // ucDetailTrend1
            // 
            this.ucDetailTrend1.Location = new System.Drawing.Point( 70, 186 );
            this.ucDetailTrend1.Name = "ucDetailTrend1";
            this.ucDetailTrend1.Size = new System.Drawing.Size( 216, 176 );
            this.ucDetailTrend1.TabIndex = 8;
            // 
            // lblAEP0
            // 
            this.lblAEP0.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblAEP0.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblAEP0.Location = new System.Drawing.Point( 0, 0 );
            this.lblAEP0.Name = "lblAEP0";
            this.lblAEP0.Size = new System.Drawing.Size( 752, 16 );
            this.lblAEP0.TabIndex = 7;
            this.lblAEP0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // picLogo
            // 
            this.picLogo.BackColor = System.Drawing.SystemColors.Control;
            this.picLogo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picLogo.Image = ( (System.Drawing.Image)( resources.GetObject( "picLogo.Image" ) ) );
            this.picLogo.Location = new System.Drawing.Point( 512, 225 );
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size( 192, 111 );
            this.picLogo.TabIndex = 6;
            this.picLogo.TabStop = false;
            this.picLogo.Visible = false;
            // 
            // tbComments
            // 
            this.tbComments.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tbComments.Location = new System.Drawing.Point( 0, 239 );
            this.tbComments.Multiline = true;
            this.tbComments.Name = "tbComments";
            this.tbComments.Size = new System.Drawing.Size( 752, 62 );
            this.tbComments.TabIndex = 3;
            this.tbComments.Visible = false;
            this.tbComments.KeyUp += new System.Windows.Forms.KeyEventHandler( this.tbComments_KeyUp );
            // 
            // fgTrend
            // 
            this.fgTrend.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.fgTrend.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.fgTrend.ColumnInfo = "10,1,0,0,0,85,Columns:";
            this.fgTrend.HighLight = C1.Win.C1FlexGrid.HighLightEnum.WithFocus;
            this.fgTrend.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.fgTrend.Location = new System.Drawing.Point( -4, 3 );
            this.fgTrend.Name = "fgTrend";
            this.fgTrend.Rows.DefaultSize = 17;
            this.fgTrend.Rows.Fixed = 4;
            this.fgTrend.ShowSort = false;
            this.fgTrend.Size = new System.Drawing.Size( 752, 550 );
            this.fgTrend.StyleInfo = resources.GetString( "fgTrend.StyleInfo" );
            this.fgTrend.TabIndex = 2;
            this.fgTrend.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler( this.fgTrend_AfterEdit );
            this.fgTrend.MouseDown += new System.Windows.Forms.MouseEventHandler( this.fgTrend_MouseDown );
            this.fgTrend.MouseMove += new System.Windows.Forms.MouseEventHandler( this.fgTrend_MouseMove );
            this.fgTrend.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler( this.fgTrend_BeforeEdit );
            this.fgTrend.RowColChange += new System.EventHandler( this.fgTrend_RowColChange_1 );
            // 
            // tpWear
            // 
            this.tpWear.Controls.Add( this.picB );
            this.tpWear.Controls.Add( this.lblAEP1 );
            this.tpWear.Controls.Add( this.fgPlot0 );
            this.tpWear.Location = new System.Drawing.Point( 4, 4 );
            this.tpWear.Name = "tpWear";
            this.tpWear.Size = new System.Drawing.Size( 752, 301 );
            this.tpWear.TabIndex = 1;
            this.tpWear.Text = "Wear";
            this.tpWear.UseVisualStyleBackColor = true;
            // 
            // picB
            // 
            this.picB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picB.Location = new System.Drawing.Point( 63, 87 );
            this.picB.Name = "picB";
            this.picB.Size = new System.Drawing.Size( 363, 201 );
            this.picB.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picB.TabIndex = 9;
            this.picB.TabStop = false;
            this.picB.Visible = false;
            // 
            // lblAEP1
            // 
            this.lblAEP1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblAEP1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblAEP1.Location = new System.Drawing.Point( 0, 0 );
            this.lblAEP1.Name = "lblAEP1";
            this.lblAEP1.Size = new System.Drawing.Size( 752, 16 );
            this.lblAEP1.TabIndex = 8;
            this.lblAEP1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // fgPlot0
            // 
            this.fgPlot0.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.fgPlot0.AllowEditing = false;
            this.fgPlot0.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.fgPlot0.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.fgPlot0.AutoResize = false;
            this.fgPlot0.ColumnInfo = "2,0,0,0,0,85,Columns:";
            this.fgPlot0.ExtendLastCol = true;
            this.fgPlot0.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.fgPlot0.Location = new System.Drawing.Point( 0, 0 );
            this.fgPlot0.Name = "fgPlot0";
            this.fgPlot0.Rows.Count = 10;
            this.fgPlot0.Rows.DefaultSize = 17;
            this.fgPlot0.Rows.Fixed = 0;
            this.fgPlot0.Size = new System.Drawing.Size( 752, 550 );
            this.fgPlot0.TabIndex = 0;
            // 
            // tpContam
            // 
            this.tpContam.Controls.Add( this.lblAEP2 );
            this.tpContam.Controls.Add( this.fgPlot1 );
            this.tpContam.Location = new System.Drawing.Point( 4, 4 );
            this.tpContam.Name = "tpContam";
            this.tpContam.Size = new System.Drawing.Size( 752, 301 );
            this.tpContam.TabIndex = 2;
            this.tpContam.Text = "Contamination";
            this.tpContam.UseVisualStyleBackColor = true;
            // 
            // lblAEP2
            // 
            this.lblAEP2.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblAEP2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblAEP2.Location = new System.Drawing.Point( 0, 0 );
            this.lblAEP2.Name = "lblAEP2";
            this.lblAEP2.Size = new System.Drawing.Size( 752, 16 );
            this.lblAEP2.TabIndex = 11;
            this.lblAEP2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // fgPlot1
            // 
            this.fgPlot1.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.fgPlot1.AllowEditing = false;
            this.fgPlot1.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.fgPlot1.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.fgPlot1.AutoResize = false;
            this.fgPlot1.ColumnInfo = "2,0,0,0,0,85,Columns:";
            this.fgPlot1.ExtendLastCol = true;
            this.fgPlot1.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.fgPlot1.Location = new System.Drawing.Point( 8, 8 );
            this.fgPlot1.Name = "fgPlot1";
            this.fgPlot1.Rows.Count = 10;
            this.fgPlot1.Rows.DefaultSize = 17;
            this.fgPlot1.Rows.Fixed = 0;
            this.fgPlot1.Size = new System.Drawing.Size( 752, 550 );
            this.fgPlot1.TabIndex = 10;
            // 
            // tpChem
            // 
            this.tpChem.Controls.Add( this.fgPlot2 );
            this.tpChem.Controls.Add( this.lblAEP3 );
            this.tpChem.Location = new System.Drawing.Point( 4, 4 );
            this.tpChem.Name = "tpChem";
            this.tpChem.Size = new System.Drawing.Size( 752, 301 );
            this.tpChem.TabIndex = 3;
            this.tpChem.Text = "Chemistry";
            this.tpChem.UseVisualStyleBackColor = true;
            // 
            // fgPlot2
            // 
            this.fgPlot2.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.fgPlot2.AllowEditing = false;
            this.fgPlot2.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.fgPlot2.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.fgPlot2.AutoResize = false;
            this.fgPlot2.ColumnInfo = "2,0,0,0,0,85,Columns:";
            this.fgPlot2.ExtendLastCol = true;
            this.fgPlot2.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.fgPlot2.Location = new System.Drawing.Point( 8, 8 );
            this.fgPlot2.Name = "fgPlot2";
            this.fgPlot2.Rows.Count = 10;
            this.fgPlot2.Rows.DefaultSize = 17;
            this.fgPlot2.Rows.Fixed = 0;
            this.fgPlot2.Size = new System.Drawing.Size( 752, 550 );
            this.fgPlot2.TabIndex = 10;
            // 
            // lblAEP3
            // 
            this.lblAEP3.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblAEP3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblAEP3.Location = new System.Drawing.Point( 0, 0 );
            this.lblAEP3.Name = "lblAEP3";
            this.lblAEP3.Size = new System.Drawing.Size( 752, 16 );
            this.lblAEP3.TabIndex = 9;
            this.lblAEP3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PrintDoc
            // 
            this.PrintDoc.AutoEmbedFonts = false;
            this.PrintDoc.EmfType = System.Drawing.Imaging.EmfType.EmfOnly;
            this.PrintDoc.FontHandling = C1.C1Preview.FontHandling.Default;
            this.PrintDoc.PageLayouts.Default.PageSettings = new C1.C1Preview.C1PageSettings( false, System.Drawing.Printing.PaperKind.Letter, false, "1in", "1in", "1in", "1in" );
            // 
            // PrintPreview
            // 
            this.PrintPreview.Location = new System.Drawing.Point( 397, 334 );
            this.PrintPreview.Name = "PrintPreview";
            // 
            // PrintPreview.OutlineView
            // 
            this.PrintPreview.PreviewOutlineView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PrintPreview.PreviewOutlineView.Location = new System.Drawing.Point( 0, 0 );
            this.PrintPreview.PreviewOutlineView.Name = "OutlineView";
            this.PrintPreview.PreviewOutlineView.Size = new System.Drawing.Size( 165, 427 );
            this.PrintPreview.PreviewOutlineView.TabIndex = 0;
            // 
            // PrintPreview.PreviewPane
            // 
            this.PrintPreview.PreviewPane.Document = this.PrintDoc;
            this.PrintPreview.PreviewPane.IntegrateExternalTools = true;
            this.PrintPreview.PreviewPane.TabIndex = 0;
            this.PrintPreview.PreviewPane.ZoomMode = C1.Win.C1Preview.ZoomModeEnum.Custom;
            // 
            // PrintPreview.PreviewTextSearchPanel
            // 
            this.PrintPreview.PreviewTextSearchPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.PrintPreview.PreviewTextSearchPanel.Location = new System.Drawing.Point( 530, 0 );
            this.PrintPreview.PreviewTextSearchPanel.MinimumSize = new System.Drawing.Size( 200, 240 );
            this.PrintPreview.PreviewTextSearchPanel.Name = "PreviewTextSearchPanel";
            this.PrintPreview.PreviewTextSearchPanel.Size = new System.Drawing.Size( 200, 453 );
            this.PrintPreview.PreviewTextSearchPanel.TabIndex = 0;
            this.PrintPreview.PreviewTextSearchPanel.Visible = false;
            // 
            // PrintPreview.ThumbnailView
            // 
            this.PrintPreview.PreviewThumbnailView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PrintPreview.PreviewThumbnailView.Location = new System.Drawing.Point( 0, 0 );
            this.PrintPreview.PreviewThumbnailView.Name = "ThumbnailView";
            this.PrintPreview.PreviewThumbnailView.Size = new System.Drawing.Size( 165, 427 );
            this.PrintPreview.PreviewThumbnailView.TabIndex = 0;
            this.PrintPreview.PreviewThumbnailView.UseImageAsThumbnail = false;
            this.PrintPreview.Size = new System.Drawing.Size( 730, 500 );
            this.PrintPreview.TabIndex = 1;
            this.PrintPreview.Text = "c1PrintPreviewControl2";
            // 
            // 
            // 
            this.PrintPreview.ToolBars.File.Print.Image = ( (System.Drawing.Image)( resources.GetObject( "PrintPreview.ToolBars.File.Print.Image" ) ) );
            this.PrintPreview.ToolBars.File.Print.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.PrintPreview.ToolBars.File.Print.Name = "btnPrint";
            this.PrintPreview.ToolBars.File.Print.Size = new System.Drawing.Size( 23, 22 );
            this.PrintPreview.ToolBars.File.Print.Tag = "C1PreviewActionEnum.Print";
            this.PrintPreview.ToolBars.File.Print.ToolTipText = "Print";
            this.PrintPreview.ToolBars.Navigation.GoFirst.Image = ( (System.Drawing.Image)( resources.GetObject( "PrintPreview.ToolBars.Navigation.GoFirst.Image" ) ) );
            this.PrintPreview.ToolBars.Navigation.GoFirst.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.PrintPreview.ToolBars.Navigation.GoFirst.Name = "btnGoFirst";
            this.PrintPreview.ToolBars.Navigation.GoFirst.Size = new System.Drawing.Size( 23, 22 );
            this.PrintPreview.ToolBars.Navigation.GoFirst.Tag = "C1PreviewActionEnum.GoFirst";
            this.PrintPreview.ToolBars.Navigation.GoFirst.ToolTipText = "Go To First Page";
            this.PrintPreview.ToolBars.Navigation.GoLast.Image = ( (System.Drawing.Image)( resources.GetObject( "PrintPreview.ToolBars.Navigation.GoLast.Image" ) ) );
            this.PrintPreview.ToolBars.Navigation.GoLast.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.PrintPreview.ToolBars.Navigation.GoLast.Name = "btnGoLast";
            this.PrintPreview.ToolBars.Navigation.GoLast.Size = new System.Drawing.Size( 23, 22 );
            this.PrintPreview.ToolBars.Navigation.GoLast.Tag = "C1PreviewActionEnum.GoLast";
            this.PrintPreview.ToolBars.Navigation.GoLast.ToolTipText = "Go To Last Page";
            this.PrintPreview.ToolBars.Navigation.GoNext.Image = ( (System.Drawing.Image)( resources.GetObject( "PrintPreview.ToolBars.Navigation.GoNext.Image" ) ) );
            this.PrintPreview.ToolBars.Navigation.GoNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.PrintPreview.ToolBars.Navigation.GoNext.Name = "btnGoNext";
            this.PrintPreview.ToolBars.Navigation.GoNext.Size = new System.Drawing.Size( 23, 22 );
            this.PrintPreview.ToolBars.Navigation.GoNext.Tag = "C1PreviewActionEnum.GoNext";
            this.PrintPreview.ToolBars.Navigation.GoNext.ToolTipText = "Go To Next Page";
            this.PrintPreview.ToolBars.Navigation.GoPrev.Image = ( (System.Drawing.Image)( resources.GetObject( "PrintPreview.ToolBars.Navigation.GoPrev.Image" ) ) );
            this.PrintPreview.ToolBars.Navigation.GoPrev.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.PrintPreview.ToolBars.Navigation.GoPrev.Name = "btnGoPrev";
            this.PrintPreview.ToolBars.Navigation.GoPrev.Size = new System.Drawing.Size( 23, 22 );
            this.PrintPreview.ToolBars.Navigation.GoPrev.Tag = "C1PreviewActionEnum.GoPrev";
            this.PrintPreview.ToolBars.Navigation.GoPrev.ToolTipText = "Go To Previous Page";
            this.PrintPreview.ToolBars.Navigation.HistoryNext.Image = ( (System.Drawing.Image)( resources.GetObject( "PrintPreview.ToolBars.Navigation.HistoryNext.Image" ) ) );
            this.PrintPreview.ToolBars.Navigation.HistoryNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.PrintPreview.ToolBars.Navigation.HistoryNext.Name = "btnHistoryNext";
            this.PrintPreview.ToolBars.Navigation.HistoryNext.Size = new System.Drawing.Size( 32, 22 );
            this.PrintPreview.ToolBars.Navigation.HistoryNext.Tag = "C1PreviewActionEnum.HistoryNext";
            this.PrintPreview.ToolBars.Navigation.HistoryNext.ToolTipText = "Next View";
            this.PrintPreview.ToolBars.Navigation.HistoryPrev.Image = ( (System.Drawing.Image)( resources.GetObject( "PrintPreview.ToolBars.Navigation.HistoryPrev.Image" ) ) );
            this.PrintPreview.ToolBars.Navigation.HistoryPrev.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.PrintPreview.ToolBars.Navigation.HistoryPrev.Name = "btnHistoryPrev";
            this.PrintPreview.ToolBars.Navigation.HistoryPrev.Size = new System.Drawing.Size( 32, 22 );
            this.PrintPreview.ToolBars.Navigation.HistoryPrev.Tag = "C1PreviewActionEnum.HistoryPrev";
            this.PrintPreview.ToolBars.Navigation.HistoryPrev.ToolTipText = "Previous View";
            this.PrintPreview.ToolBars.Navigation.ToolTipPageNo = null;
            this.PrintPreview.ToolBars.Text.Find.Image = ( (System.Drawing.Image)( resources.GetObject( "PrintPreview.ToolBars.Text.Find.Image" ) ) );
            this.PrintPreview.ToolBars.Text.Find.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.PrintPreview.ToolBars.Text.Find.Name = "btnFind";
            this.PrintPreview.ToolBars.Text.Find.Size = new System.Drawing.Size( 23, 22 );
            this.PrintPreview.ToolBars.Text.Find.Tag = "C1PreviewActionEnum.Find";
            this.PrintPreview.ToolBars.Text.Find.ToolTipText = "Find Text";
            this.PrintPreview.ToolBars.Text.Hand.Checked = true;
            this.PrintPreview.ToolBars.Text.Hand.CheckState = System.Windows.Forms.CheckState.Checked;
            this.PrintPreview.ToolBars.Text.Hand.Image = ( (System.Drawing.Image)( resources.GetObject( "PrintPreview.ToolBars.Text.Hand.Image" ) ) );
            this.PrintPreview.ToolBars.Text.Hand.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.PrintPreview.ToolBars.Text.Hand.Name = "btnHandTool";
            this.PrintPreview.ToolBars.Text.Hand.Size = new System.Drawing.Size( 23, 22 );
            this.PrintPreview.ToolBars.Text.Hand.Tag = "C1PreviewActionEnum.HandTool";
            this.PrintPreview.ToolBars.Text.Hand.ToolTipText = "Hand Tool";
            this.PrintPreview.Visible = false;
            // 
            // cmSeverity
            // 
            this.cmSeverity.MenuItems.AddRange( new System.Windows.Forms.MenuItem[] {
                this.mnuPickGood,
                this.mnuPickFair,
                this.mnuPickMarinal,
                this.mnuPickBad,
                this.mnuPickExtreme,
                this.mnuPickNoAlarm,
                this.mnuPickNoData} );
            // 
            // mnuPickGood
            // 
            this.mnuPickGood.Index = 0;
            this.mnuPickGood.Text = "Good";
            this.mnuPickGood.Click += new System.EventHandler( this.mnuPickGood_Click );
            // 
            // mnuPickFair
            // 
            this.mnuPickFair.Index = 1;
            this.mnuPickFair.Text = "Fair";
            this.mnuPickFair.Click += new System.EventHandler( this.mnuPickFair_Click );
            // 
            // mnuPickMarinal
            // 
            this.mnuPickMarinal.Index = 2;
            this.mnuPickMarinal.Text = "Marginal";
            this.mnuPickMarinal.Click += new System.EventHandler( this.mnuPickMarinal_Click );
            // 
            // mnuPickBad
            // 
            this.mnuPickBad.Index = 3;
            this.mnuPickBad.Text = "Bad";
            this.mnuPickBad.Click += new System.EventHandler( this.mnuPickBad_Click );
            // 
            // mnuPickExtreme
            // 
            this.mnuPickExtreme.Index = 4;
            this.mnuPickExtreme.Text = "Extreme";
            this.mnuPickExtreme.Click += new System.EventHandler( this.mnuPickExtreme_Click );
            // 
            // mnuPickNoAlarm
            // 
            this.mnuPickNoAlarm.Index = 5;
            this.mnuPickNoAlarm.Text = "No Alarm";
            this.mnuPickNoAlarm.Click += new System.EventHandler( this.mnuPickNoAlarm_Click );
            // 
            // mnuPickNoData
            // 
            this.mnuPickNoData.Index = 6;
            this.mnuPickNoData.Text = "No Data";
            this.mnuPickNoData.Click += new System.EventHandler( this.mnuPickNoData_Click );
            // 
            // picSPC
            // 
            this.picSPC.BackColor = System.Drawing.SystemColors.Control;
            this.picSPC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picSPC.Image = Properties.Resources.galvivio;
            this.picSPC.Location = new System.Drawing.Point( 357, 203 );
            this.picSPC.Name = "picSPC";
            this.picSPC.Size = new System.Drawing.Size( 130, 46 );
            this.picSPC.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picSPC.TabIndex = 11;
            this.picSPC.TabStop = false;
            this.picSPC.Visible = false;
            // 
            // ucTrend
            // 
            this.Controls.Add( this.picSPC );
            this.Controls.Add( this.PrintPreview );
            this.Controls.Add( this.tabControl );
            this.Name = "ucTrend";
            this.Size = new System.Drawing.Size( 760, 453 );
            this.Load += new System.EventHandler( this.ucTrend_Load );
            this.Resize += new System.EventHandler( this.ucTrend_Resize );
            this.tabControl.ResumeLayout( false );
            this.tpAllData.ResumeLayout( false );
            this.tpAllData.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.picRMS ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.picLogo ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.fgTrend ) ).EndInit();
            this.tpWear.ResumeLayout( false );
            ( (System.ComponentModel.ISupportInitialize)( this.picB ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.fgPlot0 ) ).EndInit();
            this.tpContam.ResumeLayout( false );
            ( (System.ComponentModel.ISupportInitialize)( this.fgPlot1 ) ).EndInit();
            this.tpChem.ResumeLayout( false );
            ( (System.ComponentModel.ISupportInitialize)( this.fgPlot2 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.PrintPreview.PreviewPane ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.PrintPreview ) ).EndInit();
            this.PrintPreview.ResumeLayout( false );
            this.PrintPreview.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.picSPC ) ).EndInit();
            this.ResumeLayout( false );
        }

        /// <summary>
        /// Clears the startup flag; UpdateTabs calls it once after Load.
        /// </summary>
        private void Start()
        {
            gStartup = false;
        }


        /// <summary>
        /// Lets the tab control fill the whole control and hides the preview's navigation, outline
        /// and thumbnail panels, so only the page pane shows when PrintReport switches to preview.
        /// </summary>
        private void ucTrend_Load( object sender, EventArgs e )
        {
            gStartup = true;
            tabControl.Dock = DockStyle.Fill;

            PrintDoc.EmfType = System.Drawing.Imaging.EmfType.EmfOnly;
            PrintPreview.PreviewNavigationPanel.Visible = false;
            PrintPreview.PreviewOutlineView.Visible = false;
            PrintPreview.PreviewThumbnailView.Visible = false;
            PrintDoc.AllowNonReflowableDocs = true;
        }
        /// <summary>
        /// Recomputes the layout under each tab's header label. The comment box shows only for
        /// sample-type nodes while the preview is hidden, and it takes NOTEHIGH pixels from the
        /// grid; gblInfo.tbHeight is taken off every height. For example, with Height 453, tbHeight
        /// 25 and a 16-pixel label, a sample node leaves the grid 453 - 95 - 25 - 16 = 317 pixels.
        /// </summary>
        private void ucTrend_Resize( object sender, EventArgs e )
        {
            fgTrend.Top = lblAEP0.Top + lblAEP0.Height;
            fgTrend.Width = lblAEP0.Width;
            if( ( gblInfo.NodeType == (int)TreeNodeType.SAMPLE ||
                gblInfo.NodeType == (int)TreeNodeType.BATCHSAMPLE ||
                gblInfo.NodeType == (int)TreeNodeType.ACTIONSAMPLE ) &&
                !PrintPreview.Visible )
            {
                tbComments.Height = NOTEHIGH;
                fgTrend.Height = this.Height - NOTEHIGH - gblInfo.tbHeight - lblAEP0.Height;
                tbComments.Visible = true;
            }
            else
            {
                fgTrend.Height = this.Height - gblInfo.tbHeight - lblAEP0.Height;
                tbComments.Visible = false;
            }
            // The detail overlay covers the whole control except a 20-pixel strip at the bottom.
            ucDetailTrend1.Top = 0;
            ucDetailTrend1.Left = 0;
            ucDetailTrend1.Width = this.Width;
            ucDetailTrend1.Height = this.Height - 20;
            fgPlot0.Top = lblAEP1.Top + lblAEP1.Height;
            fgPlot0.Width = lblAEP1.Width;
            fgPlot0.Height = this.Height - gblInfo.tbHeight - lblAEP1.Height;
            // Each plot grid gets two equal columns of half the width less 10, so a 752-pixel grid
            // gives two 366-pixel columns. Rows are a quarter of the grid height, so four chart
            // rows are visible at once.
            fgPlot0.Cols[0].Width = fgPlot0.Width / 2 - 10;
            fgPlot0.Cols[1].Width = fgPlot0.Cols[0].Width;
            fgPlot0.Rows.DefaultSize = fgPlot0.Height / 4;
            fgPlot1.Top = lblAEP2.Top + lblAEP2.Height;
            fgPlot1.Width = lblAEP2.Width;
            fgPlot1.Height = this.Height - gblInfo.tbHeight - lblAEP2.Height;
            fgPlot1.Cols[0].Width = fgPlot1.Width / 2 - 10;
            fgPlot1.Cols[1].Width = fgPlot1.Cols[0].Width;
            fgPlot1.Rows.DefaultSize = fgPlot1.Height / 4;
            fgPlot2.Top = lblAEP3.Top + lblAEP3.Height;
            fgPlot2.Width = lblAEP3.Width;
            fgPlot2.Height = this.Height - gblInfo.tbHeight - lblAEP3.Height;
            fgPlot2.Cols[0].Width = fgPlot2.Width / 2 - 10;
            fgPlot2.Cols[1].Width = fgPlot2.Cols[0].Width;
            fgPlot2.Rows.DefaultSize = fgPlot2.Height / 4;
        }

        /// <summary>
        /// Every tab switch goes through UpdateTabs, so data is loaded only when a tab is shown.
        /// </summary>
        private void tabControl_SelectedIndexChanged( object sender, EventArgs e )
        {
            UpdateTabs( tabControl.SelectedIndex );
        }

        /// <summary>
        /// Brings one tab up to date; NewTab -1 means the currently selected tab. Data loads
        /// lazily: the grid is read only when its flag is false, and each chart tab first makes
        /// sure the grid is loaded, because TrendPlots reads everything from fgTrend. Only POINT
        /// and the three sample node types show data; any other node clears that tab's grid and
        /// header text.
        /// </summary>
        public void UpdateTabs( int NewTab )
        {
            if( gStartup )
            {
                Start();
            }
            this.Cursor = Cursors.WaitCursor;
            // A forced re-read or a change of point invalidates all four tabs at once, so each one
            // is rebuilt the next time it is shown.
            if( gblInfo.ReReadTrend ||
                gblInfo.LoadedInfo != gblInfo.PointKey )
            {
                for( int i = 0; i <= 3; i++ )
                {
                    gTrendDataLoaded[i] = false;
                }
                gblInfo.ReReadTrend = false;
            }
            int curTab;
            if( NewTab == -1 )
            {
                curTab = tabControl.SelectedIndex;
            }
            else
            {
                curTab = NewTab;
            }
            // The layout is refreshed first because the comment box's visibility depends on the
            // current node type.
            ucTrend_Resize( this, EventArgs.Empty );
            switch( curTab )
            {
                case T_ALL: // All Data
                    {
                        if( gblInfo.NodeType != (int)TreeNodeType.POINT &&
                            gblInfo.NodeType != (int)TreeNodeType.SAMPLE &&
                            gblInfo.NodeType != (int)TreeNodeType.BATCHSAMPLE &&
                            gblInfo.NodeType != (int)TreeNodeType.ACTIONSAMPLE )
                        {
                            fgTrend.Visible = false;
                            fgTrend.Clear();
                            lblAEP0.Text = "";
                        }
                        else
                        {
                            fgTrend.Visible = true;
                            if( !( gTrendDataLoaded[curTab] ) )
                            {
                                GridDataTableLoad( gblInfo.PointKey );
                            }
                            // Finds the selected sample's position in SampleList, shows its
                            // comments and highlights its column. If the key is not in the list,
                            // nothing is highlighted and the comment box keeps its previous text.
                            int i = 0;
                            foreach( clsSample si in gblInfo.SampleList )
                            {
                                if( si.SampleKey == gblInfo.SampleKey )
                                {
                                    tbComments.Text = si.Comments;
                                    HighLightSample( i );
                                    break;
                                }
                                i++;
                            }
                        }

                    }
                    break;
                case T_WEAR: // Wear Trend
                    {
                        if( gblInfo.NodeType != (int)TreeNodeType.POINT &&
                            gblInfo.NodeType != (int)TreeNodeType.SAMPLE &&
                            gblInfo.NodeType != (int)TreeNodeType.BATCHSAMPLE &&
                            gblInfo.NodeType != (int)TreeNodeType.ACTIONSAMPLE )
                        {
                            fgPlot0.Visible = false;
                            fgPlot0.Clear();
                            lblAEP1.Text = "";
                        }
                        else
                        {
                            if( !( gTrendDataLoaded[T_ALL] ) )
                            {
                                GridDataTableLoad( gblInfo.PointKey );
                            }
                            if( !( gTrendDataLoaded[curTab] ) )
                            {
                                // The last argument is a bit mask tested against each parameter's
                                // nflg: 1 for wear, 2 for contamination and 4 for chemistry.
                                // PrintReport and PrintSampleReport use the same masks for their
                                // tables and charts.
                                TrendPlots( fgPlot0, lblAEP1, 1 );
                            }
                        }
                    }
                    break;
                case T_CONTAM: // Contamination Trend
                    {
                        if( gblInfo.NodeType != (int)TreeNodeType.POINT &&
                            gblInfo.NodeType != (int)TreeNodeType.SAMPLE &&
                            gblInfo.NodeType != (int)TreeNodeType.BATCHSAMPLE &&
                            gblInfo.NodeType != (int)TreeNodeType.ACTIONSAMPLE )
                        {
                            fgPlot1.Visible = false;
                            fgPlot1.Clear();
                            lblAEP2.Text = "";
                        }
                        else
                        {
                            if( !( gTrendDataLoaded[T_ALL] ) )
                            {
                                GridDataTableLoad( gblInfo.PointKey );
                            }
                            if( !( gTrendDataLoaded[curTab] ) )
                            {
                                TrendPlots( fgPlot1, lblAEP2, 2 );
                            }
                        }
                    }
                    break;
                case T_CHEM: // Chemistry Trend
                    {
                        if( gblInfo.NodeType != (int)TreeNodeType.POINT &&
                            gblInfo.NodeType != (int)TreeNodeType.SAMPLE &&
                            gblInfo.NodeType != (int)TreeNodeType.BATCHSAMPLE &&
                            gblInfo.NodeType != (int)TreeNodeType.ACTIONSAMPLE )
                        {
                            fgPlot2.Visible = false;
                            fgPlot2.Clear();
                            lblAEP3.Text = "";
                        }
                        else
                        {
                            if( !( gTrendDataLoaded[T_ALL] ) )
                            {
                                GridDataTableLoad( gblInfo.PointKey );
                            }
                            if( !( gTrendDataLoaded[curTab] ) )
                            {
                                TrendPlots( fgPlot2, lblAEP3, 4 );
                            }
                        }
                    }
                    break;
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Moves the header highlight. It restores CustomStyle5 on the date and sample-number cells
        /// of the previous column, then gives column Cnt + COL_SAMPLE CustomStyle6, so Cnt 0
        /// highlights grid column 2. Out-of-range columns are skipped, and a style failure in
        /// either step shows a message box without stopping the other step.
        /// </summary>
        private void HighLightSample( int Cnt )
        {
            int gridCol = Cnt + COL_SAMPLE;


            // Redraw is off so the restore and the highlight repaint together.
            fgTrend.Redraw = false;
            try
            {
                if( gOldCol >= COL_SAMPLE &&
                    gOldCol < fgTrend.Cols.Count )
                {
                    fgTrend.SetCellStyle( ROW_DATE, gOldCol, fgTrend.Styles["CustomStyle5"] );
                    fgTrend.SetCellStyle( ROW_DESC, gOldCol, fgTrend.Styles["CustomStyle5"] );
                }
            }
            catch( Exception ex )
            {
                MessageBox.Show( "Clear Highlight failed, gOldCol: " + gOldCol + "\r\n" + ex.Message );
            }
            try
            {
                if( gridCol >= COL_SAMPLE &&
                    gridCol < fgTrend.Cols.Count )
                {
                    fgTrend.SetCellStyle( ROW_DATE, gridCol, fgTrend.Styles["CustomStyle6"] );
                    fgTrend.SetCellStyle( ROW_DESC, gridCol, fgTrend.Styles["CustomStyle6"] );
                }
            }
            catch( Exception ex )
            {
                MessageBox.Show( "Apply Highlight failed, gridCol: " + gridCol + "\r\n" + ex.Message );
            }
            fgTrend.Redraw = true;

            // Stored even when out of range; the bounds check on the next call filters it.
            gOldCol = gridCol;

        }

        /// <summary>
        /// Rebuilds fgTrend for one key. LoadSampleInfo fills SampleList and the parameter maps;
        /// then the grid gets 11 header rows plus one row per parameter, and 2 leading columns plus
        /// one per sample. Each sample column receives its date, number, key, status severities
        /// with colour styles, usage values and the parameter results placed through gParmMap.
        /// gTrendDataLoaded[T_ALL] is set at the end.
        /// </summary>
        private void GridDataTableLoad(int PointKey)
        {
            int j;
            // Keeps SelFromGrid from firing while Row and Col are moved below.
            gInTrendLoad = true;

            gblInfo.LoadSampleInfo(PointKey);
            // The header label shows area, equipment and point IDs with their descriptions, joined
            // by " - " and " / ".
            lblAEP0.Text = gblInfo.AreaID + " - " + gblInfo.AreaDesc
                + " / " + gblInfo.EquipmentID
                + " - " + gblInfo.EquipmentDesc
                + " / " + gblInfo.PointID
                + " - " + gblInfo.PointDesc;

            fgTrend.Redraw = false;
            fgTrend.Clear();
            fgTrend.ScrollOptions = ScrollFlags.ScrollByRowColumn;
            // For example, 20 parameters and 6 samples give 31 rows and 8 columns.
            fgTrend.Rows.Count = gblInfo.gNumParms + ROW_PARAMETER;
            fgTrend.Cols.Count = gblInfo.SampleList.Count + COL_SAMPLE;

            // Only the caption column is frozen. COL_PARM is hidden but still holds each row's
            // parameter index, which edits, the severity menu, tables and charts read back.
            fgTrend.Cols.Fixed = 1;
            fgTrend.Cols[0].Width = 100;
            fgTrend.Cols[COL_PARM].Visible = false;



            fgTrend.Row = 0;
            fgTrend.Col = 0;
            fgTrend.SetData(ROW_DATE, 0, "Sample Date");
            // The key, lab and analyst rows are hidden but kept. Later code reads the sample key
            // from ROW_RECKEY, and PrintSampleReport copies only visible rows.
            fgTrend.Rows[ROW_RECKEY].Visible = false;
            fgTrend.SetData(ROW_DESC, 0, "Sample #");
            fgTrend.SetData(ROW_LABID, 0, "Lab #" );
            fgTrend.Rows[ROW_LABID].Visible = false;
            fgTrend.SetData( ROW_ANALYST, 0, "Analyst " );
            fgTrend.Rows[ROW_ANALYST].Visible = false;
            fgTrend.SetData(ROW_RECKEY, 0, "Unique ID");
            fgTrend.SetData(ROW_WEAR, 0, "Wear Status");
            fgTrend.SetData(ROW_CONT, 0, "Cont Status");
            fgTrend.SetData(ROW_CHEM, 0, "Chem Status");
            fgTrend.SetData(ROW_UNITUSAGE, 0, "Unit Usage");
            fgTrend.SetData(ROW_OILUSAGE, 0, "Oil Usage");
            fgTrend.SetData(ROW_OILADDED, 0, "Oil Added");

            for (int i = ROW_DATE; i <= ROW_DESC; i++)
            {
                fgTrend.SetCellStyle(i, COL_DESC, fgTrend.Styles["CustomStyle4"]);
            }
            // A parameter caption is its name, followed by the unit's short description when
            // cbDisplayUnits is set. COL_PARM stores the gAPS index so the row can be mapped back
            // to its parameter.
            for (int i = 0; i < gblInfo.gNumParms; i++)
            {
                String locUnitRef = "";

                if (gblInfo.cbDisplayUnits)
                    locUnitRef = gblInfo.gUnits[gblInfo.gAPS[gblInfo.gParmRow[i]].units].shortDesc;

                fgTrend.SetData(ROW_PARAMETER + i, 0, gblInfo.gAPS[gblInfo.gParmRow[i]].Name + " " 
                    + locUnitRef);
                fgTrend.SetData(ROW_PARAMETER + i, COL_PARM, gblInfo.gParmRow[i]);
                fgTrend.SetCellStyle(ROW_PARAMETER + i, 0, fgTrend.Styles["CustomStyle4"]);
            }

            int col = COL_SAMPLE;
            foreach (clsSample sampleInfo in gblInfo.SampleList)
            {
                // Dates are stored as short-date strings; the charts and PlotDetail convert them
                // back with Convert.ToDateTime under the same culture.
                fgTrend.SetData(ROW_DATE, col, sampleInfo.SampleDate.ToShortDateString());
                fgTrend.SetData(ROW_DESC, col, sampleInfo.SampleID);
                fgTrend.SetData(ROW_RECKEY, col, sampleInfo.SampleKey);

                for (int i = ROW_DATE; i <= ROW_DESC; i++)
                {
                    fgTrend.SetCellStyle(i, col, fgTrend.Styles["CustomStyle5"]);

                }
                // A negative severity means no status, so the cell stays empty and unstyled.
                // Status cells use the banded scale of GetDisplayColorXX, while parameter cells
                // use the 1-5 levels of GetDisplayColorX.
                if (sampleInfo.WearSev >= 0)
                {
                    fgTrend.SetData(ROW_WEAR, col,
                        sampleInfo.WearSev);
                    fgTrend.SetCellStyle(ROW_WEAR, col,
                        fgTrend.Styles[GetDisplayColorXX(sampleInfo.WearSev)]);
                }

                if (sampleInfo.ContamSev >= 0)
                {
                    fgTrend.SetData(ROW_CONT, col,
                        sampleInfo.ContamSev);
                    fgTrend.SetCellStyle(ROW_CONT, col,
                        fgTrend.Styles[GetDisplayColorXX(sampleInfo.ContamSev)]);
                }

                if (sampleInfo.ChemSev >= 0)
                {
                    fgTrend.SetData(ROW_CHEM, col,
                        sampleInfo.ChemSev);
                    fgTrend.SetCellStyle(ROW_CHEM, col,
                        fgTrend.Styles[GetDisplayColorXX(sampleInfo.ChemSev)]);
                }
                // Usage values of zero or less stay blank, so they also print blank in the report
                // tables.
                if (sampleInfo.UnitUsage > 0)
                {
                    fgTrend.SetData(ROW_UNITUSAGE, col, sampleInfo.UnitUsage);
                }
                if (sampleInfo.OilUsage > 0)
                {
                    fgTrend.SetData(ROW_OILUSAGE, col, sampleInfo.OilUsage);
                }
                if (sampleInfo.OilAdded > 0)
                {
                    fgTrend.SetData(ROW_OILADDED, col, sampleInfo.OilAdded);
                }

                // Each measured item goes to the row gParmMap gives its parameter id, formatted
                // with that parameter's precision, and is stored as text. Only severities above 1
                // get a colour style; level 1 and below keep the grid's default look, which the
                // charts later read as the system Window colour.
                for (j = 0; j < sampleInfo.NumParms; j++)
                {
                    int rw = ROW_PARAMETER + gblInfo.gParmMap[sampleInfo.ParmID[j]];
                    string parms = sampleInfo.ItemValue[j].ToString(gblInfo.GetDisplayFormat(gblInfo.gAPS[sampleInfo.ParmID[j]].precision));
                    fgTrend.SetData(rw, col, parms);
                    if (sampleInfo.Severity[j] > 1)
                    {
                        fgTrend.SetCellStyle(rw, col,
                            fgTrend.Styles[GetDisplayColorX((int)sampleInfo.Severity[j])]);
                    }
                }
                col++;
            }
            fgTrend.Redraw = true;
            gInTrendLoad = false;

            gTrendDataLoaded[T_ALL] = true;

        }

        /// <summary>
        /// Maps a 0-5 level to the fill colour of the overall-status box in the RMS report style.
        /// Levels 2 and 4 depend on cb3Color: with it set they merge into yellow and red, giving
        /// three status colours; without it they become cyan and magenta. Levels -1, 0 and any
        /// unlisted value give white.
        /// </summary>
        private Color GetLSEVcolor(int lsev)
        {
            Color clr = Color.White;
            switch (lsev)
            {
                case -1:
                    clr = Color.White;
                    break;
                case 0:
                    clr = Color.White;
                    break;
                case 1:
                    clr = Color.Green;
                    break;
                case 2:
                    if (gblInfo.cb3Color)
                    {
                        clr = Color.Yellow;
                    }
                    else
                    {
                        clr = Color.Cyan;
                    }
                    break;
                case 3:
                    clr = Color.Yellow;
                    break;
                case 4:
                    if (gblInfo.cb3Color)
                    {
                        clr = Color.Red;
                    }
                    else
                    {
                        clr = Color.Magenta;
                    }
                    break;
                case 5:
                    clr = Color.Red;
                    break;
            }
            return clr;
        }
        /// <summary>
        /// Same level scheme as GetLSEVcolor, but it returns grid style names. Levels 1, 3 and 5
        /// always give CustomStyle1, 2 and 3; levels 2 and 4 give CustomStyle7 and 8 unless
        /// cb3Color is set, in which case they share CustomStyle2 and 3. Any other value falls back
        /// to CustomStyle1.
        /// </summary>
        private string GetDisplayColorX(int Severity)
        {
            if (Severity == 1)
            {
                return "CustomStyle1";
            }
            else if (Severity == 2)
            {
                if (gblInfo.cb3Color)
                {
                    return "CustomStyle2";
                }
                else
                {
                    return "CustomStyle7";
                }
            }
            else if (Severity == 3)
            {
                return "CustomStyle2";
            }
            else if (Severity == 4)
            {
                if (gblInfo.cb3Color)
                {
                    return "CustomStyle3";
                }
                else
                {
                    return "CustomStyle8";
                }
            }
            else if (Severity == 5)
            {
                return "CustomStyle3";
            }
            return "CustomStyle1";
        }

        /// <summary>
        /// Bands a status score: 0 gives CustomStyle1, 1-20 the level-2 style, 21-40 CustomStyle2,
        /// 41-70 the level-4 style, and 71 or more CustomStyle3. cb3Color decides the two
        /// in-between bands, so 55 gives CustomStyle3 with it set and CustomStyle8 without it.
        /// Negative scores fall to CustomStyle1, but GridDataTableLoad never passes them.
        /// </summary>
        private string GetDisplayColorXX(int Severity)
        {
            if (Severity == 0)
            {
                return "CustomStyle1";
            }
            else if (Severity >= 1 && Severity <= 20)
            {
                if (gblInfo.cb3Color)
                {
                    return "CustomStyle2";
                }
                else
                {
                    return "CustomStyle7";
                }
            }
            else if (Severity >= 21 && Severity <= 40)
            {
                return "CustomStyle2";
            }
            else if (Severity >= 41 && Severity <= 70)
            {
                if (gblInfo.cb3Color)
                {
                    return "CustomStyle3";
                }
                else
                {
                    return "CustomStyle8";
                }
            }
            else if (Severity >= 71)
            {
                return "CustomStyle3";
            }
            return "CustomStyle1";
        }

        #endregion
        #region COMMENTS
        /// <summary>
        /// Saves the whole comment text under the current gblInfo.SampleKey on every key release,
        /// with EL replaced by spaces.
        /// </summary>
        private void tbComments_KeyUp( object sender, KeyEventArgs e )
        {
            gblInfo.UpdateComments( tbComments.Text.Replace( EL, " " ), gblInfo.SampleKey );
        }
        #endregion

        #region GRID EVENTS
        /// <summary>
        /// Saves an edited cell. The sample key comes from the hidden key row of the edited column.
        /// Text that does not convert to a float cancels the edit and restores the value captured
        /// in BeforeEdit. The usage rows are written by column name; any other row is a parameter
        /// result, written under the index in COL_PARM with the original text rather than the
        /// parsed number.
        /// </summary>
        private void fgTrend_AfterEdit(object sender, RowColEventArgs e)
        {
            int sampleKey = System.Convert.ToInt32(fgTrend[ROW_RECKEY, e.Col]);
            string value = ((fgTrend[e.Row, e.Col])).ToString();
            float valueUsage = 0;
            try
            {
                valueUsage = System.Convert.ToSingle(value);
            }
            catch
            {
                e.Cancel = true;
                fgTrend.SetData(e.Row, e.Col, gCell);
                return;
            }

            switch (e.Row)
            {
                case ROW_UNITUSAGE:
                    gblInfo.UpdateUsage("UnitUsage", valueUsage, sampleKey);
                    break;
                case ROW_OILADDED:
                    gblInfo.UpdateUsage("OilAdded", valueUsage, sampleKey);
                    break;
                case ROW_OILUSAGE:
                    gblInfo.UpdateUsage("OilUsage", valueUsage, sampleKey);
                    break;
                default:
                    int parmKey = System.Convert.ToInt32(fgTrend[e.Row, COL_PARM]);
                    gblInfo.SetData(sampleKey, parmKey, value );
                    break;
            }
        }

        /// <summary>
        /// Decides which cells can be edited and captures the old value for AfterEdit. Without LIMS
        /// only the three usage rows (8 to 10) can change. With LIMS every row from ROW_UNITUSAGE
        /// down, parameter results included, is open, except that under a batch-sample node only
        /// the selected sample's column can be edited.
        /// </summary>
        private void fgTrend_BeforeEdit(object sender, RowColEventArgs e)
        {
            gCell = fgTrend[e.Row, e.Col];
            if (!(gblInfo.LIMS))
            {
                if (e.Row < ROW_UNITUSAGE || e.Row > ROW_OILADDED)
                {
                    e.Cancel = true;
                }
            }
            else
            {
                if (e.Row < ROW_UNITUSAGE)
                {
                    e.Cancel = true;
                    return;
                }
                // The direct cast holds because GridDataTableLoad stores SampleKey in this row as
                // an int.
                int sampleKey = (int)fgTrend.GetData(ROW_RECKEY, e.Col);
                if (gblInfo.NodeType == (int)TreeNodeType.BATCHSAMPLE &&
                    sampleKey != gblInfo.SampleKey)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Reports the sample under the grid cursor to the host. It ignores moves made during
        /// reloads and moves onto the caption or hidden parameter columns.
        /// </summary>
        private void fgTrend_RowColChange_1(object sender, EventArgs e)
        {
            if (gInTrendLoad)
            {
                return;
            }
            if (fgTrend.Col < COL_SAMPLE)
            {
                return;
            }
            int SampleKey = System.Convert.ToInt32(fgTrend.GetData(ROW_RECKEY, fgTrend.Col));
            SelFromGrid( SampleKey );
        }
        #endregion

        #region PUBLIC FUNCTIONS
        public int GetCurTab()
        {
            return tabControl.SelectedIndex;
        }
        #endregion

        #region PRINT ROUTINES

        /// <summary>
        /// Action 1 prints, 2 previews, 3 closes the preview and 4 exports to pdfFileName; any
        /// other value builds the document without printing or showing it. The export runs only
        /// while the preview is visible, so it writes whatever document the last preview built.
        /// </summary>
        public void PrintReport( int Action, int IReport, string pdfFileName )
        {
            switch( Action )
            {
                case 3: // close window
                    // Closing hands the space back to the grid and reruns the layout, which may
                    // bring the comment box back.
                    fgTrend.Visible = true;
                    PrintPreview.Visible = false;
                    ucTrend_Resize( this, EventArgs.Empty );
                    break;

                case 4: // Export to PDF
                    if( !( PrintPreview.Visible ) )
                    {
                        return;
                    }
                    PdfExporter exporter = (PdfExporter)ExportProviders.PdfExportProvider.NewExporter();
                    exporter.Document = PrintDoc;
                    exporter.ShowOptions = false;
                    exporter.Export( pdfFileName );
                    break;

                case 1: // Print
                case 2: // preView
                default:
                    if( Action == 2 )
                    {
                        PrintPreview.Document = PrintDoc;
                        tbComments.Visible = false;
                        PrintPreview.Dock = DockStyle.Fill;
                        PrintPreview.Visible = true;
                        fgTrend.Visible = false;
                        PrintPreview.BringToFront();
                    }
                    // The report follows the selected tab: All Data gives per-sample pages, and
                    // each chart tab gives a chart report with the matching flag mask.
                    switch( tabControl.SelectedIndex )
                    {
                        case T_ALL: // All data

                            PrintDoc.Clear();
                            PrintDoc.EmfType = System.Drawing.Imaging.EmfType.EmfOnly;
                            PrintDoc.DefaultUnit = UnitTypeEnum.Document;
                            // Paper follows the default printer's default page: Letter or A4 when
                            // its description contains those words; otherwise the current
                            // PaperKind is kept.
                            PrintDocument pd = new PrintDocument();
                            string paperSize = pd.PrinterSettings.DefaultPageSettings.PaperSize.ToString();
                            if (paperSize.Contains("Letter"))
                            {
                                PrintDoc.PageLayout.PageSettings.PaperKind = PaperKind.Letter;
                            }
                            else if (paperSize.Contains("A4"))
                            {
                                PrintDoc.PageLayout.PageSettings.PaperKind = PaperKind.A4;
                            }
                            // The margins are first converted to Document units, so the plain
                            // numbers assigned next are taken in those units: top 72, sides 144
                            // and bottom 432, or bottom 144 for report style 3.
                            PrintDoc.PageLayout.PageSettings.TopMargin = PrintDoc.PageLayout.PageSettings.TopMargin.ConvertUnit(UnitTypeEnum.Document);
                            PrintDoc.PageLayout.PageSettings.LeftMargin = PrintDoc.PageLayout.PageSettings.LeftMargin.ConvertUnit(UnitTypeEnum.Document);
                            PrintDoc.PageLayout.PageSettings.RightMargin = PrintDoc.PageLayout.PageSettings.RightMargin.ConvertUnit(UnitTypeEnum.Document);
                            PrintDoc.PageLayout.PageSettings.BottomMargin = PrintDoc.PageLayout.PageSettings.BottomMargin.ConvertUnit(UnitTypeEnum.Document);
                            PrintDoc.PageLayout.PageSettings.TopMargin = 72;
                            PrintDoc.PageLayout.PageSettings.LeftMargin = 144;
                            PrintDoc.PageLayout.PageSettings.RightMargin = PrintDoc.PageLayout.PageSettings.LeftMargin;
                            PrintDoc.PageLayout.PageSettings.BottomMargin = 432;
                            if (gblInfo.cbReportStyle3)
                            {
                                PrintDoc.PageLayout.PageSettings.BottomMargin = 144;
                            }

                            Font titleFont = new Font("Arial", 8.0f);
                            if (gblInfo.cbReportStyle3)
                            {
                                // Style 3 uses the fixed three-line footer; every other style uses
                                // the label, date and page-number footer.
                                PrintDoc.PageLayout.PageFooter = DefineFooterTableSPC();
                            }
                            else
                            {
                                PrintDoc.PageLayout.PageFooter = DefineFooterTable();
                            }
                            PrintDoc.PageLayout.PageFooter.Style.Font = new Font("Arial", 6.0f, FontStyle.Bold);
                            PrintDoc.Style.Font = titleFont;
                            PrintDoc.AllowNonReflowableDocs = true;
                            // A batch node prints one report per entry of the two parallel lists
                            // from GetSampleAndPointsKeys. Entries of the first list drive
                            // LoadAEPdesc, LoadSampleInfo and GridDataTableLoad, and the matching
                            // entry of the second list is passed to PrintSampleReport. The first
                            // list must not be empty, because element 0 is read before the loop.
                            if( gblInfo.NodeType == (int)TreeNodeType.BATCH )
                            {
                                ArrayList SampleKeys = new ArrayList();
                                ArrayList PointKeys = new ArrayList();
                                int sk = 0;
                                int psk = 0;
                                int nsk;
                                gblInfo.GetSampleAndPointsKeys( SampleKeys, PointKeys );
                                sk = (int)SampleKeys[0];
                                // LoadAEPdesc refreshes the names the header reads, so it must run
                                // before DefineHeaderTable.
                                gblInfo.LoadAEPdesc( sk );
                                PrintDoc.PageLayout.PageHeader = DefineHeaderTable( "Sample Trend" );
                                if( gblInfo.cbReportStyle || gblInfo.cbReportStyle3 )
                                {
                                    PrintDoc.PageLayout.PageHeader.Style.Borders.Bottom = LineDef.Empty;
                                }
                                else
                                {
                                    PrintDoc.PageLayout.PageHeader.Style.Borders.Bottom = LineDef.Default;
                                }

                                PrintDoc.StartDoc();
                                for (int i = 0; i < SampleKeys.Count; i++)
                                {
                                    sk = (int) SampleKeys[i];
                                    // Loading is skipped when the key equals the previous entry's,
                                    // so runs of the same key reuse one grid load; psk starts at
                                    // 0, so the first entry always loads.
                                    if( sk != psk )
                                    {
                                        gblInfo.LoadSampleInfo( sk );
                                        GridDataTableLoad( sk );
                                        psk = sk;
                                    }
                                    PrintSampleReport( (int)PointKeys[i] );
                                    if (i < SampleKeys.Count - 1)
                                    {
                                        nsk = (int)SampleKeys[i + 1];
                                        // The header is rebuilt only when the next entry has a
                                        // different key, and NewPage separates every pair of
                                        // reports.
                                        if( sk != nsk )
                                        {
                                            gblInfo.LoadAEPdesc(nsk);
                                            PrintDoc.PageLayout.PageHeader = DefineHeaderTable("Sample Trend");
                                        }
                                        PrintDoc.NewPage();
                                    }
                                }
                            }
                            else
                            {
                                PrintDoc.PageLayout.PageHeader = DefineHeaderTable( "Sample Trend" );
                                if (gblInfo.cbReportStyle3)
                                {
                                    PrintDoc.PageLayout.PageHeader.Style.Borders.Bottom = LineDef.Empty;
                                }
                                else
                                {
                                    PrintDoc.PageLayout.PageHeader.Style.Borders.Bottom = LineDef.Default;
                                }
                                PrintDoc.StartDoc();
                                PrintSampleReport( gblInfo.SampleKey );
                            }
                            PrintDoc.EndDoc();
                            break;
                        case T_WEAR: // Wear Trend
                            PrintTrendReport( 1, "Wear Trend" );
                            break;
                        case T_CONTAM: // Contamination Trend
                            PrintTrendReport( 2, "Contamination Trend" );
                            break;
                        case T_CHEM: // Chemistry Trend
                            PrintTrendReport( 4, "Chemistry Trend" );
                            break;
                    }
                    // A new PrinterSettings targets the default printer; printing happens only
                    // after the document is fully built.
                    if( Action == 1 )
                    {
                        PrinterSettings ps = new PrinterSettings();
                        PrintDoc.Print( ps );
                    }
                    break;
            }

        }

        /// <summary>
        /// Renders one sample's page from fgTrend: an optional untitled header block, an optional
        /// reference-oil line, a table of up to five sample columns, the wear, contamination and
        /// chemistry tables, a tri-vector severity graphic, the logo and labels, up to seven trend
        /// charts, and a framed comment box. A key of 0 means the first sample in SampleList. A key
        /// that is not found leaves both start and end at 0, so only the first sample column
        /// prints.
        /// </summary>
        private void PrintSampleReport(int CurSampleKey)
        {
            int i = 0;
            int end = 0;
            int iCur;
            int x, y, j, ii;
            int tableHeight = 0;
            int fromx = 0;
            int tableWear = 0;
            int vectorBottom = 0;
            int VertPerPage = 0;
            int tableRows = 0;
            int blockSize = 5900;
            int sampleKey = 0;
            if( CurSampleKey == 0 )
            {
                if ( gblInfo.SampleList.Count > 0 )
                {
                    clsSample cs = (clsSample)gblInfo.SampleList[0];
                    sampleKey = cs.SampleKey;
                }
            }
            else
            {
                sampleKey = CurSampleKey;
            }
            iCur = 0;
            foreach (clsSample cs in gblInfo.SampleList)
            {
                if (cs.SampleKey == sampleKey)
                {
                    i = iCur;
                    // The table covers the matching sample and up to four later entries, clipped
                    // to the list end: with 7 samples and a match at index 4, end is 8 clipped to
                    // 6, so indexes 4 to 6 print.
                    end = i + 4;
                    if (end > gblInfo.SampleList.Count-1)
                    {
                        end = gblInfo.SampleList.Count-1;
                    }
                    // Setting tbComments here is how the sample's comment text reaches the comment
                    // box drawn at the end of the page.
                    tbComments.Text = cs.Comments;
                    break;
                }
                iCur++;
            }

            float[] vectorBound = new float[4];
            // The RMS and style-3 variants both start the page with the default header block whose
            // title row is collapsed; style 3 also drops the document font size to 6.
            if (gblInfo.cbReportStyle)
            {
                PrintDoc.RenderInlineText(" ");
                RenderTable TableHdr = DefineHeaderTable_Def(8, "");
                PrintDoc.RenderBlock(TableHdr);
            }
            if (gblInfo.cbReportStyle3)
            {
                PrintDoc.Style.FontSize = 6.0f;
                PrintDoc.RenderInlineText(" ");
                RenderTable TableHdr = DefineHeaderTable_Def(8, "");
                PrintDoc.RenderBlock(TableHdr);
            }
            RenderTable TableParms = new RenderTable(PrintDoc);
            RenderTable refTable = new RenderTable(PrintDoc);
            double modePos = 0;
            // RMS style draws 1-unit gridlines and uses a smaller reference font; modePos sets the
            // width of the reference-oil value cell for each style.
            if (gblInfo.cbReportStyle)
            {
                TableParms.Style.GridLines.All = new LineDef(new Unit(1, UnitTypeEnum.Document), Color.Black);
                refTable.Style.GridLines.Top = new LineDef(new Unit(1, UnitTypeEnum.Document), Color.Black);
                refTable.Style.GridLines.Vert = new LineDef(new Unit(1, UnitTypeEnum.Document), Color.Black);
                refTable.Style.GridLines.Left = new LineDef(new Unit(1, UnitTypeEnum.Document), Color.Black);
                refTable.Style.GridLines.Right = new LineDef(new Unit(1, UnitTypeEnum.Document), Color.Black);
                refTable.Style.FontSize = 6.0f;
                modePos = 4510;
            }
            else
            {
                TableParms.Style.GridLines.All = new LineDef( Color.Black );
                refTable.Style.GridLines.Top = new LineDef(Color.Black);
                refTable.Style.GridLines.Vert = new LineDef(Color.Black);
                refTable.Style.GridLines.Left = new LineDef(Color.Black);
                refTable.Style.GridLines.Right = new LineDef(Color.Black);
                modePos = 4577;
            }
            // A blank 150-unit block separates the tables from the page header.
            PrintDoc.RenderBlockText("", null, new Unit(150, UnitTypeEnum.Document), null);

            if (gblInfo.cbDisplayRef)
            {
                // reference oil section
                refTable.CellStyle.TextAlignHorz = AlignHorzEnum.Right;
                refTable.Style.Font = PrintDoc.Style.Font;
                refTable.CellStyle.Padding.Right = new Unit(35, UnitTypeEnum.Document);
                refTable.Width = Unit.Auto;
                refTable.Cols.Count = 2;
                refTable.Cols[0].Width = new Unit(1400, UnitTypeEnum.Document);
                refTable.Cols[1].Width = new Unit(modePos, UnitTypeEnum.Document);

                TableCell tc;
                tc = refTable.Cells[0, 0];
                tc.Text = "Reference Oil";
                string desc = "";
                // The reference-oil description is read from RefOil by key only when RefId is not
                // negative. If several rows match, the last one wins; if none match, the value
                // cell stays blank.
                if (gblInfo.RefId >= 0)
                {
                    OleDbCommand cmdRO = new OleDbCommand();
                    cmdRO.Connection = gblInfo.gDB;
                    string sqlRO = "SELECT Description " + " FROM " + "RefOil WHERE RecKey = ?;";
                    cmdRO.Parameters.Add("@RecKey", OleDbType.Integer).Value = gblInfo.RefId;
                    cmdRO.CommandText = sqlRO;
                    OleDbDataReader readerRO = cmdRO.ExecuteReader();
                    while (readerRO.Read())
                    {
                        desc = readerRO.GetString(0);
                    }
                    readerRO.Close();
                    tc = refTable.Cells[0, 1];
                    tc.Text = " " + desc;
                }


                PrintDoc.RenderBlock(refTable);
            }
            TableParms.CellStyle.TextAlignHorz = AlignHorzEnum.Right;
            TableParms.Style.Font = PrintDoc.Style.Font;
            TableParms.CellStyle.Padding.Right = new Unit(35, UnitTypeEnum.Document);
            TableParms.Width = Unit.Auto;
            // Six columns, one of 1400 for captions and five of 900 for samples, 5900 Document
            // units in all, the same as blockSize.
            TableParms.Cols.Count = 6;
            TableParms.Cols[0].Width = new Unit(1400, UnitTypeEnum.Document);
            for (j = 1; j < 6; j++)
            {
                TableParms.Cols[j].Width = new Unit(900, UnitTypeEnum.Document);
                TableParms.Cols[j].Style.TextAlignHorz = AlignHorzEnum.Right;
            }
            if (gblInfo.cbReportStyle)
            {
                TableParms.Style.FontSize = 6.0f;
            }

            TableParms.Rows.Count = 5;

            TableCell tc1 = TableParms.Cells[0, 0];
            tc1.Text = "Sample Date";

            tc1 = TableParms.Cells[1, 0];
            tc1.Text = "Sample #";
            tc1 = TableParms.Cells[2, 0];
            tc1.Text = "Unit Usage";
            tc1 = TableParms.Cells[3, 0];
            tc1.Text = "Oil Usage";
            tc1 = TableParms.Cells[4, 0];
            tc1.Text = "Oil Added";
            x = 1;
            // Fills one table column per sample. Rows come from the visible fgTrend rows 0 to
            // ROW_OILADDED that are not status rows; with the lab, analyst and key rows hidden,
            // that leaves date, sample number and the three usage rows, matching the five table
            // rows.
            for (ii = i; ii <= end; ii++)
            {
                y = 0;
                for (j = 0; j <= ROW_OILADDED; j++)
                {
                    if (fgTrend.Rows[j].Visible &&
                        j != ROW_CONT && j != ROW_CHEM && j != ROW_WEAR)
                    {
                        tc1 = TableParms.Cells[y, x];
                        tc1.Style.TextAlignHorz = AlignHorzEnum.Right;
                        tc1.Text = BlankIfNull(fgTrend.GetData(j, ii + COL_SAMPLE)) + " ";
                        y++;
                    }
                }
                x++;
            }
            PrintDoc.RenderBlock(TableParms);
            PrintDoc.RenderInlineText(" ");
            // DrawTable returns each table's row count; the running total later sets the lowest
            // position of the comment box.
            tableRows += DrawTable(PrintDoc, "Wear", ROW_WEAR, 1, i, end);
            PrintDoc.RenderInlineText(" ");
            tableRows += DrawTable(PrintDoc, "Contamination", ROW_CONT, 2, i, end);
            PrintDoc.RenderInlineText(" ");
            tableRows += DrawTable(PrintDoc, "Chemistry", ROW_CHEM, 4, i, end);
            double ph = Convert.ToSingle(PrintDoc.PageLayout.PageSettings.Height.ConvertUnit(UnitTypeEnum.Document));
            // Places the tri-vector graphic for each style. In every direct-render call below,
            // tableHeight is passed as the first coordinate and fromx as the second. RMS style
            // sets the second coordinate from the share of the page already filled, less the
            // bottom margin, plus 300. The other styles use 144 + 5900 + 250 = 6294 by 965 (style
            // 3: 1152) when the left margin is 144.
            if (gblInfo.cbReportStyle)
            {
                ph = Convert.ToSingle(PrintDoc.PageLayout.PageSettings.Height.ConvertUnit(UnitTypeEnum.Document));
                tableHeight = 100;
                fromx = Convert.ToInt32((PrintDoc.CurrentPageArea.Bounds.Bottom - PrintDoc.AvailableBlockFlowHeight)
                    / PrintDoc.CurrentPageArea.Bounds.Bottom * ph);
                fromx = fromx - (int)(double)PrintDoc.PageLayout.PageSettings.BottomMargin + 300;
            }
            else if (gblInfo.cbReportStyle3)
            {
                tableHeight = Convert.ToInt32(PrintDoc.PageLayout.PageSettings.LeftMargin.Value.ToString())
                    + blockSize + 250;
                fromx = Convert.ToInt32(1152f);
            }
            else
            {
                tableHeight = Convert.ToInt32(PrintDoc.PageLayout.PageSettings.LeftMargin.Value.ToString())
                    + blockSize + 250;
                fromx = Convert.ToInt32(964.8f);
            }

            vectorBound[0] = Convert.ToSingle(fromx);
            vectorBound[1] = Convert.ToSingle(tableHeight);
            // The graphic is square: 5900 units in RMS style, 1440 in style 3 and 2160 otherwise.
            if (gblInfo.cbReportStyle)
            {
                vectorBound[2] = blockSize;
                vectorBound[3] = vectorBound[2];
            }
            else if (gblInfo.cbReportStyle3)
            {
                vectorBound[2] = 1440;
                vectorBound[3] = vectorBound[2];
            }
            else
            {
                vectorBound[2] = 2160;
                vectorBound[3] = vectorBound[2];
            }
            vectorBottom = Convert.ToInt32(vectorBound[0] + vectorBound[2]);

            // The five severity captions, passed to the tri-vector for labelling.
            string[] sevDesc = new string[5];
            sevDesc[0] = gblInfo.gSevDesc[0];
            sevDesc[1] = gblInfo.gSevDesc[1];
            sevDesc[2] = gblInfo.gSevDesc[2];
            sevDesc[3] = gblInfo.gSevDesc[3];
            sevDesc[4] = gblInfo.gSevDesc[4];

            // Status levels of the first printed sample. An empty status cell becomes -1 through
            // MinusIfNull before Utilities.GetLevel converts it.
            int[] grp0 = new int[3];
            grp0[0] = Utilities.GetLevel(MinusIfNull(fgTrend.GetData(ROW_WEAR, i + COL_SAMPLE)));
            grp0[1] = Utilities.GetLevel(MinusIfNull(fgTrend.GetData(ROW_CONT, i + COL_SAMPLE)));
            grp0[2] = Utilities.GetLevel(MinusIfNull(fgTrend.GetData(ROW_CHEM, i + COL_SAMPLE)));


            PrintDoc.RenderDirectGraphicsBegin((tableHeight - 40), fromx);
            Graphics DrawObj = PrintDoc.CurrentDirectGraphics;
            // RMS style squeezes the graphic vertically to three quarters and passes different
            // size and flag arguments to DrawTriVector.
            if (gblInfo.cbReportStyle)
            {
                DrawObj.ScaleTransform(1, 3.0f / 4);
                DrawObj = TVector.DrawTriVector(DrawObj,
                    grp0,
                    vectorBound, 40, 2, sevDesc, true, true,
                    "Wear", "Contamination", "Chemistry", "", PrintDoc.CreationDpi);
            }
            else
            {
                DrawObj = TVector.DrawTriVector(DrawObj,
                    grp0,
                    vectorBound, 24, 2, sevDesc, true, false,
                    "Wear", "Contamination", "Chemistry", "", PrintDoc.CreationDpi);
            }
            PrintDoc.RenderDirectGraphicsEnd();

            // RMS style adds a 1944-unit square filled with the colour of the worst of the three
            // levels and captioned with its severity text. The level is lowered by one to index
            // gSevDesc, so levels 0 and 1 both show gSevDesc[0]. For example, levels (2, 4, 1)
            // give a maximum of 4, a red or magenta fill and the caption gSevDesc[3].
            if (gblInfo.cbReportStyle)
            {
                tableHeight = Convert.ToInt32(PrintDoc.PageLayout.PageSettings.LeftMargin.Value.ToString())
                    + blockSize + 200;
                fromx = Convert.ToInt32(1483.2f);

                int maxSev = 0;
                if (grp0[0] > maxSev)
                {
                    maxSev = grp0[0];
                }
                if (grp0[1] > maxSev)
                {
                    maxSev = grp0[1];
                }
                if (grp0[2] > maxSev)
                {
                    maxSev = grp0[2];
                }

                PrintDoc.RenderDirectRectangle(new Unit(tableHeight, UnitTypeEnum.Document), new Unit(fromx, UnitTypeEnum.Document),
                    new Unit(1944, UnitTypeEnum.Document), new Unit(1944, UnitTypeEnum.Document),
                    Color.Black, new Unit(6, UnitTypeEnum.Document), GetLSEVcolor(maxSev));
                vectorBottom = fromx + 2088;
                if (maxSev > 0)
                {
                    maxSev--;
                }
                PrintDoc.RenderDirectText(new Unit(tableHeight + 144f, UnitTypeEnum.Document), new Unit(fromx + 792f, UnitTypeEnum.Document),
                    gblInfo.gSevDesc[maxSev].ToUpper(), 1600, new Font("Arial", 14, FontStyle.Bold),
                    Color.Black, AlignHorzEnum.Center);
            }

            // tableWear keeps the graphic's first coordinate for the trend charts, while
            // tableHeight moves past the graphic by 2216 or 2416 units to place the logo and
            // labels beside it.
            tableWear = tableHeight;
            if (gblInfo.cbReportStyle)
            {
                tableHeight += 2216;
            }
            else
            {
                tableHeight += 2416;
            }
            fromx += 100;

            float width;
            float height;

            #region LOGO
            // The logo size depends on cbLargeLogo. The image comes from the file named by the
            // REP_BITMAP label when that label is set and the file exists; otherwise the embedded
            // picLogo image is drawn.
            float logoX = tableHeight;
            float logoY = fromx;
            if (gblInfo.cbLargeLogo)
            {
                width = 2880;
                height = 1512;
            }
            else
            {
                width = 1080;
                height = 720;
            }
            ImageAlign ia = new ImageAlign();
            ia.StretchHorz = true;
            ia.StretchVert = true;
            if (GetLabel(REP_BITMAP) == "")
            {
                PrintDoc.RenderDirectImage(logoX, logoY, picLogo.Image, width, height, ia);
            }
            else
            {
                if (!File.Exists(GetLabel(REP_BITMAP)))
                {
                    PrintDoc.RenderDirectImage(logoX, logoY, picLogo.Image, width, height, ia);
                }
                else
                {
                    RenderImage ri = new RenderImage();
                    ri.Image = System.Drawing.Image.FromFile(GetLabel(REP_BITMAP));
                    PrintDoc.RenderDirectImage(logoX, logoY, ri.Image, width, height, ia);
                }
            }
            #endregion

            #region LABELS


            Font ts = new Font("Arial", 8.0f);
            // Report labels 0 to 4 are drawn only with the small logo, stacked below it at steps
            // of 18 font heights. The first label uses the larger font (12 pt, or 8 pt in RMS
            // style) and the rest the smaller one (8 pt, or 6 pt in RMS style). Text width runs
            // from the label column to the page width plus 1925.
            if (!gblInfo.cbLargeLogo)
            {
                Font tsf = null;
                Font tstmp = new Font("Arial", 12.0f);
                Font tsr = new Font("Arial", 6.0f);
                fromx += Convert.ToInt32(height);
                height = tstmp.Height;
                fromx += Convert.ToInt32(height);
                float pageWidth = Convert.ToSingle(PrintDoc.PageLayout.PageSettings.Width.ConvertUnit(UnitTypeEnum.Document));
                float pwt = pageWidth - Convert.ToSingle(tableHeight) + 1925f;
                if (gblInfo.cbReportStyle)
                {
                    tsf = ts;
                    height = ts.Height;
                }
                else
                {
                    tsf = tstmp;
                    height = tstmp.Height;
                }
                PrintDoc.RenderDirectText(tableHeight, fromx,
                    GetLabel(0), pwt, tsf, Color.Black, AlignHorzEnum.Left);
                fromx += Convert.ToInt32(height * 18);
                if (gblInfo.cbReportStyle)
                {
                    tsf = tsr;
                    height = tsr.Height;
                }
                else
                {
                    tsf = ts;
                    height = ts.Height;
                }
                PrintDoc.RenderDirectText(tableHeight, fromx,
                    GetLabel(1), pwt, tsf, Color.Black, AlignHorzEnum.Left);
                fromx += Convert.ToInt32(height * 18);
                PrintDoc.RenderDirectText(tableHeight, fromx,
                    GetLabel(2), pwt, tsf, Color.Black, AlignHorzEnum.Left);
                fromx += Convert.ToInt32(height * 18);
                PrintDoc.RenderDirectText(tableHeight, fromx,
                    GetLabel(3), pwt, tsf, Color.Black, AlignHorzEnum.Left);
                fromx += Convert.ToInt32(height * 18);
                PrintDoc.RenderDirectText(tableHeight, fromx,
                    GetLabel(4), pwt, tsf, Color.Black, AlignHorzEnum.Left);
            }
            #endregion

            #region DRAW TRENDS

            int firstTrendRow;
            int lastTrendRow;
            DateTime TrendStart, TrendEnd;
            string hdr;

            // TrendRange gives the sample-index range and date span for the charts around sample
            // i. The loops walk from firstTrendRow down to lastTrendRow, so the arrays need
            // firstTrendRow - lastTrendRow + 1 slots.
            gblInfo.TrendRange(i, out firstTrendRow, out lastTrendRow, out TrendStart, out TrendEnd);

            // A4 pages take one more chart than Letter: plotParm runs from 0 to VertPerPage
            // inclusive, which gives 7 chart slots on A4 and 6 on Letter.
            string paper = PrintDoc.PageLayout.PageSettings.PaperKind.ToString();
            if (paper == "A4")
            {
                VertPerPage = 6;
            }
            else
            {
                VertPerPage = 5;
            }
            tableHeight = tableWear;
            float pw = Convert.ToSingle(PrintDoc.PageLayout.PageSettings.Width.ConvertUnit(UnitTypeEnum.Document));
            width = pw - Convert.ToSingle(tableHeight) + 1925f;
            height = 2016f;
            if (gblInfo.cbReportStyle)
            {
                fromx = vectorBottom;
            }
            else
            {
                fromx = vectorBottom + 200;
            }
            int len = firstTrendRow - lastTrendRow;
            float[] px = new float[len + 1];
            float[] py = new float[len + 1];
            Color[] pc = new Color[len + 1];
            // gAPS indexes of the parameters charted on the sample page, in drawing order. A
            // parameter that gParmsUsed marks unused is skipped without leaving a gap.
            int[] trendParms = new int[] { 9, 7, 1, 16, 10, 74, 8 };
            for (int plotParm = 0; plotParm <= VertPerPage; plotParm++)
            {
                if (gblInfo.gParmsUsed[trendParms[plotParm]])
                {
                    ii = ROW_PARAMETER + gblInfo.gParmMap[trendParms[plotParm]];
                    hdr = BlankIfNull(fgTrend.GetData(ii, 0));
                    vectorBound[0] = 0;
                    vectorBound[1] = 0;
                    vectorBound[2] = width;
                    vectorBound[3] = height;
                    int n = 0;
                    for (j = firstTrendRow; j >= lastTrendRow; j--)
                    {
                        DateTime trendDate = Convert.ToDateTime(fgTrend.GetData(ROW_DATE, j + COL_SAMPLE));
                        // X is days since TrendStart, since 8.64e11 ticks make one day; a sample
                        // taken 3 days after the start has x = 3.
                        px[n] = Convert.ToSingle(trendDate.Ticks - TrendStart.Ticks) / 8.64e11f;
                        py[n] = SingleOrEmpty(fgTrend.GetData(ii, j + COL_SAMPLE));

                        // With alarm plotting on, each point takes its cell's displayed
                        // background; the default Window background, meaning no alarm style, is
                        // drawn green.
                        if (gblInfo.cbPlotAlarm)
                        {
                            pc[n] = fgTrend.GetCellStyleDisplay(ii, j + COL_SAMPLE).BackColor;
                            if (pc[n].Name == "Window")
                            {
                                pc[n] = Color.Green;
                            }
                        }
                        n++;
                    }
                    PrintDoc.RenderDirectGraphicsBegin(tableHeight, fromx);
                    Graphics trendGraphics = PrintDoc.CurrentDirectGraphics;
                    trendGraphics = DrawBar(trendGraphics,
                            vectorBound, n, px, py, pc, hdr, TrendStart, TrendEnd, trendParms[plotParm],
                            32,
                            true);
                    PrintDoc.RenderDirectGraphicsEnd();
                    // Consecutive charts are 2016 - 400 = 1616 units apart.
                    fromx = fromx + (int)height - 400;
                }
            }

            fromx += 90;
            // The comment box starts at whichever is lower: the bottom of the charts or an
            // estimate from the table rows, 965 + (rows + 10) * 205, plus 4100 in RMS style. For
            // example, 25 table rows give 965 + 35 * 205 = 8140.
            int commentTop = Convert.ToInt32(964.8f) + (tableRows + 10) * 205;
            if (gblInfo.cbReportStyle)
            {
                commentTop += 4100;
            }
            if (commentTop > fromx)
            {
                fromx = commentTop;
            }
            // The box runs from the left margin to the page width less 310, and down to 700 units
            // above the page bottom (900 for style 3).
            tableHeight = (int)(double)PrintDoc.PageLayout.PageSettings.LeftMargin;
            width = pw - 310;
            height = Convert.ToSingle(PrintDoc.PageLayout.PageSettings.Height.ConvertUnit(UnitTypeEnum.Document));
            height = height - fromx - 700;
            if (gblInfo.cbReportStyle3)
            {
                height -= 200;
            }
            PrintDoc.Style.Font = ts;
            PrintDoc.RenderDirectText(tableHeight + 25, fromx, tbComments.Text, width, height, PrintDoc.Style);
            LineDef linedef1;
            if (gblInfo.cbReportStyle)
            {
                linedef1 = new LineDef(5, Color.Black);
            }
            else
            {
                linedef1 = new LineDef(15, Color.Black);
            }
            PrintDoc.RenderDirectRectangle(tableHeight, fromx, width, height, linedef1);
            // RMS style adds a red "Analysis/Recommendations" title box, blockSize wide, 650 units
            // above the comment box, and sets the text colour back to black afterwards.
            if (gblInfo.cbReportStyle)
            {

                tableHeight = (int)(double)PrintDoc.PageLayout.PageSettings.LeftMargin;
                width = blockSize;
                fromx = fromx - 650;
                height = 432f;
                Font titleFont = new Font("Arial", 16);
                PrintDoc.Style.Font = titleFont;
                PrintDoc.Style.TextColor = Color.Red;
                PrintDoc.RenderDirectText(tableHeight + 1000, fromx + 50, "Analysis/Recommendations",
                    width, height, PrintDoc.Style);
                PrintDoc.Style.TextColor = Color.Black;
                PrintDoc.RenderDirectRectangle(tableHeight, fromx, width, height, linedef1);
            }

            #endregion
        }

        /// <summary>
        /// Builds a chart-only report for one tab. Each grid parameter whose nflg contains every
        /// bit of flag gets a DrawBar chart, two per row; a new page starts once four rows are
        /// filled, so a page holds up to eight charts. The page setup repeats the All Data branch
        /// but always uses the default header border and the label/date footer. gInTrendLoad stays
        /// true while the report is built.
        /// </summary>
        private void PrintTrendReport(int flag, string Title)
        {
            int i, x;
            PrintDoc.Clear();
            PrintDoc.DefaultUnit = UnitTypeEnum.Document;
            PrintDocument pd = new PrintDocument();
            string paperSize = pd.PrinterSettings.DefaultPageSettings.PaperSize.ToString();
            if (paperSize.Contains("Letter"))
            {
                PrintDoc.PageLayout.PageSettings.PaperKind = PaperKind.Letter;
            }
            else if (paperSize.Contains("A4"))
            {
                PrintDoc.PageLayout.PageSettings.PaperKind = PaperKind.A4;
            }
            PrintDoc.PageLayout.PageSettings.TopMargin = PrintDoc.PageLayout.PageSettings.TopMargin.ConvertUnit(UnitTypeEnum.Document);
            PrintDoc.PageLayout.PageSettings.LeftMargin = PrintDoc.PageLayout.PageSettings.LeftMargin.ConvertUnit(UnitTypeEnum.Document);
            PrintDoc.PageLayout.PageSettings.RightMargin = PrintDoc.PageLayout.PageSettings.RightMargin.ConvertUnit(UnitTypeEnum.Document);
            PrintDoc.PageLayout.PageSettings.BottomMargin = PrintDoc.PageLayout.PageSettings.BottomMargin.ConvertUnit(UnitTypeEnum.Document);
            PrintDoc.PageLayout.PageSettings.TopMargin = 72;
            PrintDoc.PageLayout.PageSettings.LeftMargin = 144;
            PrintDoc.PageLayout.PageSettings.RightMargin = PrintDoc.PageLayout.PageSettings.LeftMargin;
            PrintDoc.PageLayout.PageSettings.BottomMargin = 432;


            PrintDoc.PageLayout.PageHeader = DefineHeaderTable(Title);
            PrintDoc.PageLayout.PageHeader.Style.Borders.Bottom = LineDef.Default;
            PrintDoc.PageLayout.PageFooter = DefineFooterTable();
            PrintDoc.PageLayout.PageFooter.Style.Font = new Font("Arial", 6.0f, FontStyle.Bold);
            PrintDoc.StartDoc();

            int firstTrendRow;
            int lastTrendRow;
            DateTime TrendStart, TrendEnd;

            gInTrendLoad = true;

            int ofsetY = 0;
            // Each chart box is half the page width plus 1800 wide and a quarter of the page
            // height plus 600 tall; rows move down by a quarter page less 400.
            float sizeMax = Convert.ToSingle(PrintDoc.PageLayout.PageSettings.Height.ConvertUnit(UnitTypeEnum.Document)) / 4f;
            float pageWidth = Convert.ToSingle(PrintDoc.PageLayout.PageSettings.Width.ConvertUnit(UnitTypeEnum.Document));
            float halfPageWidth = pageWidth / 2f;

            gblInfo.TrendRange(ofsetY, out firstTrendRow, out lastTrendRow, out TrendStart, out TrendEnd);

            int chartLeft;
            int chartTop;
            int tableRows = 0;

            float[] orig = new float[4];
            int len = firstTrendRow - lastTrendRow;
            float[] px = new float[len + 1];
            float[] py = new float[len + 1];
            Color[] pc = new Color[len + 1];
            int ii;
            string desc;
            DateTime TrendDate;
            bool alignLeft = true;
            chartLeft = (int)(double)PrintDoc.PageLayout.PageSettings.LeftMargin;
            chartTop = 1100;
            for (i = ROW_PARAMETER; i < fgTrend.Rows.Count; i++)
            {
                ii = System.Convert.ToInt32(fgTrend.GetData(i, COL_PARM));
                // A parameter is charted only when its nflg holds every bit of flag; with the
                // single-bit masks used here, that means the one category bit.
                x = gblInfo.gAPS[System.Convert.ToInt32(fgTrend.GetData(i, COL_PARM))].nflg & flag;
                if (x == flag)
                {
                    desc = BlankIfNull(fgTrend.GetData(i, 0));
                    orig[0] = 0;
                    orig[1] = 0;
                    orig[2] = halfPageWidth + 1800f;
                    orig[3] = sizeMax + 600f;

                    int pIndex = 0;
                    for (int j = firstTrendRow; j >= lastTrendRow; j--)
                    {
                        TrendDate = Convert.ToDateTime( fgTrend.GetData(ROW_DATE, j + COL_SAMPLE));
                        px[pIndex] = Convert.ToSingle(TrendDate.Ticks - TrendStart.Ticks)
                            / 8.64e11f;
                        py[pIndex] = SingleOrEmpty(fgTrend.GetData( i, j + COL_SAMPLE));

                        if (gblInfo.cbPlotAlarm)
                        {
                            Color tmp = fgTrend.GetCellStyleDisplay( i, j + COL_SAMPLE ).BackColor;
                            if (tmp.Name == "Window")
                            {
                                tmp = Color.Green;
                            }
                            pc[pIndex] = tmp;
                        }
                        pIndex++;

                    }
                    // The page is checked before drawing, so the ninth chart, not the eighth,
                    // starts a new page.
                    if (tableRows > 3)
                    {
                        PrintDoc.AllowNonReflowableDocs = true;
                        PrintDoc.NewPage();
                        tableRows = 0;
                        chartLeft = (int)(double)PrintDoc.PageLayout.PageSettings.LeftMargin;
                        chartTop = 1100;
                        alignLeft = true;
                    }

                    PrintDoc.RenderDirectGraphicsBegin(chartLeft, chartTop);
                    Graphics DrawObj = PrintDoc.CurrentDirectGraphics;

                    DrawObj = DrawBar(DrawObj,
                        orig, pIndex, px, py, pc, desc, TrendStart, TrendEnd, ii,
                        32, true);

                    PrintDoc.RenderDirectGraphicsEnd();

                    // The left chart moves the next one half a page to the right; the right chart
                    // ends the row and resets to the left margin.
                    if (alignLeft)
                    {
                        chartLeft += Convert.ToInt32(halfPageWidth);
                        alignLeft = false;
                    }
                    else
                    {
                        
                        chartLeft = (int)(double)PrintDoc.PageLayout.PageSettings.LeftMargin;
                        chartTop = chartTop + (int)sizeMax - 400;
                        alignLeft = true;
                        tableRows++;
                    }

                }
            }
            PrintDoc.EndDoc();
            gInTrendLoad = false;
        }
        private void DefineHeaderBlock(RenderTable TableHdr, TableCell tc, int fontSize)
        {

        }

        /// <summary>
        /// Chooses the page header by report style; RMS style takes priority over style 3, and
        /// otherwise the default four-column header carries the title.
        /// </summary>
        private RenderTable DefineHeaderTable( string Title )
        {
            if( gblInfo.cbReportStyle )
            {
                return DefineHeaderTable_RMS();
            }

            if ( gblInfo.cbReportStyle3 )
            {
                return DefineHeaderTable_SPC( Title );
            }

            return DefineHeaderTable_Def( 10, Title );
            
        }

        /// <summary>
        /// One row: the title in a 4400-wide cell and the picSPC image in an 1800-wide cell.
        /// </summary>
        private RenderTable DefineHeaderTable_SPC( string Title )
        {
            RenderTable TableHdr = new RenderTable(PrintDoc);
            TableHdr.Cols.Count = 2;
            TableHdr.Cols[0].Width = new Unit( 4400, UnitTypeEnum.Document);
            TableHdr.Cols[1].Width = new Unit( 1800, UnitTypeEnum.Document);
            TableHdr.Rows.Count = 1;
            TableHdr.CellStyle.FontSize = 10.0f;
            TableHdr.CellStyle.FontBold = true;
            TableCell tc1 = TableHdr.Cells[0, 0];
            tc1.Style.Font = new Font( "Arial", 12, FontStyle.Bold | FontStyle.Italic );
            tc1.Style.TextAlignHorz = AlignHorzEnum.Center;
            tc1.Style.TextAlignVert = AlignVertEnum.Bottom;
            tc1.Text = Title;
            tc1 = TableHdr.Cells[0, 1];
            tc1.Image = picSPC.Image;
            return TableHdr;

        }
        /// <summary>
        /// One-row header with the equipment ID and the upper-cased leading words of the equipment
        /// and point descriptions, beside the picRMS image.
        /// </summary>
        private RenderTable DefineHeaderTable_RMS()
        {
            RenderTable TableHdr = new RenderTable(PrintDoc);
            TableHdr.Style.GridLines.All = new LineDef(new Unit(1, UnitTypeEnum.Document), Color.Black);
            TableHdr.CellStyle.TextAlignHorz = AlignHorzEnum.Right;
            TableHdr.CellStyle.Padding.All = new Unit(50, UnitTypeEnum.Document);
            TableHdr.Cols.Count = 2;
            TableHdr.Cols[0].Width = new Unit(14400, UnitTypeEnum.Document);
            TableHdr.Cols[1].Width = new Unit(800, UnitTypeEnum.Document);
            TableHdr.Rows.Count = 1;
            TableHdr.CellStyle.FontSize = 10.0f;
            TableHdr.CellStyle.FontBold = true;
            TableCell tc1 = TableHdr.Cells[0, 0];
            tc1.Style.Font = new Font("Arial", 14, FontStyle.Bold | FontStyle.Italic);
            tc1.Style.TextAlignHorz = AlignHorzEnum.Left;
            tc1.Text = gblInfo.EquipmentID + "/ " + UcaseFirst( gblInfo.EquipmentDesc ) + "/ " + UcaseFirst( gblInfo.PointDesc );
            tc1 = TableHdr.Cells[0, 1];
            tc1.Style.GridLines.Left = new LineDef(Color.Transparent);
            tc1.Image = picRMS.Image;
            return TableHdr;
        }

        /// <summary>
        /// Returns the first word and the next non-empty word in upper case and drops the rest:
        /// "main oil pump" gives "MAIN OIL". A single word keeps a trailing space, so "pump" gives
        /// "PUMP ". Null or empty input is returned unchanged.
        /// </summary>
        private string UcaseFirst( string s )
        {
            if( string.IsNullOrEmpty( s ) )
            {
                return s;
            }
            char[] separators = " ".ToCharArray();
            string[] words = s.Trim().Split( separators );
            string word = words[0];
            string result = word.ToUpper() + " ";
            for( int i = 1; i < words.Length; i++ )
            {
                word = words[i];
                if( word.Trim().Length > 0 )
                {
                    result += word.ToUpper();
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Three rows: a title spanning all four columns with no top or side lines, collapsed to
        /// zero height when Title is empty, as PrintSampleReport calls it. Then come the
        /// database/equipment and area/point caption-value pairs on light grey, all in fontSize;
        /// the title keeps its own 14-point font.
        /// </summary>
        private RenderTable DefineHeaderTable_Def(int fontSize, string Title)
        {
            RenderTable TableHdr = new RenderTable(PrintDoc);
            if (gblInfo.cbReportStyle)
            {
                TableHdr.Style.GridLines.All = new LineDef(new Unit(1, UnitTypeEnum.Document), Color.Black);
            }
            else
            {
                TableHdr.Style.GridLines.All = new LineDef(Color.Black);
            }
            TableHdr.CellStyle.TextAlignHorz = AlignHorzEnum.Right;
            TableHdr.Cols.Count = 4;
            TableHdr.Cols[0].Width = new Unit(1400, UnitTypeEnum.Document);
            TableHdr.Cols[1].Width = new Unit(6100, UnitTypeEnum.Document);
            TableHdr.Cols[2].Width = new Unit(1400, UnitTypeEnum.Document);
            TableHdr.Cols[3].Width = new Unit(6100, UnitTypeEnum.Document);
            TableHdr.Rows.Count = 3;
            TableHdr.CellStyle.FontSize = 10.0f;
            TableHdr.CellStyle.FontBold = true;
            TableCell tc1 = TableHdr.Cells[0, 0];
            tc1.SpanCols = 4;
            tc1.Style.Font = new Font("Arial", 14, FontStyle.Bold | FontStyle.Italic);
            tc1.Style.TextAlignHorz = AlignHorzEnum.Center;
            tc1.Style.GridLines.Top = new LineDef(Color.Transparent);
            tc1.Style.GridLines.Left = new LineDef(Color.Transparent);
            tc1.Style.GridLines.Right = new LineDef(Color.Transparent);
            tc1.Text = Title;
            if (Title == "")
            {
                TableHdr.Rows[0].Height = 0;
            }
            tc1 = TableHdr.Cells[1, 0];
            tc1.Style.TextAlignVert = AlignVertEnum.Center;
            tc1.Style.BackColor = Color.LightGray;
            tc1.Style.TextAlignHorz = AlignHorzEnum.Right;
            tc1.Style.FontSize = fontSize;
            tc1.Text = "Database: ";
            tc1 = TableHdr.Cells[1, 1];
            tc1.Style.TextAlignVert = AlignVertEnum.Center;
            tc1.Style.BackColor = Color.LightGray;
            tc1.Style.TextAlignHorz = AlignHorzEnum.Left;
            tc1.Style.FontSize = fontSize;
            tc1.Text = " " + gblInfo.DBName;
            tc1 = TableHdr.Cells[1, 2];
            tc1.Style.TextAlignVert = AlignVertEnum.Center;
            tc1.Style.BackColor = Color.LightGray;
            tc1.Style.TextAlignHorz = AlignHorzEnum.Right;
            tc1.Style.FontSize = fontSize;
            tc1.Text = "Equipment: ";
            tc1 = TableHdr.Cells[1, 3];
            tc1.Style.TextAlignVert = AlignVertEnum.Center;
            tc1.Style.BackColor = Color.LightGray;
            tc1.Style.TextAlignHorz = AlignHorzEnum.Left;
            tc1.Style.FontSize = fontSize;
            tc1.Text = " " + gblInfo.EquipmentID + " - " + gblInfo.EquipmentDesc;
            tc1 = TableHdr.Cells[2, 0];
            tc1.Style.TextAlignVert = AlignVertEnum.Center;
            tc1.Style.BackColor = Color.LightGray;
            tc1.Style.TextAlignHorz = AlignHorzEnum.Right;
            tc1.Style.FontSize = fontSize;
            tc1.Text = "Area: ";
            tc1 = TableHdr.Cells[2, 1];
            tc1.Style.TextAlignVert = AlignVertEnum.Center;
            tc1.Style.BackColor = Color.LightGray;
            tc1.Style.TextAlignHorz = AlignHorzEnum.Left;
            tc1.Style.FontSize = fontSize;
            tc1.Text = " " + gblInfo.AreaID + " - " + gblInfo.AreaDesc;
            tc1 = TableHdr.Cells[2, 2];
            tc1.Style.TextAlignVert = AlignVertEnum.Center;
            tc1.Style.BackColor = Color.LightGray;
            tc1.Style.TextAlignHorz = AlignHorzEnum.Right;
            tc1.Text = "Point: ";
            tc1.Style.FontSize = fontSize;
            tc1 = TableHdr.Cells[2, 3];
            tc1.Style.TextAlignVert = AlignVertEnum.Center;
            tc1.Style.BackColor = Color.LightGray;
            tc1.Style.TextAlignHorz = AlignHorzEnum.Left;
            tc1.Style.FontSize = fontSize;
            tc1.Text = " " + gblInfo.PointID + " - " + gblInfo.PointDesc;
            return TableHdr;
        }

        /// <summary>
        /// Three centred lines of fixed text with transparent gridlines.
        /// </summary>
        private RenderTable DefineFooterTableSPC()
        {
            RenderTable TableFtr = new RenderTable(PrintDoc);
            TableFtr.Style.GridLines.All = new LineDef(Color.Transparent);
            TableFtr.CellStyle.TextAlignHorz = AlignHorzEnum.Center;
            TableFtr.CellStyle.FontSize = 8;
            TableFtr.Cols.Count = 1;
            TableFtr.Rows.Count = 3;

            TableCell tc1 = TableFtr.Cells[0, 0];
            tc1.Style.FontSize = 8.0f;
            tc1.Style.TextAlignHorz = AlignHorzEnum.Center;
            tc1.Text = "S A au capital de 100 000 DT - RC N° B 00000 2000 - RIB : 00000000000000000000";
            tc1 = TableFtr.Cells[1, 0];
            tc1.Style.TextAlignHorz = AlignHorzEnum.Center;
            tc1.Style.FontSize = 8.0f;
            tc1.Text = "Matricule Fiscal : 000000 X/X/X/000";
            tc1 = TableFtr.Cells[2, 0];
            tc1.Style.TextAlignHorz = AlignHorzEnum.Center;
            tc1.Style.FontSize = 8.0f;
            tc1.Text = "Rue Exemple ZI Exemple 1 BP 000 0000 Ville - Tel : (+000) 00000000";

            return TableFtr;

        }

        /// <summary>
        /// Three columns: the footer label from RepLabel[REP_FOOTER], today's date, and a page
        /// number through the [PageNo] tag, which the print document fills in per page.
        /// </summary>
        private RenderTable DefineFooterTable()
        {
            RenderTable TableFtr = new RenderTable(PrintDoc);
            TableFtr.Style.GridLines.All = new LineDef(Color.Transparent);
            TableFtr.CellStyle.TextAlignHorz = AlignHorzEnum.Right;
            TableFtr.CellStyle.FontSize = 8;
            TableFtr.Cols.Count = 3;
            TableFtr.Rows.Count = 1;
            TableCell tc1 = TableFtr.Cells[0, 0];
            tc1.Style.FontSize = 8.0f;
            tc1.Text = gblInfo.RepLabel[REP_FOOTER];
            tc1 = TableFtr.Cells[0, 1];
            tc1.Style.TextAlignHorz = AlignHorzEnum.Center;
            tc1.Style.FontSize = 8.0f;
            tc1.Text = DateTime.Now.ToShortDateString();
            tc1 = TableFtr.Cells[0, 2];
            tc1.Style.TextAlignHorz = AlignHorzEnum.Right;
            tc1.Style.FontSize = 8.0f;
            tc1.Text = "Page [PageNo]";

            return TableFtr;


        }
        /// <summary>
        /// Draws one trend chart into DrawObj and returns the same object. Orign holds {top, left,
        /// width, height}; index 1 is used as the x origin and index 0 as the y origin. Points are
        /// (x[j], y[j]) for j &lt; N, with x in days from StartDate, and c[j] gives each point's
        /// colour when alarm plotting is on.
        /// </summary>
        private Graphics DrawBar(Graphics DrawObj, float[] Orign, int N, float[] x, float[] y, Color[] c,
            String Head, DateTime StartDate, DateTime EndDate, int Parm, int Fntsize, bool ShortPlot)
        {
            string tmpStr;
            float Xn = 0.0f;
            float Yn = 0.0f;
            float Yn0 = 999999.0f;
            float ppu1;
            float ppu2;
            float x0;
            float y0;
            int j;

            // Orign is scaled in place to a twentieth, which changes the caller's array, so every
            // caller refills all four entries before the next call.
            for (j = 0; j < 4; j++)
            {
                Orign[j] = Orign[j] * SCALE;
            }

            // Finds the largest y and the smallest y, ignoring Yn0fix. The largest starts at 0, so
            // data that is all negative keeps the top at 0; the x maximum found here is replaced
            // below by the date span.
            for (j = 0; j < N; j++)
            {
                if (x[j] > Xn)
                {
                    Xn = x[j];
                }
                if (y[j] > Yn)
                {
                    Yn = y[j];
                }
                if (y[j] < Yn0 && y[j] != Yn0fix )
                {
                    Yn0 = y[j];
                }
            }

            // With no real values the bottom stays 0. Otherwise the bottom drops by 10% of the
            // maximum, but not below 0 when the smallest value was positive, and the top rises by
            // 10%. Values 20 to 50 give a range of 15 to 55; values 2 to 50 give 2 - 5 = -3,
            // clamped to 0.
            if (Yn0 == 999999.0f)
            {
                Yn0 = 0.0f;
            }
            ppu2 = Yn;
            x0 = Yn0;
            if (Yn0 != 0)
            {
                Yn0 = Yn0 - (Yn * 0.1f);
                if (x0 > 0 && Yn0 < 0)
                {
                    Yn0 = 0.0f;
                }
            }
            Yn = Yn + (Yn * 0.1f);
            // The x span is whole days (integer division by one day of ticks) and at least 1; the
            // top is at least 0.1.
            Xn = (EndDate.Ticks - StartDate.Ticks) / 864000000000L;

            if (Yn < 0.1f)
            {
                Yn = 0.1f;
            }
            if (Xn < 1)
            {
                Xn = 1.0f;
            }

            // Drawing units per day and per y unit inside the margins. A scaled width of 300 over
            // a 10-day span gives (300 - 40 - 10) / 10 = 25 per day.
            ppu1 = (Orign[2] - Xleft - Xright) / Xn;
            y0 = (Orign[3] - Ytop - Ybot) / (Yn - Yn0);

            // The en-US format guarantees "." as the decimal separator, which the truncation of
            // the minimum label searches for.
            System.Globalization.NumberFormatInfo nfi =
                new System.Globalization.CultureInfo("en-US", false).NumberFormat;

            if (Yn - Yn0 < 1)
            {
                nfi.NumberDecimalDigits = 1;
            }
            else
            {
                nfi.NumberDecimalDigits = 0;
            }

            Pen pensil;
            // RMS style draws with a much thinner pen.
            if( gblInfo.cbReportStyle )
            {
                pensil = new Pen( System.Drawing.Color.Black, (float).1 );
            }
            else
            {
                pensil = new Pen(System.Drawing.Color.Black, (float)1);
            }

            // The outer frame spans the scaled bounds, and the inner plot frame is inset by the
            // left, right and top margins.
            DrawObj.DrawRectangle(pensil, Orign[1], Orign[0], Orign[2], Orign[3]);

            // j is Fntsize / 4, so the callers' 32 gives size 8 for the date and value labels.
            j = Fntsize / 4;
            DrawObj.DrawRectangle(pensil, Orign[1] + Xleft, Orign[0] + Ytop,
						Orign[2] - Xright - Xleft, Orign[3] - Ybot);

            // ShortPlot places the heading one unit higher, at size j + 2 instead of j + 4.
            if (ShortPlot)
            {
                TVector.DrawText(DrawObj, Orign[1] + (Orign[2] / 2), Orign[0] - 1,
                    Head, 1, j + 2);
            }
            else
            {
                TVector.DrawText(DrawObj, Orign[1] + (Orign[2] / 2), Orign[0],
                    Head, 1, j + 4);
            }
            // The start and end dates label the bottom corners of the plot; the minimum and
            // maximum y label its left edge.
            tmpStr = StartDate.ToShortDateString();

            TVector.DrawText(DrawObj, Orign[1] + Xleft, Orign[0] + Orign[3] - 12.5f + 3,
                tmpStr, 0, j);
            tmpStr = EndDate.ToShortDateString();

            TVector.DrawText(DrawObj, Orign[1] + Orign[2] - Xright, Orign[0] + Orign[3] - 12.5f + 3,
                tmpStr, 2, j);

            // The minimum label is cut to at most two decimals, so 0.12345 shows as 0.12.
            tmpStr = Yn0.ToString(nfi);
            int dotPos = tmpStr.IndexOf(".");
            if (dotPos >= 0 && tmpStr.Length > dotPos + 2)
            {
                tmpStr = tmpStr.Substring( 0, dotPos + 3 );
            }
            TVector.DrawText(DrawObj, Orign[1] + Xleft, Orign[0] + Orign[3] - 12.5f,
                tmpStr, 8, j);

            tmpStr = Yn.ToString(nfi);

            TVector.DrawText(DrawObj, Orign[1] + Xleft, Orign[0] + Ytop,
                tmpStr, 8, j);


            // Lines join consecutive points only when both are real, neither equals NULLNUMBER and
            // they differ. A NULLNUMBER point gets a square at the series maximum; any other point
            // gets a small circle. A value maps to the plot bottom minus (value - Yn0) * y0.
            for (j = 0; j < N; j++)
            {
                if (y[j] != Yn0fix )
                {
                    if (j > 0)
                    {
                        if (y[j - 1] != Yn0fix &&
                            y[j - 1] != NULLNUMBER &&
                            y[j] != NULLNUMBER)
                        {
                            if (x[j - 1] != x[j] || y[j - 1] != y[j])
                            {
                                DrawObj.DrawLine(pensil, Orign[1] + Xleft + (x[j - 1] * ppu1),
                                                         Orign[0] + Orign[3] - Ybot - ((y[j - 1] - Yn0) * y0),
                                                         Orign[1] + Xleft + (x[j] * ppu1),
                                                         Orign[0] + Orign[3] - Ybot - ((y[j] - Yn0) * y0));
                            }
                        }
                    }

                    if( y[j] == NULLNUMBER )
                    {
                        DrawObj.DrawRectangle( pensil, Orign[1] + Xleft + (x[j] *  ppu1) - DOT_RADIOUS,
                                                       Orign[0] + Orign[3] - Ybot - ((ppu2 - Yn0) * y0) - DOT_RADIOUS
                                            ,2 * DOT_RADIOUS, 2 * DOT_RADIOUS);
                    }
                    else
                    {
                        // The pen takes the point's alarm colour only for its marker and goes back
                        // to black for the next line.
                        if (gblInfo.cbPlotAlarm)
                        {
                            pensil.Color = c[j];
                        }
                        DrawObj.DrawEllipse(pensil, Orign[1] + Xleft + (x[j] * ppu1) - DOT_RADIOUS / 2,
                            Orign[0] + Orign[3] - Ybot - ((y[j] - Yn0) * y0) - DOT_RADIOUS / 2, DOT_RADIOUS, DOT_RADIOUS);
                        if ( gblInfo.cbPlotAlarm )
                        {
                            pensil.Color = Color.Black;
                        }
                    }
                }
            }
            return DrawObj;
        }

        /// <summary>
        /// Renders one status table for sample indexes TrendStart to TrendEnd. The header row holds
        /// the title and the values and displayed colours of status row tvrow; then comes one row
        /// per parameter whose nflg holds every bit of flag, with text and colours copied from
        /// fgTrend. Returns the row count including the header, which PrintSampleReport adds up.
        /// </summary>
        int DrawTable(C1PrintDocument PrintDoc, string title, int tvrow, int flag, int TrendStart, int TrendEnd)
        {
            int ii = 0;
            int ss = 0;
            Font DrawFont = new Font("Arial", 8.0f);
            if( gblInfo.cbReportStyle )
            {
                DrawFont = new Font( "Arial", 6.0f );
            }

            RenderTable TableHdr = new RenderTable( PrintDoc );
            if( gblInfo.cbReportStyle )
            {
                TableHdr.Style.GridLines.All = new LineDef( new Unit( 1, UnitTypeEnum.Document ), Color.Black );
            }
            else
            {
                TableHdr.Style.GridLines.All = new LineDef( Color.Black );
            }
            TableHdr.Style.TextAlignHorz = AlignHorzEnum.Right;
            TableHdr.Width = Unit.Auto;
            TableHdr.CellStyle.Padding.Right = new Unit( 35, UnitTypeEnum.Document );
            TableHdr.Cols.Count = 6;
            TableHdr.Cols[0].Width = (Unit) 1400;
            for( int j = 1; j < 6; j++ )
            {
                TableHdr.Cols[j].Width = (Unit) 900;
            }
            TableHdr.Rows.Count = 1;
            TableHdr.Style.Font = DrawFont;
            ii = 0;
            ss = 0;
            TableCell tc1 = TableHdr.Cells[ii, ss];
            tc1.Text = title;
            tc1.Style.TextAlignHorz = AlignHorzEnum.Left;
            tc1.Style.BackColor = Color.LightGray;
            ss = ss + 1;


            for (int ye = TrendStart; ye <= TrendEnd; ye++)
            {
                tc1 = TableHdr.Cells[ii, ss];
                tc1.Text = BlankIfNull(fgTrend.GetData(tvrow, (ye + COL_SAMPLE)));
                tc1.Style.BackColor = fgTrend.GetCellStyleDisplay(tvrow, ye + COL_SAMPLE).BackColor;
                tc1.Style.TextColor = fgTrend.GetCellStyleDisplay(tvrow, ye + COL_SAMPLE).ForeColor;
                ss = ss + 1;
            }

            ii = 1;

            for (int ye = ROW_PARAMETER; ye < fgTrend.Rows.Count; ye++)
            {
                int yp = gblInfo.gAPS[System.Convert.ToInt32(fgTrend.GetData(ye, COL_PARM))].nflg & flag;
                if (yp == flag)
                {
                    TableHdr.Rows.Count = ii + 1;
                    ss = 0;
                    tc1 = TableHdr.Cells[ii, ss];
                    tc1.Text = BlankIfNull(fgTrend.GetData(ye, 0));
                    tc1.Style.TextAlignHorz = AlignHorzEnum.Left;
                    ss = ss + 1;
                    for (int ye1 = TrendStart; ye1 <= TrendEnd; ye1++)
                    {
                        tc1 = TableHdr.Cells[ii, ss];
                        tc1.Text = BlankIfNull(fgTrend.GetData(ye, ye1 + COL_SAMPLE));
                        tc1.Style.BackColor = fgTrend.GetCellStyleDisplay(ye, ye1 + COL_SAMPLE).BackColor;
                        tc1.Style.TextColor = fgTrend.GetCellStyleDisplay(ye, ye1 + COL_SAMPLE).ForeColor;
                        ss = ss + 1;
                    }
                    ii = ii + 1;
                }
            }

            PrintDoc.RenderBlock(TableHdr);
            return ii;
        }

        /// <summary>
        /// Packs a Color with red in the low byte, green in the next and blue in the third, so pure
        /// red gives 0x0000FF, the layout of the clr constants.
        /// </summary>
        int GetRGBColor(Color clr)
        {
            UInt32 _red = clr.R;
            UInt32 _green = (UInt32)clr.G << 8;
            UInt32 _blue = (UInt32)clr.B << 16;
            int c = Convert.ToInt32(_red + _green + _blue);
            return c;
        }

        private string BlankIfNull(object inObj)
        {
            if (inObj == null)
                return "";
            else
                return inObj.ToString();
        }

        /// <summary>
        /// Chooses the label set: when RepLabel[7] is empty the first set is used, otherwise every
        /// index is shifted by 7, so idx 5 reads RepLabel[5] or RepLabel[12].
        /// </summary>
        private string GetLabel(int idx)
        {
            if (gblInfo.RepLabel[7] == "")
            {
                return gblInfo.RepLabel[ idx ];
            }
            else
            {
                return gblInfo.RepLabel[idx + 7];
            }
        }

        /// <summary>
        /// An empty status cell becomes -1; any other value goes through Convert.ToInt32.
        /// </summary>
        private int MinusIfNull(object inObj)
        {
            if (inObj == null)
                return -1;
            else
                return ( Convert.ToInt32 ( inObj ));
        }

        /// <summary>
        /// Null or blank cells become the Yn0fix marker; other cells, stored as formatted text, are
        /// parsed with Convert.ToSingle under the current culture.
        /// </summary>
        private float SingleOrEmpty( object inObj )
        {
            if( inObj == null || inObj.ToString().Length == 0 )
                return Yn0fix;
            else
                return ( Convert.ToSingle( inObj ) );
        }
        #endregion
        #region CONTEXT MENU

        /// <summary>
        /// A right-click on a parameter caption opens the detail plot for that row, and a
        /// right-click on a non-empty parameter value opens the severity menu at the mouse. gRow
        /// and gCol are stored first so the detail stepping and the menu handlers act on the
        /// clicked cell.
        /// </summary>
        void fgTrend_MouseDown( object sender, MouseEventArgs e )
        {
            if( e.Button == MouseButtons.Right )
            {
                gCol = fgTrend.MouseCol;
                gRow = fgTrend.MouseRow;
                if( ( gCol == COL_DESC ) &&
                    gRow >= ROW_PARAMETER )
                {
                    PlotDetail( gRow );
                }
                else
                {

                    if( gRow >= ROW_PARAMETER && gCol >= COL_SAMPLE )
                    {
                        string value = BlankIfNull( fgTrend[gRow, gCol] );
                        if( value != "" )
                        {
                            Point pt = new Point( e.X, e.Y );
                            cmSeverity.Show( fgTrend, pt );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only under a batch-sample node, shows another sample's comment in a floating box while
        /// the mouse is over that sample's column. The selected sample, columns left of COL_SAMPLE
        /// and empty comments hide the box. Its height is (text width / box width + 1) lines: with
        /// a 760-pixel tab control the box is 680 wide, so 900 pixels of text give two lines.
        /// </summary>
        void fgTrend_MouseMove(object sender, MouseEventArgs e)
        {
            if (gblInfo.NodeType != (int)TreeNodeType.BATCHSAMPLE)
            {
                txtToolTip.Visible = false;
                txtToolTip.Text = "";
                LastTipCol = -1;
                return;
            }

            int tr = fgTrend.MouseRow;
            int tc = fgTrend.MouseCol;
            // Nothing changes while the mouse stays in the same column.
            if (tc == LastTipCol)
            {
                return;
            }

            if( ( tc < COL_SAMPLE ) || ( tc > fgTrend.Cols.Count ) || ( tr < ROW_DATE ) )
            {
                txtToolTip.Visible = false;
                txtToolTip.Text = "";
                LastTipCol = -1;
                return;
            }
            int sampleKey = (int)fgTrend.GetData( ROW_RECKEY, tc );
            if( sampleKey == gblInfo.SampleKey )
            {
                txtToolTip.Visible = false;
                txtToolTip.Text = "";
                LastTipCol = -1;
                return;
            }
            if (sampleKey != gblInfo.SampleKey)
            {
                foreach (clsSample cs in gblInfo.SampleList)
                {
                    if (cs.SampleKey == sampleKey)
                    {
                        txtToolTip.Text = cs.Comments;
                        if (cs.Comments == "")
                        {
                            txtToolTip.Visible = false;
                            LastTipCol = -1;
                            break;
                        }
                        Graphics g = Graphics.FromHwnd(this.Handle);
                        SizeF szf = g.MeasureString(cs.Comments, txtToolTip.Font);
                        g.Dispose();
                        int textLen = (int)szf.Width;
                        int toolTipWidth = tabControl.Width - 80;
                        int toolTipHeight = (textLen / toolTipWidth + 1) * (int)(szf.Height);
                        int toolTipTop = 0;
                        // The box sits 60 pixels above the mouse in rows past 8 and 60 pixels
                        // below it otherwise.
                        if (tr > 8)
                        {
                            toolTipTop = e.Y - 60;
                        }
                        else
                        {
                            toolTipTop = e.Y + 60;
                        }

                        // Short text shrinks the box to the text width plus 10 and centres it on
                        // the mouse; long text uses the full width from x = 40.
                        if (toolTipWidth > textLen)
                        {
                            toolTipWidth = textLen + 10;
                            txtToolTip.Left = e.X - toolTipWidth / 2;
                        }
                        else
                        {
                            txtToolTip.Left = 40;
                        }
                        txtToolTip.Top = toolTipTop;
                        txtToolTip.Width = toolTipWidth;
                        txtToolTip.Height = toolTipHeight;

                        txtToolTip.Visible = true;
                        break;
                    }
                }
            }
        }
        #region DETAIL PLOTS

        /// <summary>
        /// Feeds the detail overlay with one parameter row: dates and values run from the last
        /// sample column back to COL_SAMPLE, blank cells are replaced by Yn0fix, and other values
        /// keep the grid's stored text.
        /// </summary>
        void PlotDetail(int Row)
        {
            string MinDate;
            string MaxDate;

            ArrayList pDates = new ArrayList();
            ArrayList pVals = new ArrayList();

            MinDate = (fgTrend.GetData(ROW_DATE, fgTrend.Cols.Count - 1)).ToString();
            DateTime WDate1 = System.Convert.ToDateTime(MinDate);
            MaxDate = (fgTrend.GetData(ROW_DATE, COL_SAMPLE)).ToString();
            DateTime WDate2 = System.Convert.ToDateTime(MaxDate);

            string parmDesc = (fgTrend.GetData(Row, 0)).ToString();
            for (int i = fgTrend.Cols.Count - 1; i >= COL_SAMPLE; i--)
            {
                pDates.Add(fgTrend.GetData(ROW_DATE, i));
                object obj = fgTrend.GetData(Row, i);
                if (obj == null || obj.ToString().Length == 0)
                {
                    pVals.Add(Yn0fix);
                }
                else
                {
                    pVals.Add(obj);
                }

            }

            ucDetailTrend1.SetTrendInfo(parmDesc, pDates, pVals);
            ucDetailTrend1.Visible = true;
        }

        #region DETAIL EVENTS
        void ucDetailTrend1_RaiseFinish()
        {
        }
        /// <summary>
        /// Steps the detail plot to the next row, stopping at the last grid row.
        /// </summary>
        void ucDetailTrend1_RaiseDown()
        {
            if (gRow < fgTrend.Rows.Count - 1)
            {
                gRow++;
                PlotDetail(gRow);
            }
        }
        /// <summary>
        /// Steps the detail plot to the previous row, never above the first parameter row.
        /// </summary>
        void ucDetailTrend1_RaiseUp()
        {
            if (gRow > ROW_PARAMETER)
            {
                gRow--;
                PlotDetail(gRow);
            }
        }
        #endregion
        #endregion

        #region TREND NON GRID PLOTS

        /// <summary>
        /// Fills a plot grid with one 400x150 bitmap chart per fgTrend parameter whose nflg holds
        /// every bit of flag, placed left then right, two per row. Values, dates and alarm colours
        /// come from fgTrend over the sample range TrendRange gives, so the grid must already be
        /// loaded. At the end it trims the rows, resizes the columns and marks the tab loaded.
        /// </summary>
        void TrendPlots(C1FlexGrid fgPlot, Label lblAEP, int flag)
        {
            int ofsetY = 0;
            gInTrendLoad = true;
            lblAEP.Text = gblInfo.AreaID + " - " + gblInfo.AreaDesc 
                + " / " + gblInfo.EquipmentID 
                + " - " + gblInfo.EquipmentDesc
                + " / " + gblInfo.PointID 
                + " - " + gblInfo.PointDesc;
            fgPlot.Redraw = false;
            fgPlot.Clear();

            // Starts with 20 rows, room for 40 charts, before the final trim.
            fgPlot.Rows.Count = 20;

            int firstTrendRow;
            int lastTrendRow;

            
            DateTime TrendStart, TrendEnd;

            int i=0;


            gblInfo.TrendRange(ofsetY, out firstTrendRow, out lastTrendRow, out TrendStart, out TrendEnd);
            
            int ii = 0;
            int x;
            int plotCol = 0;
            string desc;
            DateTime TDatex;
            bool alignLeft = true;
            Color tmpClr;
            float[] vectorBound = new float[4];
            float [] Xn = new Single[ firstTrendRow - lastTrendRow + 1 ];
            float [] Yn = new Single[ firstTrendRow - lastTrendRow + 1 ];
            Color[] PC = new Color[ firstTrendRow - lastTrendRow + 1 ];
            for (i = ROW_PARAMETER; i < fgTrend.Rows.Count; i++)
            {
                int parm = System.Convert.ToInt32 (fgTrend.GetData(i, COL_PARM));
                x = gblInfo.gAPS[System.Convert.ToInt32(fgTrend.GetData(i, COL_PARM))].nflg & flag;
                if (x == flag)
                {
                    desc = BlankIfNull(fgTrend.GetData(i, 0));

                    vectorBound[0] = 0;
                    vectorBound[1] = 0;

                    int n = 0;
                    for (int j = firstTrendRow; j >= lastTrendRow; j--)
                    {
                        TDatex = System.Convert.ToDateTime( fgTrend.GetData( ROW_DATE, j + COL_SAMPLE ) );
                        Xn[n] = (Convert.ToSingle( TDatex.Ticks - TrendStart.Ticks ) /
                            8.64e11f);
                        Yn[n] = SingleOrEmpty(
                            fgTrend.GetData( i, j + COL_SAMPLE ) );

                        if (gblInfo.cbPlotAlarm)
                        {
                            tmpClr = fgTrend.GetCellStyleDisplay(i,
                                    j + COL_SAMPLE).BackColor;
                            if (tmpClr.Name == "Window")
                            {
                                tmpClr = Color.Green;
                            }
                            PC[n] = tmpClr;
                        }
                        n++;
                    }

                    Bitmap bitMap = new Bitmap(400, 150);
                    Graphics DrawObj = Graphics.FromImage(bitMap);
                    // Bounds are the bitmap size in twips at the graphics DPI plus padding, and
                    // DrawBar's SCALE brings them back near pixel size. At 96 DPI: 400 / 96 * 1440
                    // + 1500 = 7500, scaled to 375 wide; 150 / 96 * 1440 + 650 = 2900, scaled to
                    // 145 tall.
                    vectorBound[2] = bitMap.Width / DrawObj.DpiX * 1440 + 1500;
                    vectorBound[3] = bitMap.Height / DrawObj.DpiY * 1440 + 650;
                    DrawObj.Clear(Color.White);
                    DrawObj = DrawBar(DrawObj,
                        vectorBound, n, Xn, Yn, PC, desc, TrendStart, TrendEnd, parm,
                        32,
                        true);
                    DrawObj.Dispose();

                    // picB only carries the image into SetCellImage; each chart gets its own new
                    // bitmap.
                    picB.Image = bitMap;
                    fgPlot.SetCellImage(ii, plotCol, picB.Image);
                    if (alignLeft)
                    {
                        plotCol = 1;
                        alignLeft = false;
                    }
                    else
                    {
                        plotCol = 0;
                        ii = ii + 1;
                        alignLeft = true;
                    }
                }
            }


            // Complete rows plus one if a left-hand chart is still alone: 5 charts leave ii at 2
            // and plotCol at 1, giving 3 rows.
            fgPlot.Rows.Count = ii + plotCol;

            fgPlot.Top = lblAEP.Top + lblAEP.Height;
            fgPlot.Cols[0].Width = fgPlot.Width / 2 - 10;
            fgPlot.Cols[1].Width = fgPlot.Cols[0].Width;
            fgPlot.Rows.DefaultSize = (fgPlot.Height) / 4;
            fgPlot.Styles.Normal.ImageAlign = ImageAlignEnum.Stretch;
            // Row and Col -1 leave no cell selected over the charts.
            fgPlot.Row = -1;
            fgPlot.Col = -1;
            fgPlot.Redraw = true;
            fgPlot.Visible = true;
            gInTrendLoad = false;


            // The loaded flag is stored under the currently selected tab index.
            gTrendDataLoaded[tabControl.SelectedIndex] = true;
        }
        #endregion
        #region CONTEXT MENU EVENTS
        /// <summary>
        /// Each severity handler reads the right-clicked cell from gRow and gCol, saves the level
        /// through SetSeverity with the column's sample key and the row's parameter index, then
        /// restyles the cell. Good (1) and No Alarm (0) clear the style, while levels 2 to 5 use
        /// GetDisplayColorX, so the colour follows cb3Color.
        /// </summary>
        private void mnuPickGood_Click( object sender, EventArgs e )
        {
            int sampleKey = System.Convert.ToInt32( fgTrend[ROW_RECKEY, gCol] );
            int parmKey = System.Convert.ToInt32( fgTrend[gRow, COL_PARM] );
            gblInfo.SetSeverity( 1, sampleKey, parmKey );

            fgTrend.SetCellStyle( gRow, gCol, "" );
        }

        private void mnuPickFair_Click( object sender, EventArgs e )
        {
            int sampleKey = System.Convert.ToInt32( fgTrend[ROW_RECKEY, gCol] );
            int parmKey = System.Convert.ToInt32( fgTrend[gRow, COL_PARM] );
            gblInfo.SetSeverity( 2, sampleKey, parmKey );
            fgTrend.SetCellStyle( gRow, gCol, fgTrend.Styles[ GetDisplayColorX( 2 )] );
        }

        private void mnuPickMarinal_Click( object sender, EventArgs e )
        {
            int sampleKey = System.Convert.ToInt32( fgTrend[ROW_RECKEY, gCol] );
            int parmKey = System.Convert.ToInt32( fgTrend[gRow, COL_PARM] );
            gblInfo.SetSeverity( 3, sampleKey, parmKey );
            fgTrend.SetCellStyle( gRow, gCol, fgTrend.Styles[ GetDisplayColorX( 3 )] );
        }
            
        private void mnuPickBad_Click( object sender, EventArgs e )
        {
            int sampleKey = System.Convert.ToInt32( fgTrend[ROW_RECKEY, gCol] );
            int parmKey = System.Convert.ToInt32( fgTrend[gRow, COL_PARM] );
            gblInfo.SetSeverity( 4, sampleKey, parmKey );
            fgTrend.SetCellStyle( gRow, gCol, fgTrend.Styles[ GetDisplayColorX( 4 )] );
        }
            
        private void mnuPickExtreme_Click( object sender, EventArgs e )
        {
            int sampleKey = System.Convert.ToInt32( fgTrend[ROW_RECKEY, gCol] );
            int parmKey = System.Convert.ToInt32( fgTrend[gRow, COL_PARM] );
            gblInfo.SetSeverity( 5, sampleKey, parmKey );
            fgTrend.SetCellStyle( gRow, gCol, fgTrend.Styles[ GetDisplayColorX( 5 )] );
        }

        private void mnuPickNoAlarm_Click( object sender, EventArgs e )
        {
            int sampleKey = System.Convert.ToInt32( fgTrend[ROW_RECKEY, gCol] );
            int parmKey = System.Convert.ToInt32( fgTrend[gRow, COL_PARM] );
            gblInfo.SetSeverity( 0, sampleKey, parmKey );
            fgTrend.SetCellStyle( gRow, gCol, "" );
        }
            
        /// <summary>
        /// No Data clears the stored value through SetNoData and empties the cell's text and style.
        /// </summary>
        private void mnuPickNoData_Click( object sender, EventArgs e )
        {
            int sampleKey = System.Convert.ToInt32( fgTrend[ROW_RECKEY, gCol] );
            int parmKey = System.Convert.ToInt32( fgTrend[gRow, COL_PARM] );
            gblInfo.SetNoData( sampleKey, parmKey );
            fgTrend.SetData( gRow, gCol, "" );
            fgTrend.SetCellStyle( gRow, gCol, "" );
        }
        #endregion
        #endregion
    }
}
