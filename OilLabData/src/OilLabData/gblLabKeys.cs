namespace OilLabData
{
	/// <summary>
	/// Keyword codes of the generic lab file that ucLabImports.GenericNext switches on. They are the
	/// APS numbers (APS.New) that MakeParmHashTable maps a file's keywords to through the APS table's
	/// GENERIC column, so each is the matching gblInfo.APS_* code. Sample fields and block keywords
	/// are negative (positive codes are measured parameters); the level keywords are -2 .. -7.
	/// </summary>
	public class gblLabKeys
	{
		public const int LSIAPS_LEVELO		= gblInfo.APS_LEVEL00;	// -2, gLevels[0]
		public const int LSIAPS_LEVELZ		= gblInfo.APS_LEVEL0;	// -3
		public const int LSIAPS_LEVELY		= gblInfo.APS_LEVEL1;	// -4
		public const int LSIAPS_LEVELM		= gblInfo.APS_LEVEL2;	// -5
		public const int LSIAPS_LEVELD		= gblInfo.APS_LEVEL3;	// -6
		public const int LSIAPS_LEVELV		= gblInfo.APS_LEVEL4;	// -7, gLevels[5]
		public const int LSIAPS_UNITID		= gblInfo.APS_UNITID;
		public const int LSIAPS_MPDESC		= gblInfo.APS_UNITDESC;
		public const int LSIAPS_EQUIPDESC	= gblInfo.APS_COMPDESC;
		public const int LSIAPS_AREADESC	= gblInfo.APS_AREADESC;
		public const int LSIAPS_SAMPLEID	= gblInfo.APS_SAMPLEID;
		public const int LSIAPS_DATE		= gblInfo.APS_TAKEDATE;
		public const int LSIAPS_TIME		= gblInfo.APS_TAKETIME;
		public const int LSIAPS_RECDATETIME	= gblInfo.APS_RECVDATE;
		public const int LSIAPS_ORALEV		= gblInfo.APS_OILOVER;
		public const int LSIAPS_COMMENT		= gblInfo.APS_COMMENTS;
		public const int LSIAPS_LUID		= gblInfo.APS_LUID;
		public const int LSIAPS_TRILEV		= gblInfo.APS_WEARSTAT;
		public const int LSIAPS_TRICOLEV	= gblInfo.APS_CONTSTAT;
		public const int LSIAPS_TRICHLEV	= gblInfo.APS_CHEMSTAT;
		public const int LSIAPS_TRIOALEV	= gblInfo.APS_OVERSTAT;
		public const int LSIAPS_NRID		= gblInfo.APS_CSINRID;
		public const int LSIAPS_COMSTD		= gblInfo.APS_NEWISO;

		// Blocks of raw lines that GenericNext skips; gblInfo has no code for them (APS rows -85..-92).
		public const int LSIAPS_BASTPART_HEAD		= -85;
		public const int LSIAPS_SPECTRO1_BASTDATA	= -86;
		public const int LSIAPS_SPECTRO1_GDATAHEAD	= -87;
		public const int LSIAPS_SPECTRO1_BADATA		= -88;
		public const int LSIAPS_WSTUNIT_WSRDATA		= -89;
		public const int LSIAPS_COMLIN_CLEANU		= -90;
		public const int LSIAPS_TBC_PART			= -91;
		public const int LSIAPS_SPECTRO2_HEAD		= -92;
	}
}
