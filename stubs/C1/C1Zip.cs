// Stand-in for the ComponentOne zip classes (C1.C1Zip), which no package registry serves.
// Written from the program's calls only; the work is handed to System.IO.Compression.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace C1.C1Zip
{
	public class C1ZipFile
	{
		/// <summary>Opens an existing zip file; a missing or broken file throws.</summary>
		public void Open(string fileName)
		{
			List<C1ZipEntry> list = new List<C1ZipEntry>();
			using (ZipArchive zip = ZipFile.OpenRead(fileName))
				foreach (ZipArchiveEntry e in zip.Entries)
					list.Add(new C1ZipEntry(e.FullName));
			Entries = new C1ZipEntryCollection(fileName, list);
		}

		public C1ZipEntryCollection Entries { get; private set; }
	}

	public class C1ZipEntry
	{
		internal C1ZipEntry(string name) { FileName = name; }
		public string FileName { get; }
	}

	public class C1ZipEntryCollection : IEnumerable
	{
		readonly string zipName;
		readonly List<C1ZipEntry> list;
		internal C1ZipEntryCollection(string zipName, List<C1ZipEntry> list) { this.zipName = zipName; this.list = list; }

		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }

		/// <summary>Writes the named entry to the file of the same name in the zip file's folder.</summary>
		public void Extract(string entryName)
		{
			using (ZipArchive zip = ZipFile.OpenRead(zipName))
				Write(zip.GetEntry(entryName), Path.Combine(Path.GetDirectoryName(zipName), entryName));
		}

		/// <summary>Writes every entry under the folder, keeping the entries' paths and replacing files.</summary>
		public void ExtractFolder(string folder)
		{
			using (ZipArchive zip = ZipFile.OpenRead(zipName))
				foreach (ZipArchiveEntry e in zip.Entries)
					if (e.Name != "")
						Write(e, Path.Combine(folder, e.FullName));
		}

		static void Write(ZipArchiveEntry e, string path)
		{
			string dir = Path.GetDirectoryName(path);
			if (dir != "")
				Directory.CreateDirectory(dir);
			e.ExtractToFile(path, true);
		}
	}
}
