using System;
using System.Globalization;
using Util;
using Xunit;

namespace OilLabData.Tests
{
	public class GblInfoTests
	{
		[Fact]
		public void LabSeverityBecomesAlarmValueAndDisplayLevel()
		{
			int[] lsev = { -1, 0, 1, 2, 3, 4, 5, 9 };
			int[] rtvs = { -1, -1, 0, 10, 30, 55, 85, 0 };
			int[] level = { 0, 0, 1, 2, 3, 4, 5, 1 };
			int[] level3 = { 0, 0, 1, 3, 3, 5, 5, 1 };
			try
			{
				for (int i = 0; i < lsev.Length; i++)
				{
					gblInfo.cb3Color = false;
					Assert.Equal(rtvs[i], gblInfo.LSEVtoRTVS(lsev[i]));
					Assert.Equal(level[i], Utilities.GetLevel(rtvs[i]));
					// Three colours: fair shows as marginal and bad as extreme.
					gblInfo.cb3Color = true;
					Assert.Equal(level3[i], Utilities.GetLevel(rtvs[i]));
				}
			}
			finally { gblInfo.cb3Color = false; }
		}

		[Fact]
		public void DisplayFormatGivesTheParameterPrecision()
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			Assert.Equal("1,234.50", 1234.5f.ToString(gblInfo.GetDisplayFormat(2), c));
			Assert.Equal("-3.10", (-3.1f).ToString(gblInfo.GetDisplayFormat(2), c));
			Assert.Equal("0.000", 0f.ToString(gblInfo.GetDisplayFormat(3), c));
			Assert.Equal("12", 12.3f.ToString(gblInfo.GetDisplayFormat(0), c));
			// Out of range precisions show no decimals.
			Assert.Equal("1,235", 1234.5f.ToString(gblInfo.GetDisplayFormat(9), c));
		}

		[Fact]
		public void TrendRangeLimitsThePlotBySinceDateOrLastSamples()
		{
			DateTime day1 = new DateTime(2026, 3, 1, 9, 30, 0);
			gblInfo.SampleList.Clear();
			for (int d = 9; d >= 0; d--)			// newest first, as LoadSampleInfo leaves it
				gblInfo.SampleList.Add(new clsSample { SampleDate = day1.AddDays(d) });
			int start, end;
			DateTime from, to;
			try
			{
				gblInfo.TrendRange(0, out start, out end, out from, out to);
				Assert.Equal(9, start);
				Assert.Equal(0, end);
				Assert.Equal(day1.Date, from);				// the oldest sample, time dropped
				Assert.Equal(day1.AddDays(9), to);

				// The three samples before the since date drop out.
				gblInfo.rbSinceDate = true;
				gblInfo.SinceDate = day1.AddDays(3).Date.ToString();
				gblInfo.TrendRange(1, out start, out end, out from, out to);
				Assert.Equal(6, start);
				Assert.Equal(1, end);
				Assert.Equal(day1.AddDays(3), from);
				Assert.Equal(day1.AddDays(8), to);

				// Then at most five samples from the trend start.
				gblInfo.rbLastXSamples = true;
				gblInfo.LastXSamples = 5;
				gblInfo.TrendRange(0, out start, out end, out from, out to);
				Assert.Equal(4, start);
				Assert.Equal(day1.AddDays(5), from);

				// X not below the oldest index leaves the range alone.
				gblInfo.rbSinceDate = false;
				gblInfo.LastXSamples = 9;
				gblInfo.TrendRange(0, out start, out end, out from, out to);
				Assert.Equal(9, start);
				// From a later trend start, X samples that would run past the oldest end at the oldest.
				gblInfo.LastXSamples = 5;
				gblInfo.TrendRange(7, out start, out end, out from, out to);
				Assert.Equal(9, start);
			}
			finally
			{
				gblInfo.rbSinceDate = false;
				gblInfo.SinceDate = null;
				gblInfo.rbLastXSamples = false;
				gblInfo.LastXSamples = 0;
				gblInfo.SampleList.Clear();
			}
		}
	}
}
