extern alias app;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using OleDbCommand = app::System.Data.OleDb.OleDbCommand;

namespace OilLabData.Tests
{
	/// <summary>
	/// A fresh data directory for one test, made the working directory: the build's OilLabData.tpl and
	/// Test.mdb copied from it, with gblInfo.gDataDirectory set and gblInfo.gDB opened on Test.mdb through
	/// gblInfo.GetDBConnectionString, as the program starts. Dispose closes gDB and puts both back.
	/// The insert helpers write through the program's OleDb stand-in and return the new RecKey.
	/// Each TestDb first puts gblInfo's settings and node fields back as they were when the tests began.
	/// </summary>
	public sealed class TestDb : IDisposable
	{
		static readonly Dictionary<FieldInfo, object> initial = new Dictionary<FieldInfo, object>();

		static TestDb()
		{
			foreach (FieldInfo f in typeof(gblInfo).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
				if (!f.IsLiteral && (f.FieldType.IsValueType || f.FieldType == typeof(string) || f.FieldType.IsArray))
					initial[f] = Copy(f.GetValue(null));
		}

		static object Copy(object value)
		{
			Array array = value as Array;
			return array == null ? value : array.Clone();
		}

		public readonly string Dir = Path.Combine(Path.GetTempPath(), "OilLabData.Tests." + Guid.NewGuid().ToString("N"));
		readonly string oldDir = Environment.CurrentDirectory;
		readonly string oldData = gblInfo.gDataDirectory;

		public TestDb()
		{
			foreach (KeyValuePair<FieldInfo, object> f in initial)
				f.Key.SetValue(null, Copy(f.Value));
			string tpl = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OilLabData.tpl");
			Directory.CreateDirectory(Dir);
			File.Copy(tpl, Path.Combine(Dir, "OilLabData.tpl"));
			File.Copy(tpl, Path.Combine(Dir, "Test.mdb"));
			Environment.CurrentDirectory = Dir;
			gblInfo.gDataDirectory = Dir;
			gblInfo.gDB.Close();
			gblInfo.gDB.ConnectionString = gblInfo.GetDBConnectionString(Dir + "\\Test.mdb");
			gblInfo.gDB.Open();
		}

		/// <summary>Runs Jet SQL on gDB with the values bound to its ? in order; gives the first value back.</summary>
		public object Exec(string sql, params object[] values)
		{
			OleDbCommand cmd = new OleDbCommand(sql, gblInfo.gDB);
			foreach (object v in values)
				cmd.Parameters.AddWithValue("@p", v);
			return cmd.ExecuteScalar();
		}

		public int Area(string id, string desc) { return Insert("Area", "ID,Description", id, desc); }
		public int Equipment(int area, string id, string desc) { return Insert("Equipment", "OwnerKey,ID,Description", area, id, desc); }
		public int Point(int equipment, string id, string desc) { return Insert("Point", "OwnerKey,ID,Description", equipment, id, desc); }

		public int Sample(int point, string num, DateTime date, int alarm = -1)
		{
			return Insert("Sample", "OwnerKey,SampleNum,SampleDate,Alarm", point, num, date, alarm);
		}

		public int Detail(int sample, int parm, float value, byte severity = 0)
		{
			return Insert("SampleDetails", "OwnerKey,ParmID,ItemValue,Severity", sample, parm, value, severity);
		}

		public int Batch(int type, DateTime date, int number, int lab, int sample)
		{
			return Insert("BatchInfo", "BatchType,BatchDate,BatchNumber,LabNumber,SampleKey", type, date, number, lab, sample);
		}

		int Insert(string table, string columns, params object[] values)
		{
			Exec("INSERT INTO " + table + " (" + columns + ") VALUES (" + string.Join(",", Array.ConvertAll(values, v => "?")) + ")", values);
			return (int)Exec("SELECT MAX(RecKey) FROM " + table);
		}

		public void Dispose()
		{
			gblInfo.gDB.Close();
			gblInfo.gDataDirectory = oldData;
			Environment.CurrentDirectory = oldDir;
			Directory.Delete(Dir, true);
		}
	}
}
