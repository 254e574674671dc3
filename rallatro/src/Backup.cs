/*
 * Builds a zip backup of the application's data in a given folder. doBackup opens a ZipWriter on a
 * time-stamped file name, then adds the database, the config file, the template and status files
 * when present, and every file in the images folder. Each file goes through addFile, which writes
 * into that shared writer, and each added path is listed in the passed ListBox. Any failed
 * addition is turned into an exception whose message carries the collected error texts. doBackup
 * catches it, records a user error, closes the writer and returns false.
 */
using System;
using OrganicBit.Zip;
using System.IO;
using System.Windows.Forms;

namespace RallaTro
{
	/// <summary>
	/// Zum Erstellen einer Datensicherung.
	/// </summary>
	public class DatBackup : DatBasisClass
	{
		/// <summary>
		/// Shared writer opened by doBackup. The constructor leaves it null, so addFile called on
		/// its own fails inside its try block and returns false.
		/// </summary>
		private OrganicBit.Zip.ZipWriter zw;
		public string backupPath = "";
		
		public DatBackup(Konfig konfigObjekt) : base(konfigObjekt)
		{
			zw = null;
			backupPath = "";
		}

		public bool doBackup(string path, ref ListBox listBox)
		{
			bool ok = false;
			string zipFileName;
			System.DateTime dt;
			FileInfo fInfo;

			DirectoryInfo dInfo;
			FileInfo[] files;
			int i;
			int newIndex;

			reset();
			listBox.Items.Clear();

			try
			{
				dt = System.DateTime.Now;
				// The stamp is day, month, year, hour, minute and second joined by underscores, so
				// two backups started within the same second target the same file name.
				zipFileName    = path + "\\otc_backup_" + dt.ToString("dd_MM_yyyy_HH_mm_ss") + ".zip";
				zw = new ZipWriter(zipFileName);

				// db.mdb
				zipFileName = Application.StartupPath + "\\db.mdb";
				// db.mdb and config.xml are required: if either cannot be added, the whole backup
				// aborts. vorlagen.xml and status.dat are checked for existence first and skipped
				// when absent.
				if (!addFile(zipFileName))
				{
					// The message combines the texts addFile just set. The catch below stores it
					// as internal text next to addFile's own message.
					throw new System.Exception(getUserErrorText() + "\r\n" + getInternErrorText());
				}
				listBox.Items.Add(zipFileName);


				// config.xml
				zipFileName = Application.StartupPath + "\\config.xml";
				if (!addFile(zipFileName))
				{
					throw new System.Exception(getUserErrorText() + "\r\n" + getInternErrorText());
				}
				listBox.Items.Add(zipFileName);


				// vorlagen.xml (wenn vorhanden)
				zipFileName = Application.StartupPath + "\\vorlagen.xml";
				fInfo = new FileInfo(zipFileName);
				if (fInfo.Exists)
				{
					if (!addFile(zipFileName))
					{
						throw new System.Exception(getUserErrorText() + "\r\n" + getInternErrorText());
					}
					listBox.Items.Add(zipFileName);
				}
				fInfo = null;
				
				
				// status.dat (wenn vorhanden)
				zipFileName = Application.StartupPath + "\\status.dat";
				fInfo = new FileInfo(zipFileName);
				if (fInfo.Exists)
				{
					if (!addFile(zipFileName))
					{
						throw new System.Exception(getUserErrorText() + "\r\n" + getInternErrorText());
					}
					listBox.Items.Add(zipFileName);
				}
				fInfo = null;
				

				// alle bilder
				dInfo = new DirectoryInfo(Application.StartupPath + "\\images");
				// Only the top level of the images folder is read. If the folder is missing,
				// GetFiles throws and the whole backup fails.
				files = dInfo.GetFiles();
				for (i=0;i < files.Length;i++)
				{
					zipFileName = files[i].FullName;
					if (!addFile(zipFileName))
					{
						throw new System.Exception(getUserErrorText() + "\r\n" + getInternErrorText());
					}
					newIndex = listBox.Items.Add(zipFileName);
					// Selecting each new line keeps the latest image in view while the loop runs.
					listBox.SelectedIndex = newIndex;
				}

				// Closing the writer finishes the archive, and only after that is the result true.
				zw.Close();
				ok = true;
			}
			catch (System.Exception ex)
			{
				setUserError("Fehler beim Erstellen der Datensicherung.");
				addInternErrorText(ex.Message);
				// zw is still null if the ZipWriter constructor itself threw.
				if (zw != null)
				{
					zw.Close();
				}
			}
			return ok;
		}

		/// <summary>
		/// Creates an entry from the given path, keeps the file's last write time, and copies the
		/// file's bytes into the open writer. Any exception gives false with the error texts set.
		/// </summary>
		public bool addFile(string fileName)
		{
			OrganicBit.Zip.ZipEntry entry = null;
			System.IO.FileStream fStream = null;
			byte[] buffer = new byte[4096];
			int len;
			bool ok	=false;

			try
			{
				entry = new ZipEntry(fileName);
				entry.ModifiedTime = File.GetLastWriteTime(fileName); 
				zw.AddEntry(entry);
				fStream = File.OpenRead(entry.Name);
				// Read returns 0 only at the end of the file, so exactly the file's length is
				// written. For example, a 10000-byte file goes out as 4096, 4096 and 1808 bytes.
				while ((len = fStream.Read(buffer, 0, buffer.Length)) > 0)
				{
					zw.Write(buffer, 0, len);
				}
				fStream.Close();
				fStream = null;
				System.GC.Collect();
				System.GC.WaitForPendingFinalizers(); 
				ok = true;
			}
			catch (System.Exception ex)
			{
				// Releases the file handle when the failure came after the stream was opened.
				if (fStream != null)
				{
					fStream.Close();
				}
				entry = null;
				setUserError("Fehler beim Hinzufügen der Datei '" + fileName +  "' zur Datensicherung.");
				addInternErrorText(ex.Message);
			}
			return ok;
		}
	}
}
