// Stand-in for Microsoft Jet / OLE DB (System.Data.OleDb): Mono's OleDb throws NotImplementedException, so
// these types (compiled into the program, which then prefers them to System.Data's) hand the work to SQLite
// through Mono.Data.Sqlite. Only the members the program calls.
// Connection strings:
//   Provider=Microsoft.Jet.OLEDB.4.0;Data source=F  opens the SQLite file F ('\' becomes '/', a drive letter
//     is dropped and the name is matched regardless of case, as MONO_IOMAP does); a missing F fails, as in Jet.
//   Provider=SQLOLEDB;...;Initial Catalog=C;...     the SQL Server stand-in: opens catalog C as the SQLite file
//     SqlServer/C.mdb under the working directory (the folder is made if missing; a missing catalog fails).
//     The SMO stand-in lists the *.mdb files of that folder as the server's databases.
// The Access SQL the code writes is turned into SQLite's: @Name placeholders become ?, and all bind by
// position; DELETE * FROM and DELETE <fields> FROM become DELETE FROM; SELECT TOP n becomes LIMIT n;
// Year()/Month()/Day() become strftime; UPDATE T SET T.Col = drops the T. of the set columns.
// Dates are stored as text "yyyy-MM-dd HH:mm:ss"; readers convert stored values as Jet's typed getters do,
// and integers from ExecuteScalar (COUNT(*), MAX(RecKey)) come back as Int32.
// ExecuteReader reads all rows and closes SQLite's reader at once, so a reader left open holds no snapshot.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public enum OleDbType { Empty, SmallInt, Integer, Single, Double, TinyInt, DBDate, DBTimeStamp, Char, VarChar }

	public class OleDbConnection : IDisposable
	{
		internal SqliteConnection Db;

		public string ConnectionString { get; set; }

		public ConnectionState State { get { return Db == null ? ConnectionState.Closed : ConnectionState.Open; } }

		public void Open()
		{
			if (Db != null)
				throw new InvalidOperationException("The connection is already open.");
			string file = FileOf(ConnectionString ?? "");
			if (!File.Exists(file))
				throw new FileNotFoundException("Could not find file '" + file + "'.", file);
			SqliteConnection db = new SqliteConnection("Data Source=" + file + ";Version=3;Journal Mode=Wal");
			db.Open();
			Db = db;
		}

		public void Close()
		{
			if (Db != null)
				Db.Close();
			Db = null;
		}

		public void Dispose() { Close(); }

		static string Part(string cs, string key)
		{
			foreach (string p in cs.Split(';'))
			{
				int eq = p.IndexOf('=');
				if (eq > 0 && string.Equals(p.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
					return p.Substring(eq + 1).Trim();
			}
			return "";
		}

		static string FileOf(string cs)
		{
			string file;
			if (Part(cs, "Provider").StartsWith("SQLOLEDB", StringComparison.OrdinalIgnoreCase))
			{
				Directory.CreateDirectory("SqlServer");
				file = "SqlServer/" + Part(cs, "Initial Catalog") + ".mdb";
			}
			else
			{
				file = Part(cs, "Data Source").Replace('\\', '/');
				if (Regex.IsMatch(file, "^[A-Za-z]:"))
					file = file.Substring(2);
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(file == "" ? "." : file));
			if (!File.Exists(file) && Directory.Exists(dir))
				foreach (string f in Directory.GetFiles(dir))
					if (string.Equals(Path.GetFileName(f), Path.GetFileName(file), StringComparison.OrdinalIgnoreCase))
						file = f;
			return file;
		}
	}

	public class OleDbParameter
	{
		internal OleDbType Type;
		internal int Size;

		public object Value { get; set; }

		internal object Stored()
		{
			object v = Value;
			if (v == null || v is DBNull)
				return DBNull.Value;
			switch (Type)
			{
				case OleDbType.SmallInt: return Convert.ToInt16(v);
				case OleDbType.Integer: return Convert.ToInt32(v);
				case OleDbType.TinyInt: return Convert.ToByte(v);
				case OleDbType.Single: return (double)Convert.ToSingle(v);
				case OleDbType.Double: return Convert.ToDouble(v);
				case OleDbType.DBDate: v = Convert.ToDateTime(v).Date; break;
				case OleDbType.DBTimeStamp: v = Convert.ToDateTime(v); break;
				case OleDbType.Char:
				case OleDbType.VarChar:
					string s = Convert.ToString(v);
					return Size > 0 && s.Length > Size ? s.Substring(0, Size) : s;
			}
			return v is DateTime ? ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : v;
		}
	}

	public class OleDbParameterCollection : List<OleDbParameter>
	{
		public OleDbParameter Add(string name, OleDbType type) { return Add(name, type, 0); }

		public OleDbParameter Add(string name, OleDbType type, int size)
		{
			OleDbParameter p = new OleDbParameter { Type = type, Size = size };
			Add(p);
			return p;
		}

		public OleDbParameter AddWithValue(string name, object value)
		{
			OleDbParameter p = Add(name, OleDbType.Empty);
			p.Value = value;
			return p;
		}
	}

	public class OleDbCommand : IDisposable
	{
		public OleDbCommand() { }

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			CommandText = commandText;
			Connection = connection;
		}

		public OleDbConnection Connection { get; set; }
		public string CommandText { get; set; }
		public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

		public OleDbDataReader ExecuteReader()
		{
			using (SqliteCommand c = Make())
			using (SqliteDataReader r = c.ExecuteReader())
			{
				string[] names = new string[r.FieldCount];
				for (int i = 0; i < names.Length; i++)
					names[i] = r.GetName(i);
				List<object[]> rows = new List<object[]>();
				while (r.Read())
				{
					object[] row = new object[names.Length];
					for (int i = 0; i < row.Length; i++)
						row[i] = r.GetValue(i);
					rows.Add(row);
				}
				return new OleDbDataReader(names, rows);
			}
		}

		public int ExecuteNonQuery()
		{
			using (SqliteCommand c = Make())
				return c.ExecuteNonQuery();
		}

		public object ExecuteScalar()
		{
			using (SqliteCommand c = Make())
			{
				object v = c.ExecuteScalar();
				return v is long && (long)v >= int.MinValue && (long)v <= int.MaxValue ? (int)(long)v : v;
			}
		}

		public void Dispose() { }

		SqliteCommand Make()
		{
			if (Connection == null || Connection.Db == null)
				throw new InvalidOperationException("The command needs an open connection; its current state is Closed.");
			SqliteCommand c = Connection.Db.CreateCommand();
			c.CommandText = ToSqlite(CommandText);
			foreach (OleDbParameter p in Parameters)
				c.Parameters.Add(new SqliteParameter { Value = p.Stored() });
			return c;
		}

		const RegexOptions Opt = RegexOptions.IgnoreCase | RegexOptions.Singleline;

		static string ToSqlite(string sql)
		{
			sql = Regex.Replace(sql, @"@\w+", "?");
			sql = Regex.Replace(sql, @"^\s*DELETE\b.*?\bFROM\b", "DELETE FROM", Opt);
			sql = Regex.Replace(sql, @"\b(Year|Month|Day)\s*\(([^()]*)\)", m =>
				"CAST(strftime('%" + "Ymd"["ymd".IndexOf(char.ToLower(m.Groups[1].Value[0]))] + "'," + m.Groups[2].Value + ") AS INTEGER)", Opt);
			Match top = Regex.Match(sql, @"^\s*SELECT\s+TOP\s+(\d+)\s", Opt);
			if (top.Success)
				sql = "SELECT " + sql.Substring(top.Length).Trim().TrimEnd(';') + " LIMIT " + top.Groups[1].Value;
			Match set = Regex.Match(sql, @"^(\s*UPDATE\s+\w+\s+SET\s)(.*?)(\sWHERE\s.*)?$", Opt);
			if (set.Success)
				sql = set.Groups[1].Value + Regex.Replace(set.Groups[2].Value, @"\b\w+\.(\w+\s*=)", "$1") + set.Groups[3].Value;
			return sql;
		}
	}

	public class OleDbDataReader : IDisposable
	{
		string[] names;
		List<object[]> rows;
		int row = -1;

		internal OleDbDataReader(string[] names, List<object[]> rows)
		{
			this.names = names;
			this.rows = rows;
			HasRows = rows.Count > 0;
		}

		public bool HasRows { get; private set; }

		public bool Read() { return ++row < rows.Count; }

		public int GetOrdinal(string name)
		{
			for (int i = 0; i < names.Length; i++)
				if (string.Equals(names[i], name, StringComparison.OrdinalIgnoreCase))
					return i;
			throw new IndexOutOfRangeException(name);
		}

		public bool IsDBNull(int i) { return rows[row][i] is DBNull; }

		object Value(int i)
		{
			object v = rows[row][i];
			if (v is DBNull)
				throw new InvalidCastException("Specified cast is not valid: column " + i + " is null.");
			return v;
		}

		public short GetInt16(int i) { return Convert.ToInt16(Value(i)); }
		public int GetInt32(int i) { return Convert.ToInt32(Value(i)); }
		public byte GetByte(int i) { return Convert.ToByte(Value(i)); }
		public float GetFloat(int i) { return Convert.ToSingle(Value(i)); }
		public string GetString(int i) { return Convert.ToString(Value(i), CultureInfo.InvariantCulture); }
		public DateTime GetDateTime(int i) { return Convert.ToDateTime(Value(i), CultureInfo.InvariantCulture); }

		public void Close() { rows = new List<object[]>(); }

		public void Dispose() { Close(); }
	}
}
