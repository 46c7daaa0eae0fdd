/*
 * Builds the main window and fixes the start-up order. The data directory is the current
 * directory, the settings come from OilLabData.ini in it, and then the database is opened. APS,
 * units and alarm roll-up load before any control is built. Tree levels fill lazily on expand,
 * starting from a placeholder child. Selecting a node copies its keys and its ancestors' keys into
 * gblInfo, and the shown tab then reads them through UpdateTabs(-1). LIMS batch events write
 * BatchInfo rows here, and settings are written back on closing only when gblInfo.SetupInfoChange
 * is set.
 */
using System;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Util;

namespace OilLabData
{
	/// <summary>
	/// The main window: hosts the navigation tree and the Trend, LIMS, Import and Setup tabs, loads and
	/// saves the settings in OilLabData.ini, opens the database and joins the controls' events.
	/// </summary>
	public class frmMain : Form
	{
		/// <summary>
		/// Every setting lives in this one INI section; GetBool and PutBool use it too.
		/// </summary>
		private const string SETUP = "SETUP";

		public TreeView treeView;
		public TabControl tabMain;
		public ucTrend ucTrend;
		public ucLims ucLims;
		public ucImport ucImport;
		public ucSetup ucSetup;
		private ContextMenuStrip treeMenu;
		private ToolStripMenuItem mnuNewBatch;

		public frmMain()
		{
			// The order below matters. LoadSettings needs gDataDirectory for the INI path,
			// OpenDatabase needs DBName and cbSQLServer from the settings, and the three gblInfo
			// loads run after the database open.
			gblInfo.gDataDirectory = Directory.GetCurrentDirectory();
			LoadSettings();
			OpenDatabase();
			gblInfo.LoadAPS();
			gblInfo.LoadUnits();
			gblInfo.RollUpAlarms(gblInfo.gDB);

			this.Text = "OilLabData";
			this.ClientSize = new Size(1200, 720);

			MenuStrip menu = new MenuStrip();
			ToolStripMenuItem report = new ToolStripMenuItem("&Report");
			// Print and preview pass an empty file name; only Save as PDF supplies one.
			report.DropDownItems.Add("&Print", null, delegate { ucTrend.PrintReport(gblInfo.RPT_PRINT, 0, ""); });
			report.DropDownItems.Add("Pre&view", null, delegate { ucTrend.PrintReport(gblInfo.RPT_PREVW, 0, ""); });
			report.DropDownItems.Add("&Close preview", null, delegate { ucTrend.PrintReport(gblInfo.RPT_CLOSE, 0, ""); });
			report.DropDownItems.Add("&Save as PDF...", null, new EventHandler(mnuSavePdf_Click));
			menu.Items.Add(report);

			ImageList images = new ImageList();
			// 29 blank placeholder images in the bmap layout (the art is missing).
			for (int i = 0; i < 29; i++)
				images.Images.Add(new Bitmap(16, 16));

			treeView = new TreeView();
			treeView.Dock = DockStyle.Left;
			treeView.Width = 280;
			treeView.ImageList = images;
			treeView.HideSelection = false;
			// Dragging a node starts a move, DragOver accepts a drop anywhere, and
			// treeView_DragDrop decides what the move does.
			treeView.AllowDrop = true;
			treeView.BeforeExpand += new TreeViewCancelEventHandler(treeView_BeforeExpand);
			treeView.AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);
			treeView.ItemDrag += delegate(object sender, ItemDragEventArgs e) { treeView.DoDragDrop(e.Item, DragDropEffects.Move); };
			treeView.DragOver += delegate(object sender, DragEventArgs e) { e.Effect = DragDropEffects.Move; };
			treeView.DragDrop += new DragEventHandler(treeView_DragDrop);

			treeMenu = new ContextMenuStrip();
			treeMenu.Items.Add("&Add", null, delegate { if (treeView.SelectedNode != null) treeUtils.TreeLevelAdd(treeView.SelectedNode); });
			// Edit and Delete do not test for a selection themselves; the Opening handler disables
			// them when nothing is selected or a root is selected.
			ToolStripItem mnuEdit = treeMenu.Items.Add("&Edit", null, delegate { treeUtils.TreeLevelEdit(treeView.SelectedNode); });
			ToolStripItem mnuDelete = treeMenu.Items.Add("&Delete", null, delegate { treeUtils.TreeLevelDelete(treeView.SelectedNode); });
			mnuNewBatch = new ToolStripMenuItem("&New LIMS batch", null, new EventHandler(mnuNewBatch_Click));
			treeMenu.Items.Add(mnuNewBatch);
			treeMenu.Opening += delegate(object sender, System.ComponentModel.CancelEventArgs e)
			{
				// The menu acts on the node right-clicked (Mono opens the menu before NodeMouseClick).
				TreeNode hit = treeView.GetNodeAt(treeView.PointToClient(Cursor.Position));
				if (hit != null)
					treeView.SelectedNode = hit;
				// The EMPTY placeholder of a level with no rows opens no menu.
				if (treeView.SelectedNode != null && ((treeNodeTag)treeView.SelectedNode.Tag).NodeType == TreeNodeType.DUMMY)
				{
					e.Cancel = true;
					return;
				}
				// The roots are fixed: they are neither edited nor deleted.
				mnuEdit.Enabled = mnuDelete.Enabled = treeView.SelectedNode != null && treeView.SelectedNode.Parent != null;
				// The item shows only on the LIMS batches root, the BATCHROOT whose Desc is "1".
				mnuNewBatch.Visible = IsLimsBatchRoot(treeView.SelectedNode);
			};
			treeView.ContextMenuStrip = treeMenu;

			ucTrend = new ucTrend();
			ucLims = new ucLims();
			ucImport = new ucImport();
			ucSetup = new ucSetup();
			tabMain = new TabControl();
			tabMain.Dock = DockStyle.Fill;
			AddTab("Trend", ucTrend);
			AddTab("LIMS", ucLims);
			AddTab("Import", ucImport);
			AddTab("Setup", ucSetup);
			// Read after the four pages exist, so it holds the real header height plus an 8 pixel
			// margin.
			gblInfo.tbHeight = tabMain.ItemSize.Height + 8;
			// Switching tabs refreshes the newly shown control with the current gblInfo node
			// fields.
			tabMain.SelectedIndexChanged += delegate { UpdateTabs(); };

			ucTrend.SelFromGrid += new SelFromGridDelegate(ucTrend_SelFromGrid);
			ucLims.AddToBatch += new ucLims.AddToBatchDelegate(ucLims_AddToBatch);
			ucLims.RemoveBatch += new ucLims.RemoveBatchDelegate(ucLims_RemoveBatch);

			// WinForms docks the last added control first: the menu takes the top edge, the tree
			// takes the left below it, and the tab control fills the rest.
			this.Controls.Add(tabMain);
			this.Controls.Add(treeView);
			this.Controls.Add(menu);
			this.MainMenuStrip = menu;
			this.FormClosing += new FormClosingEventHandler(frmMain_FormClosing);

			FillTree();
		}

		private void AddTab(string title, Control control)
		{
			TabPage page = new TabPage(title);
			control.Dock = DockStyle.Fill;
			page.Controls.Add(control);
			tabMain.TabPages.Add(page);
		}

		/// <summary>
		/// The indexes follow the AddTab order in the constructor (Trend 0, LIMS 1, Import 2, Setup
		/// 3), so adding or moving a tab means changing this switch too.
		/// </summary>
		private void UpdateTabs()
		{
			switch (tabMain.SelectedIndex)
			{
				case 0: ucTrend.UpdateTabs(-1); break;
				case 1: ucLims.UpdateTabs(-1); break;
				case 2: ucImport.UpdateTabs(-1); break;
				case 3: ucSetup.UpdateTabs(-1); break;
			}
		}

		#region Settings and database

		/// <summary>
		/// A missing key, or a missing file, yields the default given here, and booleans are stored
		/// as "1" or "0". LastXSamples and the ports go through Convert.ToInt32, which throws on
		/// text that is not a number.
		/// </summary>
		private void LoadSettings()
		{
			Config.INI ini = new Config.INI(gblInfo.gDataDirectory + "\\OilLabData.ini");
			gblInfo.DBName = ini.GetPrivateProfileString(SETUP, "DBName", "OilLabData");
			gblInfo.LIMS = GetBool(ini, "LIMS", true);
			gblInfo.EnableRMS = GetBool(ini, "EnableRMS", false);
			gblInfo.cbHasDBLevel = GetBool(ini, "cbHasDBLevel", false);
			gblInfo.cbBcodeReader = GetBool(ini, "cbBcodeReader", false);
			gblInfo.cbSQLServer = GetBool(ini, "cbSQLServer", false);
			gblInfo.rbModeWindows = GetBool(ini, "rbModeWindows", true);
			gblInfo.ServerName = ini.GetPrivateProfileString(SETUP, "ServerName", "");
			gblInfo.UserName = ini.GetPrivateProfileString(SETUP, "UserName", "");
			string password = ini.GetPrivateProfileString(SETUP, "PassWord", "");
			// An empty stored value means no password and skips Decrypt. Otherwise the stored text
			// is turned back into bytes and decrypted, the reverse of what SaveSettings writes.
			gblInfo.PassWord = password == "" ? "" : Utilities.Decrypt(Utilities.StringToByteArray(password));
			gblInfo.cb3Color = GetBool(ini, "cb3Color", false);
			gblInfo.rbLastXSamples = GetBool(ini, "rbLastXSamples", true);
			gblInfo.LastXSamples = Convert.ToInt32(ini.GetPrivateProfileString(SETUP, "LastXSamples", "10"));
			gblInfo.rbSinceDate = GetBool(ini, "rbSinceDate", false);
			// Defaults to one year before today, as a short date in the current culture.
			gblInfo.SinceDate = ini.GetPrivateProfileString(SETUP, "SinceDate", DateTime.Today.AddYears(-1).ToShortDateString());
			gblInfo.cbDispSev = GetBool(ini, "cbDispSev", true);
			gblInfo.cbPlotAlarm = GetBool(ini, "cbPlotAlarm", false);
			gblInfo.cbLargeLogo = GetBool(ini, "cbLargeLogo", false);
			gblInfo.cbNewISO = GetBool(ini, "cbNewISO", false);
			gblInfo.cbCsiTvector = GetBool(ini, "cbCsiTvector", false);
			gblInfo.cbReportStyle = GetBool(ini, "cbReportStyle", false);
			gblInfo.cbReportStyle3 = GetBool(ini, "cbReportStyle3", false);
			gblInfo.cbDisplayUnits = GetBool(ini, "cbDisplayUnits", false);
			gblInfo.cbDisplayRef = GetBool(ini, "cbDisplayRef", false);
			gblInfo.lblPrinter = ini.GetPrivateProfileString(SETUP, "lblPrinter", "");
			gblInfo.CustID = ini.GetPrivateProfileString(SETUP, "CustID", "");
			string[] sevDesc = { "Good", "Fair", "Marginal", "Bad", "Extreme" };
			// Defaults are taken by position, "Good" for index 0 up to "Extreme" for index 4.
			for (int i = 0; i < gblInfo.gSevDesc.Length; i++)
				gblInfo.gSevDesc[i] = ini.GetPrivateProfileString(SETUP, "gSevDesc" + i, sevDesc[i]);
			for (int i = 0; i < gblInfo.RepLabel.Length; i++)
				gblInfo.RepLabel[i] = ini.GetPrivateProfileString(SETUP, "RepLabel" + i, "");
			for (int i = 0; i < gblInfo.cbBarcode.Length; i++)
				gblInfo.cbBarcode[i] = GetBool(ini, "cbBarcode" + i, false);
			for (int i = 0; i < gblInfo.OilLabel.Length; i++)
				gblInfo.OilLabel[i] = ini.GetPrivateProfileString(SETUP, "OilLabel" + i, "0");
			// This loop runs to CFG_MAXPCPORT rather than an array length, and it fills Port and
			// PortSettings together.
			for (int i = 0; i < gblInfo.CFG_MAXPCPORT; i++)
			{
				gblInfo.Port[i] = Convert.ToInt32(ini.GetPrivateProfileString(SETUP, "Port" + i, "0"));
				gblInfo.PortSettings[i] = ini.GetPrivateProfileString(SETUP, "PortSettings" + i, "");
			}
		}

		/// <summary>
		/// Writes every key back, and each write rereads and rewrites the whole INI file. Other
		/// sections and keys in the file are kept. The change flag is cleared once all keys are
		/// written.
		/// </summary>
		private void SaveSettings()
		{
			Config.INI ini = new Config.INI(gblInfo.gDataDirectory + "\\OilLabData.ini");
			ini.WritePrivateProfileString(SETUP, "DBName", gblInfo.DBName);
			PutBool(ini, "LIMS", gblInfo.LIMS);
			PutBool(ini, "EnableRMS", gblInfo.EnableRMS);
			PutBool(ini, "cbHasDBLevel", gblInfo.cbHasDBLevel);
			PutBool(ini, "cbBcodeReader", gblInfo.cbBcodeReader);
			PutBool(ini, "cbSQLServer", gblInfo.cbSQLServer);
			PutBool(ini, "rbModeWindows", gblInfo.rbModeWindows);
			ini.WritePrivateProfileString(SETUP, "ServerName", gblInfo.ServerName);
			ini.WritePrivateProfileString(SETUP, "UserName", gblInfo.UserName);
			ini.WritePrivateProfileString(SETUP, "PassWord", gblInfo.PassWord == "" ? "" : Utilities.ByteArrayToString(Utilities.Encrypt(gblInfo.PassWord)));
			PutBool(ini, "cb3Color", gblInfo.cb3Color);
			PutBool(ini, "rbLastXSamples", gblInfo.rbLastXSamples);
			ini.WritePrivateProfileString(SETUP, "LastXSamples", gblInfo.LastXSamples.ToString());
			PutBool(ini, "rbSinceDate", gblInfo.rbSinceDate);
			ini.WritePrivateProfileString(SETUP, "SinceDate", gblInfo.SinceDate);
			PutBool(ini, "cbDispSev", gblInfo.cbDispSev);
			PutBool(ini, "cbPlotAlarm", gblInfo.cbPlotAlarm);
			PutBool(ini, "cbLargeLogo", gblInfo.cbLargeLogo);
			PutBool(ini, "cbNewISO", gblInfo.cbNewISO);
			PutBool(ini, "cbCsiTvector", gblInfo.cbCsiTvector);
			PutBool(ini, "cbReportStyle", gblInfo.cbReportStyle);
			PutBool(ini, "cbReportStyle3", gblInfo.cbReportStyle3);
			PutBool(ini, "cbDisplayUnits", gblInfo.cbDisplayUnits);
			PutBool(ini, "cbDisplayRef", gblInfo.cbDisplayRef);
			ini.WritePrivateProfileString(SETUP, "lblPrinter", gblInfo.lblPrinter);
			ini.WritePrivateProfileString(SETUP, "CustID", gblInfo.CustID);
			for (int i = 0; i < gblInfo.gSevDesc.Length; i++)
				ini.WritePrivateProfileString(SETUP, "gSevDesc" + i, gblInfo.gSevDesc[i]);
			for (int i = 0; i < gblInfo.RepLabel.Length; i++)
				ini.WritePrivateProfileString(SETUP, "RepLabel" + i, gblInfo.RepLabel[i]);
			for (int i = 0; i < gblInfo.cbBarcode.Length; i++)
				PutBool(ini, "cbBarcode" + i, gblInfo.cbBarcode[i]);
			for (int i = 0; i < gblInfo.OilLabel.Length; i++)
				ini.WritePrivateProfileString(SETUP, "OilLabel" + i, gblInfo.OilLabel[i]);
			for (int i = 0; i < gblInfo.CFG_MAXPCPORT; i++)
			{
				ini.WritePrivateProfileString(SETUP, "Port" + i, gblInfo.Port[i].ToString());
				ini.WritePrivateProfileString(SETUP, "PortSettings" + i, gblInfo.PortSettings[i]);
			}
			// Close has nothing to release, because each INI call already finished its file
			// access.
			ini.Close();
			gblInfo.SetupInfoChange = false;
		}

		/// <summary>
		/// Only the exact text "1" reads as true; any other stored text, such as "true" or "yes",
		/// reads as false.
		/// </summary>
		private static bool GetBool(Config.INI ini, string key, bool defaultValue)
		{
			return ini.GetPrivateProfileString(SETUP, key, defaultValue ? "1" : "0") == "1";
		}

		private static void PutBool(Config.INI ini, string key, bool value)
		{
			ini.WritePrivateProfileString(SETUP, key, value ? "1" : "0");
		}

		/// <summary>
		/// Opens gblInfo.gDB on the DBName database; a missing Access database is first copied from the
		/// template OilLabData.tpl.
		/// </summary>
		private void OpenDatabase()
		{
			string dbName = gblInfo.DBName;
			// For SQL Server, DBName is passed on as it is. For Access it becomes the path of
			// DBName.mdb in the data directory.
			if (!gblInfo.cbSQLServer)
			{
				dbName = gblInfo.gDataDirectory + "\\" + gblInfo.DBName + ".mdb";
				if (!File.Exists(dbName))
					File.Copy(gblInfo.gDataDirectory + "\\OilLabData.tpl", dbName);
			}
			gblInfo.gDB.ConnectionString = gblInfo.GetDBConnectionString(dbName);
			try
			{
				gblInfo.gDB.Open();
			}
			catch (Exception e)
			{
				// A failed open is only reported, and construction goes on with gDB not open.
				MessageBox.Show("Failed to Open " + dbName + "\r\n" + e.Message);
			}
		}

		private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (gblInfo.SetupInfoChange)
				SaveSettings();
		}

		#endregion

		#region Tree

		/// <summary>
		/// The tag Desc of the batch roots, "0" for import and "1" for LIMS, is the batch type that
		/// treeView_AfterSelect reads from the first comma field.
		/// </summary>
		private void FillTree()
		{
			treeView.Nodes.Clear();
			if (gblInfo.cbHasDBLevel)
				AddRoot("Databases", new treeNodeTag(TreeNodeType.SQLROOT, -1, -1, "", ""), 0);
			else
				AddRoot(gblInfo.DBName, new treeNodeTag(TreeNodeType.DBROOT, -1, -1, "", gblInfo.DBName), 0);
			AddRoot("Import batches", new treeNodeTag(TreeNodeType.BATCHROOT, -1, -1, "", "0"), (int)bmap.YEAR);
			AddRoot("LIMS batches", new treeNodeTag(TreeNodeType.BATCHROOT, -1, -1, "", "1"), (int)bmap.YEAR);
			AddRoot("Action", new treeNodeTag(TreeNodeType.ACTIONROOT, -1, -1, "", ""), (int)bmap.SAMPLE);
		}

		private void AddRoot(string caption, treeNodeTag tag, int image)
		{
			TreeNode node = treeView.Nodes.Add(caption);
			node.Tag = tag;
			node.ImageIndex = image;
			node.SelectedImageIndex = image;
			// The placeholder child gives the root an expand sign before any rows are loaded, so
			// the first expand reaches BeforeExpand.
			treeUtils.AddDummy(node);
		}

		private void treeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			// Each tag type calls the treeUtils loader for the level below it. Types not listed
			// here, such as SAMPLE and BATCHSAMPLE, load nothing.
			switch (((treeNodeTag)e.Node.Tag).NodeType)
			{
				case TreeNodeType.SQLROOT: treeUtils.TreeAddDB(e.Node); break;
				case TreeNodeType.DBROOT: treeUtils.TreeAddArea(e.Node); break;
				case TreeNodeType.AREA: treeUtils.TreeAddEquipment(e.Node); break;
				case TreeNodeType.EQUIPMENT: treeUtils.TreeAddPoint(e.Node); break;
				case TreeNodeType.POINT: treeUtils.TreeAddSample(e.Node); break;
				case TreeNodeType.BATCHROOT: treeUtils.TreeAddYear(e.Node); break;
				case TreeNodeType.BATCHYEAR: treeUtils.TreeAddMonth(e.Node); break;
				case TreeNodeType.BATCHMONTH: treeUtils.TreeAddDay(e.Node); break;
				case TreeNodeType.BATCHDAY: treeUtils.TreeAddBatch(e.Node); break;
				case TreeNodeType.BATCH: treeUtils.TreeAddBatchSample(e.Node); break;
				case TreeNodeType.ACTIONROOT: treeUtils.TreeAddAction(e.Node); break;
			}
			// An empty level keeps a placeholder so that it can still be expanded (and reloaded) later.
			if (e.Node.Nodes.Count == 0)
				treeUtils.AddDummy(e.Node);
		}

		/// <summary>
		/// Sets gblInfo's node fields from the selected node and its ancestors, then updates the shown tab.
		/// </summary>
		private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			treeNodeTag tag = (treeNodeTag)e.Node.Tag;
			gblInfo.NodeType = (int)tag.NodeType;
			gblInfo.NodeDesc = tag.Desc;
			// The keys are reset first so that no key from a deeper earlier selection is kept. For
			// example, selecting an area leaves EquipmentKey and PointKey at -1 and SampleKey at
			// 0. DbKey is not reset, so it keeps its last value when no DBROOT lies above the
			// node.
			gblInfo.AreaKey = gblInfo.EquipmentKey = gblInfo.PointKey = -1;
			gblInfo.SampleKey = 0;
			gblInfo.RefId = -1;
			for (TreeNode node = e.Node; node != null; node = node.Parent)
			{
				treeNodeTag t = (treeNodeTag)node.Tag;
				switch (t.NodeType)
				{
					case TreeNodeType.DBROOT:
						gblInfo.DbKey = t.dbKey;
						break;
					case TreeNodeType.AREA:
						gblInfo.AreaKey = t.dbKey; gblInfo.AreaID = t.ID; gblInfo.AreaDesc = t.Desc;
						break;
					case TreeNodeType.EQUIPMENT:
						gblInfo.EquipmentKey = t.dbKey; gblInfo.EquipmentID = t.ID; gblInfo.EquipmentDesc = t.Desc;
						break;
					case TreeNodeType.POINT:
						gblInfo.PointKey = t.dbKey; gblInfo.PointID = t.ID; gblInfo.PointDesc = t.Desc; gblInfo.RefId = t.RefId;
						break;
					case TreeNodeType.SAMPLE:
					case TreeNodeType.ACTIONSAMPLE:
						gblInfo.SampleKey = t.dbKey;
						break;
				}
			}
			// Batch levels carry "type,year,month,day,batch,sample key,lab number" in Desc.
			string[] parts = tag.Desc.Split(',');
			// This takes every TreeNodeType whose value lies from BATCHROOT to BATCHSAMPLE. For
			// example, a BATCH node whose fifth field is "300" sets BatchNum to 300, and a
			// BATCHSAMPLE also takes its sample key from the sixth field.
			if (tag.NodeType >= TreeNodeType.BATCHROOT && tag.NodeType <= TreeNodeType.BATCHSAMPLE)
				gblInfo.BatchType = Convert.ToInt32(parts[0]);
			if (tag.NodeType == TreeNodeType.BATCH || tag.NodeType == TreeNodeType.BATCHSAMPLE)
				gblInfo.BatchNum = Convert.ToInt32(parts[4]);
			if (tag.NodeType == TreeNodeType.BATCHSAMPLE)
				gblInfo.SampleKey = Convert.ToInt32(parts[5]);
			// Batch and action samples sit outside the area, equipment and point chain, so their
			// point comes from the Sample row's OwnerKey. If no row matches, ExecuteScalar gives
			// null and Convert.ToInt32 turns it into 0.
			if (tag.NodeType == TreeNodeType.BATCHSAMPLE || tag.NodeType == TreeNodeType.ACTIONSAMPLE)
			{
				OleDbCommand cmd = new OleDbCommand("SELECT OwnerKey FROM Sample WHERE RecKey = ?", gblInfo.gDB);
				cmd.Parameters.Add("@RecKey", OleDbType.Integer).Value = gblInfo.SampleKey;
				gblInfo.PointKey = Convert.ToInt32(cmd.ExecuteScalar());
				gblInfo.LoadAEPdesc(gblInfo.PointKey);
			}
			UpdateTabs();
		}

		private void treeView_DragDrop(object sender, DragEventArgs e)
		{
			TreeNode source = (TreeNode)e.Data.GetData(typeof(TreeNode));
			TreeNode target = treeView.GetNodeAt(treeView.PointToClient(new Point(e.X, e.Y)));
			if (source == null || target == null || source == target)
				return;
			// The old parent is saved before the move so that it can get a placeholder if the move
			// leaves it empty. Dropping on the node itself, or on empty space, does nothing.
			TreeNode parent = source.Parent;
			treeUtils.TreeDragDrop(target, source);
			// A level left empty keeps a placeholder so that it can still be expanded (and reloaded) later.
			if (parent != null && parent.Nodes.Count == 0)
				treeUtils.AddDummy(parent);
		}

		private static bool IsLimsBatchRoot(TreeNode node)
		{
			return node != null && ((treeNodeTag)node.Tag).NodeType == TreeNodeType.BATCHROOT && ((treeNodeTag)node.Tag).Desc == "1";
		}

		#endregion

		#region Batches and events of the tabs

		/// <summary>
		/// Opens a new LIMS batch: reserves the next number from NextBatch and writes the batch's opening
		/// BatchInfo row (LabNumber = batch number, SampleKey 0), as the import does for its batches.
		/// </summary>
		private void mnuNewBatch_Click(object sender, EventArgs e)
		{
			// Row ID 1 of NextBatch holds the next number, which is advanced by 100 before the
			// batch row is written. For example, a stored 300 gives this batch 300 and leaves 400
			// for the next one.
			OleDbCommand cmd = new OleDbCommand("SELECT BatchNumber FROM NextBatch WHERE ID = ?", gblInfo.gDB);
			cmd.Parameters.Add("@ID", OleDbType.Integer).Value = 1;
			int batch = Convert.ToInt32(cmd.ExecuteScalar());
			cmd = new OleDbCommand("UPDATE NextBatch SET BatchNumber = ? WHERE ID = ?", gblInfo.gDB);
			cmd.Parameters.Add("@BatchNumber", OleDbType.Integer).Value = batch + 100;
			cmd.Parameters.Add("@ID", OleDbType.Integer).Value = 1;
			cmd.ExecuteNonQuery();
			// The opening row uses the batch number as its lab number, so the first sample added
			// later gets batch + 1 from ucLims_AddToBatch.
			InsertBatchRow(batch, DateTime.Today, batch, 0);
			gblInfo.BatchNum = batch;
			gblInfo.BatchType = 1;
			// The selected node is the LIMS root, because the menu item shows only there.
			// Collapsing it, adding a fresh placeholder and expanding it runs BeforeExpand again,
			// so the root's years reload.
			TreeNode root = treeView.SelectedNode;
			root.Collapse();
			treeUtils.AddDummy(root);
			root.Expand();
		}

		private void InsertBatchRow(int batch, DateTime batchDate, int labNumber, int sampleKey)
		{
			// OleDb matches ? placeholders by position and not by name, so the Add calls below
			// must keep the column order. With a database level, OwnerKey ties the row to
			// gblInfo.DbKey. BatchType is always 1, the LIMS type.
			string sql = gblInfo.cbHasDBLevel
				? "INSERT INTO BatchInfo (BatchType, BatchDate, BatchNumber, LabNumber, SampleKey, OwnerKey) VALUES (?,?,?,?,?,?)"
				: "INSERT INTO BatchInfo (BatchType, BatchDate, BatchNumber, LabNumber, SampleKey) VALUES (?,?,?,?,?)";
			OleDbCommand cmd = new OleDbCommand(sql, gblInfo.gDB);
			cmd.Parameters.Add("@BatchType", OleDbType.Integer).Value = 1;
			cmd.Parameters.Add("@BatchDate", OleDbType.DBDate).Value = batchDate;
			cmd.Parameters.Add("@BatchNumber", OleDbType.Integer).Value = batch;
			cmd.Parameters.Add("@LabNumber", OleDbType.Integer).Value = labNumber;
			cmd.Parameters.Add("@SampleKey", OleDbType.Integer).Value = sampleKey;
			if (gblInfo.cbHasDBLevel)
				cmd.Parameters.Add("@OwnerKey", OleDbType.Integer).Value = gblInfo.DbKey;
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Adds the sample to the current LIMS batch with the batch's next lab number.
		/// </summary>
		private void ucLims_AddToBatch(int SampleKey)
		{
			// An aggregate query without GROUP BY always returns one row, so the single Read is
			// enough. For example, lab numbers 300, 301 and 302 give 303. With no rows, MAX is
			// null, so the lab number falls back to BatchNum and the date to today.
			OleDbCommand cmd = new OleDbCommand("SELECT Max(LabNumber) AS MaxLab, Min(BatchDate) AS FirstDate FROM BatchInfo WHERE BatchNumber = ?", gblInfo.gDB);
			cmd.Parameters.Add("@BatchNumber", OleDbType.Integer).Value = gblInfo.BatchNum;
			OleDbDataReader dr = cmd.ExecuteReader();
			dr.Read();
			int labNumber = dr.IsDBNull(0) ? gblInfo.BatchNum : dr.GetInt32(0);
			DateTime batchDate = dr.IsDBNull(1) ? DateTime.Today : dr.GetDateTime(1);
			dr.Close();
			// The new row reuses the batch's earliest date, so all rows of one batch share that
			// date.
			InsertBatchRow(gblInfo.BatchNum, batchDate, labNumber + 1, SampleKey);
			gblInfo.ForceLIMSUpdate = true;
			RefreshBatchNode();
		}

		/// <summary>
		/// Takes the selected batch sample out of its batch.
		/// </summary>
		private void ucLims_RemoveBatch()
		{
			// This deletes every row pairing the selected sample with the current batch.
			OleDbCommand cmd = new OleDbCommand("DELETE FROM BatchInfo WHERE BatchNumber = ? AND SampleKey = ?", gblInfo.gDB);
			cmd.Parameters.Add("@BatchNumber", OleDbType.Integer).Value = gblInfo.BatchNum;
			cmd.Parameters.Add("@SampleKey", OleDbType.Integer).Value = gblInfo.SampleKey;
			cmd.ExecuteNonQuery();
			gblInfo.ForceLIMSUpdate = true;
			// The selection moves up to the batch node before the reload. Setting it runs
			// AfterSelect, which resets SampleKey to 0.
			if (treeView.SelectedNode != null && ((treeNodeTag)treeView.SelectedNode.Tag).NodeType == TreeNodeType.BATCHSAMPLE)
				treeView.SelectedNode = treeView.SelectedNode.Parent;
			RefreshBatchNode();
		}

		/// <summary>
		/// Reloads the samples of the selected batch node (or of the batch of the selected sample).
		/// </summary>
		private void RefreshBatchNode()
		{
			TreeNode node = treeView.SelectedNode;
			if (node != null && ((treeNodeTag)node.Tag).NodeType == TreeNodeType.BATCHSAMPLE)
				node = node.Parent;
			// Only an expanded batch node is reloaded here; a collapsed one reloads through
			// BeforeExpand when it is next opened.
			if (node != null && ((treeNodeTag)node.Tag).NodeType == TreeNodeType.BATCH && node.IsExpanded)
				treeUtils.TreeAddBatchSample(node);
			UpdateTabs();
		}

		/// <summary>
		/// Selects the sample picked in the trend grid under the selected point.
		/// </summary>
		private void ucTrend_SelFromGrid(int SampleKey)
		{
			// This works only from a point node or one of its samples; any other selection ignores
			// the pick.
			TreeNode node = treeView.SelectedNode;
			if (node == null)
				return;
			if (((treeNodeTag)node.Tag).NodeType == TreeNodeType.SAMPLE)
				node = node.Parent;
			if (((treeNodeTag)node.Tag).NodeType != TreeNodeType.POINT)
				return;
			// The first expand loads the point's samples through BeforeExpand. Selecting the
			// matching child then runs AfterSelect, and if no sample matches the key, the
			// selection stays as it was.
			node.Expand();
			foreach (TreeNode child in node.Nodes)
				if (((treeNodeTag)child.Tag).NodeType == TreeNodeType.SAMPLE && ((treeNodeTag)child.Tag).dbKey == SampleKey)
					treeView.SelectedNode = child;
		}

		private void mnuSavePdf_Click(object sender, EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "PDF files (*.pdf)|*.pdf";
			// Cancelling the dialog leaves the report untouched.
			if (dlg.ShowDialog() == DialogResult.OK)
				ucTrend.PrintReport(gblInfo.RPT_SAVE, 0, dlg.FileName);
		}

		#endregion
	}
}
