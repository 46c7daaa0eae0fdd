/*
 * Drives the main window through its real startup, against the data directory and database that
 * TestDb sets up. The tests check four things: settings saved on close and read back by the next
 * window, a missing database made from the template, tree selection filling the gblInfo keys, and
 * LIMS batch numbering. They also cover the tree's menu and drag handling. Open closes the shared
 * connection before each window, Call reaches private handlers by reflection, and Child expands a
 * node before searching it. gblInfo is static and shared across tests, so each test puts back the
 * fields it changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Xunit;

namespace OilLabData.Tests
{
	/// <summary>
	/// The main window as Program.Main creates it, shown in a data directory made by the test (TestDb, whose
	/// Test.mdb the settings name).
	/// </summary>
	public class MainWindowTests
	{
		/// <summary>
		/// Builds and shows a new frmMain, so its startup code runs just as it does at program
		/// start.
		/// </summary>
		internal static frmMain Open()
		{
			// The shared gDB connection is closed first, so the new window starts from a closed
			// connection rather than one left by an earlier window or by the test setup.
			gblInfo.gDB.Close();
			frmMain main = new frmMain();
			main.Show();
			return main;
		}

		/// <summary>
		/// Invokes a non-public instance method by name. An unknown name gives a null MethodInfo
		/// and so a NullReferenceException. An exception thrown inside the handler arrives wrapped
		/// in a TargetInvocationException.
		/// </summary>
		static void Call(object o, string method, params object[] args)
		{
			o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
		}

		/// <summary>
		/// Expands the node before searching, since the tree can hold only a placeholder until
		/// expanded. Captions must match exactly, the first match wins, and a missing child throws.
		/// </summary>
		internal static TreeNode Child(TreeNode node, string caption)
		{
			node.Expand();
			foreach (TreeNode child in node.Nodes)
				if (child.Text == caption)
					return child;
			throw new Exception(caption + " not under " + node.Text);
		}

		[Fact]
		public void SettingsChangedInOneWindowAreReadBackByTheNext()
		{
			using (TestDb db = new TestDb())
			{
				File.WriteAllText("OilLabData.ini", "[IMPORT]\r\nIMPORT FILE=lab.dat\r\n[SETUP]\r\nDBName=Test\r\n");
				frmMain main = Open();
				Assert.Equal("Test", gblInfo.DBName);
				Assert.False(gblInfo.cb3Color);
				gblInfo.cb3Color = true;
				gblInfo.LastXSamples = 7;
				gblInfo.PassWord = "s3cret";
				gblInfo.gSevDesc[2] = "Watch";
				// Marks the settings as changed, so closing the window saves them.
				gblInfo.SetupInfoChange = true;
				main.Close();

				// The settings file keeps the IMPORT key it did not write, and the password is not
				// stored as plain text.
				string ini = File.ReadAllText("OilLabData.ini");
				Assert.Contains("IMPORT FILE=lab.dat", ini);
				Assert.DoesNotContain("s3cret", ini);
				// The fields are cleared so that the values checked after the second Open can only
				// come from what was saved.
				gblInfo.cb3Color = false;
				gblInfo.LastXSamples = 0;
				gblInfo.PassWord = "";
				gblInfo.gSevDesc[2] = "";
				main = Open();
				Assert.True(gblInfo.cb3Color);
				Assert.Equal(7, gblInfo.LastXSamples);
				Assert.Equal("s3cret", gblInfo.PassWord);
				Assert.Equal("Watch", gblInfo.gSevDesc[2]);
				main.Close();
				// Restored because later tests read these shared fields.
				gblInfo.cb3Color = false;
				gblInfo.PassWord = "";
			}
		}

		[Fact]
		public void AMissingDatabaseIsMadeFromTheTemplate()
		{
			using (TestDb db = new TestDb())
			{
				// No settings file is written here, so the window falls back to the OilLabData
				// database, creates it, and captions the root node with that name.
				frmMain main = Open();
				Assert.True(File.Exists("OilLabData.mdb"));
				Assert.Equal("OilLabData", main.treeView.Nodes[0].Text);
				main.Close();
			}
		}

		[Fact]
		public void SelectingAPointSetsTheKeysAndLoadsTheTrendTab()
		{
			using (TestDb db = new TestDb())
			{
				File.WriteAllText("OilLabData.ini", "[SETUP]\r\nDBName=Test\r\n");
				int area = db.Area("A1", "North");
				int equipment = db.Equipment(area, "PUMP1", "Feed pump");
				int point = db.Point(equipment, "P1", "Bearing");
				int sample = db.Sample(point, "S1", new DateTime(2026, 3, 5));
				db.Detail(sample, 1, 12.5f);
				frmMain main = Open();

				TreeNode pointNode = Child(Child(Child(main.treeView.Nodes[0], "A1 - North"), "PUMP1 - Feed pump"), "P1 - Bearing");
				// Selecting a point fills the area, equipment and point keys and IDs, and resets
				// SampleKey to 0. It also loads the trend grid, whose cell at row 1, column 2
				// holds the sample ID.
				main.treeView.SelectedNode = pointNode;
				Assert.Equal((int)TreeNodeType.POINT, gblInfo.NodeType);
				Assert.Equal(new object[] { area, "A1", equipment, "PUMP1", point, "P1", 0 },
					new object[] { gblInfo.AreaKey, gblInfo.AreaID, gblInfo.EquipmentKey, gblInfo.EquipmentID, gblInfo.PointKey, gblInfo.PointID, gblInfo.SampleKey });
				C1FlexGrid grid = (C1FlexGrid)typeof(ucTrend).GetField("fgTrend", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main.ucTrend);
				Assert.Equal("S1", grid[1, 2]);

				// Sample nodes are captioned "date - sample ID". Selecting one sets SampleKey and
				// keeps the point's key.
				main.treeView.SelectedNode = Child(pointNode, new DateTime(2026, 3, 5).ToShortDateString() + " - S1");
				Assert.Equal(sample, gblInfo.SampleKey);
				Assert.Equal(point, gblInfo.PointKey);
				main.Close();
			}
		}

		[Fact]
		public void ANewLimsBatchTakesSamplesWithTheNextLabNumberAndGivesThemBack()
		{
			using (TestDb db = new TestDb())
			{
				File.WriteAllText("OilLabData.ini", "[SETUP]\r\nDBName=Test\r\n");
				int point = db.Point(db.Equipment(db.Area("A1", "North"), "PUMP1", "Feed pump"), "P1", "Bearing");
				int s1 = db.Sample(point, "S1", DateTime.Today);
				int s2 = db.Sample(point, "S2", DateTime.Today);
				frmMain main = Open();

				// Nodes[2] is the LIMS root.
				main.treeView.SelectedNode = main.treeView.Nodes[2];
				Call(main, "mnuNewBatch_Click", null, EventArgs.Empty);
				// The new batch takes number 100, and the stored next batch number becomes 200.
				Assert.Equal(200, (int)db.Exec("SELECT BatchNumber FROM NextBatch WHERE ID=1"));
				Assert.Equal(100, gblInfo.BatchNum);
				Call(main, "ucLims_AddToBatch", s1);
				Call(main, "ucLims_AddToBatch", s2);
				// In this run, lab numbers follow on from the batch number: S1 gets 101 and S2
				// gets 102.
				Assert.Equal(101, (int)db.Exec("SELECT LabNumber FROM BatchInfo WHERE SampleKey=?", s1));
				Assert.Equal(102, (int)db.Exec("SELECT LabNumber FROM BatchInfo WHERE SampleKey=?", s2));

				// Batches sit under year, invariant-culture month abbreviation and day, and each
				// batch sample is captioned "lab number - sample ID".
				TreeNode batch = Child(Child(Child(Child(main.treeView.Nodes[2], DateTime.Today.Year.ToString()),
					DateTime.Today.ToString("MMM", System.Globalization.CultureInfo.InvariantCulture)), DateTime.Today.Day.ToString()), "100");
				main.treeView.SelectedNode = Child(batch, "101 - S1");
				Assert.Equal(new[] { 1, 100, s1 }, new[] { gblInfo.BatchType, gblInfo.BatchNum, gblInfo.SampleKey });
				Call(main, "ucLims_RemoveBatch");
				// After the removal, one sample row remains in batch 100 and one child node
				// remains under the batch.
				Assert.Equal(1, (int)db.Exec("SELECT COUNT(*) FROM BatchInfo WHERE BatchNumber=100 AND SampleKey>0"));
				Assert.Single(batch.Nodes);
				main.Close();
			}
		}
			[Fact]
		public void TheTreeMenuTakesTheNodeUnderThePointerAndALevelEmptiedByADragStaysExpandable()
		{
			using (TestDb db = new TestDb())
			{
				File.WriteAllText("OilLabData.ini", "[SETUP]\r\nDBName=Test\r\n");
				int area = db.Area("A1", "North");
				db.Point(db.Equipment(area, "PUMP1", "Feed pump"), "P1", "Bearing");
				int spare = db.Equipment(area, "PUMP2", "Spare pump");
				frmMain main = Open();

				// Mono opens the menu before the click selects the node: the menu takes the node under the pointer.
				TreeNode lims = main.treeView.Nodes[2];
				// The pointer is placed 2 pixels inside the LIMS node's bounds, because the menu
				// reads Cursor.Position to find its node.
				Cursor.Position = main.treeView.PointToScreen(new Point(lims.Bounds.X + 2, lims.Bounds.Y + 2));
				// OnOpening is raised directly, so the menu's node handling runs without the menu
				// being shown.
				typeof(ToolStripDropDown).GetMethod("OnOpening", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main.treeView.ContextMenuStrip, new object[] { new CancelEventArgs() });
				Assert.Same(lims, main.treeView.SelectedNode);
				Assert.True(main.treeView.ContextMenuStrip.Items[3].Available);

				// Moving the only point away leaves a placeholder, so the equipment still expands (and shows a new point).
				TreeNode areaNode = Child(main.treeView.Nodes[0], "A1 - North");
				TreeNode pump1 = Child(areaNode, "PUMP1 - Feed pump"), pump2 = Child(areaNode, "PUMP2 - Spare pump");
				TreeNode p1 = Child(pump1, "P1 - Bearing");
				Point to = main.treeView.PointToScreen(new Point(pump2.Bounds.X + 2, pump2.Bounds.Y + 2));
				using (new DialogAnswer(f => DialogAnswer.Click(f, "OK")))
					Call(main, "treeView_DragDrop", main.treeView, new DragEventArgs(new DataObject(p1), 0, to.X, to.Y, DragDropEffects.Move, DragDropEffects.Move));
				Assert.Equal(spare, Convert.ToInt32(db.Exec("SELECT OwnerKey FROM Point")));
				Assert.Equal(TreeNodeType.DUMMY, ((treeNodeTag)pump1.Nodes[0].Tag).NodeType);
				main.Close();
			}
		}
	}
}
