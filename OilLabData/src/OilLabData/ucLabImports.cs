/*
 * Reads oil-lab result files one sample at a time and exposes the current sample through read-only
 * properties and indexed accessors. A caller sets DBParm, LetLabType and ImportFileName, then
 * calls GetSample repeatedly. The first call opens the file, builds a chained hash table from the
 * APS table that maps lab keywords to parameter type numbers, and checks the file revision. Every
 * call then clears the shared Sample and, for the generic format, parses "keyword: value" lines up
 * to the next UNITID keyword. Negative codes stop the import, while problems within a line are
 * reported through RaiseWarning and parsing goes on.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Globalization;

using Util;

namespace OilLabData
{
	public class ucLabImports : System.Windows.Forms.UserControl
	{
		public event RaiseWarningDelegate RaiseWarning;

		private OleDbConnection gDB = new OleDbConnection();
		
		/// <summary>
		/// Negative codes are fatal and GetSample passes them back. The positive codes below mark a
		/// problem in one line, which is warned about while parsing continues.
		/// </summary>
		private const int OF_EOF			= -1;
		private const int OF_OUTOFMEMORY    = -2;
		private const int OF_OPENFILE		= -10;
		private const int OF_READERROR		= -11;
		private const int OF_BADLABTYPE		= -20;
		private const int OF_NOFILEREV		= -21;
		private const int OF_BADFILEREV		= -22;

		private const int OF_ENDOFLINE		= 1;
		private const int OF_KEYLOCATION	= 2;
		private const int OF_INVALIDKEY		= 3;
		private const int OF_BADSEVERITY	= 4;
		private const int OF_BADVALUE		= 5;

		// Types of Labs supported
		private const int LUBRICON		= 1;
		private const int ANALYST		= 2;
		private const int MOBIL			= 3;
		private const int GENERIC_FORMAT= 4;
		private const int CSILAB		= 5;
		private const int MOBIL_NEW		= 6;
		private const int CASTROL		= 7;
		private const int SWSPECTRO     = 8;
		private const int TRIBO_INST	= 9;
		private const int AUSTRALIAN	= 10;
		private const int CTC			= 11;
		private const int MOBIL_SIGNUM	= 12;

		// Parameter types that carry no severity
		private const int APS_OILADDED	= 257;
		/// <summary>
		/// GenericNext stores these three parameter types with severity 0 and also copies them into
		/// the matching Sample fields.
		/// </summary>
		private const int APS_OILHOURS	= 258;
		private const int APS_UNITHOURS	= 259;
		
		private string NoFileRev = "FILEREV Keyword Not Found";
		private string BadFileRev = "ERROR: Incorrect File Revision [$], 1.03 is current";

		private string EndOfLine = "Warning: Expected data at line: $ $";
		private string InvalidKey = "Warning: Invalid keyword at line: $ $";
		private string BadSeverity = "Warning: Unknown Severity Level at line: $ $";

		private string InvalidDate = "Warning: Invalid Date at line: $ $ File format may be incorrect.";
		private string InvalidLen = "Warning: SAMPLEID is too long (>10) at line $ $";

		/// <summary>
		/// The last raw line read, kept so that warnings can quote it.
		/// </summary>
		private string inline;

		/// <summary>
		/// The single sample buffer: each GetSample call clears and refills it, so property values
		/// hold only until the next call.
		/// </summary>
		private clsImportSample Sample = new clsImportSample();

		private int gZenlelixNRID;
		private bool gNewISO = false;
		private bool gFirstTime = true;
		/// <summary>
		/// Key type of the last item read. It survives between GetSample calls: the UNITID that
		/// ends one sample stays here, with its text in Value, and starts the next sample.
		/// </summary>
		private int gGenKeyType;
		/// <summary>
		/// Level text for severities 0..5. Header LEVEL keys may replace entries, and
		/// GenericDecodeLevel matches against them.
		/// </summary>
		private string[] gLevels = {"0","1","2","3","4","5"};
		private int LabType;
		private string Value="";
		private float gFileRev;

		/// <summary>
		/// Multipliers for HashValue, filled on first use by LoadPrimeNumbers. A zero first entry
		/// means they are not yet loaded.
		/// </summary>
		private int[] PrimaryNum = new int[21];

		/// <summary>
		/// Entries of the keyword hash table. Index 0 is a placeholder, so 0 can mean "no entry".
		/// </summary>
		private System.Collections.ArrayList ParmHashTableList = new System.Collections.ArrayList();
		private int NumParmHashCodes;
		/// <summary>
		/// Index of the first list entry for each hash value 0..222, or 0 for an empty bin.
		/// </summary>
		private int[] ParmHashBin = new int[224];

		/// <summary>
		/// One keyword entry: the lab keyword text, its parameter type, and the list index of the
		/// next entry in the same bin, or 0 at the end of the chain.
		/// </summary>
		public class clsParmHashTable
		{
			public string LabKey;
			public int ApsType;
			public int Next;
		}

		private int gLineCnt = 0;
		private string gFileName;
		private System.Windows.Forms.Label label1;
		System.IO.StreamReader gFileStream;

		public class clsImportSample
		{
			public string UnitID;
			public string AreaID;
			public string AreaDesc;
			public string EquipID;
			public string EquipDesc;
			public string MPID;
			public string MPDesc;
			public string CompID;
			public string SampleID;
            public string LUID;
			public DateTime SampleDateTime;
			public DateTime RecDateTime;
			public string OilDesc;
			public string FilterDesc;
			public int TriOverall;
			public int TriChem;
			public int TriContam;
			public int TriWear;
			public int OverallOil;
			public int OverallUnit;
			public float UnitHours;
			public float OilHours;
			public float FilterHours;
			public float OilAdd;
			public int NumParms;
			public string Comments;
			public bool ISO11171;

			/// <summary>
			/// Parallel arrays for the sample's parameters. Entries 0..NumParms-1 are filled by
			/// GenericNext.
			/// </summary>
			public int [] ApsType = new int[200];  
			public float[] ItemValue = new float[200]; 
			public sbyte[] Severity = new sbyte[200]; 
		}
		private System.ComponentModel.Container components = null;

		public ucLabImports()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 24);
			this.label1.TabIndex = 1;
			this.label1.Text = "LabImports";
			// 
			// ucLabImports
			// 
			this.Controls.Add(this.label1);
			this.Name = "ucLabImports";
			this.Size = new System.Drawing.Size(64, 64);
			this.ResumeLayout(false);

		}
		#endregion

		private void LoadPrimeNumbers()
		{
			// 1, 2, 3, 5, 7, 11, 13, 17, 19, 23, 29, 31, 37, 41, 43, 47, 53, 59, 61, 67, 71
			PrimaryNum[0] = 1;
			PrimaryNum[1] = 2;
			PrimaryNum[2] = 3;
			PrimaryNum[3] = 5;
			PrimaryNum[4] = 7;
			PrimaryNum[5] = 11;
			PrimaryNum[6] = 13;
			PrimaryNum[7] = 17;
			PrimaryNum[8] = 19;
			PrimaryNum[9] = 23;
			PrimaryNum[10] = 29;
			PrimaryNum[11] = 31;
			PrimaryNum[12] = 37;
			PrimaryNum[13] = 41;
			PrimaryNum[14] = 43;
			PrimaryNum[15] = 47;
			PrimaryNum[16] = 53;
			PrimaryNum[17] = 59;
			PrimaryNum[18] = 61;
			PrimaryNum[19] = 67;
			PrimaryNum[20] = 71;
		}

		/// <summary>
		/// Adds each character code times a multiplier that cycles through the 21 PrimaryNum
		/// values, then takes the sum modulo 223. For "AB": 1*65 + 2*66 = 197, and 197 % 223 = 197.
		/// </summary>
		private int HashValue(string Str)
		{
			int i;
			int HashModVal;	// 0..20
			int HashVal = 0;
			HashModVal = 0;

			int Len = Str.Length;
			char[] cStr = Str.ToCharArray();

			for(i = 0; i < Len; i++)
			{
				HashVal += PrimaryNum[HashModVal] * Convert.ToInt32(cStr[i]);

				if(HashModVal < 20)
					HashModVal++;
				else
					HashModVal = 0;
			}
			return HashVal % 223;
		}

		/// <summary>
		/// Reads the New and Generic columns of every APS row in New order and chains the rows by
		/// the hash of the trimmed Generic text. New entries go to the tail of their bin's chain,
		/// so lookups meet rows in read order. Needs gDB to be open.
		/// </summary>
		private void MakeParmHashTable(int LabType)
		{
			int hashval, i;
			int apstype;
			string tstr;
			string APStable = "";

			if(PrimaryNum[0] == 0)
				LoadPrimeNumbers();

			if(LabType == GENERIC_FORMAT)
				APStable = "APS.";

			// Initialize Hashtable
			for(hashval = 0; hashval < 224; hashval++)
				ParmHashBin[hashval] = 0;
			
			OleDbCommand cmd = new OleDbCommand();
			cmd.Connection = gDB;
			string strCmd = "SELECT " + APStable + "New, " + APStable + "Generic FROM APS ORDER BY APS.New";
			cmd.CommandText = strCmd;
			OleDbDataReader dr = cmd.ExecuteReader();
			
			int _NewOrd = dr.GetOrdinal("New");
			int _GenericOrd = dr.GetOrdinal("Generic");
			
			// The list is rebuilt from scratch, so the indices stored in ParmHashBin and Next
			// refer to this build only.
			ParmHashTableList.Clear();
			ParmHashTableList.Add(new clsParmHashTable());	// index 0: a bin or Next of 0 means "none"
			NumParmHashCodes = 1;
			while(dr.Read())
			{
				clsParmHashTable h = new clsParmHashTable();
				ParmHashTableList.Add(h);

				apstype = dr.GetInt32(_NewOrd);
				tstr = dr.GetString(_GenericOrd).Trim();
				h.LabKey = tstr;
				h.ApsType = apstype;

                hashval = HashValue(tstr);
                if (ParmHashBin[hashval] == 0) 
				{
					// A bin value of 0 means "empty" and Next = 0 ends a chain; list index 0 is
					// the placeholder, so every row can be reached.
					ParmHashBin[hashval] = NumParmHashCodes;
					h.Next = 0;
				}
				else 
				{
					// Walks to the last entry of this bin's chain and links the new row after it.
					int myhash = ParmHashBin[hashval];

					clsParmHashTable ht;
					do 
					{
						ht = (clsParmHashTable)ParmHashTableList[myhash];
						if (ht.Next == 0) 
						{
							break;
						}
						myhash = ht.Next;
					}while(true);

					ht.Next = NumParmHashCodes;
                }
                NumParmHashCodes++;
			}
			dr.Close();
		}

		/// <summary>
		/// Returns 0 with the next sample in the buffer, or a negative OF_ code. A sample ended by
		/// end of file is still returned with 0. The following call then meets end of file while
		/// looking for a UNITID and returns OF_EOF.
		/// </summary>
		public int GetSample()
		{
			int retval = 0;

			// Setup runs once per file, and ImportFileName arms it again.
			if(gFirstTime)
			{
				try
				{
					gFileStream = new StreamReader(gFileName);
				}
				catch
				{
					RaiseWarning("Unable to open file: " + gFileName);
					return OF_OPENFILE;
				}
				// The file is closed again when the lab type is rejected.
				if(LabType < LUBRICON || LabType > MOBIL_SIGNUM)
				{
					gFileStream.Close();
					return OF_BADLABTYPE;
				}

				// Header-derived values are reset before the new file's headers are read.
				gZenlelixNRID = -1;
				gNewISO = false;
				
				MakeParmHashTable(LabType);

				if(LabType == GENERIC_FORMAT)
					retval = GenericInit();

				if(retval < 0)
				{
					gFileStream.Close();
					return retval;
				}

				gFirstTime = false;
			}

			// Each call starts from an empty sample. For lab types other than the generic format
			// nothing more is parsed, and 0 is returned.
			if((retval = InitSampleProperties()) < 0)
				return retval;

			if(LabType == GENERIC_FORMAT)
				retval = GenericNext();

			return retval;
		}

		/// <summary>
		/// The first non-blank item must map to key -1 and carry an accepted revision from 1.00 to
		/// 1.04. gFileRev then decides how GenericNext reads overall and Tri levels.
		/// </summary>
		private int GenericInit()
		{
			int val;
			int key;
			string ts;

			gLineCnt = 0;

			if((val = GenericGetNextItem(out key, out ts)) < 0)
				return val;

			if(key != -1)
			{
				RaiseWarning(NoFileRev);
				return OF_NOFILEREV;
			}

			switch(ts)
			{
				case "1.00":
				case "1.01":
				case "1.02":
				case "1.03":
				case "1.04":
					break;
				default:
					RaiseWarning(Utilities.ReplaceTokens(BadFileRev, ts));
					return OF_BADFILEREV;
			}
			gFileRev = Convert.ToSingle(ts, CultureInfo.InvariantCulture);

			return 0;
		}

		/// <summary>
		/// Hashes the key, then follows the bin's chain comparing the text exactly, case included.
		/// Returns the parameter type, or 0 when the keyword is unknown.
		/// </summary>
		private int GetAPSNumFromLabString(string Key)
		{
			clsParmHashTable ph;

			int hashval = HashValue(Key);
			if (ParmHashBin[hashval] != 0) 
			{
				int idx = ParmHashBin[hashval];

				do 
				{
					ph = (clsParmHashTable)ParmHashTableList[idx];
					if (ph.LabKey == Key) 
					{
						return ph.ApsType;
					}
					idx = ph.Next;
				}while(idx != 0);
			}
			// Not Found
			return 0;
		}
		/// <summary>
		/// Skips blank lines and splits the next line at its first colon. The trimmed text before
		/// the colon is looked up as a keyword, and the trimmed text after it becomes Value, so
		/// "FILEREV: 1.03" gives "1.03". Returns 0; OF_ENDOFLINE when the colon or value is
		/// missing; OF_INVALIDKEY with itemnum 0 for an unknown keyword; or OF_EOF when no lines
		/// remain.
		/// </summary>
		private int GenericGetNextItem(out int itemnum, out string Value)
		{
			int DelimIdx;
			string tstr;
			
			itemnum = 0;
			Value = "";

			while(gFileStream.Peek() >= 0)
			{
				inline = gFileStream.ReadLine();
				gLineCnt++;
				inline = inline.Trim();

				if(inline.Length > 0)
				{
					DelimIdx = inline.IndexOf(":");
					if(DelimIdx < 0)
					{
						RaiseWarning(Utilities.ReplaceTokens(EndOfLine, gLineCnt.ToString() + "|" + inline));
						return OF_ENDOFLINE;
					}

					tstr = inline.Substring(0, DelimIdx).TrimEnd();
					itemnum = GetAPSNumFromLabString(tstr);
					Value = inline.Substring(DelimIdx + 1).Trim();

					if(Value.Length == 0)
					{
						RaiseWarning(Utilities.ReplaceTokens(EndOfLine, gLineCnt.ToString() + "|" + inline));
						return OF_ENDOFLINE;
					}	
					if(itemnum == 0)
					{
						RaiseWarning(Utilities.ReplaceTokens(InvalidKey, gLineCnt.ToString() + "|" + inline));
						return OF_INVALIDKEY;
					}
					return 0;
				}
			}
			return OF_EOF;
		}

		/// <summary>
		/// Parses one sample. After a file is opened, header items are read until the first UNITID;
		/// on later calls that loop is skipped, because gGenKeyType was left at UNITID. Items up to
		/// the next UNITID or end of file then belong to the sample. Positive keys are measured
		/// parameters, while zero and negative keys are header or sample fields.
		/// </summary>
		private int GenericNext()
		{
			int p;
			int idx = 0;
			int val;
			string Value2;
			string Level;

			string DateStr="";
			string TimeStr="";
			int c,i, BASTcount, GheadCnt, SpectroCnt;

			// Header items up to the first sample
			while(gGenKeyType != gblLabKeys.LSIAPS_UNITID)
			{
				if((val = GenericGetNextItem(out gGenKeyType, out Value)) < 0)
					return val;
					
				switch(gGenKeyType)
				{
					case gblLabKeys.LSIAPS_NRID:
						gZenlelixNRID = -1;
						// An NRID below 1 leaves gZenlelixNRID at -1.
						if(Convert.ToInt32(Value) < 1)
							continue;

						gZenlelixNRID = Convert.ToInt32(Value);
						continue;


					// A COMSTD value of 1 or more sets gNewISO.
					case gblLabKeys.LSIAPS_COMSTD:
						gNewISO = false;
						if(Convert.ToInt32(Value) < 1)
							continue;
						
						gNewISO = true;
						continue;

					case gblLabKeys.LSIAPS_UNITID:
						continue;

// Levels
					case gblLabKeys.LSIAPS_LEVELO:
					case gblLabKeys.LSIAPS_LEVELZ:
					case gblLabKeys.LSIAPS_LEVELY:
					case gblLabKeys.LSIAPS_LEVELM:
					case gblLabKeys.LSIAPS_LEVELD:
					case gblLabKeys.LSIAPS_LEVELV:
						// The slot comes from the negated key: a key of -2 writes gLevels[0] and
						// -7 writes gLevels[5].
						gLevels[-gGenKeyType - 2] = Value;
						continue;

					// An unknown header key is warned about and reading goes on. The continue
					// applies to the enclosing while loop.
					default:
						RaiseWarning(Utilities.ReplaceTokens(InvalidKey, gLineCnt.ToString() + "|" + inline));
						val = OF_INVALIDKEY;
						continue;
				}
			}

			do
			{
				if(gGenKeyType > 0)
				{
					Sample.ApsType[idx] = gGenKeyType;

					// A value may carry a level after its last comma. "12.5, 3" gives value 12.5
					// and level "3", which the default gLevels decodes to severity 3. Without a
					// comma the level is gLevels[0], which is severity 0.
					p = Value.LastIndexOf(",");
					if(p != -1)
						Value2 = Value.Substring(0, p);
					else
						Value2 = Value;
					Value2 = Value2.Trim();

					// Non-numeric and negative values are stored as 0.
					if(Utilities.IsNumeric(Value2))
						Sample.ItemValue[idx] = float.Parse(Value2, CultureInfo.InvariantCulture);
					else
						Sample.ItemValue[idx] = 0.0F;

					if(Sample.ItemValue[idx] < 0.0F)
						Sample.ItemValue[idx] = 0.0F;

					if(p != -1)
						Level = Value.Substring(p + 1).Trim();
					else
						Level = gLevels[0];

					if(gGenKeyType == APS_UNITHOURS || gGenKeyType == APS_OILHOURS || gGenKeyType == APS_OILADDED)
					{
						Sample.Severity[idx] = 0;
						switch(gGenKeyType)
						{
							case APS_UNITHOURS:
								Sample.UnitHours = Sample.ItemValue[idx];
								break;
							case APS_OILHOURS:
								Sample.OilHours = Sample.ItemValue[idx];
								break;
							case APS_OILADDED:
								Sample.OilAdd = Sample.ItemValue[idx];
								break;
						}
					}
					else
						Sample.Severity[idx] = Convert.ToSByte(GenericDecodeLevel(Level));

					// A level not found in gLevels gives -1. The warning is raised and idx does
					// not advance, so the next parameter overwrites this slot.
					if(Sample.Severity[idx] < 0)
					{
						RaiseWarning(Utilities.ReplaceTokens(BadSeverity, gLineCnt.ToString() + "|" + inline));
						val = OF_BADSEVERITY;
					}
					else
						idx++;
				}
				else
				{
					switch(gGenKeyType)
					{
						case gblLabKeys.LSIAPS_UNITID:
							Sample.UnitID = Value;
							break;
							
						case gblLabKeys.LSIAPS_AREADESC:
							Sample.AreaDesc = Value;
							break;

						case gblLabKeys.LSIAPS_EQUIPDESC:
							Sample.EquipDesc = Value;
							break;

						case gblLabKeys.LSIAPS_MPDESC:
							Sample.MPDesc = Value;
							break;

						case gblLabKeys.LSIAPS_SAMPLEID:
							// Warn if > 10 char.
							Sample.SampleID = CheckIdLen(Value);
							break;

						case gblLabKeys.LSIAPS_LUID:
							Sample.LUID = Value;
							break;

						case gblLabKeys.LSIAPS_DATE:
							DateStr = Value; 
							break;

						case gblLabKeys.LSIAPS_TIME:
							TimeStr = Value;
							break;

						// Passing " " as the time makes MakeDateTime use midnight.
						case gblLabKeys.LSIAPS_RECDATETIME:
							MakeDateTime(out Sample.RecDateTime, Value, " ");
							break;

						// Revisions above 1.03 give the level as a number. Earlier files give
						// level text, which is decoded through gLevels and converted by
						// gblInfo.LSEVtoRTVS. The four Tri cases below follow the same rule.
						case gblLabKeys.LSIAPS_ORALEV:
							Sample.OverallOil = GenericDecodeLevel(Value);
							if(gFileRev > 1.03)
								Sample.OverallOil = Convert.ToInt32(Value);
							else
								Sample.OverallOil = gblInfo.LSEVtoRTVS(GenericDecodeLevel(Value));
							break;

						case gblLabKeys.LSIAPS_TRIOALEV:
							Sample.TriOverall = GenericDecodeLevel(Value);
							if(gFileRev > 1.03)
								Sample.TriOverall = Convert.ToInt32(Value);
							else
								Sample.TriOverall = gblInfo.LSEVtoRTVS(GenericDecodeLevel(Value));
							break;

						case gblLabKeys.LSIAPS_TRICHLEV:
							Sample.TriChem = GenericDecodeLevel(Value);
							if(gFileRev > 1.03)
								Sample.TriChem = Convert.ToInt32(Value);
							else
								Sample.TriChem = gblInfo.LSEVtoRTVS(GenericDecodeLevel(Value));
							break;

						case gblLabKeys.LSIAPS_TRICOLEV:
							Sample.TriContam = GenericDecodeLevel(Value);
							if(gFileRev > 1.03)
								Sample.TriContam = Convert.ToInt32(Value);
							else
								Sample.TriContam = gblInfo.LSEVtoRTVS(GenericDecodeLevel(Value));
							break;

						case gblLabKeys.LSIAPS_TRILEV:
							Sample.TriWear = GenericDecodeLevel(Value);
							if(gFileRev > 1.03)
								Sample.TriWear = Convert.ToInt32(Value);
							else
								Sample.TriWear = gblInfo.LSEVtoRTVS(GenericDecodeLevel(Value));
							break;

						// Repeated COMMENT items are joined with no separator.
						case gblLabKeys.LSIAPS_COMMENT:
							Sample.Comments = Sample.Comments + Value;
							break;

						// These keys mark blocks whose following lines are read and thrown away.
						// The fixed counts are 1 here, then 75, 75, 16, 6, 1, 1 and 16 for the
						// cases below.
						case gblLabKeys.LSIAPS_BASTPART_HEAD:
							inline = gFileStream.ReadLine();
							gLineCnt++;
							break;

						case gblLabKeys.LSIAPS_SPECTRO1_BASTDATA:
							for(BASTcount = 0; BASTcount < 75; BASTcount++)
							{
								inline = gFileStream.ReadLine();
								gLineCnt++;
							}
							break;

						case gblLabKeys.LSIAPS_SPECTRO1_GDATAHEAD:
							for(GheadCnt = 0; GheadCnt < 75; GheadCnt++)
							{
								inline = gFileStream.ReadLine();
								gLineCnt++;
							}
							break;

						case gblLabKeys.LSIAPS_SPECTRO1_BADATA:
							for(SpectroCnt = 0; SpectroCnt < 16; SpectroCnt++)
							{
								inline = gFileStream.ReadLine();
								gLineCnt++;
							}
							break;

						case gblLabKeys.LSIAPS_WSTUNIT_WSRDATA:
							for(c = 0; c < 6; c++)
							{
								inline = gFileStream.ReadLine();
								gLineCnt++;
							}
							break;

						case gblLabKeys.LSIAPS_COMLIN_CLEANU:
							inline = gFileStream.ReadLine();
							gLineCnt++;
							break;

						case gblLabKeys.LSIAPS_TBC_PART:
							inline = gFileStream.ReadLine();
							gLineCnt++;
							break;

						case gblLabKeys.LSIAPS_SPECTRO2_HEAD:
							for(i = 0; i < 16; i++)
							{
								inline = gFileStream.ReadLine();
								gLineCnt++;
							}
							break;

						// An unknown keyword arrives here with key 0, after GenericGetNextItem has
						// already warned.
						case 0:
							val = OF_INVALIDKEY;
							break;

						default:
							break;
					}
				}

				// Positive codes only warn, so the loop goes on. End of file ends the sample just
				// as the next UNITID does.
				val = GenericGetNextItem(out gGenKeyType, out Value);
				if(val < 0 && val != OF_EOF)
					return val;
			} while(gGenKeyType != gblLabKeys.LSIAPS_UNITID && val != OF_EOF);

			// Date and time may appear in either order, so they are combined only after the whole
			// sample is read.
			MakeDateTime(out Sample.SampleDateTime, DateStr, TimeStr);
			Sample.NumParms = idx;
			return 0;
		}

		private int GenericDecodeLevel(string Value)
		{
			int i;
			for(i = 0; i < 6; i++)
			{
				if(Value == gLevels[i])
					return i;
			}
			// not found, return bad value
			return -1;
		}

		/// <summary>
		/// Parses DateStr as month/day/year and timestr as hour:minute:second. A part with other
		/// than three fields keeps its defaults: empty date fields, or time 00:00:00. A non-numeric
		/// or out-of-range date raises InvalidDate and leaves DateTime.MinValue. Returns -1 only
		/// for an empty date string, otherwise 0.
		/// </summary>
		private int MakeDateTime(out DateTime outdate, string DateStr, string timestr)
		{
			string month="";
			string day="";
			string year="";
			int theyear = 0;

			string hour = "0";
			string minute = "0";
			string second = "0";

			string[] TokenArray = null;
			string datedelim = "/";
			char[] datesep = datedelim.ToCharArray();

			outdate = DateTime.MinValue;

			if(DateStr.Length == 0)
				return -1;

			// The date fields are taken in the order month/day/year, for example "3/15/24".
			TokenArray = DateStr.Split(datesep);
			if(TokenArray.GetUpperBound(0) == 2)
			{
				month = TokenArray[0];
				day = TokenArray[1];
				year = TokenArray[2];
			}

			if(Utilities.IsNumeric(year))
				theyear = Convert.ToInt32(year);

			// Is a 2 digit year
			if(theyear <= 100)
			{
				// Years 0..79 become 2000..2079 and 80..100 become 1980..2000. So "3/15/24" gives
				// 2024-03-15 and "3/15/95" gives 1995-03-15.
				if(theyear < 80)
					theyear += 2000;
				else
					theyear += 1900;
			}

			if(timestr.Trim().Length > 0)
			{
				datedelim = ":";
				datesep = datedelim.ToCharArray();
				TokenArray = timestr.Split(datesep);
				if(TokenArray.GetUpperBound(0) == 2)
				{
					hour = TokenArray[0];
					minute = TokenArray[1];
					second = TokenArray[2];
				}
			}

			if(Utilities.IsNumeric(month) && Utilities.IsNumeric(day) && Utilities.IsNumeric(year))
			{
				try
				{
					DateTime d = new DateTime(theyear, Convert.ToInt32(month), Convert.ToInt32(day), Convert.ToInt32(hour), Convert.ToInt32(minute), Convert.ToInt32(second));
					outdate = d;
				}
				catch // Date is bad
				{	
					RaiseWarning(Utilities.ReplaceTokens(InvalidDate, gLineCnt.ToString() + "|" + DateStr));
				}
			}
			else
			{
				outdate = DateTime.MinValue;
				RaiseWarning(Utilities.ReplaceTokens(InvalidDate, gLineCnt.ToString() + "|" + DateStr));
			}
			return 0;
		}
		/// <summary>
		/// Clears every field and parameter slot of the shared Sample, so nothing from the previous
		/// sample carries over. Always returns 0.
		/// </summary>
		private int InitSampleProperties()
		{
			Sample.UnitID = "";
			Sample.AreaID = "";
			Sample.EquipID = "";
			Sample.MPID = "";
			Sample.AreaDesc = "";
			Sample.EquipDesc = "";
			Sample.MPDesc = "";
			Sample.CompID = "";
			Sample.LUID = "";

			Sample.SampleID = "";
			Sample.Comments = "";
			Sample.SampleDateTime = DateTime.MinValue;
			Sample.RecDateTime = DateTime.MinValue;

			Sample.OilDesc = "";
			Sample.FilterDesc = "";

			Sample.OverallOil = 0;
			Sample.OverallUnit = 0;

			Sample.TriOverall = 0;
			Sample.TriChem = 0;
			Sample.TriContam = 0;
			Sample.TriWear = 0;

			Sample.UnitHours = 0.0F;
			Sample.OilHours = 0.0F;
			Sample.FilterHours = 0.0F;
			Sample.OilAdd = 0.0F;

			Sample.NumParms = 0;

			for(int i = 0; i < 200; i++)
			{
				Sample.ApsType[i] = 0;
				Sample.ItemValue[i] = 0.0F;
				Sample.Severity[i] = 0;
			}
			Sample.Comments = "";

			return 0;
		}

		// Check ID length
		private string CheckIdLen(string Value)
		{
			// An over-long ID is only warned about; the value comes back unchanged.
			if(Value.Length > 10)
			{
				RaiseWarning(Utilities.ReplaceTokens(InvalidLen, gLineCnt.ToString() + "|" + inline));
				RaiseWarning("  This could cause incorrect placement of sample.");
			}
			return Value;
		}
		
		/// <summary>
		/// Closes the import file and empties the keyword list. Set ImportFileName before the next
		/// GetSample so that it reopens a file and rebuilds the list.
		/// </summary>
		public void CleanUp()
		{
			if(gFileStream != null)
				gFileStream.Close();
			ParmHashTableList.Clear();
		}
		#region Properties

		/// <summary>
		/// Closes any open file and resets the line count, key state and first-call flag. The next
		/// GetSample then opens this file and reads its headers again.
		/// </summary>
		public string ImportFileName
		{
			set
			{
				if(gFileStream != null)
					gFileStream.Close();

				gFileName = value;
				gGenKeyType = 0;
				gLineCnt = 0;
				gFirstTime = true;
			}
		}

		/// <summary>
		/// Must be set before the first GetSample for a file. Values outside LUBRICON..MOBIL_SIGNUM
		/// make GetSample return OF_BADLABTYPE.
		/// </summary>
		public int LetLabType
		{
			set
			{
				this.LabType = value;
			}
		}

		/// <summary>
		/// APSType, Severity and ItemValue read the current sample's parameters, with valid indices
		/// 0..NumParms-1.
		/// </summary>
		public int APSType(int i)
		{
			return Sample.ApsType[i];
		}

		public int Severity(int i)
		{
			return (int)Sample.Severity[i];
		}

		public float ItemValue(int i)
		{
			return Sample.ItemValue[i];
		}

		public string AreaDesc
		{
			get
			{
				return Sample.AreaDesc;
			}
		}

		public string Comments
		{
			get
			{
				return Sample.Comments;
			}
		}

		/// <summary>
		/// Stays -1 unless the file's NRID header gave a value of 1 or more.
		/// </summary>
		public int ZenlelixNRID
		{
			get
			{
				return gZenlelixNRID;
			}
		}
		public string EquipDesc
		{
			get
			{
				return Sample.EquipDesc;
			}
		}

		public string LUID
		{
			get
			{
				return Sample.LUID;
			}
		}

		public string MPDesc
		{
			get
			{
				return Sample.MPDesc;
			}
		}

		public bool NewISO
		{
			get
			{
				return gNewISO;
			}
		}

		public int NumParms
		{
			get
			{
				return Sample.NumParms;
			}
		}

		public float OilAdded
		{
			get
			{
				return Sample.OilAdd;
			}
		}

		public float OilHours
		{
			get
			{
				return Sample.OilHours;
			}
		}

		public int OverallOil
		{
			get
			{
				return Sample.OverallOil;
			}
		}
		public DateTime SampleDateTime
		{
			get
			{
				return Sample.SampleDateTime;
			}
		}

		public string SampleID
		{
			get
			{
				return Sample.SampleID;
			}
		}
		public int TriChem
		{
			get
			{
				return Sample.TriChem;
			}
		}
		public int TriContam
		{
			get
			{
				return Sample.TriContam;
			}
		}
		public int TriOverall
		{
			get
			{
				return Sample.TriOverall;
			}
		}
		public int TriWear
		{
			get
			{
				return Sample.TriWear;
			}
		}

		public float UnitHours
		{
			get
			{
				return Sample.UnitHours;
			}
		}

		public string UnitID
		{
			get
			{
				return Sample.UnitID;
			}
		}
		/// <summary>
		/// The first GetSample reads the APS table through this connection, so it must be set and
		/// open before then.
		/// </summary>
		public System.Data.OleDb.OleDbConnection DBParm 
		{
			set 
			{
				gDB = value;
			}
		}

		#endregion
	}
}
