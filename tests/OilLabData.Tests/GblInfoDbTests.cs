/*
 * Tests gblInfo's static data-layer methods against a fresh TestDb for each test. Each test builds
 * areas, equipment, points, samples, details and batch rows through TestDb, then calls one group
 * of gblInfo loaders or writers. It then checks either gblInfo's static fields or rows read back
 * with Exec. After a write, LoadSampleInfo is called again to read back what was stored. Because
 * flags, node selection and names are process-wide statics, tests that change them put them back
 * in finally blocks.
 */
using System;
using System.Collections;
using Xunit;

namespace OilLabData.Tests
{
	/// <summary>gblInfo's data layer on a database made from the shipped template.</summary>
	public class GblInfoDbTests
	{
		/// <summary>
		/// Fixed take time shared by several tests. The batch NodeDesc strings in
		/// GetPointListFollowsTheSelectedNode spell out this value's year, month and day, so the
		/// two must change together.
		/// </summary>
		static readonly DateTime Day = new DateTime(2026, 3, 5, 10, 15, 0);

		[Fact]
		public void LoadApsReadsParametersAndRenamesIsoLabels()
		{
			using (new TestDb())
			{
				try
				{
					gblInfo.LoadAPS();
					Assert.Equal("Iron", gblInfo.gAPS[1].Name);
					Assert.Equal(1, gblInfo.gAPS[1].nflg);
					Assert.Equal(1, gblInfo.gAPS[1].precision);
					Assert.Equal("FE", gblInfo.gAPS[1].Generic);
					Assert.Equal("Particles >2 um", gblInfo.gAPS[86].Name);
					// Negative codes keep only the keyword, at code + 449.
					Assert.Equal("FILEREV", gblInfo.gAPS[gblInfo.APS_FILEREV + gblInfo.NEGATIVES].Generic);
					Assert.Equal("UNITID", gblInfo.gAPS[gblInfo.APS_UNITID + gblInfo.NEGATIVES].Generic);
					Assert.Null(gblInfo.gAPS[gblInfo.APS_UNITID + gblInfo.NEGATIVES].Name);

					// With cbNewISO set, LoadAPS relabels the particle codes: 86 goes from >2 um
					// to >4 um. UseOldISO then restores the old NAS label on 109 without another
					// load.
					gblInfo.cbNewISO = true;
					gblInfo.LoadAPS();
					Assert.Equal("Particles >4 um", gblInfo.gAPS[86].Name);
					Assert.Equal("ISO code >70 um", gblInfo.gAPS[107].Name);
					Assert.Equal("NAS 6 - 10 um", gblInfo.gAPS[109].Name);
					gblInfo.UseOldISO();
					Assert.Equal("NAS 5 - 10 um", gblInfo.gAPS[109].Name);

					// Units come from the template in the data directory: "Long [short]".
					gblInfo.LoadUnits();
					Assert.Equal("Parts per million [ppm]", gblInfo.gUnits[1].desc);
					Assert.Equal("ppm", gblInfo.gUnits[gblInfo.gAPS[1].units].shortDesc);
					Assert.Equal("u84", gblInfo.gUnits[84].shortDesc);
				}
				finally
				{
					// gAPS and cbNewISO are static and outlive this test, so the default labels
					// are loaded again for the tests that follow.
					gblInfo.cbNewISO = false;
					gblInfo.LoadAPS();
				}
			}
		}

		[Fact]
		public void LoadSampleInfoListsNewestFirstAndMapsParameters()
		{
			using (TestDb db = new TestDb())
			{
				// One point with two samples a week apart, plus a sample on another point that
				// must not appear in this point's list.
				int pt = db.Point(db.Equipment(db.Area("A1", "North"), "PUMP1", "Pump"), "P1", "Bearing");
				// The trailing space in "S1 " is expected to come back trimmed.
				int old = db.Sample(pt, "S1 ", Day, 30);
				int recent = db.Sample(pt, "S2", Day.AddDays(7), 10);
				db.Sample(db.Point(1, "P2", "Other"), "S9", Day.AddDays(9));
				db.Detail(old, 40, 12.5f, 3);
				db.Detail(old, 1, 4f);
				db.Detail(recent, 20, 7.25f, 2);
				db.Exec("UPDATE Sample SET Comments = ?, UnitUsage = ? WHERE RecKey = ?", "top up", 1500f, recent);

				gblInfo.LoadSampleInfo(pt);

				Assert.Equal(pt, gblInfo.LoadedInfo);
				// Two samples, not three, because S9 belongs to the other point. Index 0 is the
				// newer S2 (alarm 10) and index 1 the older S1.
				Assert.Equal(2, gblInfo.SampleList.Count);
				clsSample first = (clsSample)gblInfo.SampleList[0], second = (clsSample)gblInfo.SampleList[1];
				Assert.Equal(recent, first.SampleKey);
				Assert.Equal(Day.AddDays(7), first.SampleDate);
				Assert.Equal("top up", first.Comments);
				Assert.Equal(1500f, first.UnitUsage);
				// OilUsage was never written for this sample and reads back as -1.
				Assert.Equal(-1f, first.OilUsage);
				Assert.Equal(10, first.Alarm);
				Assert.Equal("S1", second.SampleID);
				Assert.Null(second.Comments);
				// Each sample's details by ParmID; the used parameters in APS order over all samples.
				Assert.Equal(2, second.NumParms);
				Assert.Equal(new[] { 1, 40 }, new[] { second.ParmID[0], second.ParmID[1] });
				Assert.Equal(12.5f, second.ItemValue[1]);
				Assert.Equal(3, second.Severity[1]);
				Assert.Equal(3, gblInfo.gNumParms);
				// gParmRow is the union of both samples' parameters in APS order: 1 and 40 from
				// S1, 20 from S2. gParmMap maps a parameter back to its index in that list, so 40
				// is at index 2.
				Assert.Equal(new[] { 1, 20, 40 }, new[] { gblInfo.gParmRow[0], gblInfo.gParmRow[1], gblInfo.gParmRow[2] });
				Assert.Equal(2, gblInfo.gParmMap[40]);

				// A point without samples clears what the previous point left.
				gblInfo.LoadSampleInfo(999);
				// Point 999 has no samples, and the list, the count and the used flags from the
				// previous load must all be cleared.
				Assert.Empty(gblInfo.SampleList);
				Assert.Equal(0, gblInfo.gNumParms);
				Assert.False(gblInfo.gParmsUsed[40]);
			}
		}

		[Fact]
		public void SetDataAddsOrChangesOneValueAndSetNoDataRemovesIt()
		{
			using (TestDb db = new TestDb())
			{
				gblInfo.LoadAPS();
				int s = db.Sample(1, "S1", Day);
				// Parameter 40 is written twice. The second call changes the same detail row, so
				// NumParms below is 2, not 3.
				gblInfo.SetData(s, 2, "3.5");
				gblInfo.SetData(s, 40, "60");
				gblInfo.SetData(s, 40, "61.5");
				gblInfo.SetSeverity(4, s, 40);
				// Text that does not parse as a number throws FormatException.
				Assert.Throws<FormatException>(() => gblInfo.SetData(s, 2, "n/a"));

				gblInfo.LoadSampleInfo(1);
				clsSample smp = (clsSample)gblInfo.SampleList[0];
				Assert.Equal(2, smp.NumParms);
				Assert.Equal(3.5f, smp.ItemValue[0]);
				Assert.Equal(0, smp.Severity[0]);
				Assert.Equal(61.5f, smp.ItemValue[1]);
				Assert.Equal(4, smp.Severity[1]);
				// The sample's chemistry status and Alarm follow the severity set by hand.
				Assert.Equal(new[] { 55, 55 }, new[] { smp.ChemSev, smp.Alarm });

				gblInfo.SetNoData(s, 40);
				// Removing parameter 41, which the sample never had, must not throw.
				gblInfo.SetNoData(s, 41);
				gblInfo.LoadSampleInfo(1);
				smp = (clsSample)gblInfo.SampleList[0];
				Assert.Equal(1, smp.NumParms);
				Assert.Equal(2, smp.ParmID[0]);
				// Only parameter 2 is left, at severity 0, so ChemSev and Alarm fall back to 0.
				Assert.Equal(new[] { 0, 0 }, new[] { smp.ChemSev, smp.Alarm });
			}
		}

		[Fact]
		public void UpdateWearContChemRollsClassSeveritiesIntoTheAlarm()
		{
			using (TestDb db = new TestDb())
			{
				gblInfo.LoadAPS();
				int s = db.Sample(1, "S1", Day);
				db.Detail(s, 1, 20f, 2);		// wear
				db.Detail(s, 2, 9f, 3);		// wear
				db.Detail(s, 21, 30f, 4);		// contamination
				db.Detail(s, 42, 1.2f, 0);		// chemistry, no severity
				int none = db.Sample(1, "S2", Day.AddDays(1));

				// Wear takes the worse of severities 2 and 3, which is 3, and LSEVtoRTVS maps that
				// to 30. Contamination severity 4 maps to 55, and chemistry severity 0 gives 0.
				// Alarm is the largest of these, 55.
				gblInfo.UpdateWearContChem(s);
				gblInfo.UpdateWearContChem(none);

				gblInfo.LoadSampleInfo(1);
				// SampleList is newest first, so S1 is at index 1 and S2 at index 0.
				clsSample a = (clsSample)gblInfo.SampleList[1], b = (clsSample)gblInfo.SampleList[0];
				Assert.Equal(new[] { 30, 55, 0, 55 }, new[] { a.WearSev, a.ContamSev, a.ChemSev, a.Alarm });
				Assert.Equal(1.2f, a.ItemValue[3]);
				// No details: every class stays at "good".
				Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { b.WearSev, b.ContamSev, b.ChemSev, b.Alarm });
			}
		}

		[Fact]
		public void UsageAndCommentsChangeTheRowAndTheLoadedSample()
		{
			using (TestDb db = new TestDb())
			{
				int s = db.Sample(1, "S1", Day);
				gblInfo.LoadSampleInfo(1);
				// LoadSampleInfo ran first, so the cached SampleList entry exists. The updates are
				// checked there and again in the stored row after a reload.
				gblInfo.UpdateUsage("OilUsage", 250.5f, s);
				gblInfo.UpdateUsage("UnitUsage", 1200f, s);
				gblInfo.UpdateComments("Oil changed", s);
				clsSample cached = (clsSample)gblInfo.SampleList[0];
				Assert.Equal(250.5f, cached.OilUsage);
				Assert.Equal(1200f, cached.UnitUsage);
				Assert.Equal("Oil changed", cached.Comments);

				gblInfo.LoadSampleInfo(1);
				clsSample stored = (clsSample)gblInfo.SampleList[0];
				// OilAdded was never set and keeps -1.
				Assert.Equal(new[] { 250.5f, 1200f, -1f }, new[] { stored.OilUsage, stored.UnitUsage, stored.OilAdded });
				Assert.Equal("Oil changed", stored.Comments);
			}
		}

		[Fact]
		public void RollUpAlarmsTakesNewestSampleThenMaximumUpward()
		{
			using (TestDb db = new TestDb())
			{
				int area = db.Area("A1", "North"), quiet = db.Area("A2", "South");
				int eq1 = db.Equipment(area, "E1", "Pump"), eq2 = db.Equipment(area, "E2", "Fan");
				int p1 = db.Point(eq1, "P1", ""), p2 = db.Point(eq1, "P2", ""), p3 = db.Point(eq2, "P3", "");
				// The older sample of p1 has 85, but the newest has 10, and the newest one
				// decides.
				db.Sample(p1, "S1", Day, 85);
				db.Sample(p1, "S2", Day.AddDays(1), 10);		// newest counts
				db.Sample(p3, "S3", Day, 30);
				// p2 gets an alarm with no samples behind it, and the roll-up is expected to reset
				// it to -1.
				db.Exec("UPDATE Point SET Alarm = 55 WHERE RecKey = ?", p2);

				gblInfo.RollUpAlarms(gblInfo.gDB);

				// Reads the Alarm column of one row by table name and key.
				Func<string, int, int> alarm = (t, k) => Convert.ToInt32(db.Exec("SELECT Alarm FROM " + t + " WHERE RecKey = ?", k));
				Assert.Equal(10, alarm("Point", p1));
				Assert.Equal(-1, alarm("Point", p2));		// no samples
				Assert.Equal(30, alarm("Point", p3));
				// Going up, each level takes the maximum of its children. eq1 = max(10, -1) = 10,
				// eq2 = 30 and the area = max(10, 30) = 30. The area with no equipment stays -1.
				Assert.Equal(10, alarm("Equipment", eq1));
				Assert.Equal(30, alarm("Equipment", eq2));
				Assert.Equal(30, alarm("Area", area));
				Assert.Equal(-1, alarm("Area", quiet));
			}
		}

		[Fact]
		public void GetPointListFollowsTheSelectedNode()
		{
			using (TestDb db = new TestDb())
			{
				int area = db.Area("A1", "North");
				int eqB = db.Equipment(area, "B", ""), eqA = db.Equipment(area, "A", "");
				int p1 = db.Point(eqB, "P1", ""), p2 = db.Point(eqA, "P2", ""), p3 = db.Point(eqA, "P1", "");
				int other = db.Point(db.Equipment(db.Area("A2", ""), "C", ""), "P9", "");
				int s1 = db.Sample(p1, "S1", Day), s1b = db.Sample(p1, "S1b", Day), s3 = db.Sample(p3, "S3", Day), s9 = db.Sample(other, "S9", Day);
				// The first batch row has SampleKey 0 and adds no point. s9 is in batch 600 on the
				// next day and also in a batch of type 1.
				db.Batch(0, Day.Date, 500, 500, 0);
				db.Batch(0, Day.Date, 500, 501, s3);
				db.Batch(0, Day.Date, 500, 502, s1);
				db.Batch(0, Day.Date, 500, 503, s1b);
				db.Batch(0, Day.Date.AddDays(1), 600, 601, s9);
				db.Batch(1, Day.Date, 700, 701, s9);
				try
				{
					gblInfo.NodeType = 2;
					gblInfo.AreaKey = area;
					Assert.Equal(new ArrayList { p3, p2, p1 }, gblInfo.GetPointList());		// by equipment ID, point ID
					gblInfo.NodeType = 3;
					gblInfo.EquipmentKey = eqA;
					Assert.Equal(new ArrayList { p3, p2 }, gblInfo.GetPointList());
					// Batch nodes carry type, year, month, day and batch in NodeDesc; points come once each.
					gblInfo.NodeType = 7;
					gblInfo.NodeDesc = "0,2026";
					// p1 appears once although both s1 and s1b are in batches. "other" comes in
					// through s9's batch 600.
					Assert.Equal(new ArrayList { p1, p3, other }, gblInfo.GetPointList());
					gblInfo.NodeType = 9;
					gblInfo.NodeDesc = "0,2026,3,5";
					// Adding the day drops s9's batch, which is on the next day. With type 1 on
					// the same day, only "other" is found.
					Assert.Equal(new ArrayList { p1, p3 }, gblInfo.GetPointList());
					gblInfo.NodeDesc = "1,2026,3,5";
					Assert.Equal(new ArrayList { other }, gblInfo.GetPointList());
					gblInfo.NodeType = 10;
					// Type 10 adds the batch number, and batch 600 holds only s9.
					gblInfo.NodeDesc = "0,2026,3,6,600";
					Assert.Equal(new ArrayList { other }, gblInfo.GetPointList());
					gblInfo.NodeType = 5;
					Assert.Empty(gblInfo.GetPointList());
				}
				finally
				{
					// Node selection is static, so it is reset for later tests.
					gblInfo.NodeType = 0;
					gblInfo.NodeDesc = null;
					gblInfo.AreaKey = gblInfo.EquipmentKey = 0;
				}
			}
		}

		[Fact]
		public void LoadAEPdescFillsTheTrimmedNamesOfThePoint()
		{
			using (TestDb db = new TestDb())
			{
				// Trailing spaces in the area and point descriptions must come back trimmed.
				int pt = db.Point(db.Equipment(db.Area("A1", "North "), "PUMP1", "Main pump"), "P1", "Bearing  ");
				try
				{
					gblInfo.LoadAEPdesc(pt);
					Assert.Equal(new[] { "A1", "North", "PUMP1", "Main pump", "P1", "Bearing" }, new[] { gblInfo.AreaID, gblInfo.AreaDesc,
						gblInfo.EquipmentID, gblInfo.EquipmentDesc, gblInfo.PointID, gblInfo.PointDesc });
					// No such point: the names stay.
					gblInfo.LoadAEPdesc(pt + 1);
					Assert.Equal("Bearing", gblInfo.PointDesc);
				}
				finally
				{
					gblInfo.AreaID = gblInfo.AreaDesc = gblInfo.EquipmentID = gblInfo.EquipmentDesc = gblInfo.PointID = gblInfo.PointDesc = null;
				}
			}
		}

		[Fact]
		public void SqlServerModeOpensTheServersCatalog()
		{
			using (TestDb db = new TestDb())
			{
				try
				{
					gblInfo.cbSQLServer = true;
					gblInfo.ServerName = "LAB1";
					gblInfo.UserName = "lab";
					gblInfo.PassWord = "pw";
					// With a user name and password, the string carries User Id and Password. With
					// rbModeWindows it uses Integrated Security=SSPI and omits them.
					Assert.Equal("Provider=SQLOLEDB;Data Source=LAB1;Initial Catalog=Plant;User Id=lab;Password=pw", gblInfo.GetDBConnectionString("Plant"));
					gblInfo.rbModeWindows = true;
					string cs = gblInfo.GetDBConnectionString("Plant");
					Assert.Equal("Provider=SQLOLEDB;Data Source=LAB1;Integrated Security=SSPI;Initial Catalog=Plant", cs);

					// The SQL Server stand-in keeps its catalogs as SqlServer/<name>.mdb in the working directory.
					System.IO.Directory.CreateDirectory("SqlServer");
					System.IO.File.Copy("OilLabData.tpl", "SqlServer/Plant.mdb");
					// gDB is reopened on the SQL Server string, so the helpers below write to and
					// read from the copied catalog.
					gblInfo.gDB.Close();
					gblInfo.gDB.ConnectionString = cs;
					gblInfo.gDB.Open();
					int area = db.Area("SQ", "Server area");
					// The lowercase "sq" still matches the stored "SQ". RecKey 1 is the first area
					// in the freshly copied catalog.
					Assert.Equal(1, db.Exec("SELECT COUNT(*) FROM Area WHERE ID = ?", "sq"));
					Assert.Equal(1, area);
				}
				finally
				{
					gblInfo.cbSQLServer = gblInfo.rbModeWindows = false;
					gblInfo.ServerName = gblInfo.UserName = gblInfo.PassWord = null;
				}
			}
		}
	}
}
