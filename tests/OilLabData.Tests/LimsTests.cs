using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Xunit;

namespace OilLabData.Tests
{
	/// <summary>The LIMS tab (ucLims) on LIMS batch 100 of a database made from the template, driven as the main window drives it.</summary>
	public class LimsTests
	{
		static readonly DateTime Day = new DateTime(2026, 3, 5, 10, 15, 0);

		/// <summary>A shown ucLims on batch 100 (gblInfo's batch node fields set, UpdateTabs called), with
		/// AddToBatch and RemoveBatch handled in the plainest way: the sample added with the next lab number,
		/// or the selected batch sample taken out; then both grids are to be reloaded.</summary>
		sealed class Host : IDisposable
		{
			public readonly Form Form = new Form { Size = new Size(1000, 600) };
			public readonly ucLims Lims = new ucLims { Dock = DockStyle.Fill };
			public int Added = -1;

			public Host(TestDb db)
			{
				gblInfo.DBName = "Test";
				gblInfo.cb3Color = false;
				gblInfo.LoadAPS();
				gblInfo.BatchNum = 100;
				gblInfo.BatchType = 1;
				gblInfo.NodeType = (int)TreeNodeType.BATCH;
				Lims.AddToBatch += sk =>
				{
					int lab = Convert.ToInt32(db.Exec("SELECT MAX(LabNumber) FROM BatchInfo WHERE BatchNumber = ?", gblInfo.BatchNum)) + 1;
					db.Batch(1, Day.Date, gblInfo.BatchNum, lab, sk);
					gblInfo.ForceLIMSUpdate = true;
					Added = sk;
				};
				Lims.RemoveBatch += () =>
				{
					db.Exec("DELETE FROM BatchInfo WHERE BatchNumber = ? AND SampleKey = ?", gblInfo.BatchNum, gblInfo.SampleKey);
					gblInfo.ForceLIMSUpdate = true;
				};
				Form.Controls.Add(Lims);
				Form.Show();
				Lims.UpdateTabs(-1);
			}

			public T Get<T>(string name) where T : Control { return (T)Lims.Controls.Find(name, true)[0]; }
			public object Field(string name) { return typeof(ucLims).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Lims); }

			/// <summary>The LIMS tree's child of n whose caption starts with text, expanded.</summary>
			public TreeNode Open(TreeNodeCollection nodes, string text)
			{
				foreach (TreeNode n in nodes)
					if (n.Text.StartsWith(text))
					{
						n.Expand();
						return n;
					}
				throw new ArgumentException(text);
			}

			public void Dispose() { Form.Dispose(); }
		}

		/// <summary>Area 10 > PUMP3 > points 2 and 3; S1 (point 2), S2 (point 3) in batch 100 as lab 2 and 1, S3 (point 3) in batch 101.</summary>
		static int[] Fill(TestDb db)
		{
			int e = db.Equipment(db.Area("10", "North"), "PUMP3", "Pump");
			int p2 = db.Point(e, "2", "Gearbox"), p3 = db.Point(e, "3", "Bearing");
			int s1 = db.Sample(p2, "S1", Day), s2 = db.Sample(p3, "S2", Day.AddDays(1)), s3 = db.Sample(p3, "S3", Day.AddDays(2));
			db.Exec("UPDATE Sample SET UnitUsage = 1500, OilUsage = 250 WHERE RecKey = ?", s1);
			db.Batch(1, Day.Date, 100, 0, 0);
			db.Batch(1, Day.Date, 100, 2, s1);
			db.Batch(1, Day.Date, 100, 1, s2);
			db.Batch(1, Day.Date, 101, 1, s3);
			return new int[] { p2, p3, s1, s2, s3 };
		}

		static string Row(C1FlexGrid g, int r, int from, int to)
		{
			string s = "";
			for (int c = from; c <= to; c++)
				s += (c > from ? "|" : "") + g[r, c];
			return s;
		}

		[Fact]
		public void AssignGridListsTheBatchSamplesByLabNumber()
		{
			using (TestDb db = new TestDb())
			{
				int[] k = Fill(db);
				using (Host h = new Host(db))
				{
					C1FlexGrid g = h.Get<C1FlexGrid>("fgAssign");
					Assert.Equal(3, g.Rows.Count);
					Assert.Equal("Area|Equipment|Point|Lab #|Date|Sample ID|Unit Usage|Oil Usage|Oil Added", Row(g, 0, 1, 9));
					Assert.Equal("10|PUMP3|3|1|" + Day.AddDays(1).ToShortDateString() + "|S2|||", Row(g, 1, 1, 9));
					Assert.Equal("10|PUMP3|2|2|" + Day.ToShortDateString() + "|S1|1500|250|", Row(g, 2, 1, 9));
					Assert.Equal(k[2].ToString(), g[2, 0]);
					Assert.False(g.Cols[0].Visible);
					Assert.False(h.Get<PictureBox>("DisplayPic").Visible);

					// An import batch shows the splash picture instead.
					gblInfo.BatchType = 0;
					h.Lims.UpdateTabs(-1);
					Assert.True(h.Get<PictureBox>("DisplayPic").Visible);
				}
			}
		}

		[Fact]
		public void SamplesAreAddedRemovedAndTheirUsagesEdited()
		{
			using (TestDb db = new TestDb())
			{
				int[] k = Fill(db);
				using (Host h = new Host(db))
				{
					C1FlexGrid g = h.Get<C1FlexGrid>("fgAssign");
					TreeView tv = h.Get<TreeView>("treeView");
					Button add = h.Get<Button>("cmdAdd"), remove = h.Get<Button>("cmdRemove");
					TreeNode pump = h.Open(h.Open(h.Open(tv.Nodes, "Test").Nodes, "10 - North").Nodes, "PUMP3");

					// A node dropped on the tree's empty space below the nodes moves nothing; the selection stays.
					TreeNode selected = tv.SelectedNode;
					Point empty = tv.PointToScreen(new Point(5, tv.ClientSize.Height - 5));
					typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tv,
						new object[] { new DragEventArgs(new DataObject(pump), 0, empty.X, empty.Y, DragDropEffects.Move, DragDropEffects.Move) });
					Assert.Same(selected, tv.SelectedNode);

					// An existing sample of the LIMS tree goes in as the next lab number.
					tv.SelectedNode = h.Open(h.Open(pump.Nodes, "3 - Bearing").Nodes, Day.AddDays(2).ToShortDateString());
					Assert.True(add.Enabled);
					add.PerformClick();
					Assert.Equal(k[4], h.Added);
					Assert.Equal("3|S3", g[3, 4] + "|" + g[3, 6]);

					// On a point, a new sample is entered in the sample dialog, then added.
					TreeNode p2 = h.Open(pump.Nodes, "2 - Gearbox");
					tv.SelectedNode = p2;
					using (new DialogAnswer(f => { DialogAnswer.Fill(f, "tbSampleNum", "NEW1", "tbUnitUsage", "900"); DialogAnswer.Click(f, "OK"); }))
						add.PerformClick();
					Assert.Equal(k[0], Convert.ToInt32(db.Exec("SELECT OwnerKey FROM Sample WHERE RecKey = ?", h.Added)));
					Assert.Equal("10|PUMP3|2|4", Row(g, 4, 1, 4));
					Assert.Equal("NEW1|900||", Row(g, 4, 6, 9));
					Assert.Equal(2, p2.Nodes.Count);

					// The main tree's batch sample is taken out of the batch.
					gblInfo.NodeType = (int)TreeNodeType.BATCHSAMPLE;
					gblInfo.SampleKey = k[2];
					h.Lims.UpdateTabs(-1);
					Assert.True(remove.Enabled);
					remove.PerformClick();
					h.Lims.UpdateTabs(-1);
					Assert.Equal(4, g.Rows.Count);
					Assert.Equal("S2|S3|NEW1", g[1, 6] + "|" + g[2, 6] + "|" + g[3, 6]);

					// Usages are edited in columns 7 to 9 only; text that is not a number is put back.
					Assert.True(g.StartEdit(1, 8));
					g.Editor.Text = "320.5";
					g.FinishEdit(true);
					Assert.Equal(320.5, Convert.ToDouble(db.Exec("SELECT OilUsage FROM Sample WHERE RecKey = ?", k[3])));
					g.StartEdit(1, 8);
					g.Editor.Text = "lots";
					g.FinishEdit(true);
					Assert.Equal("320.5", g[1, 8]);
					Assert.Equal(320.5, Convert.ToDouble(db.Exec("SELECT OilUsage FROM Sample WHERE RecKey = ?", k[3])));
					Assert.False(g.StartEdit(1, 6));
				}
			}
		}

		[Fact]
		public void ManualGridShowsManualParametersWithValuesAndSeverityColours()
		{
			using (TestDb db = new TestDb())
			{
				int[] k = Fill(db);
				db.Detail(k[2], 1, 20f, 4);		// Iron is not a manual parameter
				db.Detail(k[2], 23, 0.12f, 3);
				db.Detail(k[2], 41, 14.2f, 1);
				db.Detail(k[2], 42, 1.85f, 5);
				db.Detail(k[3], 40, 45.5f, 2);
				db.Detail(k[3], 43, 7.9f, 4);
				// Listed names come first, in the file's order; a name that is no manual parameter is dropped.
				File.WriteAllLines("ManualEntryOrder.txt", new[] { "TAN", "Iron", "Water " });
				using (Host h = new Host(db))
				{
					h.Get<TabControl>("TabControl").SelectedIndex = 1;
					C1FlexGrid g = h.Get<C1FlexGrid>("fgManual");
					Assert.Equal("Lab #||TAN|Water|Viscosity 40C|Viscosity 100C|TBN", Row(g, 0, 0, 6));
					Assert.False(g.Rows[1].Visible);
					Assert.False(g.Cols[1].Visible);
					Assert.Equal("1|" + k[3] + "|||45.5||7.90", Row(g, 2, 0, 6));
					Assert.Equal("2|" + k[2] + "|1.85|.12||14.20|", Row(g, 3, 0, 6));
					// Severity 2 to 5 colour the cell (five-colour scheme); 0 and 1 keep the plain style.
					Func<int, int, Color> back = (r, c) => g.GetCellStyleDisplay(r, c).BackColor;
					Assert.Equal(Color.LightGreen, back(2, 4));
					Assert.Equal(Color.Orange, back(2, 6));
					Assert.Equal(Color.Yellow, back(3, 3));
					Assert.Equal(Color.Red, back(3, 2));
					Assert.Equal(g.Styles.Normal.BackColor, back(3, 5));

					// Another database opened: its own manual parameters only (TAN is none there).
					db.Exec("UPDATE APS SET Manual = 0 WHERE New = 42");
					gblInfo.NewLIMSDB = true;
					gblInfo.ForceLIMSUpdate = true;
					h.Lims.UpdateTabs(-1);
					Assert.Equal("Lab #||Water|Viscosity 40C|Viscosity 100C|TBN", Row(g, 0, 0, g.Cols.Count - 1));
				}
			}
		}

		[Fact]
		public void ManualValuesAndSeveritiesAreWrittenToTheSample()
		{
			using (TestDb db = new TestDb())
			{
				int[] k = Fill(db);
				db.Detail(k[3], 40, 45.5f, 2);
				using (Host h = new Host(db))
				{
					h.Get<TabControl>("TabControl").SelectedIndex = 1;
					C1FlexGrid g = h.Get<C1FlexGrid>("fgManual");
					Func<int, object> value = p => db.Exec("SELECT ItemValue FROM SampleDetails WHERE OwnerKey = ? AND ParmID = ?", k[3], p);
					// Columns: Water, Viscosity 40C, Viscosity 100C, TAN, TBN (APS order).
					g.StartEdit(2, 4);
					g.Editor.Text = "12.25";
					g.FinishEdit(true);
					Assert.Equal(12.25, Convert.ToDouble(value(41)));
					g.StartEdit(2, 3);
					g.Editor.Text = "high";
					g.FinishEdit(true);
					Assert.Equal("45.5", g[2, 3]);
					Assert.Equal(45.5, Convert.ToDouble(value(40)));

					// The severity menu on a value cell (the right-click sets the cell).
					typeof(ucLims).GetField("gRow", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(h.Lims, 2);
					typeof(ucLims).GetField("gCol", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(h.Lims, 3);
					((MenuItem)h.Field("mnuPickBad")).PerformClick();
					Assert.Equal(4, Convert.ToInt32(db.Exec("SELECT Severity FROM SampleDetails WHERE OwnerKey = ? AND ParmID = 40", k[3])));
					Assert.Equal(Color.Orange, g.GetCellStyleDisplay(2, 3).BackColor);
					((MenuItem)h.Field("mnuPickNoData")).PerformClick();
					Assert.Null(value(40));
					Assert.Equal("", g[2, 3]);
					Assert.Equal(g.Styles.Normal.BackColor, g.GetCellStyleDisplay(2, 3).BackColor);
				}
			}
		}

		[Fact]
		public void BarcodeLabelOnThePortSelectsItsPointAndAddsANewSample()
		{
			using (TestDb db = new TestDb())
			{
				int[] k = Fill(db);
				Process.Start("mkfifo", "COM2").WaitForExit();
				gblInfo.cbBcodeReader = true;
				gblInfo.Port[2] = 9;
				for (int i = 0; i < gblInfo.CFG_MAXPCPORT; i++)
					gblInfo.PortSettings[i] = "";
				try
				{
					using (Host h = new Host(db))
					{
						TreeView tv = h.Get<TreeView>("treeView");
						string selected = null;
						using (new DialogAnswer(f => { selected = tv.SelectedNode.FullPath; DialogAnswer.Click(f, "OK"); }))
						{
							using (FileStream port = new FileStream("COM2", FileMode.Open, FileAccess.Write))
							{
								byte[] label = System.Text.Encoding.ASCII.GetBytes("V:1,A:Test.10.PUMP3.3,D:3/7/2020 14:05:09\r");
								port.Write(label, 0, label.Length);
							}
							for (DateTime end = DateTime.Now.AddSeconds(20); h.Added < 0 && DateTime.Now < end; )
								Application.DoEvents();
						}
						Assert.Equal(@"Test\10 - North\PUMP3 - Pump\3 - Bearing", selected);
						Assert.Equal(k[1], ((treeNodeTag)tv.SelectedNode.Tag).dbKey);
						Assert.Equal(k[1], Convert.ToInt32(db.Exec("SELECT OwnerKey FROM Sample WHERE RecKey = ?", h.Added)));
						Assert.Equal(3, Convert.ToInt32(db.Exec("SELECT LabNumber FROM BatchInfo WHERE SampleKey = ?", h.Added)));
					}
				}
				finally
				{
					gblInfo.cbBcodeReader = false;
					gblInfo.Port[2] = 0;
				}
			}
		}
	}
}
