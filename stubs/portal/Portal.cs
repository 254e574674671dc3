// Stand-in for the dorvador portal's SOAP web service: not the real portal, a small working replacement for the
// two clients on this machine (rallatro's and dravivia's proxies). It listens on 127.0.0.1 on the port that
// appsettings.json names ("Port", or --Port=N), keeps the logged-in user's articles and pictures in memory for the
// life of the process, serves the categories of kategorien.txt, and the program version and files that its
// settings name. The login is the one pair of its settings; the partner key is not evaluated.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using dravivia.webservices;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using RallaTro.webservices;
using SoapCore;

namespace DorvadorPortal
{
	[ServiceContract(Namespace = "urn:dorvador")]
	public interface IDorvador
	{
		[OperationContract(Action = "urn:dorvador/getKategorieStatus")]
		resultGetStatus getKategorieStatus(string userName, string userPwd, string partnerKey);
		[OperationContract(Action = "urn:dorvador/getArtikelKategorien")]
		resultArtikelKategorien getArtikelKategorien(string userName, string userPwd, string partnerKey);
		[OperationContract(Action = "urn:dorvador/getArtikelStatus")]
		resultArtikelStatus getArtikelStatus(string userName, string userPwd, string partnerKey);
		[OperationContract(Action = "urn:dorvador/addArtikel")]
		resultAddArtikel addArtikel(string userName, string userPwd, string partnerKey, artikel artikelDaten);
		[OperationContract(Action = "urn:dorvador/changeArtikel")]
		resultChangeArtikel changeArtikel(string userName, string userPwd, string partnerKey, int webId, artikel artikelDaten);
		[OperationContract(Action = "urn:dorvador/deleteArtikel")]
		resultDeleteArtikel deleteArtikel(string userName, string userPwd, string partnerKey, int webId);
		[OperationContract(Action = "urn:dorvador/getArtikel")]
		resultGetArtikel getArtikel(string userName, string userPwd, string partnerKey, int webId);
		[OperationContract(Action = "urn:dorvador/addArtikelBild")]
		resultAddArtikelBild addArtikelBild(string userName, string userPwd, string partnerKey, int webId, artikelBild bildDaten);
		[OperationContract(Action = "urn:dorvador/changeArtikelBild")]
		resultChangeArtikelBild changeArtikelBild(string userName, string userPwd, string partnerKey, int webId, int lfdId, artikelBild bildDaten);
		[OperationContract(Action = "urn:dorvador/deleteArtikelBild")]
		resultDeleteArtikelBild deleteArtikelBild(string userName, string userPwd, string partnerKey, int webId, int lfdId);
		[OperationContract(Action = "urn:dorvador/getArtikelBild")]
		resultGetArtikelBild getArtikelBild(string userName, string userPwd, string partnerKey, int webId, int lfdId);
		[OperationContract(Action = "urn:dorvador/getProgrammVersion")]
		resultGetProgrammVersion getProgrammVersion(string version);
		[OperationContract(Action = "urn:dorvador/getProgramm")]
		resultGetProgramm getProgramm(string version);
	}

	public class Portal : IDorvador
	{
		private readonly IConfiguration einstellungen;
		private readonly string ordner;
		private readonly object sperre = new object();
		private readonly Dictionary<int, artikel> artikelListe = new Dictionary<int, artikel>();
		private readonly Dictionary<int, SortedDictionary<int, artikelBild>> bilder = new Dictionary<int, SortedDictionary<int, artikelBild>>();
		private bool kategorienAbgeholt = false;
		private int naechsteWebId = 1;
		private int stampZaehler = 0;

		public Portal(IConfiguration einstellungen, string ordner)
		{
			this.einstellungen = einstellungen;
			this.ordner = ordner;
		}

		public static void Main(string[] args)
		{
			WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
			builder.Services.AddSoapCore();
			builder.Services.AddSingleton<IDorvador>(new Portal(builder.Configuration, AppContext.BaseDirectory));
			WebApplication app = builder.Build();
			((IApplicationBuilder)app).UseSoapEndpoint<IDorvador>("/dorvador.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
			app.Run("http://127.0.0.1:" + builder.Configuration["Port"]);
		}

		// gibt den Fehlertext zurueck, wenn die Anmeldung nicht stimmt
		private string anmeldeFehler(string userName, string userPwd)
		{
			if (userName == einstellungen["Benutzer"] && userPwd == einstellungen["Passwort"])
			{
				return null;
			}
			return "Anmeldung fehlgeschlagen: Benutzername oder Passwort ist falsch.";
		}

		private string neuerStamp()
		{
			return DateTime.Now.ToString("yyyyMMddHHmmss") + "-" + (++stampZaehler);
		}

		// der Client verdoppelt Hochkommas fuer das SQL des Portals
		private static string ohneSql(string text)
		{
			return (text ?? "").Replace("''", "'");
		}

		private static artikel gespeichert(artikel daten, string webStamp)
		{
			foreach (System.Reflection.FieldInfo feld in typeof(artikel).GetFields().Where(f => f.FieldType == typeof(string)))
			{
				feld.SetValue(daten, ohneSql((string)feld.GetValue(daten)));
			}
			daten.webStamp = webStamp;
			return daten;
		}

		private SortedDictionary<int, artikelBild> bilderVon(int webId)
		{
			if (!bilder.ContainsKey(webId))
			{
				bilder[webId] = new SortedDictionary<int, artikelBild>();
			}
			return bilder[webId];
		}

		public resultGetStatus getKategorieStatus(string userName, string userPwd, string partnerKey)
		{
			resultGetStatus result = new resultGetStatus { resultText = anmeldeFehler(userName, userPwd) ?? "" };
			result.resultCode = result.resultText.Length > 0 ? -1 : 0;
			result.katStat = kategorienAbgeholt ? 0 : 1;
			return result;
		}

		public resultArtikelKategorien getArtikelKategorien(string userName, string userPwd, string partnerKey)
		{
			string fehler = anmeldeFehler(userName, userPwd);
			if (fehler != null)
			{
				return new resultArtikelKategorien { resultCode = -1, resultText = fehler };
			}
			artikelKategorie[] liste = File.ReadAllLines(Path.Combine(ordner, "kategorien.txt"))
				.Where(zeile => zeile.Length > 0 && !zeile.StartsWith("#"))
				.Select(zeile => zeile.Split(';'))
				.Select(teile => new artikelKategorie { katId = int.Parse(teile[0]), katElternId = int.Parse(teile[1]), katName = teile[2] })
				.ToArray();
			kategorienAbgeholt = true;
			return new resultArtikelKategorien { resultText = "", wText = einstellungen["Werbetext"], datenListe = liste };
		}

		public resultArtikelStatus getArtikelStatus(string userName, string userPwd, string partnerKey)
		{
			string fehler = anmeldeFehler(userName, userPwd);
			if (fehler != null)
			{
				return new resultArtikelStatus { resultCode = -1, resultText = fehler };
			}
			lock (sperre)
			{
				artikelStatus[] liste = artikelListe.Select(a => new artikelStatus
				{
					webId = a.Key,
					webStamp = a.Value.webStamp,
					webBilder = string.Concat(bilderVon(a.Key).Values.OrderBy(b => b.lfdNr).Select(b => b.lfdId + ",")),
					webBildStamp = string.Concat(bilderVon(a.Key).Values.OrderBy(b => b.lfdNr).Select(b => b.webStamp + ","))
				}).ToArray();
				return new resultArtikelStatus { resultText = "", wText = einstellungen["Werbetext"], datenListe = liste };
			}
		}

		public resultAddArtikel addArtikel(string userName, string userPwd, string partnerKey, artikel artikelDaten)
		{
			string fehler = anmeldeFehler(userName, userPwd);
			if (fehler != null)
			{
				return new resultAddArtikel { resultCode = -1, resultText = fehler };
			}
			lock (sperre)
			{
				int webId = naechsteWebId++;
				artikelListe[webId] = gespeichert(artikelDaten, neuerStamp());
				return new resultAddArtikel { resultText = "", webId = webId, webStamp = artikelListe[webId].webStamp };
			}
		}

		public resultChangeArtikel changeArtikel(string userName, string userPwd, string partnerKey, int webId, artikel artikelDaten)
		{
			string fehler = anmeldeFehler(userName, userPwd);
			lock (sperre)
			{
				if (fehler == null && !artikelListe.ContainsKey(webId))
				{
					fehler = "Der Artikel " + webId + " ist nicht im Portal.";
				}
				if (fehler != null)
				{
					return new resultChangeArtikel { resultCode = -1, resultText = fehler };
				}
				artikelListe[webId] = gespeichert(artikelDaten, neuerStamp());
				return new resultChangeArtikel { resultText = "", webStamp = artikelListe[webId].webStamp };
			}
		}

		public resultDeleteArtikel deleteArtikel(string userName, string userPwd, string partnerKey, int webId)
		{
			string fehler = anmeldeFehler(userName, userPwd);
			lock (sperre)
			{
				if (fehler == null && !artikelListe.Remove(webId))
				{
					return new resultDeleteArtikel { resultCode = -404, resultText = "Der Artikel " + webId + " ist nicht im Portal." };
				}
				bilder.Remove(webId);
				return new resultDeleteArtikel { resultCode = fehler == null ? 0 : -1, resultText = fehler ?? "" };
			}
		}

		public resultGetArtikel getArtikel(string userName, string userPwd, string partnerKey, int webId)
		{
			string fehler = anmeldeFehler(userName, userPwd);
			lock (sperre)
			{
				if (fehler == null && !artikelListe.ContainsKey(webId))
				{
					fehler = "Der Artikel " + webId + " ist nicht im Portal.";
				}
				if (fehler != null)
				{
					return new resultGetArtikel { resultCode = -1, resultText = fehler };
				}
				artikel daten = artikelListe[webId];
				daten.webBilder = string.Concat(bilderVon(webId).Values.OrderBy(b => b.lfdNr).Select(b => b.lfdId + ","));
				return new resultGetArtikel { resultText = "", artikelDaten = daten };
			}
		}

		// legt ein Bild an oder ersetzt es; null, wenn es geklappt hat, sonst der Fehlertext
		private string bildSpeichern(string userName, string userPwd, int webId, int lfdId, artikelBild bildDaten)
		{
			string fehler = anmeldeFehler(userName, userPwd);
			if (fehler == null && !artikelListe.ContainsKey(webId))
			{
				fehler = "Der Artikel " + webId + " ist nicht im Portal.";
			}
			if (fehler == null)
			{
				bildDaten.lfdId = lfdId;
				bildDaten.bildUrl = bildDaten.bildUrl ?? "";
				bildDaten.bildDaten = bildDaten.bildDaten ?? new byte[0];
				bildDaten.webStamp = neuerStamp();
				bilderVon(webId)[lfdId] = bildDaten;
			}
			return fehler;
		}

		public resultAddArtikelBild addArtikelBild(string userName, string userPwd, string partnerKey, int webId, artikelBild bildDaten)
		{
			lock (sperre)
			{
				string fehler = bildSpeichern(userName, userPwd, webId, bildDaten.lfdId, bildDaten);
				return new resultAddArtikelBild { resultCode = fehler == null ? 0 : -1, resultText = fehler ?? "", webStamp = bildDaten.webStamp };
			}
		}

		public resultChangeArtikelBild changeArtikelBild(string userName, string userPwd, string partnerKey, int webId, int lfdId, artikelBild bildDaten)
		{
			lock (sperre)
			{
				string fehler = bildSpeichern(userName, userPwd, webId, lfdId, bildDaten);
				return new resultChangeArtikelBild { resultCode = fehler == null ? 0 : -1, resultText = fehler ?? "", webStamp = bildDaten.webStamp };
			}
		}

		public resultDeleteArtikelBild deleteArtikelBild(string userName, string userPwd, string partnerKey, int webId, int lfdId)
		{
			string fehler = anmeldeFehler(userName, userPwd);
			if (fehler != null)
			{
				return new resultDeleteArtikelBild { resultCode = -1, resultText = fehler };
			}
			lock (sperre)
			{
				if (!bilderVon(webId).Remove(lfdId))
				{
					return new resultDeleteArtikelBild { resultCode = -404, resultText = "Das Bild " + lfdId + " ist nicht im Portal." };
				}
				return new resultDeleteArtikelBild { resultText = "" };
			}
		}

		public resultGetArtikelBild getArtikelBild(string userName, string userPwd, string partnerKey, int webId, int lfdId)
		{
			string fehler = anmeldeFehler(userName, userPwd);
			lock (sperre)
			{
				if (fehler == null && !bilderVon(webId).ContainsKey(lfdId))
				{
					fehler = "Das Bild " + lfdId + " ist nicht im Portal.";
				}
				if (fehler != null)
				{
					return new resultGetArtikelBild { resultCode = -1, resultText = fehler };
				}
				return new resultGetArtikelBild { resultText = "", bildDaten = bilderVon(webId)[lfdId] };
			}
		}

		public resultGetProgrammVersion getProgrammVersion(string version)
		{
			return new resultGetProgrammVersion { resultText = "", pVersion = einstellungen["ProgrammVersion"] };
		}

		public resultGetProgramm getProgramm(string version)
		{
			if (version != einstellungen["ProgrammVersion"])
			{
				return new resultGetProgramm { resultCode = -404, resultText = "Die Programmversion " + version + " ist nicht bekannt." };
			}
			try
			{
				return new resultGetProgramm
				{
					resultText = "",
					progDaten = new programm
					{
						progVers = version,
						progDaten = File.ReadAllBytes(Path.Combine(ordner, einstellungen["ProgrammDatei"])),
						helpDaten = File.ReadAllBytes(Path.Combine(ordner, einstellungen["HilfeDatei"]))
					}
				};
			}
			catch (IOException ex)
			{
				return new resultGetProgramm { resultCode = -500, resultText = ex.Message };
			}
		}
	}
}
