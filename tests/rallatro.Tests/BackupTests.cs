/*
 * Checks that a backup writes exactly one otc_backup_*.zip into the target folder, holding db.mdb
 * and config.xml. The test passes the static sichern method by name, with the target folder, to
 * TestUmgebung.imProgrammordner. sichern runs DatBackup and expects two lines in its list box. The
 * test then opens the zip, and Single fails if there is not exactly one matching file.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RallaTro.Tests
{
	public class BackupTests
	{
		[Fact]
		public void DatensicherungSchreibtEinZipMitDatenbankUndKonfiguration()
		{
			using (TestUmgebung umg = new TestUmgebung())
			{
				Directory.CreateDirectory(umg.pfad + "sicherung");
				umg.imProgrammordner("BackupTests.sichern", umg.pfad + "sicherung");
				string zip = Directory.GetFiles(umg.pfad + "sicherung", "otc_backup_*.zip").Single();
				using (ZipArchive archiv = ZipFile.OpenRead(zip))
				{
					string[] namen = archiv.Entries.Select(e => e.Name).ToArray();
					Assert.Contains("db.mdb", namen);
					Assert.Contains("config.xml", namen);
					// ZipArchiveEntry.Length is the uncompressed size, so comparing it with the
					// file's size checks that config.xml went into the archive whole.
					Assert.Equal(File.ReadAllBytes(umg.pfad + "config.xml").Length, archiv.Entries.First(e => e.Name == "config.xml").Length);
				}
			}
		}

		// im Programmordner
		public static void sichern(string[] args)
		{
			DatBackup backup = new DatBackup(new Konfig());
			ListBox liste = new ListBox();
			Assert.True(backup.doBackup(args[0], ref liste), backup.getInternErrorText());
			Assert.Equal(2, liste.Items.Count);
		}
	}
}
