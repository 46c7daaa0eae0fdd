using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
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
			Application.DoEvents();
		}

		public T Find<T>(string name) where T : Control { return (T)Import.Controls.Find(name, true)[0]; }

		public List<string> Import_(string file, int into = 0)
		{
			Find<TextBox>("tbImportFileName").Text = file;
			Find<ComboBox>("cbImportInto").SelectedIndex = into;
			Find<Button>("cmdStart").PerformClick();
			return Log("fgLog_0");
		}

		public List<string> Log(string grid)
		{
			C1FlexGrid g = Find<C1FlexGrid>(grid);
			List<string> lines = new List<string>();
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
		const string Pump = "UNITID: U-PUMP\nSAMPLEID: S1\nTAKEDATE: 3/15/2026\nTAKETIME: 10:30:45\nOVERSTAT: 30\nWEARSTAT: 10\n" +
			"CONTSTAT: 10\nCHEMSTAT: 30\nFE: 12.5,C\nCU: 4\nUNITTIME: 1500\nCOMMENTS: Check filter\n";
		const string Fan = "UNITID: U-FAN\nSAMPLEID: S2\nTAKEDATE: 3/16/2026\nTAKETIME: 8:00:00\nOILOVER: 55\nSI: 20,D\n";

		static int[] Points(TestDb db)
		{
			int eq = db.Equipment(db.Area("A1", "North"), "PUMP01", "Feed pump");
			int pump = db.Point(eq, "P1", "Bearing"), fan = db.Point(eq, "P2", "Fan");
			db.Exec("UPDATE Point SET UnitID = ? WHERE RecKey = ?", "U-PUMP", pump);
			db.Exec("UPDATE Point SET UnitID = ? WHERE RecKey = ?", "U-FAN", fan);
			return new[] { pump, fan };
		}

		static clsSample Only(int point)
		{
			gblInfo.LoadSampleInfo(point);
			Assert.Single(gblInfo.SampleList);
			return (clsSample)gblInfo.SampleList[0];
		}

		static void AssertImported(TestDb db, int[] pt, List<string> log)
		{
			Assert.Contains("2 of 2 samples successfully imported", log);
			clsSample s = Only(pt[0]);
			Assert.Equal(new DateTime(2026, 3, 15, 10, 30, 45), s.SampleDate);
			Assert.Equal("S1", s.SampleID);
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
				AssertImported(db, pt, tab.Import_(db.Dir + "\\lab1.dat"));
			}
			using (TestDb db = new TestDb())
			using (ImportTab tab = new ImportTab())
			{
				int[] pt = Points(db);
				Directory.CreateDirectory("in");
				File.WriteAllText("lab2.dat", Head + Pump + Fan);
				using (ZipArchive z = ZipFile.Open("in/lab2.zip", ZipArchiveMode.Create))
					z.CreateEntryFromFile("lab2.dat", "lab2.dat");
				File.Delete("lab2.dat");
				// "Current Database" is <DBName>.mdb of the data directory.
				gblInfo.DBName = "Test";
				AssertImported(db, pt, tab.Import_(db.Dir + "\\in\\lab2.zip", 1));
				Assert.False(File.Exists("lab2.dat"));
			}
		}

		[Fact]
		public void BadRevisionStopsAndUnknownKeywordIsSkipped()
		{
			using (TestDb db = new TestDb())
			using (ImportTab tab = new ImportTab())
			{
				int[] pt = Points(db);
				File.WriteAllText("bad.dat", Head.Replace("1.04", "2.00") + Pump);
				Assert.Contains("ERROR: Incorrect File Revision [2.00], 1.03 is current", tab.Import_("bad.dat"));
				File.WriteAllText("norev.dat", "LEVEL00: N\n" + Pump);
				Assert.Equal(new[] { "FILEREV Keyword Not Found" }, tab.Import_("norev.dat"));
				Assert.Equal(0, Convert.ToInt32(db.Exec("SELECT COUNT(*) FROM Sample")));

				File.WriteAllText("odd.dat", Head + Pump.Replace("CU: 4", "XYZ: 4") + "UNITID: U-NONE\nSAMPLEID: S9\nTAKEDATE: 1/2/2026\n");
				List<string> log = tab.Import_("odd.dat");
				Assert.Contains("Warning: Invalid keyword at line: 17 XYZ: 4", log);
				Assert.Contains("Warning - UnitId [U-NONE] NOT Found", log);
				Assert.Contains("1 of 2 samples successfully imported", log);
				Assert.Equal(new[] { 1 }, Only(pt[0]).ParmID.Take(Only(pt[0]).NumParms));
			}
		}
	}
}
