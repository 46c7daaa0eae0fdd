using System;
using System.Collections.Generic;
using System.IO;

namespace Config
{
	/// <summary>
	/// Reads and writes an INI file the way the Windows profile API does: every call goes to the file, a
	/// write keeps the other sections and keys, section and key names are matched without case.
	/// </summary>
	public class INI
	{
		private string path;

		public INI(string iniPath)
		{
			path = iniPath;
		}

		public string GetPrivateProfileString(string section, string key, string defaultValue)
		{
			string current = "";
			if (!File.Exists(path)) return defaultValue;
			foreach (string raw in File.ReadAllLines(path))
			{
				string line = raw.Trim();
				if (line.StartsWith("[") && line.EndsWith("]"))
					current = line.Substring(1, line.Length - 2).Trim();
				else if (String.Compare(current, section, true) == 0 && line.IndexOf('=') > 0
					&& String.Compare(line.Substring(0, line.IndexOf('=')).Trim(), key, true) == 0)
					return line.Substring(line.IndexOf('=') + 1).Trim();
			}
			return defaultValue;
		}

		public void WritePrivateProfileString(string section, string key, string value)
		{
			List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
			string current = null;
			int end = -1;
			for (int i = 0; i < lines.Count; i++)
			{
				string line = lines[i].Trim();
				if (line.StartsWith("[") && line.EndsWith("]"))
				{
					current = line.Substring(1, line.Length - 2).Trim();
					if (String.Compare(current, section, true) == 0) end = i + 1;
				}
				else if (current != null && String.Compare(current, section, true) == 0)
				{
					if (line.Length > 0) end = i + 1;
					if (line.IndexOf('=') > 0 && String.Compare(line.Substring(0, line.IndexOf('=')).Trim(), key, true) == 0)
					{
						lines[i] = key + "=" + value;
						File.WriteAllLines(path, lines.ToArray());
						return;
					}
				}
			}
			if (end < 0)
			{
				lines.Add("[" + section + "]");
				end = lines.Count;
			}
			lines.Insert(end, key + "=" + value);
			File.WriteAllLines(path, lines.ToArray());
		}

		/// <summary>
		/// Every call already reads or writes the file, so nothing is left open.
		/// </summary>
		public void Close()
		{
		}
	}
}
