namespace OilLabData
{
	/// <summary>
	/// Tags that ucImport.ExportGeneric writes. Negative tags are APS numbers of sample fields (their
	/// keyword is gAPS[449 + tag].Generic) and read back by ucLabImports as the gblLabKeys of the
	/// same value; TEST_HOURS..TEST_LUBEADD span the usage parameters 257..259 that the import keeps
	/// in the sample's own fields instead of detail rows.
	/// </summary>
	public class clsAPS
	{
		public enum APS
		{
			NRID			= gblInfo.APS_FILEREV,		// first line: the file revision
			UNITID			= gblLabKeys.LSIAPS_UNITID,
			TREND_PT_DESC	= gblLabKeys.LSIAPS_MPDESC,
			TREND_COMP_DESC	= gblLabKeys.LSIAPS_EQUIPDESC,
			TREND_AREA_DESC	= gblLabKeys.LSIAPS_AREADESC,
			TEST_NUMBER		= gblLabKeys.LSIAPS_SAMPLEID,
			TEST_DATE		= gblLabKeys.LSIAPS_DATE,
			TEST_TIME		= gblLabKeys.LSIAPS_TIME,
			U_VARIABLE		= gblInfo.APS_UNITOVER,		// not read back by the import
			V_VARIABLE		= gblLabKeys.LSIAPS_ORALEV,
			Y_VARIABLE		= gblLabKeys.LSIAPS_COMMENT,
			TREND_L			= gblLabKeys.LSIAPS_TRILEV,
			TREND_M			= gblLabKeys.LSIAPS_TRICOLEV,
			TREND_N			= gblLabKeys.LSIAPS_TRICHLEV,
			TREND_O			= gblLabKeys.LSIAPS_TRIOALEV,
			CSINRID			= gblLabKeys.LSIAPS_NRID,
			TEST_HOURS		= gblInfo.APS_OILADDED,		// 257
			TEST_LUBEADD	= gblInfo.APS_UNITTIME,		// 259
		}
	}
}
