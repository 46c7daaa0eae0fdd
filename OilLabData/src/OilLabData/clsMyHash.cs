/*
 * Holds one record's database name, area, equipment, point and unit description strings plus the
 * integers MPRec and Next.
 */
namespace OilLabData
{
	/// <summary>
	/// Summary description for MyHash.
	/// </summary>
	public class clsMyHash
	{
		public int MPRec;
		public string DatabaseName;
        public string AreaID;
        public string EquipmentID;
        public string PointID;
        public string UnitIDDesc;
		public int Next;

		public clsMyHash()
		{
		}
	}
}
