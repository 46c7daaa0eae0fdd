/*
 * Drives the navigation tree's fill, add, edit, delete and drag-and-drop through treeUtils against
 * the template database that TestDb copies for each test. Each test builds the main window's tree
 * with Tree, adds its own root nodes with Root, and expands them with Open so the window's
 * BeforeExpand handler fills the next level from rows seeded by Fill or by inline SQL. Dialogs and
 * message boxes are answered by DialogAnswer handlers, taken in the order they are passed, and
 * their titles and texts are recorded in Shown as title|text for the asserts.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace OilLabData.Tests
{
	/// <summary>treeUtils filling and editing the navigation tree on a database made from the template.</summary>
	public class TreeUtilsTests
	{
		/// <summary>
		/// Has a time of day; captions are compared through Date, which drops it, while the batch
		/// rows use Day.Date.
		/// </summary>
		static readonly DateTime Day = new DateTime(2026, 3, 5, 10, 15, 0);

		/// <summary>The main window's tree (its BeforeExpand calls the matching treeUtils.TreeAdd*), on Test.mdb, roots cleared.</summary>
		static TreeView Tree()
		{
			// Written with a relative path, so it lands in the test's own directory, which TestDb
			// made the working directory.
			System.IO.File.WriteAllText("OilLabData.ini", "[SETUP]\r\nDBName=Test\r\n");
			gblInfo.gDB.Close();
			// Only the tree is kept; clearing its roots lets each test add exactly the roots it
			// checks.
			TreeView tv = new frmMain().treeView;
			tv.Nodes.Clear();
			return tv;
		}

		/// <summary>
		/// Roots carry owner key -1 and an empty ID; the dummy child is what lets the first Expand
		/// raise BeforeExpand and fill the real children.
		/// </summary>
		static TreeNode Root(TreeView tv, TreeNodeType type, int key, string desc)
		{
			TreeNode n = tv.Nodes.Add(desc);
			n.Tag = new treeNodeTag(type, key, -1, "", desc);
			treeUtils.AddDummy(n);
			return n;
		}

		/// <summary>
		/// Collapsing first makes Expand raise BeforeExpand again, so a node already opened is read
		/// afresh from the database.
		/// </summary>
		static TreeNode Open(TreeNode n) { n.Collapse(); n.Expand(); return n; }

		static treeNodeTag Tag(TreeNode n) { return (treeNodeTag)n.Tag; }

		/// <summary>
		/// Checks a node's caption, tag type, key and description, and that its normal and selected
		/// images are the same index.
		/// </summary>
		static void Node(TreeNode n, string text, TreeNodeType type, int key, string desc, int image)
		{
			Assert.Equal(text, n.Text);
			Assert.Equal(type, Tag(n).NodeType);
			Assert.Equal(key, Tag(n).dbKey);
			Assert.Equal(desc, Tag(n).Desc);
			Assert.Equal(image, n.ImageIndex);
			Assert.Equal(image, n.SelectedImageIndex);
		}

		/// <summary>
		/// Uses the current culture's short date, as the captions do, so the expected texts hold
		/// under any culture.
		/// </summary>
		static string Date(DateTime d) { return d.ToShortDateString(); }

		/// <summary>Area A1 > PUMP1 > P1 with samples S1, S2; import batch 101 (S1, S2) and LIMS batch 102 (S1); S2 flagged.</summary>
		static int[] Fill(TestDb db)
		{
			// Keys come back as k[0..5] = A1, B2, PUMP1, P1, S1, S2. The alarm values set below
			// pick the image offset checked later: unset gives 0, alarm 0 gives 1, 10 gives 2, 30
			// gives 3, 50 gives 4 and 75 gives 5.
			int a1 = db.Area("A1", "North"), a2 = db.Area("B2", "South");
			int e1 = db.Equipment(a1, "PUMP1", "Pump");
			int p1 = db.Point(e1, "P1", "Bearing");
			int s1 = db.Sample(p1, "S1", Day, 10), s2 = db.Sample(p1, "S2", Day.AddDays(7), 50);
			db.Exec("UPDATE Area SET Alarm = 30 WHERE RecKey = ?", a1);
			db.Exec("UPDATE Equipment SET Alarm = 0 WHERE RecKey = ?", e1);
			db.Exec("UPDATE Point SET Alarm = 75 WHERE RecKey = ?", p1);
			db.Exec("UPDATE Sample SET Marked = 2 WHERE RecKey = ?", s2);
			// The opening row of batch 101 has lab number 0 and sample key 0; S2's row is added
			// before S1's, so the batch's sample order can only come from the lab numbers.
			db.Batch(0, Day.Date, 101, 0, 0);
			db.Batch(0, Day.Date, 101, 2, s2);
			db.Batch(0, Day.Date, 101, 1, s1);
			// A LIMS batch (type 1) two months later, so its month differs from the import
			// batch's.
			db.Batch(1, Day.Date.AddMonths(2), 102, 1, s1);
			return new int[] { a1, a2, e1, p1, s1, s2 };
		}

		[Fact]
		public void BrowseFillsEachLevelWithCaptionKeyPathAndAlarmImage()
		{
			using (TestDb db = new TestDb())
			{
				TreeView tv = Tree();
				int[] k = Fill(db);
				// The reference oil key set on P1 must come back in the point node's tag as RefId.
				db.Exec("INSERT INTO RefOil (Description) VALUES ('Oil A')");
				int refOil = (int)db.Exec("SELECT MAX(RecKey) FROM RefOil");
				db.Exec("UPDATE Point SET RefId = ? WHERE RecKey = ?", refOil, k[3]);

				// Database > areas (by ID) > equipment > point > samples (newest first); images 1/7/13/19 + alarm level.
				TreeNode areas = Open(Root(tv, TreeNodeType.DBROOT, -1, "Test"));
				// Areas come sorted by ID; B2, whose alarm is never set, gets the bare area image
				// 1.
				Assert.Equal(2, areas.Nodes.Count);
				Node(areas.Nodes[0], "A1 - North", TreeNodeType.AREA, k[0], "North", 1 + 3);
				Node(areas.Nodes[1], "B2 - South", TreeNodeType.AREA, k[1], "South", 1 + 0);
				Assert.Equal("A1", Tag(areas.Nodes[0]).ID);
				// An area not yet opened holds only its dummy child.
				Assert.Equal(TreeNodeType.DUMMY, Tag(areas.Nodes[1].Nodes[0]).NodeType);
				TreeNode equipment = Open(areas.Nodes[0]);
				Node(equipment.Nodes[0], "PUMP1 - Pump", TreeNodeType.EQUIPMENT, k[2], "Pump", 7 + 1);
				Assert.Equal(k[0], Tag(equipment.Nodes[0]).OwnerKey);
				TreeNode points = Open(equipment.Nodes[0]);
				Node(points.Nodes[0], "P1 - Bearing", TreeNodeType.POINT, k[3], "Bearing", 13 + 5);
				Assert.Equal(refOil, Tag(points.Nodes[0]).RefId);
				TreeNode samples = Open(points.Nodes[0]);
				Assert.Equal(2, samples.Nodes.Count);
				// S2, seven days newer, sorts above S1; its alarm 50 gives 19 + 4.
				Node(samples.Nodes[0], Date(Day.AddDays(7)) + " - S2", TreeNodeType.SAMPLE, k[5], "S2", 19 + 4);
				Node(samples.Nodes[1], Date(Day) + " - S1", TreeNodeType.SAMPLE, k[4], "S1", 19 + 2);
				// A sample's tag ID is its date text, and sample nodes get no dummy, so they
				// cannot be expanded.
				Assert.Equal(Date(Day), Tag(samples.Nodes[1]).ID);
				Assert.Empty(samples.Nodes[1].Nodes);

				// Import batches > year > month > day > batch > samples by lab number; the opening row (SampleKey 0) gives none.
				TreeNode years = Open(Root(tv, TreeNodeType.BATCHROOT, -1, "0"));
				// The root's description "0" is the batch type; each level appends its part to the
				// comma path in Desc and keeps the number itself in dbKey, with images 25 to 28 by
				// level.
				Node(years.Nodes[0], "2026", TreeNodeType.BATCHYEAR, 2026, "0,2026", 25);
				TreeNode months = Open(years.Nodes[0]);
				Assert.Single(months.Nodes);
				Node(months.Nodes[0], "Mar", TreeNodeType.BATCHMONTH, 3, "0,2026,3", 26);
				TreeNode days = Open(months.Nodes[0]);
				Node(days.Nodes[0], "5", TreeNodeType.BATCHDAY, 5, "0,2026,3,5", 27);
				TreeNode batches = Open(days.Nodes[0]);
				Node(batches.Nodes[0], "101", TreeNodeType.BATCH, 101, "0,2026,3,5,101", 28);
				TreeNode inBatch = Open(batches.Nodes[0]);
				Assert.Equal(2, inBatch.Nodes.Count);
				// Batch samples carry key 0; the path ends with the sample's key and its lab
				// number, and the caption starts with the lab number.
				Node(inBatch.Nodes[0], "1 - S1", TreeNodeType.BATCHSAMPLE, 0, "0,2026,3,5,101," + k[4] + ",1", 19 + 2);
				Node(inBatch.Nodes[1], "2 - S2", TreeNodeType.BATCHSAMPLE, 0, "0,2026,3,5,101," + k[5] + ",2", 19 + 4);

				// LIMS batches are their own type; SQL Server's date parts are read as Int32.
				try
				{
					// gblInfo is static, so the finally puts the flag back before the action root
					// below is filled on the Jet path.
					gblInfo.cbSQLServer = true;
					// Root "1" lists LIMS batches; its first year node is opened to reach the
					// month of batch 102.
					TreeNode lims = Open(Open(Root(tv, TreeNodeType.BATCHROOT, -1, "1")).Nodes[0]);
					Node(lims.Nodes[0], "May", TreeNodeType.BATCHMONTH, 5, "1,2026,5", 26);
					Assert.Equal("5", Open(lims.Nodes[0]).Nodes[0].Text);
				}
				finally { gblInfo.cbSQLServer = false; }

				// Only a sample with Marked set is listed, here S2 with Marked 2.
				TreeNode action = Open(Root(tv, TreeNodeType.ACTIONROOT, -1, "Action"));
				Assert.Single(action.Nodes);
				Node(action.Nodes[0], Date(Day.AddDays(7)) + " - S2", TreeNodeType.ACTIONSAMPLE, k[5], "S2", 19 + 4);
			}
		}

		[Fact]
		public void DatabaseLevelListsDatabasesByNameAndTheirOwnAreas()
		{
			using (TestDb db = new TestDb())
			{
				// 'Zeta ' gets key 1 and Alpha key 2; the asserts below expect the trailing space
				// trimmed and the nodes sorted by name.
				db.Exec("INSERT INTO Databases (Description) VALUES ('Zeta '), ('Alpha')");
				// Owner key 2 ties this area to Alpha; the area from db.Area sets no owner, so
				// Alpha lists only X1.
				db.Exec("INSERT INTO Area (OwnerKey, ID, Description) VALUES (2, 'X1', 'Alpha area')");
				db.Area("A1", "Root area");
				TreeNode dbs = Open(Root(Tree(), TreeNodeType.SQLROOT, -1, "Server"));
				Assert.Equal(2, dbs.Nodes.Count);
				Node(dbs.Nodes[0], "Alpha", TreeNodeType.DBROOT, 2, "Alpha", 0);
				Node(dbs.Nodes[1], "Zeta", TreeNodeType.DBROOT, 1, "Zeta", 0);
				TreeNode areas = Open(dbs.Nodes[0]);
				Assert.Single(areas.Nodes);
				Assert.Equal("X1 - Alpha area", areas.Nodes[0].Text);

				// An area added under a database is that database's: an ID used outside it is no duplicate.
				using (DialogAnswer d = new DialogAnswer(Enter("tbID", "A1", "tbDesc", "Alpha one")))
					treeUtils.TreeLevelAdd(areas);
				// The new area sorts before X1, and an A1 already existing outside Alpha did not
				// block it.
				Assert.Equal("A1 - Alpha one", areas.Nodes[0].Text);
				Assert.Equal(2, areas.Nodes.Count);
			}
		}

		/// <summary>
		/// Builds a handler that fills controls given as name, text pairs and then presses OK.
		/// </summary>
		static Action<Form> Enter(params string[] nameText)
		{
			return f => { DialogAnswer.Fill(f, nameText); DialogAnswer.Click(f, "OK"); };
		}

		/// <summary>
		/// Presses OK only; used to dismiss message boxes.
		/// </summary>
		static Action<Form> Ok = f => DialogAnswer.Click(f, "OK");

		[Fact]
		public void AddAreaEquipmentAndPointFromTheDialogRefusingADuplicateId()
		{
			using (TestDb db = new TestDb())
			{
				// Oil B gets RefId 1 and Oil A RefId 2, in insertion order.
				db.Exec("INSERT INTO RefOil (Description) VALUES ('Oil B'), ('Oil A')");
				TreeNode root = Root(Tree(), TreeNodeType.DBROOT, -1, "Test");
				string[] refItems = null;
				// Answers in order: the first Add Area dialog, the second with the same ID, then
				// the duplicate message box, whose empty title shows as the leading |.
				using (DialogAnswer d = new DialogAnswer(Enter("tbID", "A1", "tbDesc", "North"), Enter("tbID", "A1", "tbDesc", "Again"), Ok))
				{
					treeUtils.TreeLevelAdd(root);
					treeUtils.TreeLevelAdd(root);
					Assert.Equal(new[] { "Add Area", "Add Area", "|Failed to Add: A1 - Again\r\nDuplicate ID." }, d.Shown);
				}
				Assert.Single(root.Nodes);
				Assert.Equal("A1 - North", root.Nodes[0].Text);

				TreeNode area = root.Nodes[0];
				using (DialogAnswer d = new DialogAnswer(Enter("tbID", "PUMP1", "tbDesc", "Pump")))
					treeUtils.TreeLevelAdd(area);
				Assert.Equal("PUMP1 - Pump", area.Nodes[0].Text);

				TreeNode equipment = area.Nodes[0];
				// Copies the reference oil list as the dialog shows it before filling the point's
				// fields and choosing Oil B.
				Action<Form> point = f =>
				{
					ComboBox refOil = (ComboBox)f.Controls.Find("lbRefOil", true)[0];
					refItems = new string[refOil.Items.Count];
					refOil.Items.CopyTo(refItems, 0);
					Enter("tbID", "P1", "tbDesc", "Bearing", "tbUnitID", "A1.PUMP1.P1", "lbRefOil", "Oil B")(f);
				};
				// Cancel adds nothing.
				using (DialogAnswer d = new DialogAnswer(f => DialogAnswer.Click(f, "Cancel"), point))
				{
					treeUtils.TreeLevelAdd(equipment);
					// After the cancelled dialog the equipment still holds only its dummy.
					Assert.Equal(TreeNodeType.DUMMY, Tag(equipment.Nodes[0]).NodeType);
					treeUtils.TreeLevelAdd(equipment);
				}
				// The list is sorted by description with No Reference first, whatever the table
				// order.
				Assert.Equal(new[] { "No Reference", "Oil A", "Oil B" }, refItems);
				Assert.Equal("P1 - Bearing", equipment.Nodes[0].Text);
				// RefId 1 is Oil B, the item chosen in the dialog.
				Assert.Equal(1, Tag(equipment.Nodes[0]).RefId);
				Assert.Equal("A1.PUMP1.P1", db.Exec("SELECT UnitID FROM Point"));

				// Text typed into the reference oil box that is no item means no reference.
				using (DialogAnswer d = new DialogAnswer(Enter("tbID", "P2", "tbDesc", "Spare", "lbRefOil", "Oil Z")))
					treeUtils.TreeLevelAdd(equipment);
				Assert.Equal(-1, Tag(equipment.Nodes[1]).RefId);
			}
		}

		[Fact]
		public void EditAreaPointAndSampleShowsTheRecordAndWritesItBack()
		{
			using (TestDb db = new TestDb())
			{
				TreeView tv = Tree();
				int[] k = Fill(db);
				db.Exec("INSERT INTO RefOil (Description) VALUES ('Oil A'), ('Oil B')");
				db.Exec("UPDATE Point SET UnitID = 'U1', RefId = 2 WHERE RecKey = ?", k[3]);
				db.Exec("UPDATE Sample SET UnitUsage = 1500, OilAdded = 2.5 WHERE RecKey = ?", k[4]);
				TreeNode areas = Open(Root(tv, TreeNodeType.DBROOT, -1, "Test"));
				string shown = null;

				// Area: an ID another area has is refused; a new ID and description are saved and shown.
				using (DialogAnswer d = new DialogAnswer(Enter("tbID", "B2"), Ok, f => { shown = DialogAnswer.Text(f, "tbID") + "/" + DialogAnswer.Text(f, "tbDesc"); Enter("tbID", "C3", "tbDesc", "East")(f); }))
				{
					treeUtils.TreeLevelEdit(areas.Nodes[0]);
					treeUtils.TreeLevelEdit(areas.Nodes[0]);
					// The refusal message joins the typed ID with the unchanged description.
					Assert.Equal("|Failed to Edit: B2 - North\r\nDuplicate ID.", d.Shown[1]);
				}
				// The second dialog still opened with A1/North, so the refused edit wrote nothing.
				Assert.Equal("A1/North", shown);
				Assert.Equal("B2 - South", areas.Nodes[0].Text);
				// After the save the areas resort by ID, moving C3 below B2.
				Assert.Equal("C3 - East", areas.Nodes[1].Text);

				// Point: opens with its unit and reference oil; a 32-character description is kept whole.
				TreeNode points = Open(Open(areas.Nodes[1]).Nodes[0]);
				string desc = new string('d', 32);
				using (DialogAnswer d = new DialogAnswer(f => { shown = DialogAnswer.Text(f, "tbUnitID") + "/" + DialogAnswer.Text(f, "lbRefOil"); Enter("tbDesc", desc, "lbRefOil", "Oil A")(f); }))
					treeUtils.TreeLevelEdit(points.Nodes[0]);
				// RefId 2 is Oil B, the second oil inserted above.
				Assert.Equal("U1/Oil B", shown);
				Assert.Equal("P1 - " + desc, points.Nodes[0].Text);
				Assert.Equal(1, Tag(points.Nodes[0]).RefId);

				// Cleared here so the final assert shows the sample edit set it.
				gblInfo.ReReadTrend = false;
				// Sample: its own form, usages not entered (-1) left blank; what is typed is saved.
				TreeNode samples = Open(points.Nodes[0]);
				using (DialogAnswer d = new DialogAnswer(f =>
				{
					shown = string.Join("/", DialogAnswer.Text(f, "tbDate"), DialogAnswer.Text(f, "tbSampleNum"), DialogAnswer.Text(f, "tbUnitUsage"), DialogAnswer.Text(f, "tbOilUsage"), DialogAnswer.Text(f, "tbOilAdded"));
					Enter("tbDate", Date(Day.AddDays(1)), "tbSampleNum", "S1B", "tbOilUsage", "200")(f);
				}))
					treeUtils.TreeLevelEdit(samples.Nodes[1]);
				// OilUsage was never set and shows blank, unlike UnitUsage 1500 and OilAdded 2.5.
				Assert.Equal(Date(Day) + "/S1/1500//2.5", shown);
				Assert.Equal(Date(Day.AddDays(1)) + " - S1B", samples.Nodes[1].Text);
				Assert.Equal(200.0, Convert.ToDouble(db.Exec("SELECT OilUsage FROM Sample WHERE RecKey = ?", k[4])));
				// A field left as shown keeps its stored value.
				Assert.Equal(1500.0, Convert.ToDouble(db.Exec("SELECT UnitUsage FROM Sample WHERE RecKey = ?", k[4])));
				Assert.True(gblInfo.ReReadTrend);
			}
		}

		[Fact]
		public void DeleteAfterConfirmingRemovesTheRecordOrBatchRows()
		{
			using (TestDb db = new TestDb())
			{
				TreeView tv = Tree();
				int[] k = Fill(db);
				// Four opens reach P1's samples: database, area A1, PUMP1, P1.
				TreeNode samples = Open(Open(Open(Open(Root(tv, TreeNodeType.DBROOT, -1, "Test")).Nodes[0]).Nodes[0]).Nodes[0]);
				// Five opens reach batch 101's samples: import root, year, month, day, batch.
				TreeNode batch = Open(Open(Open(Open(Open(Root(tv, TreeNodeType.BATCHROOT, -1, "0")).Nodes[0]).Nodes[0]).Nodes[0]).Nodes[0]);
				TreeNode action = Open(Root(tv, TreeNodeType.ACTIONROOT, -1, "Action"));
				Func<string, object> count = sql => db.Exec("SELECT COUNT(*) FROM " + sql);

				// Handlers in order: confirm the action delete, cancel the first S2 delete,
				// confirm the second, confirm the batch sample delete.
				using (DialogAnswer d = new DialogAnswer(Ok, f => DialogAnswer.Click(f, "Cancel"), Ok, Ok))
				{
					// An action sample is unflagged (the selected sample, gblInfo.SampleKey), not deleted.
					gblInfo.SampleKey = k[5];
					treeUtils.TreeLevelDelete(action.Nodes[0]);
					// Marked goes from 2 to 1 and the row stays.
					Assert.Equal(1, Convert.ToInt32(db.Exec("SELECT Marked FROM Sample WHERE RecKey = ?", k[5])));
					// The action root is left with only a dummy child.
					Assert.Equal(TreeNodeType.DUMMY, Tag(action.Nodes[0]).NodeType);

					treeUtils.TreeLevelDelete(samples.Nodes[0]);
					Assert.Equal(2, samples.Nodes.Count);
					treeUtils.TreeLevelDelete(samples.Nodes[0]);
					// Shown[1] is the cancelled confirmation; deleting through Nodes[0] a second
					// time finds S2 still first.
					Assert.Equal("Confirm Delete|Are you sure you want to delete " + Date(Day.AddDays(7)) + " - S2", d.Shown[1]);
					Assert.Single(samples.Nodes);
					Assert.Equal(1, count("Sample"));

					// A batch sample takes only its own row out of the batch.
					treeUtils.TreeLevelDelete(batch.Nodes[1]);
					Assert.Single(batch.Nodes);
					Assert.Equal(3, count("BatchInfo"));
				}

				// Each date level deletes the batch rows of its type under its path (a batch: its number that day).
				TreeNode years = batch.Parent.Parent.Parent.Parent;
				TreeNode[] levels = { batch, batch.Parent, batch.Parent.Parent, years.Nodes[0] };
				// Extra import batches: 103 the same day, 104 the next day, 105 the next month,
				// 106 the next year.
				db.Batch(0, Day.Date, 103, 1, k[4]);
				db.Batch(0, Day.Date.AddDays(1), 104, 1, k[4]);
				db.Batch(0, Day.Date.AddMonths(1), 105, 1, k[4]);
				db.Batch(0, Day.Date.AddYears(1), 106, 1, k[4]);
				// From 7 rows: batch 101 takes its opening and S1 rows (5), the day takes 103 (4),
				// the month 104 (3), the year 105 (2), leaving 106 and LIMS batch 102.
				int[] left = { 5, 4, 3, 2 };
				for (int i = 0; i < levels.Length; i++)
					using (DialogAnswer d = new DialogAnswer(Ok))
					{
						treeUtils.TreeLevelDelete(levels[i]);
						Assert.Equal(left[i], count("BatchInfo"));
					}
				// The LIMS row survived the year delete though it falls in the same year, since
				// only type 0 rows were removed.
				Assert.Equal(1, count("BatchInfo WHERE BatchType = 1"));
				// The years list was refilled and holds only batch 106's year.
				Assert.Single(years.Nodes);
				Assert.Equal("2027", years.Nodes[0].Text);
			}
		}

		[Fact]
		public void DragMovesARecordOnlyOntoAParentOfTheLevelAbove()
		{
			using (TestDb db = new TestDb())
			{
				TreeView tv = Tree();
				int[] k = Fill(db);
				TreeNode areas = Open(Root(tv, TreeNodeType.DBROOT, -1, "Test"));
				TreeNode pump = Open(areas.Nodes[0]).Nodes[0];
				// Cancel answers the first move question and OK the second.
				using (DialogAnswer d = new DialogAnswer(f => DialogAnswer.Click(f, "Cancel"), Ok))
				{
					// A point dropped on an area is refused without asking.
					treeUtils.TreeDragDrop(areas.Nodes[1], Open(pump).Nodes[0]);
					Assert.Empty(d.Shown);
					treeUtils.TreeDragDrop(areas.Nodes[1], pump);
					// The cancelled move leaves PUMP1 under A1.
					Assert.Single(areas.Nodes[0].Nodes);
					treeUtils.TreeDragDrop(areas.Nodes[1], pump);
					Assert.Equal("|Are you sure you want to move PUMP1 - Pump to B2 - South?", d.Shown[1]);
				}
				Assert.Empty(areas.Nodes[0].Nodes);
				// The move rewrites the equipment's OwnerKey to B2's key.
				Assert.Equal(k[1], db.Exec("SELECT OwnerKey FROM Equipment WHERE RecKey = ?", k[2]));
				Assert.Equal("PUMP1 - Pump", Open(areas.Nodes[1]).Nodes[0].Text);
			}
		}
	}
}
