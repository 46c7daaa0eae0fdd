/*
 * Names each kind of node a tree can hold: server and database roots, area, equipment, point and
 * sample levels, a year-month-day batch hierarchy, action branches and a dummy.
 */
using System.Windows;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace OilLabData
{
	/// <summary>
	/// Summary description for Globals.
	/// </summary>
	public enum TreeNodeType
	{
		SQLROOT,
		DBROOT,
		AREA,
		EQUIPMENT,
		POINT,
		SAMPLE,
		BATCHROOT,
		BATCHYEAR,
		BATCHMONTH,
		BATCHDAY,
		BATCH,
		BATCHSAMPLE,
		TBATCHROOT,
		ACTIONROOT,
		ACTIONSAMPLE,
		DUMMY,
	};
	
}
