/*
 * Builds a plan for synchronizing articles, categories and images with a web service. doAbgleich
 * takes the credentials and two flags set by the caller. It may first ask the server whether
 * categories must be fetched, then fetches categories and merges them into
 * sysMainObj.kategorieListe, then fetches the article status list and passes it to
 * buildArtikelToDoListe. That method fills artikelAbgleichToDoListe from server stamps and image
 * lists, then adds local add, change and delete flags for articles and images, skipping work
 * already planned. Progress goes to progressBar and statusLabel, errors go to the inherited error
 * texts and to message boxes, and isFertig marks the end of doAbgleich.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;
using log4net;

namespace RallaTro
{
	public class webAbgleichThread : DatBasisClass
	{
		public sysMainDaten sysMainObj = null;
		public Label statusLabel = null;
		public ProgressBar progressBar = null;
		public AbgleichForm parentForm = null;

		public string userName = "";
		public string userPwd = "";
		/// <summary>
		/// When this is false at the start of doAbgleich, the server is asked, and a category
		/// status of 1 switches it to true for that run.
		/// </summary>
		public bool kategorieAbgleich = false;
		public bool artikelAbgleich = false;
		public string resultMessage = "";
		/// <summary>
		/// Stays false while doAbgleich runs and becomes true in its finally block, so a caller
		/// polling it also sees the end after an error.
		/// </summary>
		public bool isFertig = false;
		/// <summary>
		/// Receives wText from the category result and then from the article result, so after a run
		/// with both steps the article text wins.
		/// </summary>
		public string werbeText = "";

		public webAbgleichThread(Konfig konfigObjekt):base(konfigObjekt)
		{
			sysMainObj = null;
			statusLabel = null;
			progressBar = null;
			parentForm = null;
			kategorieAbgleich = false;
			artikelAbgleich = false;
			userName = "";
			userPwd = "";
			werbeText = "";
			artikelAbgleichToDoListe = new System.Collections.ArrayList();
		}

		
		/// <summary>
		/// Holds webAbgleichTodo entries. It is created once in the constructor and neither method
		/// clears it, so a second build adds to the entries already there.
		/// </summary>
		public System.Collections.ArrayList artikelAbgleichToDoListe = null;

		/// <summary>
		/// Needs sysMainObj, progressBar and statusLabel to be set, since all three are used
		/// without null checks. Any exception is caught, shown and recorded.
		/// </summary>
		public void doAbgleich()
		{
			webservices.resultArtikelKategorien resultKategorien = null;
			webservices.resultArtikelStatus resultArtikelStatus = null;
			webservices.resultGetStatus resultGetKategorieStatus = null;
			webservices.dorvador server = null;
			try
			{
				server = new webservices.dorvador();
				isFertig =  false;
				// The category status is checked only when the caller did not already request
				// category synchronization.
				if (kategorieAbgleich == false)
				{
					logInfo("Statusabfrage Kategorien gestartet");
					resultGetKategorieStatus = server.getKategorieStatus(userName, userPwd, "vendor.example:5036");
					logInfo("Statusabfrage Kategorien beendet");
					// A nonzero resultCode means failure. The error is recorded and shown, but the
					// article step below still runs.
					if (resultGetKategorieStatus.resultCode != 0)
					{
						setUserError("Fehler beim Webabgleich der Artikelkategorien");
						addInternErrorText(resultGetKategorieStatus.resultText);
						MessageBox.Show(parentForm, "Fehler bei der Statusabfrage der Artikelkategorien\r\n" + resultGetKategorieStatus.resultText, System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					}
					else
					{
						if (resultGetKategorieStatus.katStat == 1) 
						{
							kategorieAbgleich = true;
							MessageBox.Show(parentForm, "Die Artikelkategorien werden vorher automatisch abgeholt. " , System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
						}
					}
				}
				// Runs either because the caller asked for it or because the status query above
				// returned katStat 1.
				if (kategorieAbgleich == true) 
				{
					progressBar.Maximum = 2;
					statusLabel.Text = "Kategorien abrufen...";
					progressBar.Value = 1;
					reset();
					logInfo("Kategorien aufrufen gestartet");
					resultKategorien = server.getArtikelKategorien(userName, userPwd, "vendor.example:5036");
					logInfo("Kategorien erhalten");
					if (resultKategorien.resultCode != 0)
					{
						setUserError("Fehler beim Webabgleich der Artikelkategorien");
						addInternErrorText(resultKategorien.resultText);
						MessageBox.Show(parentForm, "Fehler beim Webabgleich der Artikelkategorien\r\n" + resultKategorien.resultText, System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					}
					else
					{
						werbeText = resultKategorien.wText;
						progressBar.Value = 2;
						logInfo("Kategorien verarbeiten");
						statusLabel.Text = "Kategorien verarbeiten...";
						// webCompare reports success as a bool. The counters anzahlAdd and
						// anzahlUpdate are read only on success.
						if (sysMainObj.kategorieListe.webCompare(resultKategorien, progressBar))
						{
							logInfo("Kategorien fertig verarbeitet");
							resultMessage = resultMessage + sysMainObj.kategorieListe.anzahlAdd.ToString() + " Kategorien ergänzt\r\n";
							resultMessage = resultMessage + sysMainObj.kategorieListe.anzahlUpdate.ToString() + " Kategorien verändert\r\n";
						}
						else
						{
							MessageBox.Show(parentForm, "Fehler beim Webabgleich der Artikelkategorien\r\n" + sysMainObj.kategorieListe.getInternErrorText(), System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
						}
					}
					// Resetting the label and bar lets the article step start from a clean
					// progress display.
					statusLabel.Text = "";
					progressBar.Value = 0;
				}

				if (artikelAbgleich == true)
				{
					progressBar.Maximum = 2;
					statusLabel.Text = "Artikelstatus abrufen...";
					progressBar.Value = 1;
					reset();
					logInfo("Artikelstati abrufen gestartet");
					resultArtikelStatus = server.getArtikelStatus(userName, userPwd, "vendor.example:5036");
					logInfo("Artikelstati erhalten");
					if (resultArtikelStatus.resultCode != 0)
					{
						setUserError("Fehler beim Webabgleich der Artikel");
						addInternErrorText(resultArtikelStatus.resultText);
						MessageBox.Show(parentForm, "Fehler beim Webabgleich der Artikel\r\n" + resultArtikelStatus.resultText, System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					}
					else
					{
						werbeText = resultArtikelStatus.wText;

						progressBar.Value = 2;
						statusLabel.Text = "Artikel vergleichen...";
						logInfo("Artikel vergleichen gestartet");
						// A failed build is turned into an exception so that the outer catch shows
						// it in a message box.
						if (buildArtikelToDoListe(resultArtikelStatus) == false)
						{
							throw( new Exception(getInternErrorText()));
						}
						logInfo("Artikel vergleichen beendet");
						if (artikelAbgleichToDoListe.Count == 0) resultMessage += "Die Shopartikel sind aktuell.";
					}
					statusLabel.Text = "";
					progressBar.Value = 0;
				}
			}
			catch (Exception ex)
			{
				// Catches failures from the web calls, from progress control updates and from the
				// rethrown build error alike.
				setUserError("Fehler beim Webabgleich");
				addInternErrorText(ex.Message);
				MessageBox.Show(parentForm, "Fehler beim Webabgleich\r\n" + ex.Message, System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			finally
			{
				// Runs on every exit path, so isFertig is set even when an exception was shown.
				isFertig = true;
			}
		}

		/// <summary>
		/// Works in three passes. It compares server articles with local ones, then handles local
		/// article flags, then handles local image flags. It returns true only if all passes
		/// finish. Any exception leaves it returning false with the error texts set.
		/// </summary>
		public bool buildArtikelToDoListe(webservices.resultArtikelStatus resultStatus)
		{
			bool ok = false;
			DatArtikel artikel = null;
			DatArtikelForWebabgleich artikelWeb = null;
			DatArtikel artikelToCheck = null;
			DatArtikelListe artikelListe = null;
			DatArtikelVorgaben artikelVorgaben;
			DatArtikelBildListe bildListe = null;
			DatArtikelBild bild = null;
			webAbgleichTodo todo = null;
			webservices.artikelStatus itemStatus = null;
			bool istEnthalten = false;
			int l1 = 0;

			int l2 = 0;

			string[] relevanteBilder = null;
			string[] relevanteBilderStamp = null;
			int webBildAnzahl = 0;
			try
			{
				artikel = new DatArtikel(sysMainObj.konfig);
				artikelListe = new DatArtikelListe(sysMainObj.konfig);
				bildListe = new DatArtikelBildListe(sysMainObj.konfig);
				artikelVorgaben = new DatArtikelVorgaben();
				// The inherited connection is handed to buildWebTodoForRelevanteBilder and is
				// closed in the finally block below.
				this.oleDbConn = new OleDbConnection(konfigObj.dbConnectString);
				oleDbConn.Open();
				//resultStatus.datenListe -- status vom Server -- Quelle für to do
				//jede artikelListe.id wird geprüft
				//(neue lokale wird nicht berücksichtigt, da kein Web-Bezug hat.)

				//alle Artikel aus dem Webabgleich
				if (resultStatus.datenListe != null)
				{
					artikelListe.readForWebabgleich(ref progressBar);
					progressBar.Maximum = resultStatus.datenListe.Length;
					progressBar.Minimum = 0;
					System.Windows.Forms.Application.DoEvents();
					for (l1=0; l1 < resultStatus.datenListe.Length; l1++)
					{
						itemStatus = resultStatus.datenListe[l1];
						//wenn selbes webId vorhanden ist, dann weitergehen, sonst nach internId suchen
						progressBar.Value = l1;
						System.Windows.Forms.Application.DoEvents();
						// A null result means no local article carries this webId, so the article
						// and all its images must be fetched.
						artikelWeb = artikelListe.getAbgleichObjektForWebId(itemStatus.webId);
						if (artikelWeb == null) //wenn null, den gesuchten gibt es lokal nicht und der Artikel wird vom Server geholt
						{
							todo = new webAbgleichTodo(sysMainObj.konfig);
							todo.abgleichArt = web_abgleich_art.web_abgleich_art_artikelGet;
							todo.artikelWebId = itemStatus.webId;
							artikelAbgleichToDoListe.Add(todo);
							if (itemStatus.webBilder.Length > 0)
							{
								relevanteBilder = itemStatus.webBilder.Split(',');
								for (l2=0; l2 < relevanteBilder.Length; l2++)
								{
									todo = new webAbgleichTodo(sysMainObj.konfig);
									todo.abgleichArt = web_abgleich_art.web_abgleich_art_bildGet;
									todo.artikelWebId = itemStatus.webId;
									try
									{
										todo.bildId = Convert.ToInt32(relevanteBilder[l2]);
										todo.bildLfdNr = l2 + 1;
										artikelAbgleichToDoListe.Add(todo);
									}
									catch (Exception ex)
									{
									}
								}
							}
						}
						else
						{
							// A differing stamp schedules a fetch. Setting artikelInternId here is
							// what lets the second pass find this entry and skip local changes to
							// the same article.
							if (artikelWeb.webStamp != itemStatus.webStamp)//wenn nicht gleich, muss der artktel geholt werden
							{
								todo = new webAbgleichTodo(sysMainObj.konfig);
								todo.abgleichArt = web_abgleich_art.web_abgleich_art_artikelGet;
								todo.artikelWebId = itemStatus.webId;
								todo.artikelInternId = artikelWeb.id;
								artikelAbgleichToDoListe.Add(todo);
							}
							relevanteBilder = itemStatus.webBilder.Split(',');
							// The image count is one less than the number of comma-separated
							// parts. For example, three parts give 2, which is then compared with
							// the local bildCount.
							webBildAnzahl = relevanteBilder.Length - 1;
							relevanteBilderStamp = itemStatus.webBildStamp.Split(',');
							if (webBildAnzahl != artikelWeb.bildCount)
							{
								//Bilder nachholen weil bildanzahl anders war
								//wenn aber hier kein bild vorhanden ist, sprich im Web anders, dann vom server neue bilder holen
								if ((webBildAnzahl > 0) && (artikelWeb.bildCount == 0))
								{
									for (l2=0; l2 < relevanteBilder.Length; l2++)
									{
										todo = new webAbgleichTodo(sysMainObj.konfig);
										todo.abgleichArt = web_abgleich_art.web_abgleich_art_bildGet;
										todo.artikelInternId = artikelWeb.id;
										todo.artikelWebId = itemStatus.webId;
										try
										{
											todo.bildId = Convert.ToInt32(relevanteBilder[l2]);
											todo.bildLfdNr = l2 + 1;
											artikelAbgleichToDoListe.Add(todo);
										}
										catch (Exception ex)
										{
										}
									}
								}
								else
								{
									artikelWeb.buildWebTodoForRelevanteBilder(relevanteBilder, relevanteBilderStamp, ref artikelAbgleichToDoListe, itemStatus.webId, this.oleDbConn);
								}
							}
							else if ((webBildAnzahl > 0) && (artikelWeb.bildCount > 0))
							{
								//abgleich nur der bilder notwendig
								artikelWeb.buildWebTodoForRelevanteBilder(relevanteBilder, relevanteBilderStamp, ref artikelAbgleichToDoListe, itemStatus.webId, this.oleDbConn);
							}
						}
					}
				}
				//Änderung von lokalen Artikeln
				if (artikelListe.read(artikelVorgaben, true) == false)
				{
					// A failed read aborts the build through the catch below, so the method
					// returns false.
					throw( new Exception(artikelListe.getUserErrorText() + "\r\n" + artikelListe.getInternErrorText()))	;
				}
				progressBar.Maximum = artikelListe.artikelListe.Count;
				progressBar.Minimum = 0;
				System.Windows.Forms.Application.DoEvents();
				for (l1=0; l1 < artikelListe.artikelListe.Count; l1++)
				{
					artikelToCheck = (DatArtikel)artikelListe.artikelListe[l1];
					progressBar.Value = l1;
					System.Windows.Forms.Application.DoEvents();
					//loop über geänderte artikel - wenn aber schon in todoliste, dann nicht nochmal
					istEnthalten = false;
					// A flagged article is skipped if the first pass already scheduled an
					// artikelGet for it. The server version then takes precedence over the local
					// change.
					if ((artikelToCheck.mustWebAdd == true) || (artikelToCheck.mustWebChange == true) || (artikelToCheck.mustWebDelete == true)) 
					{
						for (l2=0; l2 < artikelAbgleichToDoListe.Count; l2++)
						{
							todo = (webAbgleichTodo)artikelAbgleichToDoListe[l2];
							if ((todo.artikelInternId == artikelToCheck.id) && (todo.abgleichArt == web_abgleich_art.web_abgleich_art_artikelGet))
							{
								istEnthalten = true;
								break;
							}
						}
					}
					if (istEnthalten == false)
					{
						// Only one action is planned per article, in the order add, change,
						// delete.
						if (artikelToCheck.mustWebAdd == true)
						{
							todo = new webAbgleichTodo(sysMainObj.konfig);
							todo.abgleichArt = web_abgleich_art.web_abgleich_art_artikelAdd;
							todo.artikelInternId = artikelToCheck.id;
							artikelAbgleichToDoListe.Add(todo);
						}
						else if (artikelToCheck.mustWebChange  == true)
						{
							todo = new webAbgleichTodo(sysMainObj.konfig);
							todo.abgleichArt = web_abgleich_art.web_abgleich_art_artikelChange;
							todo.artikelInternId = artikelToCheck.id;
							artikelAbgleichToDoListe.Add(todo);
						}
						else if (artikelToCheck.mustWebDelete  == true)
						{
							todo = new webAbgleichTodo(sysMainObj.konfig);
							todo.abgleichArt = web_abgleich_art.web_abgleich_art_artikelDelete;
							todo.artikelInternId = artikelToCheck.id;
							artikelAbgleichToDoListe.Add(todo);
						}
						else if (artikelToCheck.webId > 0) //lokales löschen
						{
							// An unflagged article that has a webId is searched for in the server
							// list. If it is not there, it is scheduled for local deletion. When
							// datenListe is null, every such article gets a local delete.
							istEnthalten = false;
							for (l2=0; resultStatus.datenListe != null && l2 < resultStatus.datenListe.Length; l2++)
							{
								itemStatus = resultStatus.datenListe[l2];
								if (itemStatus.webId == artikelToCheck.webId)
								{
									istEnthalten = true;
									break;
								}
							}
							if (istEnthalten == false)
							{
								todo = new webAbgleichTodo(sysMainObj.konfig);
								todo.abgleichArt = web_abgleich_art.web_abgleich_art_artikelLokalDelete;
								todo.artikelInternId = artikelToCheck.id;
								artikelAbgleichToDoListe.Add(todo);
							}
						}
					}
				}
				if (bildListe.readForWebabgleich() == false) 
				{
					throw( new Exception(bildListe.getUserErrorText() + "\r\n" + bildListe.getInternErrorText()));
				}
				progressBar.Maximum = bildListe.bildListe.Count;
				progressBar.Minimum = 0;
				System.Windows.Forms.Application.DoEvents();
				for (l1=0; l1 < bildListe.bildListe.Count; l1++)
				{
					bild = (DatArtikelBild)bildListe.bildListe[l1];
					progressBar.Value = l1;
					System.Windows.Forms.Application.DoEvents();
					istEnthalten = false;
					if ((bild.mustWebAdd == true) || (bild.mustWebChange == true) || (bild.mustWebDelete == true)) 
					{
						for (l2=0; l2 < artikelAbgleichToDoListe.Count; l2++)
						{
							todo = (webAbgleichTodo)artikelAbgleichToDoListe[l2];
							if ((todo.artikelInternId == bild.artikelId) && (todo.bildId == bild.lfdId) && (todo.abgleichArt >= web_abgleich_art.web_abgleich_art_bildAdd))
							{
								istEnthalten = true;
								if (bild.mustWebDelete == false)
									break;
								else
								{
									artikelAbgleichToDoListe.Remove(todo);
									istEnthalten =false;
									break;
								}
							}
						}
					}
					if (istEnthalten == false)
					{
						if (bild.mustWebAdd == true)
						{
							todo = new webAbgleichTodo(sysMainObj.konfig);
							todo.abgleichArt = web_abgleich_art.web_abgleich_art_bildAdd;
							todo.artikelInternId = bild.artikelId;
							todo.bildId = bild.lfdId;
							todo.bildLfdNr = bild.lfdNr;
							// The shared artikel object is reloaded by id for each image, only to
							// get the owning article's webId.
							artikel.id = bild.artikelId;
							if (artikel.readById() == false)
							{
								throw( new Exception(artikel.getUserErrorText() + "\r\n" + artikel.getInternErrorText()));
							}
							todo.artikelWebId = artikel.webId;
							// An image add is queued if its article already exists on the web or
							// is itself being added. Image change and delete below require a webId
							// greater than 0.
							if ((artikel.webId > 0) || (artikel.mustWebAdd == true))
							{
								artikelAbgleichToDoListe.Add(todo);
							}
						}
						else if (bild.mustWebChange  == true)
						{
							todo = new webAbgleichTodo(sysMainObj.konfig);
							todo.abgleichArt = web_abgleich_art.web_abgleich_art_bildChange;
							todo.artikelInternId = bild.artikelId;
							todo.bildId = bild.lfdId;
							todo.bildLfdNr = bild.lfdNr;
							artikel.id = bild.artikelId;
							if (artikel.readById() == false)
							{
								throw( new Exception(artikel.getUserErrorText() + "\r\n" + artikel.getInternErrorText()));
							}
							todo.artikelWebId = artikel.webId;
							if (artikel.webId > 0)
							{
								artikelAbgleichToDoListe.Add(todo);
							}
						}
						else if (bild.mustWebDelete  == true)
						{
							todo = new webAbgleichTodo(sysMainObj.konfig);
							todo.abgleichArt = web_abgleich_art.web_abgleich_art_bildDelete;
							todo.artikelInternId = bild.artikelId;
							todo.bildId = bild.lfdId;
							todo.bildLfdNr = bild.lfdNr;
							artikel.id = bild.artikelId;
							if (artikel.readById() == false)
							{
								throw( new Exception(artikel.getUserErrorText() + "\r\n" + artikel.getInternErrorText()));
							}
							todo.artikelWebId = artikel.webId;
							if (artikel.webId > 0)
							{
								artikelAbgleichToDoListe.Add(todo);
							}
						}
					}
				}
				// Reached only when all three passes complete without an exception.
				ok = true;
			}
			catch (Exception ex)
			{
				this.setUserError("Fehler beim Bilden der Artikel-Vergleichsliste");
				this.addInternErrorText(ex.Message);
			}
			finally
			{
				// Closes the connection on every path, including when opening it failed after it
				// was assigned.
				if (oleDbConn != null) oleDbConn.Close();
			}
			return ok;
		}
	}
}
