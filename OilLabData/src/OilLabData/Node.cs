namespace OilLabData
{
	/// <summary>
	/// ucImport's node kinds: the TreeNodeType values that gblInfo.NodeType holds. The batch levels
	/// are named by the NodeDesc fields they filter on (type,year / +month / +day / +batch).
	/// </summary>
	public enum Node
	{
		ADMIN					= TreeNodeType.SQLROOT,
		DATABASE				= TreeNodeType.DBROOT,
		AREA					= TreeNodeType.AREA,
		COMPONENT				= TreeNodeType.EQUIPMENT,
		MONITORPOINT			= TreeNodeType.POINT,
		MPSAMPLE				= TreeNodeType.SAMPLE,
		ALL						= TreeNodeType.BATCHROOT,
		BATCH_BATCHTYPE			= TreeNodeType.BATCHYEAR,
		BATCH_BATCHTYPEYEAR		= TreeNodeType.BATCHMONTH,
		BATCH_BATCHTYPEDATE		= TreeNodeType.BATCHDAY,
		BATCH_BATCHTYPEDATENUM	= TreeNodeType.BATCH,
	}
}
