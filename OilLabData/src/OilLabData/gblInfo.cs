/*
 * Holds the application's shared state in static fields, along with the database routines that
 * fill and update it over one OleDb connection, gDB, which must already be open. LoadAPS reads the
 * parameter catalog into gAPS. LoadSampleInfo then loads a point's samples, newest first, into
 * SampleList and builds the lookup between display rows and parameter numbers. Edits to a sample's
 * detail rows go through SetSeverity, SetNoData and SetData, and the first two then recompute the
 * sample's wear, contamination and chemistry levels through UpdateWearContChem and LSEVtoRTVS.
 * RollUpAlarms carries alarm levels from samples up to points, equipment and areas, and
 * GetPointList turns the current tree selection into point keys.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

namespace OilLabData
{
	public class gblInfo
	{
		/// <summary>
		/// Catalog entry for one parameter number. UpdateWearContChem reads the low three bits of
		/// nflg as its class: 1 for wear, 2 for contamination, and anything else for chemistry.
		/// </summary>
		public struct APS_struct
		{
			public string  Name;
			public int nflg;
			public int units;
			public int precision;
			public string Generic;
		};

		/// <summary>
		/// Samples of the last point loaded by LoadSampleInfo, as clsSample objects ordered newest
		/// first. Index 0 is the latest sample and Count-1 the oldest, and TrendRange relies on
		/// this order.
		/// </summary>
		public static ArrayList SampleList = new ArrayList();
		
		/// <summary>
		/// Shared connection for the database work here. LoadUnits instead opens its own connection
		/// on the template file, and RollUpAlarms takes one as an argument.
		/// </summary>
		public static OleDbConnection gDB = new OleDbConnection();

		/// <summary>
		/// Column positions are read from the first reader and kept in these statics for later
		/// calls. A zero in iComments or iSeverity means the Sample or SampleDetails positions have
		/// not been looked up yet.
		/// </summary>
		private static int iComments = 0;
		private static int iSeverity = 0;

		/// <summary>
		/// Filled by LoadSampleInfo. gParmsUsed marks each parameter number that appears in any
		/// loaded sample's details, and gNumParms counts them. gParmMap turns a parameter number
		/// into its row, and gParmRow turns a row back into the parameter number. For example, if
		/// only parameters 3, 17 and 40 occur, gParmRow starts 3, 17, 40, gParmMap[17] is 1 and
		/// gNumParms is 3.
		/// </summary>
		public static bool[] gParmsUsed = new bool[APS_MAX];
		public static int gNumParms = 0;
		public static  int[] gParmMap = new int[APS_MAX];
		/// <summary>
		/// Has 100 slots, so LoadSampleInfo can number at most 100 distinct parameters.
		/// </summary>
		public static  int[] gParmRow = new int[100];
		
		public enum Lbl {CUSTID,DB,AREA,EQUIP,POINT,UNITID,SAMPLEID,SAMPLEDATE,UNITUSAGE,OILUSAGE,OILADDED,BARCODE};

		/// <summary>
		/// Matched by position: UseNewISO swaps entry i of an Old table for entry i of its New
		/// table, and UseOldISO swaps it back. Each pair must stay at the same index, and each
		/// table must keep the length its loop uses (11 or 7).
		/// </summary>
		private static string[] PCDescOld = new string[11] {"2","5","10","15","20","25","30","40","50","75","100"};
		private static string[] PCDescNew = new string[11] {"4","6","10","14","18","22","26","32","38","56","70"};

		private static string[] NASDescOld = new string[7] {"2 - 5","5 - 10","5 - 15","10 - 25","15 - 25","25 - 50","50 - 100"};
		private static string[] NASDescNew = new string[7] {"4 - 6","6 - 10","6 - 14","10 - 22","14 - 22","22 - 38","38 - 70"};

		/// <summary>
		/// Set by LoadAPS once the catalog has been read. LoadSampleInfo checks it so the catalog
		/// is read only once.
		/// </summary>
		private static bool APSLoaded = false;

		/// <summary>
		/// Indexed by parameter number. Non-negative numbers use entries 0 to 699, while negative
		/// codes are stored at code + NEGATIVES, so APS_SEVERITY (-59) lands at index 390.
		/// </summary>
		public static APS_struct[] gAPS = new APS_struct[APS_MAX];
		
		/// <summary>
		/// Unit text read by LoadUnits. desc is the full text, shortDesc is the part inside square
		/// brackets, and longDesc is the text from one character before the bracket. When there is
		/// no usable bracket pair, longDesc is the whole text and shortDesc is "?".
		/// </summary>
		public struct Units
		{
			public string desc;
			public string longDesc;
			public string shortDesc;
		};

		/// <summary>
		/// Indexed by the unit number in the Units table's New column, so those numbers must be 0
		/// to 84.
		/// </summary>
		public static Units[] gUnits = new Units[85];
		
		public static string[] RepLabel = new string[14];  
		
		public static bool SetupInfoChange = false;

		public static string gDataDirectory = "";
		public static string[] gSevDesc = new string[5];
		public static bool[] cbBarcode = new bool[12];
		public static string[] OilLabel = new string[8];

		/// <summary>
		/// Its value at class initialization sizes both port arrays below.
		/// </summary>
		public static int CFG_MAXPCPORT = 9;
		public static int[] Port = new int[CFG_MAXPCPORT];
		public static string[] PortSettings = new string[CFG_MAXPCPORT];
		
		//-------------------- symbols for tab and tree --------------------
		public const int TV_WEAR				= 0;
		public const int TV_CONT				= 1;
		public const int TV_CHEM				= 2;
		public const int TV_OVERALL				= 3;
		//-------------------- symbols for report button behavior --------------------
		public const int RPT_PRINT				= 1;
		public const int RPT_PREVW				= 2;
		public const int RPT_CLOSE				= 3;
		public const int RPT_SAVE				= 4;

		/// <summary>
		/// LoadAPS stores the Generic text of each negative code at code + NEGATIVES in gAPS. For
		/// example, APS_FILEREV (-1) goes to 448 and APS_NEWISO (-84) to 365.
		/// </summary>
		public const int APS_NEWISO				= -84;
		public const int APS_SPP				= -83;
		public const int APS_WDACALW			= -82;
		public const int APS_WDAPPM				= -81;
		public const int APS_MPMISC2			= -80;
		public const int APS_MPMISC1			= -79;
		public const int APS_MPDOLBYF			= -78;
		public const int APS_MPCOMPID			= -77;
		public const int APS_REFKYS				= -76;
		public const int APS_REFKYP				= -75;
		public const int APS_ALCOMPID			= -74;
		public const int APS_APALITEM			= -73;
		public const int APS_APALDESC			= -72;
		public const int APS_ALKEY				= -71;
		public const int APS_APKEY				= -70;
		public const int APS_WDAMAG				= -69;
		public const int APS_WDAZOOM			= -68;
		public const int APS_ANNOTATE			= -67;
		public const int APS_TDDOLBYF			= -66;
		public const int APS_OBS				= -65;
		public const int APS_ACTS				= -64;
		public const int APS_CUDB				= -63;
		public const int APS_CUDESC				= -62;
		public const int APS_CUID				= -61;
		public const int APS_NOTMAPPED			= -60;
		public const int APS_SEVERITY			= -59;
		public const int APS_RESULT				= -58;
		public const int APS_PNAME				= -57;
		public const int APS_RAW5200			= -56;
		public const int APS_RAW5100CAL			= -55;
		public const int APS_WDANOTE			= -54;
		public const int APS_WDAIMGNOTE			= -53;
		public const int APS_WDAIMGCAP			= -52;
		public const int APS_WDAIMG				= -51;
		public const int APS_WDAGRID			= -50;
		public const int APS_WDA_RUST			= -48;
		public const int APS_WDA_OTHER_CONTAM	= -47;
		public const int APS_WDA_DUST			= -46;
		public const int APS_WDA_LUBE_DEGRAD	= -45;
		public const int APS_WDA_OTHER_WEAR	= -44;
		public const int APS_WDA_FRETTING		= -43;
		public const int APS_WDA_FATIGUE		= -42;
		public const int APS_WDA_ABRASIVE		= -41;
		public const int APS_WDA_BOUNDARY		= -40;
		public const int APS_DCDOLBYF			= -39;
		public const int APS_RAW5100			= -38;
		public const int APS_CSINRID			= -37;
		public const int APS_OVERSTAT			= -36;
		public const int APS_CHEMSTAT			= -35;
		public const int APS_CONTSTAT			= -34;
		public const int APS_WEARSTAT			= -33;
		public const int APS_COMMENTS2			= -32;
		public const int APS_COMMENTS1			= -31;
		public const int APS_LUID				= -30;
		public const int APS_SAMPLEDATE			= -29;
		public const int APS_COMMENTS			= -28;
		public const int APS_FILTERTIME			= -27;
		public const int APS_OILOVER			= -26;
		public const int APS_UNITOVER			= -25;
		public const int APS_FUELTYPE			= -24;
		public const int APS_REFISOGR			= -23;
		public const int APS_REFSAEGR			= -22;
		public const int APS_OILBRAND			= -21;
		public const int APS_OILMAKER			= -20;
		public const int APS_REPTDATE			= -19;
		public const int APS_RECVDATE			= -18;
		public const int APS_TAKETIME			= -17;
		public const int APS_TAKEDATE			= -16;
		public const int APS_SAMPLEID			= -15;
		public const int APS_AREADESC			= -14;
		public const int APS_AREAID				= -13;
		public const int APS_COMPDESC			= -12;
		public const int APS_COMPID				= -11;
		public const int APS_UNITDESC			= -10;
		public const int APS_UNITMPID			= -9;
		public const int APS_UNITID				= -8;
		public const int APS_LEVEL4				= -7;
		public const int APS_LEVEL3				= -6;
		public const int APS_LEVEL2				= -5;
		public const int APS_LEVEL1				= -4;
		public const int APS_LEVEL0				= -3;
		public const int APS_LEVEL00			= -2;
		public const int APS_FILEREV			= -1;
		public const int APS_UNDEFINED			= 0;
		public const int APS_OILADDED			= 257;
		public const int APS_OILTIME			= 258;
		public const int APS_UNITTIME			= 259;
		/// <summary>
		/// Size of gAPS, gParmsUsed and gParmMap, so any parameter number in the data must be below
		/// it.
		/// </summary>
		public const int APS_MAX				= 700;
		public const float MT_EMPTY = (float) -5e-18;
		public const int NEGATIVES = 449; //negative value offset
		public const int H_BCODE = 9; //used for math parsing
		
		public static  int NodeType;
		public static  string NodeDesc;
		public static string DBName;

		public static  int DbKey;
		public static  int CustKey;	
		public static string CustID;
		public static string CustDesc;
		public static string CustAddress1;
		public static string CustAddress2;
		public static string CustPhone;
		public static string CustEmail;
		public static string CustBitMap;

		public static int AreaKey;
		public static string AreaID;
		public static string AreaDesc;

		public static int EquipmentKey;
		public static string EquipmentID;
		public static string EquipmentDesc;

		public static int PointKey;
		public static string PointID;
		public static  string PointDesc;
		
		public static  int RefId;

		public static  int SampleKey;
		public static string SampleID;
		public static string SampleDesc;
		
		public static int BatchNum;							//current written batch number used on tsts
		public static int LoadedInfo;						//identifies current loaded trend
		public static bool ReReadTrend;
		public static int BatchType;

		private static  int iRecKey;
		private static  int iAlarm;
		private static  int iSampleDate;
		private static  int iSampleNum;
		private static  int iOwnerKey;
		private static  int iUnitUsage;
		private static  int iOilUsage;
		private static  int iOilAdded;
		private static  int iWearSev;
		private static  int iContamSev;
		private static  int iChemSev;
		private static  int iParmID;
		private static  int iItemValue;

		public static  int tbHeight;
		public static  bool cbSQLServer;
		public static  bool cb3Color;
		public static  bool rbLastXSamples;
		public static  int LastXSamples;
		public static  bool rbSinceDate;
		public static  string SinceDate;
		public static  string ServerName;
		public static  string UserName;
		public static  string PassWord;
		public static bool cbDispSev;
		public static bool cbPlotAlarm;
		public static bool cbHasDBLevel;
		public static bool cbBcodeReader;
		public static bool cbLargeLogo;
		public static bool cbNewISO;

		public static bool LIMS;
		public static bool NewLIMSDB;
		public static bool ForceLIMSUpdate;

		public static bool cbCsiTvector;
		public static bool cbReportStyle;
		public static bool cbReportStyle3;
		public static bool EnableRMS;
		public static bool cbDisplayUnits;
		public static bool cbDisplayRef;

		public static  string lblPrinter;
		public static bool	rbModeWindows;

/// <summary>
/// Rebuilds SampleList and the parameter lookup tables for the point whose key is RecordKey. It
/// reads the Sample rows newest first and then runs one SampleDetails query per sample to fill its
/// ParmID, ItemValue and Severity arrays. Finally it numbers the used parameters in ascending
/// order. The catalog is loaded first if it has not been.
/// </summary>
public static void LoadSampleInfo(int RecordKey)
{
	
	// there are two loc counts because the sampleDetails are not broken up by parameter class

	string strSQL = "";
	int loc = 0;
	int locCount = 0;

	// Every shared table is reset before reading, so nothing from the previous point survives. If
	// a query below throws, the tables stay empty or partly filled.
	SampleList.Clear();
	for (int i=0; i<APS_MAX; i++)
	{
		gParmsUsed[i] = false;
		gParmMap[i] = 0;
	}
	for (int j=0; j<100; j++)
	{
		gParmRow[j] = 0;
	}
	if (!APSLoaded)
		LoadAPS();

	OleDbCommand cmdSample = new OleDbCommand();
	cmdSample.Connection = gDB;
	OleDbCommand cmdDetail = new OleDbCommand();
	cmdDetail.Connection = gDB;

	strSQL = "SELECT * FROM Sample WHERE (Sample.OwnerKey=?) ORDER BY Sample.SampleDate DESC";
	cmdSample.CommandText = strSQL;
	cmdSample.Parameters.Add("@InputParm", OleDbType.Integer, 4).Value = RecordKey;
		
	OleDbDataReader sampleReader = cmdSample.ExecuteReader();
	// Sample column positions are looked up only on the first call and reused afterwards, so the
	// Sample table's column layout must not change between loads.
	if (iComments == 0)
	{
		iRecKey = sampleReader.GetOrdinal("RecKey");
		iAlarm = sampleReader.GetOrdinal("Alarm");
		iSampleDate = sampleReader.GetOrdinal("SampleDate");
		iSampleNum = sampleReader.GetOrdinal("SampleNum");
		iOwnerKey = sampleReader.GetOrdinal("OwnerKey");
		iUnitUsage = sampleReader.GetOrdinal("UnitUsage");
		iOilUsage = sampleReader.GetOrdinal("OilUsage");
		iOilAdded = sampleReader.GetOrdinal("OilAdded");
		iWearSev = sampleReader.GetOrdinal("WearSev");
		iContamSev = sampleReader.GetOrdinal("ContamSev");
		iChemSev = sampleReader.GetOrdinal("ChemSev");
		iComments = sampleReader.GetOrdinal("Comments");
	}

	while (sampleReader.Read())
	{
		clsSample sample = new clsSample();
		sample.SampleKey = sampleReader.GetInt32(iRecKey);
		sample.Alarm = sampleReader.GetInt16(iAlarm);
		sample.SampleDate = sampleReader.GetDateTime(iSampleDate);//sample date
		sample.SampleID = sampleReader.GetString(iSampleNum).Trim();//trimming empty 'char' strings
		sample.PointKey = sampleReader.GetInt32(iOwnerKey);//point.reckey
		sample.UnitUsage = sampleReader.GetFloat(iUnitUsage);
		sample.OilUsage = sampleReader.GetFloat(iOilUsage);
		sample.OilAdded = sampleReader.GetFloat(iOilAdded);		
		sample.WearSev = sampleReader.GetInt16(iWearSev);
		sample.ContamSev = sampleReader.GetInt16(iContamSev);
		sample.ChemSev = sampleReader.GetInt16(iChemSev);
		// A null Comments column leaves sample.Comments at whatever clsSample holds by default.
		if (sampleReader.IsDBNull(iComments))
		{
		}
		else
		{
			sample.Comments = sampleReader.GetString(iComments);
		}
		SampleList.Add(sample);
	}
	// The sample reader must be closed before the detail command runs, because a connection serves
	// only one open data reader at a time.
	sampleReader.Close();

	strSQL = "SELECT * FROM SampleDetails WHERE (OwnerKey = ?) ORDER BY ParmID;";
	cmdDetail.CommandText = strSQL;
	foreach(clsSample s in SampleList)
	{
		// Each sample's details are stored starting at slot 0, and the final locCount becomes its
		// NumParms.
		locCount = 0;
		// The same command is reused for every sample, so the previous sample's key is cleared
		// before the new one is bound.
		cmdDetail.Parameters.Clear();
		cmdDetail.Parameters.Add("@OwnerKey", OleDbType.Integer).Value = s.SampleKey;
		OleDbDataReader detailReader = cmdDetail.ExecuteReader();
		// Shared with UpdateWearContChem: whichever runs first fills the SampleDetails positions.
		if (iSeverity == 0)
		{
			iParmID = detailReader.GetOrdinal("ParmID");
			iItemValue = detailReader.GetOrdinal("ItemValue");
			iSeverity = detailReader.GetOrdinal("Severity");
		}
		while (detailReader.Read())
		{
			s.ParmID[locCount] = detailReader.GetInt16(iParmID);
			s.ItemValue[locCount] = detailReader.GetFloat(iItemValue);
			s.Severity[locCount] = detailReader.GetByte(iSeverity);
			
			// ParmID is used directly as an index, so every stored parameter number must be within
			// 0 to 699.
			gParmsUsed[s.ParmID[locCount]] = true;
			locCount++;
		}
		detailReader.Close();
		s.NumParms = locCount;
	}
	//build parm support array - this is an array to connect
	//row number with APS parm number.
	gNumParms = 0;
	loc = 0;
	// Scanning in ascending order puts rows in parameter-number order, whichever sample a
	// parameter came from.
	for (int i=0; i<APS_MAX; i++)
	{
		if (gParmsUsed[i])
		{
			gParmRow[gNumParms] = i;
			gNumParms++;
			gParmMap[i] = loc;
			loc++;
		}
	}
	// Set only after every step above succeeds, so an exception leaves the previous key in place.
	LoadedInfo = RecordKey;
}
/// <summary>
/// Recomputes one sample's three severity columns and its Alarm from its SampleDetails rows. It
/// takes the highest raw severity in each class, starting each at 1, converts each through
/// LSEVtoRTVS and stores the largest converted value as Alarm. Example: wear rows with 3 and 2, no
/// contamination rows and a chemistry row with 4 give 30, 0 and 55, so Alarm is 55.
/// </summary>
public static void UpdateWearContChem(int SampleKey)
{
	//gets new update values for wear cont and chem severities
	string strSQL;		

	OleDbCommand cmdDetail = new OleDbCommand();
	cmdDetail.Connection = gDB;
	cmdDetail.CommandText = "SELECT * FROM SampleDetails WHERE (OwnerKey = ?) ORDER BY ParmID;";
	cmdDetail.Parameters.Add("@OwnerKey", OleDbType.Integer).Value = SampleKey;
	OleDbDataReader detailReader = cmdDetail.ExecuteReader();
	if (iSeverity == 0)
	{
		iParmID = detailReader.GetOrdinal("ParmID");
		iItemValue = detailReader.GetOrdinal("ItemValue");
		iSeverity = detailReader.GetOrdinal("Severity");
	}

	// Starting at 1 means a class with no rows, or only rows at 0 or 1, still converts to 0 rather
	// than -1.
	byte WearSev = 1;
	byte ContSev = 1;
	byte ChemSev = 1;

	int ParmID;
	int Classification;
	byte Severity;	

	while (detailReader.Read())
	{
		ParmID = detailReader.GetInt16(iParmID);
		Severity = detailReader.GetByte(iSeverity);
		// The class comes from gAPS, so LoadAPS must have run first. An entry that was never
		// loaded has nflg 0 and counts as chemistry.
		Classification = (gAPS[ParmID].nflg) & 7;
		if (Classification == 1)
		{
			if (Severity > WearSev)
				WearSev = Severity;
		}
		else if (Classification == 2)
		{
			if (Severity > ContSev)
				ContSev = Severity;
		}
		else
		{
			if (Severity > ChemSev)
				ChemSev = Severity;
		}
	}
	detailReader.Close();

	int _WearSev = LSEVtoRTVS(System.Convert.ToInt16(WearSev));
	int _ChemSev = LSEVtoRTVS(System.Convert.ToInt16(ChemSev));
	int _ContSev = LSEVtoRTVS(System.Convert.ToInt16(ContSev));

	// Each maximum is at least 1, so each converted value is at least 0 and Alarm ends between 0
	// and 85.
	int maxSev = -1;

	if(_WearSev > maxSev) maxSev = _WearSev;
	if(_ChemSev > maxSev) maxSev = _ChemSev;
	if(_ContSev > maxSev) maxSev = _ContSev;

	strSQL = "UPDATE Sample SET WearSev=?,ContamSev=?,ChemSev=?,Alarm=? WHERE RecKey=?";
	// The detail command is reused for the update now that its reader is closed. Its parameters
	// are cleared first because ? markers bind by position.
	cmdDetail.CommandText = strSQL;
	cmdDetail.Parameters.Clear();
	cmdDetail.Parameters.Add("@WearSev", OleDbType.SmallInt ).Value = _WearSev;
	cmdDetail.Parameters.Add("@ContamSev", OleDbType.SmallInt ).Value = _ContSev;
	cmdDetail.Parameters.Add("@ChemSev", OleDbType.SmallInt ).Value = _ChemSev;
	cmdDetail.Parameters.Add("@Alarm", OleDbType.SmallInt ).Value = maxSev;
	cmdDetail.Parameters.Add("@RecKey", OleDbType.Integer).Value = SampleKey;
	
	// A failed update only shows a message, and callers carry on.
	try
	{
		cmdDetail.ExecuteNonQuery();
	}
	catch (Exception e)
	{
		MessageBox.Show("Failed to modify sample: \r\n" + e.Message);
	}
}
/// <summary>
/// Maps a stored severity level to the value UpdateWearContChem writes to the Sample severity and
/// Alarm columns. -1 and 0 give -1; 1 to 5 give 0, 10, 30, 55 and 85; any other value falls through
/// to 0.
/// </summary>
public static int LSEVtoRTVS(int lsev)
{
	int rtvs = 0;
	switch (lsev)
	{
		case -1:
			rtvs = -1;
			break;
		
		case 0:
			rtvs = -1;
			break;

		case 1:
			rtvs = 0;
			break;

		case 2:
			rtvs = 10;
			break;

		case 3:
			rtvs = 30;
			break;

		case 4:
			rtvs = 55;
			break;

		case 5:
			rtvs = 85;
			break;

	}
	return rtvs;
}
/// <summary>
/// Sets the severity of one parameter on one sample, then recomputes the sample totals through
/// UpdateWearContChem.
/// </summary>
public static void SetSeverity(byte Severity, int SampleKey, int ParmID)
{
	OleDbCommand cmdDetail = new OleDbCommand();
	
	cmdDetail.Connection = gDB;
	
	string strSQL = "UPDATE SampleDetails SET Severity = ? WHERE OwnerKey = ? AND ParmID = ?";
	
	cmdDetail.CommandText = strSQL;
	// OleDb binds ? markers in the order parameters are added, not by name, so these Add calls
	// must follow the order of the SQL.
	cmdDetail.Parameters.Add("@Severity", OleDbType.TinyInt).Value = Severity;
	cmdDetail.Parameters.Add("@OwnderKey", OleDbType.Integer).Value = SampleKey;
	cmdDetail.Parameters.Add("@ParmID", OleDbType.SmallInt).Value = ParmID;
	
	try
	{
		cmdDetail.ExecuteNonQuery();
	}
	catch (Exception e)
	{
		MessageBox.Show("Failed to parameter data: \r\n" + e.Message);
	}
	// Runs even when the update failed, so the totals are recomputed from whatever rows are
	// stored.
	UpdateWearContChem(SampleKey);
}
/// <summary>
/// Removes one parameter's detail row from a sample so it no longer counts toward the sample's
/// severities, then recomputes them. Deleting a row that does not exist changes nothing but still
/// recomputes.
/// </summary>
public static void SetNoData(int SampleKey, int ParmID)
{
	OleDbCommand cmdDetail = new OleDbCommand();
	
	cmdDetail.Connection = gDB;
	
	string strSQL = "DELETE * FROM SampleDetails WHERE OwnerKey = ? AND ParmID = ?;";
	
	cmdDetail.CommandText = strSQL;
	cmdDetail.Parameters.Add("@OwnderKey", OleDbType.Integer).Value = SampleKey;
	cmdDetail.Parameters.Add("@ParmID", OleDbType.SmallInt).Value = ParmID;
	
	try
	{
		cmdDetail.ExecuteNonQuery();
	}
	catch (Exception e)
	{
		MessageBox.Show("Failed to remove data: \r\n" + e.Message);
	}
	UpdateWearContChem(SampleKey);
}
/// <summary>
/// Writes a value for one parameter of a sample, inserting a detail row if none exists and updating
/// the existing one otherwise. Unlike SetSeverity and SetNoData, it does not recompute the sample's
/// severities.
/// </summary>
public static void SetData(int SampleKey, int ParmID, string ItemValue)
{
	OleDbCommand cmdDetail = new OleDbCommand();
	OleDbCommand cmdModify = new OleDbCommand();
	
	// The result is discarded; the call only makes a non-numeric string throw a FormatException
	// here, before any command runs. The string itself is what gets handed to the Single
	// parameters below.
	System.Convert.ToSingle(ItemValue);

	cmdDetail.Connection = gDB;
	cmdModify.Connection = gDB;

	string strSQL = "SELECT * FROM SampleDetails WHERE (OwnerKey = ? AND ParmID = ?)";
	cmdDetail.CommandText = strSQL;
	cmdDetail.Parameters.Add("@OwnerKey", OleDbType.Integer).Value = SampleKey;
	cmdDetail.Parameters.Add("@ParmID", OleDbType.SmallInt).Value = ParmID;
	OleDbDataReader detailReader = cmdDetail.ExecuteReader();
	detailReader.Read();
	// HasRows reports whether the query matched any row, regardless of the Read call before it.
	if (!detailReader.HasRows)
	{
		// Closed before cmdModify runs, because the shared connection allows one open reader at a
		// time.
		detailReader.Close();
		
		cmdModify.Parameters.Clear();

		// The inserted row gets only owner, parameter and value, so its Severity is not set here.
		strSQL = "INSERT INTO SampleDetails (OwnerKey,ParmID,ItemValue) VALUES (?,?,?)";
		cmdModify.CommandText = strSQL;
		cmdModify.Parameters.Add("@OwnerKey", OleDbType.Integer).Value = SampleKey;
		cmdModify.Parameters.Add("@ParmID", OleDbType.SmallInt).Value = ParmID;
		cmdModify.Parameters.Add("@ItemValue", OleDbType.Single).Value = ItemValue;
		
		try
		{
			cmdModify.ExecuteNonQuery();
		}
		catch (Exception e)
		{
			MessageBox.Show("Failed to add data: \r\n" + e.Message);
		}
	}
	else
	{
		detailReader.Close();
		
		cmdModify.Parameters.Clear();

		strSQL = "UPDATE SampleDetails SET ItemValue = ? WHERE OwnerKey = ? AND ParmID = ?";
		cmdModify.CommandText = strSQL;
		cmdModify.Parameters.Add("@ItemValue", OleDbType.Single).Value = ItemValue;
		cmdModify.Parameters.Add("@OwnderKey", OleDbType.Integer).Value = SampleKey;
		cmdModify.Parameters.Add("@ParmID", OleDbType.SmallInt).Value = ParmID;
		
		try
		{
			cmdModify.ExecuteNonQuery();
		}
		catch (Exception e)
		{
			MessageBox.Show("Failed to modify data: \r\n" + e.Message);
		}
	}
}
/// <summary>
/// Reads the APS table into gAPS. A row with a non-negative New number fills every field of that
/// entry, while a negative one fills only Generic, at New + NEGATIVES. If the query fails, the user
/// is asked to pick another database and APSLoaded stays false, so the next LoadSampleInfo tries
/// again.
/// </summary>
public static void LoadAPS()
{

 	int i;
 	string strSQL;
	int New;
	int parmCol;
	int nflgCol;
	int unitsCol;
	int precisionCol;
	int genericCol;

	OleDbDataReader newAPS;

	OleDbCommand cmd_APS = new OleDbCommand();
	cmd_APS.Connection = gDB;
	strSQL = "SELECT * FROM APS";
	cmd_APS.CommandText = strSQL;
	try
	{
		newAPS = cmd_APS.ExecuteReader();
	}
	catch (Exception e)
	{
		MessageBox.Show(e.Message);
		MessageBox.Show("Please select a different database.");
		return;
	}
	New = newAPS.GetOrdinal("New");
	parmCol = newAPS.GetOrdinal("PARAMETER");
	nflgCol = newAPS.GetOrdinal("nflg");
	unitsCol = newAPS.GetOrdinal("UNITS");
	precisionCol = newAPS.GetOrdinal("Precision");
	genericCol = newAPS.GetOrdinal("GENERIC");

	while (newAPS.Read())
	{
		i = newAPS.GetInt32(New);
		if (i >= 0)
		{
			gAPS[i].Name = newAPS.GetString(parmCol);
			gAPS[i].nflg = newAPS.GetInt32(nflgCol);
			gAPS[i].units = newAPS.GetInt16(unitsCol);
			gAPS[i].precision = newAPS.GetInt16(precisionCol);
			gAPS[i].Generic = newAPS.GetString(genericCol);
		}
		else
		{
			gAPS[i + NEGATIVES].Generic = newAPS.GetString(genericCol);
		}
	}
	
	newAPS.Close();
	// The conversion runs after every entry is read, because UseNewISO edits the names in entries
	// 86 to 114.
	if (cbNewISO)
		UseNewISO();
	APSLoaded = true;
}
/// <summary>
/// Fills gUnits from the Units table of OilLabData.tpl in gDataDirectory. It uses its own Jet
/// connection, which is closed before returning.
/// </summary>
public static void LoadUnits()
{
	int i;
	string strSQL;
	int New;
	int desc;

	OleDbDataReader newUnits;
	OleDbConnection dbc = new OleDbConnection();

	string dbName = gDataDirectory + "\\OilLabData.tpl";
	dbc.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data source=" + dbName;
	// If Open fails, the message is shown and execution continues. The query below then fails on
	// the closed connection, and its catch returns.
	try
	{
		dbc.Open();
	}
	catch(Exception e)
	{
		MessageBox.Show("Failed to Open " + dbName  + "\r\n" + e.Message);
	}


	OleDbCommand cmd_Units = new OleDbCommand();
	cmd_Units.Connection = dbc;
	strSQL = "SELECT * FROM Units";
	cmd_Units.CommandText = strSQL;
	try
	{
		newUnits = cmd_Units.ExecuteReader();
	}
	catch (Exception e)
	{
		MessageBox.Show(e.Message);
		dbc.Close();
		return;
	}
	New = newUnits.GetOrdinal("New");
	desc = newUnits.GetOrdinal("desc");

	while (newUnits.Read())
	{
		i = newUnits.GetInt32(New);
		string tstDesc = newUnits.GetString(desc);
		gUnits[i].desc = tstDesc;
		int desc1 = tstDesc.IndexOf('[');
		int desc2 = tstDesc.IndexOf(']');
		// A split needs a '[' after at least one leading character and a ']' after that. Example
		// "Parts per million [ppm]": '[' is at 18 and ']' at 22, so shortDesc is "ppm" and
		// longDesc is " [ppm]", starting at the space before the bracket.
		if (desc1 <= 0 || desc2 <= desc1)
		{
			gUnits[i].longDesc = tstDesc;
			gUnits[i].shortDesc = "?";
		}
		else
		{
			gUnits[i].longDesc = tstDesc.Substring(desc1-1);
			gUnits[i].shortDesc = tstDesc.Substring(desc1+1, desc2 - desc1 - 1);
		}
	}
	newUnits.Close();
	dbc.Close();
}
/// <summary>
/// Rewrites the particle-count names in gAPS entries 86 to 107 and the range names in 108 to 114
/// from the old text to the new. Entries 86+i and 97+i use the i-th count pair, and entry 108+i
/// uses the i-th range pair. Replace changes every occurrence within that one name, so entry 86's
/// "2" becomes "4" while entry 88's "10" stays "10". These entries must already have names from
/// LoadAPS.
/// </summary>
public static void UseNewISO()
{
	for (int i=0; i<11; i++)
	{
		gAPS[86 + i].Name = gAPS[86 + i].Name.Replace(PCDescOld[i], PCDescNew[i]);
		gAPS[97 + i].Name = gAPS[97 + i].Name.Replace(PCDescOld[i], PCDescNew[i]);
	}
	for (int i=0; i<7; i++)
	{
		gAPS[108 + i].Name = gAPS[108 + i].Name.Replace(NASDescOld[i], NASDescNew[i]);
	}			
}
/// <summary>
/// Reverses UseNewISO with the same pairing, turning the new text back into the old.
/// </summary>
public static void UseOldISO()
{
	for (int i=0; i<11; i++)
	{
		gAPS[86 + i].Name = gAPS[86 + i].Name.Replace(PCDescNew[i], PCDescOld[i]);
		gAPS[97 + i].Name = gAPS[97 + i].Name.Replace(PCDescNew[i], PCDescOld[i]);
	}
	for (int i=0; i<7; i++)
	{
		gAPS[108 + i].Name = gAPS[108 + i].Name.Replace(NASDescNew[i], NASDescOld[i]);
	}			
}
/// <summary>
/// Writes a sample's comments to the database and then into the matching clsSample in SampleList,
/// so the loaded copy agrees.
/// </summary>
public static void UpdateComments(string Comments, int RecKey)
{
	string strSQL;

	OleDbCommand cmd_Comments = new OleDbCommand();
	cmd_Comments.Connection = gDB;

	strSQL = "UPDATE Sample SET Comments=? WHERE RecKey=?";
	cmd_Comments.CommandText = strSQL;
	cmd_Comments.Parameters.Add("@Comments", OleDbType.Char).Value = Comments;
	cmd_Comments.Parameters.Add("@RecKey", OleDbType.Integer).Value = RecKey;
	try
	{
		cmd_Comments.ExecuteNonQuery();
		// Reached only if the update succeeded; the loop stops at the first sample with that key.
		foreach(clsSample s in SampleList)
		{
			if (s.SampleKey == RecKey)
			{
				s.Comments = Comments;
			}
			if (s.SampleKey == RecKey)
			break;
		}
	}
	catch (Exception e)
	{
		MessageBox.Show("Failed to update comments.\r\n"+e.Message);
	}
}
/// <summary>
/// Propagates alarm levels up the hierarchy. Each Point gets the Alarm of its newest Sample, or -1
/// if it has none; each Equipment then gets the highest Alarm of its Points, and each Area the
/// highest of its Equipment. The stages must run in this order because each one reads the values
/// the stage before it wrote.
/// </summary>
public static void RollUpAlarms(OleDbConnection DB)
{
	string strSQL;

	ArrayList Alarms = new ArrayList();
	ArrayList ItemKeys = new ArrayList();
	
	// Compares the state's name, so any state whose name is not exactly "Open" skips the whole
	// roll-up.
	if (DB.State.ToString() != "Open") return;

	int count;

	OleDbCommand cmd_Alarms = new OleDbCommand();
	cmd_Alarms.Connection = DB;
	strSQL = "SELECT RecKey FROM Point ";
	cmd_Alarms.CommandText = strSQL;

	// All point keys are collected and the reader closed first, because the per-point queries
	// below run on the same command and connection.
	OleDbDataReader PtKeys = cmd_Alarms.ExecuteReader();
	while (PtKeys.Read())
	{
		ItemKeys.Add(PtKeys.GetInt32(0));
	}
	PtKeys.Close();
	count = ItemKeys.Count;
	for (int i=0; i<count; i++)
	{
		// The key is an integer read from the database and is concatenated into the SQL text
		// rather than bound.
		strSQL = "SELECT TOP 1 Alarm, SampleDate FROM Sample WHERE OwnerKey=" + ItemKeys[i].ToString() + " ORDER BY SampleDate DESC;";
		cmd_Alarms.CommandText = strSQL;
		OleDbDataReader PtAlarms = cmd_Alarms.ExecuteReader();
		if (PtAlarms.HasRows)
		{
			// Only the first row is taken: TOP 1 returns every sample tied on the newest date.
			if (PtAlarms.Read())
			{
				Alarms.Add(PtAlarms.GetInt16(0));
			}
		}
		else
		{
			// Adding -1 keeps Alarms in step with ItemKeys, so index i of both lists refers to the
			// same point in the update loop.
			Alarms.Add(-1);
		}
		PtAlarms.Close();
	}
	PtKeys.Close();
	strSQL = "UPDATE Point SET Alarm = ? WHERE (RecKey = ?)";
	cmd_Alarms.CommandText = strSQL;
	count = Alarms.Count;
	for (int i=0; i<count; i++)
	{
		// The command is reused, so the previous pass's positional parameters are cleared before
		// binding.
		cmd_Alarms.Parameters.Clear();
		cmd_Alarms.Parameters.Add("@Alarm",OleDbType.SmallInt).Value = Alarms[i];
		cmd_Alarms.Parameters.Add("@RecKey",OleDbType.Integer).Value = ItemKeys[i];
		cmd_Alarms.ExecuteNonQuery();
	}
	// Both lists are emptied so the next level can reuse them as a fresh pair.
	Alarms.Clear();
	ItemKeys.Clear();

	// Reads the Point alarms just written. MAX per OwnerKey gives each Equipment row the worst
	// level among its points; for example, points at 0, 30 and -1 give 30.
	strSQL = "SELECT OwnerKey, Max(Alarm) AS MaxOfAlarm FROM Point GROUP BY OwnerKey";
	cmd_Alarms.CommandText = strSQL;
	OleDbDataReader EqAlarms = cmd_Alarms.ExecuteReader();
	int LocAlarm = EqAlarms.GetOrdinal("MaxOfAlarm");
	int LocOwner = EqAlarms.GetOrdinal("OwnerKey");
	while (EqAlarms.Read())
	{
		Alarms.Add(EqAlarms.GetInt16(LocAlarm));
		ItemKeys.Add(EqAlarms.GetInt32(LocOwner));
	}
	EqAlarms.Close();
	strSQL = "UPDATE Equipment SET Alarm = ? WHERE (RecKey = ?)";
	cmd_Alarms.CommandText = strSQL;
	count = Alarms.Count;
	for (int i=0; i<count; i++)
	{
		cmd_Alarms.Parameters.Clear();
		cmd_Alarms.Parameters.Add("@Alarm",OleDbType.SmallInt).Value = Alarms[i];
		cmd_Alarms.Parameters.Add("@RecKey",OleDbType.Integer).Value = ItemKeys[i];
		cmd_Alarms.ExecuteNonQuery();
	}
	Alarms.Clear();
	ItemKeys.Clear();

	// Same roll-up one level higher, from the updated Equipment alarms to their Area.
	strSQL = "SELECT OwnerKey, Max(Alarm) AS MaxOfAlarm FROM Equipment GROUP BY OwnerKey";
	cmd_Alarms.CommandText = strSQL;
	OleDbDataReader AeAlarms = cmd_Alarms.ExecuteReader();
	LocAlarm = AeAlarms.GetOrdinal("MaxOfAlarm");
	LocOwner = AeAlarms.GetOrdinal("OwnerKey");
	while (AeAlarms.Read())
	{
		Alarms.Add(AeAlarms.GetInt16(LocAlarm));
		ItemKeys.Add(AeAlarms.GetInt32(LocOwner));
	}
	AeAlarms.Close();
	strSQL = "UPDATE Area SET Alarm = ? WHERE (RecKey = ?)";
	cmd_Alarms.CommandText = strSQL;
	count = Alarms.Count;
	for (int i=0; i<count; i++)
	{
		cmd_Alarms.Parameters.Clear();
		cmd_Alarms.Parameters.Add("@Alarm",OleDbType.SmallInt).Value = Alarms[i];
		cmd_Alarms.Parameters.Add("@RecKey",OleDbType.Integer).Value = ItemKeys[i];
		cmd_Alarms.ExecuteNonQuery();
	}
	Alarms.Clear();
	ItemKeys.Clear();
}
/// <summary>
/// Builds the OleDb connection string for dbName. With cbSQLServer set, dbName is the catalog on
/// ServerName, reached with Windows authentication when rbModeWindows is set and with UserName and
/// PassWord otherwise. Without it, dbName is the path of a Jet database file.
/// </summary>
public static string GetDBConnectionString(string dbName)
{
	string mdbString;

	if (cbSQLServer)
	{

		if(rbModeWindows)
		{
			mdbString = "Provider=SQLOLEDB;Data Source=" + ServerName + ";Integrated Security=SSPI;Initial Catalog=" + dbName;
		}
		else
		{
			mdbString = "Provider=SQLOLEDB;Data Source=" + ServerName + ";Initial Catalog=" + dbName + ";User Id=" + UserName + ";Password=" + PassWord;
		}
	}
	else
	{
		mdbString = "Provider=Microsoft.Jet.OLEDB.4.0;Data source=" + dbName;
	}

	return mdbString;
}
/// <summary>
/// Returns the RecKeys of the points covered by the tree selection in NodeType, with AreaKey,
/// EquipmentKey, PointKey or NodeDesc supplying the filter. Root nodes list every point ordered by
/// area, equipment and point ID, and batch nodes list once each point that has a sample in the
/// batch. An unknown node type gives an empty list, and a failed query gives what was read before
/// the message.
/// </summary>
public static ArrayList GetPointList()
{
	ArrayList PointList = new ArrayList();

	OleDbDataReader reader;
	string strSQL;
	string [] parsedList = null;
	string delim = ",";
	char[] charDelim = delim.ToCharArray();
	// Holds the previous OwnerKey, and starting at -1 lets the first row through. Rows arrive
	// ordered by OwnerKey, so repeated points are adjacent and one comparison drops them.
	long lastPoint = -1;
	
	OleDbCommand cmd_Point = new OleDbCommand();
	cmd_Point.Connection = gDB;
	switch (NodeType)
	{
		case (int)TreeNodeType.DBROOT:
		case (int)TreeNodeType.BATCHROOT:
		{
			// Inner joins leave out any point whose equipment or area row is missing.
			strSQL = "SELECT Point.RecKey, Area.ID, Equipment.ID, Point.ID FROM (Point INNER JOIN Equipment ON Point.OwnerKey = Equipment.RecKey) INNER JOIN Area ON Equipment.OwnerKey = Area.RecKey ORDER BY Area.ID, Equipment.ID, Point.ID;";
			cmd_Point.CommandText = strSQL;
			try
			{
				reader = cmd_Point.ExecuteReader();
				while (reader.Read())
				{
					PointList.Add(reader.GetInt32(0));
				}
				reader.Close();
			}
			catch (Exception e)
			{
				MessageBox.Show("Select Failed.\r\n" + e.Message);
			}
			break;
		}
		case (int)TreeNodeType.AREA:
		{
			strSQL = "SELECT Point.RecKey, Area.RecKey, Equipment.ID, Point.ID FROM (Area INNER JOIN Equipment ON Area.RecKey = Equipment.OwnerKey) INNER JOIN Point ON Equipment.RecKey = Point.OwnerKey WHERE Area.RecKey=" + AreaKey.ToString() + " ORDER BY Equipment.ID, Point.ID;";
			cmd_Point.CommandText = strSQL;
			try
			{
				reader = cmd_Point.ExecuteReader();
				while (reader.Read())
				{
					PointList.Add(reader.GetInt32(0));
				}
				reader.Close();
			}
			catch (Exception e)
			{
				MessageBox.Show("Select Failed.\r\n" + e.Message);
			}
			break;
		}
		case (int)TreeNodeType.EQUIPMENT:
		{
			strSQL = "SELECT Point.RecKey, Equipment.ID, Point.ID, Equipment.RecKey FROM Point INNER JOIN Equipment ON Point.OwnerKey = Equipment.RecKey WHERE Equipment.RecKey=" + EquipmentKey.ToString() + " ORDER BY Equipment.ID, Point.ID;";
			cmd_Point.CommandText = strSQL;
			try
			{
				reader = cmd_Point.ExecuteReader();
				while (reader.Read())
				{
					PointList.Add(reader.GetInt32(0));
				}
				reader.Close();
			}
			catch (Exception e)
			{
				MessageBox.Show("Select Failed.\r\n" + e.Message);
			}
			break;
		}
		// The selected point is returned without a query.
		case (int)TreeNodeType.POINT:
		{
			PointList.Add(PointKey);
			break;
		}
		case (int)TreeNodeType.BATCHYEAR:
		{
			// NodeDesc is comma separated, with the batch type first and the year second; the
			// month and day cases read two more fields.
			parsedList = NodeDesc.Split(charDelim);
			strSQL = "SELECT BatchInfo.BatchType, BatchInfo.BatchNumber, Sample.RecKey, Sample.OwnerKey FROM BatchInfo INNER JOIN Sample ON BatchInfo.SampleKey = Sample.RecKey WHERE BatchInfo.BatchType=? AND Year(BatchInfo.BatchDate)= ? ORDER BY Sample.OwnerKey;";
			cmd_Point.CommandText = strSQL;
			try
			{
				// A missing or non-numeric field throws here, and the catch reports it as a failed
				// select.
				cmd_Point.Parameters.Add("@BatchType", OleDbType.Integer).Value = Convert.ToInt32(parsedList[0]);
				cmd_Point.Parameters.Add("@Year", OleDbType.Integer).Value = Convert.ToInt32(parsedList[1]);
				reader = cmd_Point.ExecuteReader();
				while (reader.Read())
				{
				   if(reader.GetInt32(3)!= lastPoint)
				   {
				      PointList.Add(reader.GetInt32(3));
				      lastPoint = reader.GetInt32(3);
				   }
				}
				reader.Close();
			}
			catch (Exception e)
			{
				MessageBox.Show("Select Failed.\r\n" + e.Message);
			}
			break;
		}
		case (int)TreeNodeType.BATCHMONTH:
		{
			parsedList = NodeDesc.Split(charDelim);

			strSQL = "SELECT BatchInfo.BatchType, BatchInfo.BatchNumber, Sample.RecKey, Sample.OwnerKey FROM BatchInfo INNER JOIN Sample ON BatchInfo.SampleKey = Sample.RecKey WHERE BatchInfo.BatchType=? AND Year(BatchInfo.BatchDate)= ? AND Month(BatchInfo.BatchDate)= ? ORDER BY Sample.OwnerKey;";
			cmd_Point.CommandText = strSQL;
			try
			{
				cmd_Point.Parameters.Add("@BatchType", OleDbType.Integer).Value = Convert.ToInt32(parsedList[0]);
				cmd_Point.Parameters.Add("@Year", OleDbType.Integer).Value = Convert.ToInt32(parsedList[1]);
				cmd_Point.Parameters.Add("@Month", OleDbType.Integer).Value = Convert.ToInt32(parsedList[2]);
				reader = cmd_Point.ExecuteReader();
				while (reader.Read())
				{
				   if(reader.GetInt32(3)!= lastPoint)
				   {
				      PointList.Add(reader.GetInt32(3));
				      lastPoint = reader.GetInt32(3);
				   }
				}
				reader.Close();
			}
			catch (Exception e)
			{
				MessageBox.Show("Select Failed.\r\n" + e.Message);
			}
			break;
		}
		case (int)TreeNodeType.BATCHDAY:
		{
			parsedList = NodeDesc.Split(charDelim);
			strSQL = "SELECT BatchInfo.BatchType, BatchInfo.BatchNumber, Sample.RecKey, Sample.OwnerKey FROM BatchInfo INNER JOIN Sample ON BatchInfo.SampleKey = Sample.RecKey WHERE BatchInfo.BatchType=? AND Year(BatchInfo.BatchDate)= ? AND Month(BatchInfo.BatchDate)= ? AND Day(BatchInfo.BatchDate)= ? ORDER BY Sample.OwnerKey;";
			cmd_Point.CommandText = strSQL;
			try
			{
				cmd_Point.Parameters.Add("@BatchType", OleDbType.Integer).Value = Convert.ToInt32(parsedList[0]);
				cmd_Point.Parameters.Add("@Year", OleDbType.Integer).Value = Convert.ToInt32(parsedList[1]);
				cmd_Point.Parameters.Add("@Month", OleDbType.Integer).Value = Convert.ToInt32(parsedList[2]);
				cmd_Point.Parameters.Add("@Day", OleDbType.Integer).Value = Convert.ToInt32(parsedList[3]);
				reader = cmd_Point.ExecuteReader();
				while (reader.Read())
				{
				   if(reader.GetInt32(3)!= lastPoint)
				   {
				      PointList.Add(reader.GetInt32(3));
				      lastPoint = reader.GetInt32(3);
				   }
				}
				reader.Close();
			}
			catch (Exception e)
			{
				MessageBox.Show("Select Failed.\r\n" + e.Message);
			}
			break;
		}
		case (int)TreeNodeType.BATCH:
		{
			parsedList = NodeDesc.Split(charDelim);
			strSQL = "SELECT BatchInfo.BatchNumber, Sample.RecKey, Sample.OwnerKey FROM BatchInfo INNER JOIN Sample ON BatchInfo.SampleKey = Sample.RecKey WHERE BatchInfo.BatchNumber= ? ORDER BY Sample.OwnerKey;";
			cmd_Point.CommandText = strSQL;
			try
			{
				// The batch number is the fifth field of NodeDesc here. Duplicate points are
				// dropped using the OwnerKey order.
				cmd_Point.Parameters.Add("@BatchNumber", OleDbType.Integer).Value = Convert.ToInt32(parsedList[4]);
				reader = cmd_Point.ExecuteReader();
				while (reader.Read())
				{
					if(reader.GetInt32(2) != lastPoint)
					{
						PointList.Add(reader.GetInt32(2));
						lastPoint = reader.GetInt32(2);
					}
				}
				reader.Close();
			}
			catch (Exception e)
			{
				MessageBox.Show("Select Failed.\r\n" + e.Message);
			}
			break;
		}
	}
	return PointList;
}
/// <summary>
/// Fills two parallel lists, one entry per sample in the batch named by NodeDesc's fifth field, so
/// PointKeys[i] is the point that owns SampleKeys[i]. Unlike GetPointList's batch case, a point
/// repeats once per sample. Both lists are appended to, not cleared.
/// </summary>
public static void GetSampleAndPointsKeys(ArrayList PointKeys, ArrayList SampleKeys)
{
	OleDbDataReader reader;
	string strSQL;
	string [] parsedList = null;
	string delim = ",";
	char[] charDelim = delim.ToCharArray();

	OleDbCommand cmd_Point = new OleDbCommand();
	cmd_Point.Connection = gDB;

	parsedList = NodeDesc.Split(charDelim);

	strSQL = "SELECT BatchInfo.BatchNumber, Sample.RecKey, Sample.OwnerKey FROM BatchInfo INNER JOIN Sample ON BatchInfo.SampleKey = Sample.RecKey WHERE BatchInfo.BatchNumber= ? ORDER BY Sample.OwnerKey;";
	cmd_Point.CommandText = strSQL;
	try
	{
		cmd_Point.Parameters.Add("@BatchNumber", OleDbType.Integer).Value = Convert.ToInt32(parsedList[4]);
		reader = cmd_Point.ExecuteReader();
		while (reader.Read())
		{
			PointKeys.Add(reader.GetInt32(2));
			SampleKeys.Add(reader.GetInt32(1));
		}
		reader.Close();
	}
	catch (Exception e)
	{
		MessageBox.Show("Select Failed.\r\n" + e.Message);
	}
}
/// <summary>
/// Picks the span of SampleList to plot, using indexes where lower means newer. PlotEnd is
/// TrendStart, the newest sample shown, and PlotStart starts at the oldest sample, Count-1. EndDate
/// and StartDate are the dates of those two samples, with the start trimmed to midnight unless a
/// filter below replaces it. TrendStart must be a valid index into a non-empty list.
/// </summary>
public static void TrendRange(int TrendStart, out int PlotStart, out int PlotEnd, out DateTime StartDate, out DateTime EndDate)
{
	clsSample s;

	s = (clsSample)SampleList[TrendStart];
	EndDate = s.SampleDate;
	
	PlotEnd = TrendStart;
	int end = SampleList.Count-1;
	PlotStart = end;
	s = (clsSample)SampleList[PlotStart];
	StartDate = s.SampleDate;
	StartDate = new DateTime(StartDate.Year,StartDate.Month,StartDate.Day);	//ignore time
	DateTime Since = DateTime.Today;
	if (rbSinceDate)
	{
		try
		{
			// An unreadable SinceDate switches the since filter off for this and later calls and
			// tells the user, so the full range is kept.
			Since = Convert.ToDateTime(SinceDate);
		}
		catch
		{
			rbSinceDate = false;
			MessageBox.Show("Invalid 'Since Date'.  Go to System sub tab of Setup to correct.");
		}
	}
	if (rbSinceDate)
	{
		DateTime SampleDate;
		int LoopCnt = 0;
		// Walks from the oldest sample toward PlotEnd, counting samples dated before Since and
		// stopping at the first one that is not. Example: with 10 samples and TrendStart 0, where
		// indexes 9, 8 and 7 are older than Since, LoopCnt is 3 and PlotStart becomes 6.
		for (int i=PlotStart; i>=PlotEnd; i--)
		{
			s = (clsSample)SampleList[i];
			SampleDate = s.SampleDate;
			if(SampleDate >= Since)
				break;
			LoopCnt++;
		}
		// If every sample in range is older, PlotStart ends at PlotEnd - 1, for example -1 when
		// TrendStart is 0; end is clamped to 0 only for reading StartDate.
		PlotStart = PlotStart - LoopCnt;
		end = PlotStart;
		if (end < 0)
			end = 0;
		s = (clsSample)SampleList[end];
		StartDate = s.SampleDate;
	}

	if (rbLastXSamples)
	{
		// X samples counted from PlotEnd end at PlotEnd + X - 1. For example, TrendStart 2 and X 5
		// give PlotStart 6. This applies only when X is below the count from PlotEnd to the
		// current oldest index, so PlotStart stays inside the list.
		if (LastXSamples > 0)
		if (LastXSamples < end - PlotEnd)
		{
			PlotStart = PlotEnd + LastXSamples - 1;
			end = PlotStart;
			s = (clsSample)SampleList[end];
			StartDate = s.SampleDate;
		}
	}
	
}
/// <summary>
/// Sets the global area, equipment and point IDs and descriptions for one point, trimming each.
/// Columns are read by position in the SELECT, so its column order must not change. If no row
/// matches, the globals keep their previous values.
/// </summary>
public static void LoadAEPdesc(int PointKey)
{
	string strSQL;
	OleDbDataReader reader;
	OleDbCommand cmd_Point = new OleDbCommand();
	cmd_Point.Connection = gDB;
	
	strSQL = "SELECT Point.RecKey, Point.ID, Point.Description, Equipment.ID, Equipment.Description, Area.ID, Area.Description, Point.UnitID FROM (Area LEFT JOIN Equipment ON Area.RecKey = Equipment.OwnerKey) LEFT JOIN Point ON Equipment.RecKey = Point.OwnerKey WHERE Point.RecKey=" + PointKey.ToString();
	cmd_Point.CommandText = strSQL;
	try
	{
		reader = cmd_Point.ExecuteReader();
		while (reader.Read())
		{
			AreaID = reader.GetString(5).Trim();
			AreaDesc = reader.GetString(6).Trim();
			EquipmentID = reader.GetString(3).Trim();
			EquipmentDesc = reader.GetString(4).Trim();
			PointID = reader.GetString(1).Trim();
			PointDesc = reader.GetString(2).Trim();
		}
		reader.Close();
	}
	catch (Exception e)
	{
		MessageBox.Show("Select Failed.\r\n" + e.Message);
	}
}
/// <summary>
/// Returns a custom numeric format string with Decimals places for 0 to 5, and the integer format
/// for any other count. The sections are positive;negative;zero: the empty middle one makes
/// negatives use the first section, and the third prints zero as "0" or "0.00" instead of an empty
/// string. With 2 places, 1234.5 shows as "1,234.50", 0 as "0.00" and 0.5 as ".50".
/// </summary>
public static string GetDisplayFormat( int Decimals )
{
	string displayFmt;
	switch (Decimals)
	{
		case 0:
		{
			displayFmt = "#,###;;0";
			break;
		}
		case 1:
		{
			displayFmt = "#,###.0;;0.0";
			break;
		}
		case 2:
		{
			displayFmt = "#,###.00;;0.00";
			break;
		}
		case 3:
		{
			displayFmt = "#,###.000;;0.000";
			break;
		}
		case 4:
		{
			displayFmt = "#,###.0000;;0.0000";
			break;
		}
		case 5:
		{
			displayFmt = "#,###.00000;;0.00000";
			break;
		}
		default:
		{
			displayFmt = "#,###;;0";
			break;
		}
	}

	return displayFmt;
}
/// <summary>
/// Writes one float column of a sample to the database and mirrors it into the matching loaded
/// clsSample. The cache is updated only for UnitUsage, OilUsage and OilAdded, so any other accepted
/// column is written to the database alone.
/// </summary>
public static void UpdateUsage(string UField, float UValue, int RecKey)
{
	string strSQL;

	// The column name is spliced into the SQL text rather than bound, so only letters, digits and
	// underscores are accepted. Null or any other character stops here with a message, before a
	// command is built.
	if (UField == null || !System.Text.RegularExpressions.Regex.IsMatch(UField, "^[A-Za-z0-9_]+$"))
	{
		MessageBox.Show("Failed to update Usage info.");
		return;
	}

	OleDbCommand cmd_Usage = new OleDbCommand();
	cmd_Usage.Connection = gDB;

	strSQL = "UPDATE Sample SET " + UField + "=? WHERE RecKey=?";
	cmd_Usage.CommandText = strSQL;
	cmd_Usage.Parameters.Add("@Usage", OleDbType.Single).Value = UValue;
	cmd_Usage.Parameters.Add("@RecKey", OleDbType.Integer).Value = RecKey;
	try
	{
		cmd_Usage.ExecuteNonQuery();
		// Reached only after the update succeeds; the loop stops at the first sample with that
		// key.
		foreach(clsSample s in SampleList)
		{
			if (s.SampleKey == RecKey)
			{
				switch (UField)
				{
					case "UnitUsage":
						s.UnitUsage = UValue;
						break;
					case "OilUsage":
						s.OilUsage = UValue;
						break;
					case "OilAdded":
						s.OilAdded = UValue;
						break;
				}
			}
			if (s.SampleKey == RecKey)
			break;
		}
	}
	catch (Exception e)
	{
		MessageBox.Show("Failed to update Usage info.\r\n"+e.Message);
	}
}

}
}
