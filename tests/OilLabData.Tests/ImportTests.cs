/*
 * Runs ucImport end to end as a user would. ImportTab hosts the control on a shown form, types the
 * file name, picks the target, clicks Start and reads the log grid row by row. Each test builds a
 * fresh TestDb, gives points the UnitIDs the file uses and writes a file from the Head, Pump and
 * Fan constants. It then checks both the log lines and what LoadSampleInfo reads back. Export
 * tests drive the second tab the same way, then either import the result back or count the lines
 * written.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Xunit;

namespace OilLabData.Tests
{
	/// <summary>The Import tab as a user runs it: ucImport on a form, its file box, combo boxes and buttons.</summary>
	sealed class ImportTab : IDisposable
	{
		readonly Form form = new Form();
		public readonly ucImport Import = new ucImport();

		public ImportTab()
		{
			form.Controls.Add(Import);
			form.Show();
			// Lets pending messages run so the shown form and its controls exist before a test
			// sets them.
			Application.DoEvents();
		}

		/// <summary>
		/// Searches child controls recursively by name and casts the first match to T. A missing
		/// name or a wrong type throws instead of returning null.
		/// </summary>
		public T Find<T>(string name) where T : Control { return (T)Import.Controls.Find(name, true)[0]; }

		public List<string> Run(string file, int into = 0)
		{
			Find<TextBox>("tbImportFileName").Text = file;
			Find<ComboBox>("cbImportInto").SelectedIndex = into;
			Find<Button>("cmdStart").PerformClick();
			// Only the import log, fgLog_0, is returned here; the export tests read fgLog_1
			// through Log.
			return Log("fgLog_0");
		}

		public List<string> Log(string grid)
		{
			C1FlexGrid g = Find<C1FlexGrid>(grid);
			List<string> lines = new List<string>();
			// Stops at the first empty cell in column 0, so only the lines the run wrote are
			// returned.
			for (int r = 0; r < g.Rows.Count && g.GetData(r, 0) != null; r++)
				lines.Add(g.GetData(r, 0).ToString());
			return lines;
		}

		public void Dispose() { form.Dispose(); }
	}

	public class ImportTests
	{
		// Levels N,A,B,C,D,E are severities 0..5; "12.5,C" is 12.5 at severity 3.
		const string Head = "FILEREV: 1.04\nLEVEL00: N\nLEVEL0: A\nLEVEL1: B\nLEVEL2: C\nLEVEL3: D\nLEVEL4: E\n";
		/// <summary>
		/// Pump gives overall 30, wear 10, contamination 10 and chemistry 30. It also has CU
		/// without a level, 1500 unit hours and a comment.
		/// </summary>
		const string Pump = "UNITID: U-PUMP\nSAMPLEID: S1\nTAKEDATE: 3/15/2026\nTAKETIME: 10:30:45\nOVERSTAT: 30\nWEARSTAT: 10\n" +
			"CONTSTAT: 10\nCHEMSTAT: 30\nFE: 12.5,C\nCU: 4\nUNITTIME: 1500\nCOMMENTS: Check filter\n";
		/// <summary>
		/// Fan gives only the overall oil rating OILOVER 55 and SI at level D, which is severity 4.
		/// </summary>
		const string Fan = "UNITID: U-FAN\nSAMPLEID: S2\nTAKEDATE: 3/16/2026\nTAKETIME: 8:00:00\nOILOVER: 55\nSI: 20,D\n";

		static int[] Points(TestDb db)
		{
			// One area and one equipment holding two points, whose UnitIDs are what the file's
			// UNITID lines are matched against.
			int eq = db.Equipment(db.Area("A1", "North"), "PUMP01", "Feed pump");
			int pump = db.Point(eq, "P1", "Bearing"), fan = db.Point(eq, "P2", "Fan");
			db.Exec("UPDATE Point SET UnitID = ? WHERE RecKey = ?", "U-PUMP", pump);
			db.Exec("UPDATE Point SET UnitID = ? WHERE RecKey = ?", "U-FAN", fan);
			return new[] { pump, fan };
		}

		static clsSample Only(int point)
		{
			gblInfo.LoadSampleInfo(point);
			// Fails unless the point has exactly one sample.
			Assert.Single(gblInfo.SampleList);
			return (clsSample)gblInfo.SampleList[0];
		}

		static void AssertImported(TestDb db, int[] pt, List<string> log)
		{
			Assert.Contains("2 of 2 samples successfully imported", log);
			clsSample s = Only(pt[0]);
			Assert.Equal(new DateTime(2026, 3, 15, 10, 30, 45), s.SampleDate);
			Assert.Equal("S1", s.SampleID);
			// The status lines map in order: OVERSTAT 30 to Alarm, WEARSTAT 10, CONTSTAT 10 and
			// CHEMSTAT 30.
			Assert.Equal(new[] { 30, 10, 10, 30 }, new[] { s.Alarm, s.WearSev, s.ContamSev, s.ChemSev });
			Assert.Equal(1500f, s.UnitUsage);
			Assert.Equal("Check filter", s.Comments);
			// Unit hours live in the sample, not as a detail row.
			Assert.Equal(new[] { 1, 2 }, s.ParmID.Take(s.NumParms));
			Assert.Equal(new[] { 12.5f, 4f }, s.ItemValue.Take(2));
			Assert.Equal(new byte[] { 3, 0 }, s.Severity.Take(2));
			// No triage levels: the overall oil rating fills all four.
			s = Only(pt[1]);
			Assert.Equal(new[] { 55, 55, 55, 55 }, new[] { s.Alarm, s.WearSev, s.ContamSev, s.ChemSev });
			Assert.Equal(new byte[] { 4 }, s.Severity.Take(s.NumParms));
			// One import batch from NextBatch: its opening row, then a lab number per sample; NextBatch moves on 100.
			Assert.Equal(3, Convert.ToInt32(db.Exec("SELECT COUNT(*) FROM BatchInfo WHERE BatchType = 0 AND BatchNumber = 100")));
			// Fan, the second sample in the file, gets lab number 102.
			Assert.Equal(102, Convert.ToInt32(db.Exec("SELECT LabNumber FROM BatchInfo WHERE SampleKey = ?", s.SampleKey)));
			Assert.Equal(200, Convert.ToInt32(db.Exec("SELECT BatchNumber FROM NextBatch WHERE ID = 1")));
		}

		[Fact]
		public void GenericFileAndItsZipImportByUnitIdIntoPointsWithSeveritiesAndBatch()
		{
			using (TestDb db = new TestDb())
			using (ImportTab tab = new ImportTab())
			{
				int[] pt = Points(db);
				File.WriteAllText("lab1.dat", Head + Pump + Fan);
				AssertImported(db, pt, tab.Run(db.Dir + "\\lab1.dat"));
			}
			using (TestDb db = new TestDb())
			using (ImportTab tab = new ImportTab())
			{
				int[] pt = Points(db);
				Directory.CreateDirectory("in");
				File.WriteAllText("lab2.dat", Head + Pump + Fan);
				using (ZipArchive z = ZipFile.Open("in/lab2.zip", ZipArchiveMode.Create))
					z.CreateEntryFromFile("lab2.dat", "lab2.dat");
				// Only the zip is left, so the import has to extract lab2.dat itself.
				File.Delete("lab2.dat");
				// "Current Database" is <DBName>.mdb of the data directory. The entry extracted beside the zip is
				// read and then deleted there.
				gblInfo.DBName = "Test";
				AssertImported(db, pt, tab.Run(Path.Combine(db.Dir, "in", "lab2.zip"), 1));
				Assert.False(File.Exists(Path.Combine(db.Dir, "in", "lab2.dat")));
				// A file of the entry's name that was beside the zip already is the user's and stays.
				File.WriteAllText(Path.Combine(db.Dir, "in", "lab2.dat"), Head + Pump + Fan);
				// The same zip is run again while a lab2.dat already sits beside it.
				tab.Run(Path.Combine(db.Dir, "in", "lab2.zip"), 1);
				Assert.True(File.Exists(Path.Combine(db.Dir, "in", "lab2.dat")));
			}
			using (TestDb db = new TestDb())
			using (ImportTab tab = new ImportTab())
			{
				// Revision 1.02 gives the ratings as level text, also where the decimal separator is a comma.
				int[] pt = Points(db);
				// Letters replace the numbers: C for 30, B for 10 and D for 55. Through the LEVEL
				// lines these are severities 3, 2 and 4, which LSEVtoRTVS turns back into 30, 10
				// and 55, so the same assertions hold.
				File.WriteAllText("lab3.dat", Head.Replace("1.04", "1.02") + Pump.Replace("STAT: 30", "STAT: C").Replace("STAT: 10", "STAT: B") + Fan.Replace("55", "D"));
				CultureInfo culture = Thread.CurrentThread.CurrentCulture;
				// German culture makes the comma the decimal separator. The culture is restored in
				// finally because later tests run on this thread.
				Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
				try { AssertImported(db, pt, tab.Run("lab3.dat")); }
				finally { Thread.CurrentThread.CurrentCulture = culture; }
			}
		}

		[Fact]
		public void LogReportsBadRevisionUnknownKeywordAndUnitIds()
		{
			using (TestDb db = new TestDb())
			using (ImportTab tab = new ImportTab())
			{
				int[] pt = Points(db);
				File.WriteAllText("bad.dat", Head.Replace("1.04", "2.00") + Pump);
				// The revision check rejects 2.00, and the log names both the found revision and
				// the current one.
				Assert.Contains("ERROR: Incorrect File Revision [2.00], 1.03 is current", tab.Run("bad.dat"));
				File.WriteAllText("norev.dat", "LEVEL00: N\n" + Pump);
				// Without a FILEREV line, this message is the whole log.
				Assert.Equal(new[] { "FILEREV Keyword Not Found" }, tab.Run("norev.dat"));
				// Neither rejected file stored a sample.
				Assert.Equal(0, Convert.ToInt32(db.Exec("SELECT COUNT(*) FROM Sample")));

				// A second point, P3, under the same equipment is also given U-PUMP.
				int dup = db.Point(Convert.ToInt32(db.Exec("SELECT RecKey FROM Equipment")), "P3", "Spare");
				db.Exec("UPDATE Point SET UnitID = ? WHERE RecKey = ?", "U-PUMP", dup);
				File.WriteAllText("odd.dat", Head + Pump.Replace("CU: 4", "XYZ: 4") + "SPECTRO2_HEAD: 1\n" + string.Concat(Enumerable.Repeat("raw line\n", 16)) + "UNITID: U-NONE\nSAMPLEID: S9\nTAKEDATE: 1/2/2026\n");
				List<string> log = tab.Run("odd.dat");
				// A block keyword skips its raw lines unread.
				Assert.Equal(new[] { "Warning: Invalid keyword at line: 17 XYZ: 4" }, log.Where(l => l.StartsWith("Warning:")).Distinct());
				Assert.Contains("Warning - UnitId [U-NONE] NOT Found", log);
				// The first point holding a unit ID keeps it.
				Assert.Equal(new[] { "Warning - UnitId [U-PUMP] Duplicate, cannot import data for:", "   Test.mdb - A1 - PUMP01 - P3",
					"   Because the UnitID has already been used for:", "   Test.mdb - A1 - PUMP01 - P1" }, log.Skip(4).Take(4));
				// Of the two samples, only U-PUMP's is imported. It holds FE alone because the XYZ
				// line was not stored.
				Assert.Contains("1 of 2 samples successfully imported", log);
				clsSample s = Only(pt[0]);
				Assert.Equal(new[] { 1 }, s.ParmID.Take(s.NumParms));
			}
		}

		[Fact]
		public void LabIdFileSetsValuesOfTheBatchSampleWithThatLabNumber()
		{
			using (TestDb db = new TestDb())
			using (ImportTab tab = new ImportTab())
			{
				int pump = Points(db)[0];
				// An existing sample with FE 3 at severity 2, filed under lab number 301 of a type
				// 1 batch.
				int key = db.Sample(pump, "S1", new DateTime(2026, 3, 1));
				db.Detail(key, 1, 3f, 2);
				db.Batch(1, new DateTime(2026, 3, 1), 300, 301, key);
				// With CSINRID present, UNITID 301 is looked up as a lab number, and 399 matches
				// no batch row.
				File.WriteAllText("lims.dat", Head + "CSINRID: 1\nUNITID: 301\nFE: 9.5\nCU: 2,B\nUNITID: 399\nFE: 1\n");
				List<string> log = tab.Run("lims.dat");
				Assert.Contains("Lab ID not found!!! [399]", log);
				Assert.Contains("1 of 2 samples successfully imported", log);
				// Values only: the stored severity stays.
				clsSample s = Only(pump);
				// FE changes from 3 to 9.5 and CU is added as 2. FE keeps severity 2, and CU's
				// level B is not stored, leaving 0.
				Assert.Equal(new[] { 1, 2 }, s.ParmID.Take(s.NumParms));
				Assert.Equal(new[] { 9.5f, 2f }, s.ItemValue.Take(2));
				Assert.Equal(new byte[] { 2, 0 }, s.Severity.Take(2));
			}
		}

		[Fact]
		public void DottedUnitIdWithADatabaseLevelPlacesSamplesUnderThatDatabaseRow()
		{
			using (TestDb db = new TestDb())
			using (ImportTab tab = new ImportTab())
			{
				// Each UNITID names database, area, equipment and point, separated by dots. Only
				// the first sample has a LUID and a value.
				File.WriteAllText("a.dat", Head + "CSINRID: 11\nUNITID: Plant.A1.EQ.P1\nLUID: U-1\nSAMPLEID: 1\nTAKEDATE: 1/2/2026\nFE: 3\n" +
					"UNITID: Plant.A1.EQ.P2\nSAMPLEID: 2\nTAKEDATE: 1/2/2026\n");
				gblInfo.cbHasDBLevel = true;
				try { Assert.Contains("Adding Database: Plant", tab.Run("a.dat")); }
				finally { gblInfo.cbHasDBLevel = false; }
				// The new Databases row owns both the new area and the import batch rows.
				int plant = Convert.ToInt32(db.Exec("SELECT RecKey FROM Databases WHERE Description = 'Plant'"));
				Assert.Equal(plant, Convert.ToInt32(db.Exec("SELECT OwnerKey FROM Area WHERE ID = 'A1'")));
				Assert.Equal(plant, Convert.ToInt32(db.Exec("SELECT MIN(OwnerKey) FROM BatchInfo")));
				// FE 3 is stored on the point whose UnitID came from LUID U-1.
				Assert.Equal(3f, Only(Convert.ToInt32(db.Exec("SELECT RecKey FROM Point WHERE UnitID = 'U-1'"))).ItemValue[0]);
				// A new point takes the unit ID (LUID) of its own sample only.
				Assert.Equal("", db.Exec("SELECT UnitID FROM Point WHERE ID = 'P2'"));
			}
		}

		/// <summary>
		/// Each button is clicked with its own page selected: page 1 for the export. Page 0 is then
		/// selected again for later Run calls.
		/// </summary>
		static void Export(ImportTab tab, string radio, string file, string dbName = "")
		{
			tab.Find<TabControl>("tabControl").SelectedIndex = 1;
			tab.Find<RadioButton>(radio).Checked = true;
			tab.Find<TextBox>("tbSaveAs").Text = file;
			tab.Find<TextBox>("tbAEPDBName").Text = dbName;
			tab.Find<Button>("cmdStartExp").PerformClick();
			tab.Find<TabControl>("tabControl").SelectedIndex = 0;
		}

		[Fact]
		public void GenericExportImportsBackByDottedUnitIdToTheSameValues()
		{
			using (TestDb db = new TestDb())
			using (ImportTab tab = new ImportTab())
			{
				int[] pt = Points(db);
				int fan = pt[1];
				// S8 falls outside the date range set below and is left out of the export.
				db.Sample(pt[0], "S8", new DateTime(2025, 6, 1));
				int key = db.Sample(fan, "S7", new DateTime(2026, 2, 3, 14, 5, 9), 55);
				db.Exec("UPDATE Sample SET WearSev = 10, ContamSev = 30, ChemSev = 55, UnitUsage = 250, OilUsage = 100, OilAdded = 2, Comments = 'ok' WHERE RecKey = ?", key);
				db.Detail(key, 1, 7.5f, 2);
				db.Detail(key, 20, 11f, 0);
				db.Detail(key, 40, 68.25f, 4);
				// Snapshot of the fan sample from the test database, compared after the round
				// trip.
				clsSample a = Only(fan);
				gblInfo.LoadAPS();
				// The equipment's samples within the date filter.
				gblInfo.NodeType = (int)TreeNodeType.EQUIPMENT;
				gblInfo.EquipmentKey = Convert.ToInt32(db.Exec("SELECT RecKey FROM Equipment"));
				// Turns on the date range filter, whose bounds cover S7 but not S8.
				tab.Find<CheckBox>("rbExport3").Checked = true;
				tab.Find<TextBox>("tbStart").Text = "2026-01-01";
				tab.Find<TextBox>("tbEnd").Text = "2026-12-31";
				Export(tab, "rbExport1", "exp.txt", "Copy");
				Assert.Contains("Export Complete, 1 samples", tab.Log("fgLog_1"));

				// The dotted unit ID Copy.A1.PUMP01.P2 places the sample into Copy.mdb, adding area, equipment and point.
				File.Copy("OilLabData.tpl", "Copy.mdb");
				List<string> log = tab.Run("exp.txt");
				Assert.Contains("Adding Point: P2 - Fan", log);
				Assert.Contains("1 of 1 samples successfully imported", log);
				Assert.DoesNotContain(log, l => l.StartsWith("Invalid Date"));
				gblInfo.gDB.Close();
				gblInfo.gDB.ConnectionString = gblInfo.GetDBConnectionString(db.Dir + "\\Copy.mdb");
				// gDB now points at Copy.mdb, so Only and Exec read the imported copy.
				gblInfo.gDB.Open();
				clsSample b = Only(Convert.ToInt32(db.Exec("SELECT RecKey FROM Point WHERE ID = 'P2'")));
				Assert.Equal(new object[] { a.SampleID, a.SampleDate, a.Alarm, a.WearSev, a.ContamSev, a.ChemSev, a.UnitUsage, a.OilUsage, a.OilAdded, a.Comments },
					new object[] { b.SampleID, b.SampleDate, b.Alarm, b.WearSev, b.ContamSev, b.ChemSev, b.UnitUsage, b.OilUsage, b.OilAdded, b.Comments });
				Assert.Equal(a.ParmID.Take(a.NumParms), b.ParmID.Take(b.NumParms));
				// Three details were written, so three values and severities are compared.
				Assert.Equal(a.ItemValue.Take(3), b.ItemValue.Take(3));
				Assert.Equal(a.Severity.Take(3), b.Severity.Take(3));
			}
		}

		[Fact]
		public void CommaExportWritesTheSamplesOfEachKindOfNode()
		{
			using (TestDb db = new TestDb())
			using (ImportTab tab = new ImportTab())
			{
				int[] pt = Points(db);
				int s1 = db.Sample(pt[0], "S1", new DateTime(2026, 3, 15), 30);
				db.Detail(s1, 1, 12.5f, 3);
				int s2 = db.Sample(pt[0], "S2", new DateTime(2026, 4, 1));
				db.Detail(s2, 20, 4f);
				db.Sample(pt[1], "S3", new DateTime(2026, 4, 2));
				db.Batch(0, new DateTime(2026, 3, 15), 100, 100, 0);
				db.Batch(0, new DateTime(2026, 3, 15), 100, 101, s1);
				db.Batch(0, new DateTime(2026, 3, 15), 100, 102, s2);
				gblInfo.LoadAPS();
				gblInfo.AreaKey = Convert.ToInt32(db.Exec("SELECT RecKey FROM Area"));
				gblInfo.EquipmentKey = Convert.ToInt32(db.Exec("SELECT RecKey FROM Equipment"));
				gblInfo.PointKey = pt[0];
				gblInfo.SampleKey = s1;
				// Expected data lines per node: database, all, area and component give all 3
				// samples. Point P1 gives S1 and S2, the sample node gives S1 alone, and batch
				// nodes give the 2 samples in batch 100. A day with no batch rows gives "No data!"
				// instead.
				var nodes = new[] {
					Tuple.Create(Node.DATABASE, "", 3), Tuple.Create(Node.ALL, "", 3), Tuple.Create(Node.AREA, "", 3),
					Tuple.Create(Node.COMPONENT, "", 3), Tuple.Create(Node.MONITORPOINT, "", 2), Tuple.Create(Node.MPSAMPLE, "", 1),
					Tuple.Create(Node.BATCH_BATCHTYPE, "0,2026", 2), Tuple.Create(Node.BATCH_BATCHTYPEYEAR, "0,2026,3", 2),
					Tuple.Create(Node.BATCH_BATCHTYPEDATE, "0,2026,3,14", 0), Tuple.Create(Node.BATCH_BATCHTYPEDATENUM, "0,2026,3,15,100", 2) };
				foreach (var n in nodes)
				{
					gblInfo.NodeType = (int)n.Item1;
					gblInfo.NodeDesc = n.Item2;
					// Deleting the old file means a run that writes nothing cannot be counted from
					// the previous run's output.
					File.Delete("exp.csv");
					Export(tab, "rbExport2", "exp.csv");
					if (n.Item3 == 0)
						Assert.Equal("No data!", tab.Log("fgLog_1").Single());
					else
						Assert.Equal(n.Item3, File.ReadAllLines("exp.csv").Length - 1);
				}

				// With a database level, a database node holds the samples under its areas.
				db.Exec("INSERT INTO Databases (Description) VALUES ('Plant')");
				// The only Databases row becomes DbKey and the owner of every area.
				gblInfo.DbKey = Convert.ToInt32(db.Exec("SELECT RecKey FROM Databases"));
				db.Exec("UPDATE Area SET OwnerKey = ?", gblInfo.DbKey);
				gblInfo.NodeType = (int)Node.DATABASE;
				gblInfo.cbHasDBLevel = true;
				try { Export(tab, "rbExport2", "exp.csv"); } finally { gblInfo.cbHasDBLevel = false; }
				Assert.Equal(3, File.ReadAllLines("exp.csv").Length - 1);

				gblInfo.NodeType = (int)Node.MPSAMPLE;
				Export(tab, "rbExport2", "exp.csv");
				// Alarm 30 appears under both OILOVER and OVERSTAT. Unset columns stay empty,
				// COMMENTS is an empty quoted string, FE is 12.5 and SI is empty. The date uses
				// the current culture's short date form, so the expected line is built the same
				// way.
				Assert.Equal(new[] {
					"UNITID,AREAID,AREADESC,EQUIPID,EQUIPDESC,POINTID,POINTDESC,SAMPLEID,TAKEDATE,UNITOVER,OILOVER,WEARSTAT,CONTSTAT,CHEMSTAT,OVERSTAT,UNITUSAGE,OILUSAGE,OILADDED,COMMENTS,FE,SI",
					"\"U-PUMP\",\"A1\",\"North\",\"PUMP01\",\"Feed pump\",\"P1\",\"Bearing\",\"S1\",\"" + new DateTime(2026, 3, 15).ToShortDateString() + "\",,30,,,,30,,,,\"\",12.5," },
					File.ReadAllLines("exp.csv"));
			}
		}
	}
}
