/*
 * Plain data holder for one oil sample: its database name, area, equipment, point and sample keys
 * and identifiers, dates, usage figures, up to 100 parameter readings with severities, severity
 * summaries, comments, and the Obs and Acts arrays. It has no behavior, so every field is public
 * and filled in by callers.
 */
using System;

namespace OilLabData
{
	/// <summary>
	/// Summary description for clsSample.
	/// </summary>
	public class clsSample
	{
        public string DatabaseName;
        public int AreaKey;
        public int EquipmentKey;
        public int PointKey;
        public int SampleKey;
        public string UnitID;
        public string AreaID;
        public string AreaDesc;
        public string EquipmentID;
        public string EquipmentDesc;
        public string PointID;
        public string PointDesc;
        public string LUID;
        public string SampleID;
        public DateTime SampleDate;
        public DateTime ReceiveDate;
        public float UnitUsage;
        public float OilUsage;
        public float FilterHours;
        public float OilAdded;
        public int NumParms;
        /// <summary>
        /// These three arrays are allocated with 100 slots on construction, so any index above 99
        /// throws IndexOutOfRangeException.
        /// </summary>
        public int[] ParmID = new int[100];
        public float[] ItemValue = new float[100];
        public byte[] Severity = new byte[100];

        public int Alarm;
        public int WearSev;
        public int ContamSev;
        public int ChemSev;
        public string Comments;
        public string Comments1;
        public string Comments2;
        public bool ISO11171;

        /// <summary>
        /// Obs and Acts get 12 slots each on construction.
        /// </summary>
        public int[] Obs = new int[12];
        public int[] Acts = new int[12];

		public clsSample()
		{
		}

	}
}
