namespace OilLabData
{
	/// <summary>
	/// Summary description for Status.
	/// </summary>
	internal enum StatusType {SUCCESS, FAIL};
}
