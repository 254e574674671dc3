// Stand-in for the OrganicBit.Zip library, which no package registry serves: only the members that
// DatBackup calls, handing on to System.IO.Compression. Entries keep the name they are given
// (a file's path), with "/" as the separator and without a leading one.
using System;
using System.IO;
using System.IO.Compression;

namespace OrganicBit.Zip
{
	public class ZipEntry
	{
		public string Name;
		public DateTime ModifiedTime;

		public ZipEntry(string name)
		{
			Name = name;
			ModifiedTime = DateTime.Now;
		}
	}

	public class ZipWriter
	{
		private ZipArchive archive;
		private Stream entryStream;

		public ZipWriter(string fileName)
		{
			archive = new ZipArchive(new FileStream(fileName, FileMode.Create), ZipArchiveMode.Create);
		}

		public void AddEntry(ZipEntry entry)
		{
			CloseEntry();
			ZipArchiveEntry archiveEntry = archive.CreateEntry(entry.Name.Replace('\\', '/').TrimStart('/'));
			archiveEntry.LastWriteTime = entry.ModifiedTime;
			entryStream = archiveEntry.Open();
		}

		public void Write(byte[] buffer, int offset, int count)
		{
			entryStream.Write(buffer, offset, count);
		}

		public void Close()
		{
			CloseEntry();
			archive.Dispose();
		}

		private void CloseEntry()
		{
			if (entryStream != null)
			{
				entryStream.Close();
				entryStream = null;
			}
		}
	}
}
