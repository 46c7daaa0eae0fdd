// Stand-in for SQL Server Management Objects (Microsoft.SqlServer.Management.Smo), which are only useful against a
// SQL Server, which cannot be had here. It answers from the SQL Server stand-in of stubs/OleDb: that "server" is
// this machine, and its databases (catalogs) are the SQLite files SqlServer/<catalog>.mdb under the working
// directory. Only the members the program calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace Microsoft.SqlServer.Management.Smo
{
	public static class SmoApplication
	{
		/// <summary>The servers on the network: only the stand-in server on this machine.</summary>
		public static DataTable EnumAvailableSqlServers(bool localOnly)
		{
			DataTable table = new DataTable();
			table.Columns.Add("Name", typeof(string));
			table.Rows.Add(Environment.MachineName);
			return table;
		}
	}

	public class Server
	{
		private string name;

		public Server(string name)
		{
			this.name = name;
		}

		public IEnumerable<Database> Databases
		{
			get
			{
				List<Database> list = new List<Database>();
				if (Directory.Exists("SqlServer"))
					foreach (string file in Directory.GetFiles("SqlServer", "*.mdb"))
						list.Add(new Database(Path.GetFileNameWithoutExtension(file)));
				return list;
			}
		}
	}

	public class Database
	{
		private static readonly string[] systemNames = { "master", "model", "msdb", "tempdb" };

		public Database(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }

		public bool IsSystemObject
		{
			get { return Array.IndexOf(systemNames, Name.ToLowerInvariant()) >= 0; }
		}
	}
}
