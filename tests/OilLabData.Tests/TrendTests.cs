/*
 * Exercises the Trend tab control: each test seeds one or two points with three samples through
 * Point, which also sets gblInfo's node fields the way selecting a tree node would, then calls
 * UpdateTabs to fill the grid, plot tabs and detail chart. Private controls and fields are reached
 * by reflection (Get, Set), and input is simulated by invoking Control's protected On* methods
 * (Raise). Reports are made by PrintReport, previewing before saving to PDF, and the saved PDF's
 * words are read back with PdfPig to check what was printed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using UglyToad.PdfPig;
using Xunit;

namespace OilLabData.Tests
{
	/// <summary>
	/// The Trend tab as the main window drives it: the tree's node fields set in gblInfo, then UpdateTabs and
	/// PrintReport on a ucTrend shown in a form. Reports need a default printer (the CUPS PDF printer here).
	/// </summary>
	public class TrendTests
	{
		/// <summary>
		/// Rows of the trend grid: sample date, sample number, unit usage and Iron; sample columns
		/// start at 2, newest first.
		/// </summary>
		const int ROW_DATE = 0, ROW_DESC = 1, ROW_UNITUSAGE = 8, ROW_IRON = 11;
		static readonly DateTime Day = new DateTime(2026, 1, 10);

		/// <summary>
		/// Point P (area A1 North, equipment PUMP1) with samples S1..S3 a month apart: Iron 12.5/22.5/32.5 (S3
		/// Marginal), Copper, Silicon and Viscosity 40C; the newest sample is the selected node.
		/// </summary>
		static int[] Point(TestDb db, string id)
		{
			// Each call adds its own area A1 and equipment PUMP1, so a second point sits under a
			// second A1.
			int pt = db.Point(db.Equipment(db.Area("A1", "North"), "PUMP1", "Feed pump"), id, "Bearing " + id);
			int[] s = new int[3];
			for (int i = 0; i < 3; i++)
			{
				s[i] = db.Sample(pt, "S" + (i + 1), Day.AddDays(30 * i));
				db.Exec("UPDATE Sample SET Comments=? WHERE RecKey=?", "Note " + (i + 1), s[i]);
				// Parameter 1 is Iron at 12.5, 22.5 and 32.5, with severity 1 for S1 and S2 and 3
				// for S3; parameters 2, 20 and 40 get 3..5, 8..6 and 68..70 with severity 0.
				db.Detail(s[i], 1, 12.5f + 10 * i, (byte)(i == 2 ? 3 : 1));
				db.Detail(s[i], 2, 3 + i);
				db.Detail(s[i], 20, 8 - i);
				db.Detail(s[i], 40, 68 + i);
			}
			// The fields ucTrend reads for the selected node: the point and its newest sample.
			// Each new TestDb puts them back.
			gblInfo.NodeType = (int)TreeNodeType.SAMPLE;
			gblInfo.PointKey = pt;
			gblInfo.SampleKey = s[2];
			gblInfo.AreaID = "A1";
			gblInfo.AreaDesc = "North";
			gblInfo.EquipmentID = "PUMP1";
			gblInfo.EquipmentDesc = "Feed pump";
			gblInfo.PointID = id;
			gblInfo.PointDesc = "Bearing " + id;
			gblInfo.DBName = "Test";
			// Severity descriptions by index; the tests pair severity 3 with Marginal and 4 with
			// Bad, one above their index.
			gblInfo.gSevDesc = new[] { "Good", "Fair", "Marginal", "Bad", "Extreme" };
			gblInfo.cb3Color = true;
			return s;
		}

		static ucTrend Show(Form form)
		{
			ucTrend trend = new ucTrend { Dock = DockStyle.Fill };
			trend.SelFromGrid += key => { };
			// Sized and shown, so the control is created and laid out before UpdateTabs.
			form.Size = new Size(900, 600);
			form.Controls.Add(trend);
			form.Show();
			return trend;
		}

		static T Get<T>(object o, string field)
		{
			// Finds only private instance fields declared on the object's own type.
			return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		static void Set(object o, string field, object value)
		{
			o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
		}

		static void Raise(Control c, string method, EventArgs e)
		{
			// Calls Control's protected On* method so the control handles the event as if it came
			// from input.
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
		}

		static string PdfText(string file)
		{
			// Joins each page's words with spaces and pages with a newline, so splitting on
			// newline counts pages.
			using (PdfDocument pdf = PdfDocument.Open(file))
				return string.Join("\n", pdf.GetPages().Select(p => string.Join(" ", p.GetWords().Select(w => w.Text))));
		}

		[Fact]
		public void GridShowsThePointsSamplesNewestFirstWithSeverities()
		{
			using (TestDb db = new TestDb())
			using (Form form = new Form())
			{
				Point(db, "P1");
				ucTrend trend = Show(form);
				trend.UpdateTabs(-1);
				C1FlexGrid grid = Get<C1FlexGrid>(trend, "fgTrend");

				// S3, the newest and selected sample, fills column 2.
				Assert.Equal(new object[] { "S3", "S2", "S1" }, new[] { grid[ROW_DESC, 2], grid[ROW_DESC, 3], grid[ROW_DESC, 4] });
				Assert.Equal(Day.AddDays(60).ToShortDateString(), grid[ROW_DATE, 2]);
				// Parameter captions end in a space.
				Assert.Equal("Iron ", grid[ROW_IRON, 0]);
				Assert.Equal(new object[] { "32.5", "22.5", "12.5" }, new[] { grid[ROW_IRON, 2], grid[ROW_IRON, 3], grid[ROW_IRON, 4] });
				// Marginal is yellow, Good keeps the plain look; the selected sample's date is highlighted.
				Assert.Equal(Color.Yellow, grid.GetCellStyleDisplay(ROW_IRON, 2).BackColor);
				Assert.Equal("Window", grid.GetCellStyleDisplay(ROW_IRON, 3).BackColor.Name);
				Assert.Equal("CustomStyle6", grid.GetCellStyleDisplay(ROW_DATE, 2).Name);
				// The comments box shows the selected sample's note.
				Assert.Equal("Note 3", Get<TextBox>(trend, "tbComments").Text);
			}
		}

		[Fact]
		public void EditsAndTheSeverityMenuAreSavedAndNonNumbersPutBack()
		{
			using (TestDb db = new TestDb())
			using (Form form = new Form())
			{
				int[] s = Point(db, "P1");
				ucTrend trend = Show(form);
				trend.UpdateTabs(-1);
				C1FlexGrid grid = Get<C1FlexGrid>(trend, "fgTrend");

				// Column 3 is S2.
				grid.StartEdit(ROW_UNITUSAGE, 3);
				grid.Editor.Text = "lots";
				grid.FinishEdit(true);
				// Text that is no number is put back as an empty cell.
				Assert.Null(grid[ROW_UNITUSAGE, 3]);
				grid.StartEdit(ROW_UNITUSAGE, 3);
				grid.Editor.Text = "250";
				grid.FinishEdit(true);
				// A number typed there is saved to S2's UnitUsage.
				Assert.Equal(250f, Convert.ToSingle(db.Exec("SELECT UnitUsage FROM Sample WHERE RecKey=?", s[1])));
				// Without LIMS the parameter values stay read-only.
				Assert.False(grid.StartEdit(ROW_IRON, 3));

				TextBox comments = Get<TextBox>(trend, "tbComments");
				comments.Text = "Check filter; resample";
				// A key up in the comments box saves it to the selected sample S3; the semicolon
				// comes back as a space, giving two spaces.
				Raise(comments, "OnKeyUp", new KeyEventArgs(Keys.E));
				Assert.Equal("Check filter  resample", db.Exec("SELECT Comments FROM Sample WHERE RecKey=?", s[2]));

				// gRow and gCol are the cell the severity menu acts on, here S2's Iron.
				Set(trend, "gRow", ROW_IRON);
				Set(trend, "gCol", 3);
				Get<MenuItem>(trend, "mnuPickBad").PerformClick();
				// Bad is stored as severity 4 and colours the cell red.
				Assert.Equal(4, Convert.ToInt32(db.Exec("SELECT Severity FROM SampleDetails WHERE OwnerKey=? AND ParmID=1", s[1])));
				Assert.Equal(Color.Red, grid.GetCellStyleDisplay(ROW_IRON, 3).BackColor);
				Get<MenuItem>(trend, "mnuPickNoData").PerformClick();
				// No Data clears the stored severity to null and empties the cell.
				Assert.Null(db.Exec("SELECT Severity FROM SampleDetails WHERE OwnerKey=? AND ParmID=1", s[1]));
				Assert.Equal("", grid[ROW_IRON, 3]);
			}
		}

		[Fact]
		public void PlotTabsChartEachParameterOfTheirClassAndTheDetailChartSteps()
		{
			using (TestDb db = new TestDb())
			using (Form form = new Form())
			{
				Point(db, "P1");
				ucTrend trend = Show(form);
				trend.UpdateTabs(-1);
				// Tab 1 is the wear plot.
				Get<TabControl>(trend, "tabControl").SelectedIndex = 1;
				// Two charts a row: Iron and Copper on the wear tab, Silicon alone on the contamination tab.
				Assert.Equal(1, Get<C1FlexGrid>(trend, "fgPlot0").Rows.Count);
				Assert.Equal("A1 - North / PUMP1 - Feed pump / P1 - Bearing P1", Get<Label>(trend, "lblAEP1").Text);
				Get<TabControl>(trend, "tabControl").SelectedIndex = 2;
				Assert.Equal(1, Get<C1FlexGrid>(trend, "fgPlot1").Rows.Count);
				Assert.NotNull(Get<PictureBox>(trend, "picB").Image);

				// A right click on a parameter's label opens its detail chart; down steps to the next parameter.
				// A value emptied by No Data is charted as blank.
				Get<TabControl>(trend, "tabControl").SelectedIndex = 0;
				C1FlexGrid grid = Get<C1FlexGrid>(trend, "fgTrend");
				Set(trend, "gRow", ROW_IRON);
				Set(trend, "gCol", 3);
				// S2's Iron is emptied first, so the detail chart has a blank point.
				Get<MenuItem>(trend, "mnuPickNoData").PerformClick();
				// CellRect is reached by reflection to find Iron's caption cell in column 0; the
				// right mouse down lands two pixels inside it.
				Rectangle cell = (Rectangle)typeof(C1FlexGrid).GetMethod("CellRect", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { ROW_IRON, 0 });
				Raise(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, cell.X + 2, cell.Y + 2, 0));
				ucDetailTrend detail = Get<ucDetailTrend>(trend, "ucDetailTrend1");
				C1.Win.C1Chart.C1Chart chart = Get<C1.Win.C1Chart.C1Chart>(detail, "ChartDetail");
				Assert.True(detail.Visible);
				Assert.Equal("Iron ", chart.Header.Text);
				// Index 1 is S2, the middle of the three samples, the value emptied above.
				Assert.Equal(-5e-18f, Convert.ToSingle(Get<C1.Win.C1Chart.ChartDataSeries>(detail, "series0").Y[1]));
				Get<Button>(detail, "cmdDown").PerformClick();
				Assert.Equal("Copper ", chart.Header.Text);
				Get<Button>(detail, "cmdUp").PerformClick();
				// Two steps up from Copper still end on Iron, so up does not move past it.
				Get<Button>(detail, "cmdUp").PerformClick();
				Assert.Equal("Iron ", chart.Header.Text);
			}
		}

		[Fact]
		public void SampleReportPdfHoldsThePointAndItsValues()
		{
			using (TestDb db = new TestDb())
			{
				// The oldest sample is selected in the main window's tree, then its point.
				Point(db, "P1");
				File.WriteAllText("OilLabData.ini", "[SETUP]\r\nDBName=Test\r\n");
				frmMain main = MainWindowTests.Open();
				TreeNode point = MainWindowTests.Child(MainWindowTests.Child(MainWindowTests.Child(main.treeView.Nodes[0], "A1 - North"), "PUMP1 - Feed pump"), "P1 - Bearing P1");
				main.treeView.SelectedNode = MainWindowTests.Child(point, Day.ToShortDateString() + " - S1");
				main.treeView.SelectedNode = point;
				ucTrend trend = main.ucTrend;
				string pdf = Path.Combine(db.Dir, "sample.pdf");
				// A save before any preview writes no file.
				trend.PrintReport(gblInfo.RPT_SAVE, 0, pdf);
				Assert.False(File.Exists(pdf));

				// Once previewed, the same save call writes the PDF.
				trend.PrintReport(gblInfo.RPT_PREVW, 0, "");
				trend.PrintReport(gblInfo.RPT_SAVE, 0, pdf);
				string text = PdfText(pdf);
				Assert.Contains("Sample Trend", text);
				Assert.Contains("A1 - North", text);
				Assert.Contains("P1 - Bearing P1", text);
				Assert.Contains("Iron 32.5 22.5 12.5", text);
				// Values print with one decimal.
				Assert.Contains("Copper 5.0 4.0 3.0", text);		// the wear table holds each wear parameter
				Assert.Contains("Note 3", text);

				// Closing hides the preview and shows the grid again.
				trend.PrintReport(gblInfo.RPT_CLOSE, 0, "");
				Assert.False(Get<Control>(trend, "PrintPreview").Visible);
				Assert.True(Get<C1FlexGrid>(trend, "fgTrend").Visible);
				main.Close();
			}
		}

		[Fact]
		public void BatchSampleReportHasAPagePerSampleWithItsPoint()
		{
			using (TestDb db = new TestDb())
			using (Form form = new Form())
			{
				int[] p1 = Point(db, "P1");
				int[] p2 = Point(db, "P2");
				// The batch holds P1's S2 with lab number 1 and P2's S3 with lab number 2.
				db.Batch(1, Day, 101, 1, p1[1]);
				db.Batch(1, Day, 101, 2, p2[2]);
				gblInfo.NodeType = (int)TreeNodeType.BATCH;
				// Batch path: type 1 (LIMS), then year, month, day and batch number 101, matching
				// the rows above.
				gblInfo.NodeDesc = "1,2026,1,10,101";
				ucTrend trend = Show(form);
				trend.UpdateTabs(-1);
				string pdf = Path.Combine(db.Dir, "batch.pdf");
				trend.PrintReport(gblInfo.RPT_PREVW, 0, "");
				trend.PrintReport(gblInfo.RPT_SAVE, 0, pdf);

				string[] pages = PdfText(pdf).Split('\n');
				// One page per batch sample; P1's lab 1 sample comes first.
				Assert.Equal(2, pages.Length);
				Assert.Contains("P1 - Bearing P1", pages[0]);
				// P1's Iron row starts at S2's 22.5, the batch sample, leaving the newer S3 out.
				Assert.Contains("Iron 22.5 12.5", pages[0]);
				Assert.Contains("P2 - Bearing P2", pages[1]);
				Assert.Contains("Iron 32.5 22.5 12.5", pages[1]);
			}
		}

		[Fact]
		public void TrendReportRendersOneChartPerParameterOfItsClass()
		{
			using (TestDb db = new TestDb())
			using (Form form = new Form())
			{
				int[] s = Point(db, "P1");
				ucTrend trend = Show(form);
				trend.UpdateTabs(-1);
				string pdf = Path.Combine(db.Dir, "trend.pdf");
				// Tab 1 is wear and tab 3 chemistry; each report is previewed, saved and its first
				// page's images counted.
				foreach (int tab in new[] { 1, 3 })
				{
					Get<TabControl>(trend, "tabControl").SelectedIndex = tab;
					trend.PrintReport(gblInfo.RPT_PREVW, 0, "");
					trend.PrintReport(gblInfo.RPT_SAVE, 0, pdf);
					using (PdfDocument doc = PdfDocument.Open(pdf))
					{
						UglyToad.PdfPig.Content.Page page = doc.GetPage(1);
						// Wear: Iron and Copper; chemistry: Viscosity 40C.
						Assert.Equal(tab == 1 ? 2 : 1, page.GetImages().Count());
						Assert.Contains(tab == 1 ? "Wear Trend" : "Chemistry Trend", string.Join(" ", page.GetWords().Select(w => w.Text)));
					}
				}

				// After the reports a click on a sample's column in the grid selects that sample again.
				int picked = 0;
				// This handler records the key; the empty one added by Show still runs too.
				trend.SelFromGrid += key => picked = key;
				Get<TabControl>(trend, "tabControl").SelectedIndex = 0;
				// Moving to column 3 selects S2.
				Get<C1FlexGrid>(trend, "fgTrend").Col = 3;
				Assert.Equal(s[1], picked);
			}
		}
	}
}
