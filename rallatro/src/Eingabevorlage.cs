/*
 * Keeps named input templates, each a name plus XML content, in vorlagen.xml under the application
 * path. readFromFile appends the templates found in that file to vorlagen. writeToConfigFile
 * writes the whole list back, but only while mustSave is true. buildVorlagenMenue turns the list
 * into submenu entries whose Index equals the template's position in vorlagen. Each step records
 * failures through the inherited error methods instead of throwing.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.IO;

namespace RallaTro
{
	/// <summary>
	/// Eine Eingabevorlage.
	/// </summary>
	public class DatEingabeVorlage
	{
		/// <summary>
		/// Used as menu text through ToString and written as the Name attribute.
		/// </summary>
		public string name = "";
		/// <summary>
		/// Holds the element's inner XML. On save it is assigned back to InnerXml, which parses it,
		/// so it has to be valid markup or text.
		/// </summary>
		public string inhalt = "";

		public DatEingabeVorlage()
		{
			name = "";
			inhalt = "";
		}

		public override string ToString()
		{
			return name;
		}

	}
	/// <summary>
	/// Liste mit allen Vorlagen
	/// </summary>
	public class DatEingabeVorlageListe : DatBasisClass
	{
		public System.Collections.ArrayList vorlagen;
		/// <summary>
		/// writeToConfigFile writes only while this is true. Neither the constructor nor
		/// writeToConfigFile sets it to true.
		/// </summary>
		public bool mustSave;
	

		public DatEingabeVorlageListe(Konfig konfigObjekt) : base(konfigObjekt)
		{
			vorlagen = new System.Collections.ArrayList();
			mustSave = false;
		}

		/// <summary>
		/// Lädt die Vorlagen.
		/// </summary>
		/// <returns>ok</returns>
		public bool readFromFile(string appPath)
		{
			// appPath is joined without a separator, so it has to end with one already.
			string fileName = appPath + "vorlagen.xml";
			bool ok = false;
			XmlDocument Dokument = null;
			XmlElement RootElement = null;
			XmlNode Element = null;
			FileInfo fInfo = null;
			DatEingabeVorlage vorlage = null;
			reset();
			
			fInfo = new FileInfo(fileName);
			// A missing file counts as success with no templates loaded.
			if (!fInfo.Exists)
			{ // noch nicht da
				return true;
			}
			// messy work-around da sonst das nachstehende Load immer eine Fehlermeldung gibt weil die Datei bereits exitiert
			// (so der zweite parameter beim load nicht -ignore- ist)
			fInfo = null;
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers(); 
			// ende der hilfs konstruktion

			try 
			{
				Dokument = new XmlDocument();
				// With no resolver, the load does not fetch any external DTDs or entities the file
				// refers to.
				Dokument.XmlResolver = null;
				Dokument.Load(fileName);
				RootElement = Dokument.DocumentElement;
				// A different root name leaves ok false without any error being recorded here.
				if (RootElement.Name == "EingabeVorlagen")
				{
					if (RootElement.HasChildNodes) 
					{
						Element = RootElement.FirstChild;
						while (Element != null)
						{
							// Only elements with exactly one attribute, named Name, are taken.
							// Other nodes, such as comments or elements with extra attributes, are
							// skipped. Duplicate names are all kept.
							if (Element.Name == "EingabeVorlage" && Element.Attributes.Count == 1 && Element.Attributes[0].Name == "Name")
							{
								vorlage = new DatEingabeVorlage();
								vorlage.name = Element.Attributes[0].Value;
								vorlage.inhalt   = Element.InnerXml;
								// Entries with an empty name or empty content are dropped.
								if (vorlage.name.Length > 0 && vorlage.inhalt.Length > 0)
								{
									vorlagen.Add(vorlage);
								}
							}
							Element = Element.NextSibling;
						}
					}
					ok = true;
				} 
			}
			catch (System.Exception ex)
			{
				setUserError("Fehler beim Lesen der Eingabevorlagen.");
				addInternErrorText(ex.Message);
			}
			return ok;
		}
		
		/// <summary>
		/// Replaces the file with the current list, keeping the list's order.
		/// </summary>
		public void writeToConfigFile(string appPath)
		{
			string fileName = appPath + "vorlagen.xml";
			XmlDocument Dokument = null;
			XmlElement Element = null;
			XmlNode RootElement = null;
			XmlAttribute attr = null;
			DatEingabeVorlage vorlage = null;
			int i;

			reset();

			if (!mustSave)
			{
				return;
			}
		
			try 
			{
				Dokument = new XmlDocument();
				// Doc-Deklaration!
				Dokument.AppendChild(Dokument.CreateXmlDeclaration("1.0", null, null));
				Element = Dokument.CreateElement("EingabeVorlagen");
				RootElement = Dokument.AppendChild(Element);
				for (i = 0; i < vorlagen.Count; i++)
				{
					vorlage = (DatEingabeVorlage) vorlagen[i];
					Element = Dokument.CreateElement("EingabeVorlage");
					attr = Dokument.CreateAttribute("Name");
					attr.Value =  vorlage.name;
					Element.Attributes.Append(attr);
					Element.InnerXml = vorlage.inhalt;
					RootElement.AppendChild(Element);
				}
				Dokument.Save(fileName);
				logInfo("Vorlagen geschrieben");
			}
			catch (System.Exception ex)
			{
				setUserError("Fehler beim Schreiben der Vorlagendatei.");
				addInternErrorText(ex.Message);
			}
		}

		/// <summary>
		/// Clears the submenu and adds one item per template, all sharing eventHandler. Items are
		/// added in list order, so a clicked item's Index leads back to vorlagen[Index].
		/// </summary>
		public void buildVorlagenMenue(MenuItem menuItem, EventHandler eventHandler)
		{
			int i;
			DatEingabeVorlage vorlage = null;
			MenuItem m;

			reset();

			try
			{
				menuItem.MenuItems.Clear();
				for (i = 0; i < vorlagen.Count; i++)
				{
					vorlage = (DatEingabeVorlage) vorlagen[i];
					m = new MenuItem(vorlage.name, eventHandler);
					m.Index = i;
					menuItem.MenuItems.Add(m);
				}
			}
			catch (System.Exception ex)
			{
				setUserError("Fehler beim Bilden des Eingabevorlagen-Menüs.");
				addInternErrorText(ex.Message);
			}
		}
	
	
	}
}
