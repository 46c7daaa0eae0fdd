namespace OilLabData 
{
	/// <summary>
	/// Summary description for Alarm.
	/// </summary>
	internal enum Alarm
	{
		/// <summary>
		/// NONE is first, so a default Alarm value is NONE.
		/// </summary>
		NONE,
		GOOD,
		CAUTION,
		BAD,
	}

}   // eof OilLab
