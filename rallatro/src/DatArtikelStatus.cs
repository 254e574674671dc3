/*
 * Builds the lists of article states a user may pick from and shows them in a combo box.
 * DatArtikelStatus pairs a numeric id with its display text. DatArtikelStatusListe keeps such
 * entries in an ArrayList. One of makeAllStati, makeForNew or makeForChange must run first; each
 * empties the list before adding its own set. fillToCombo then copies the entries in list order
 * and selects the one whose id matches the wanted state.
 */
using System.Collections;
using System.Windows.Forms;

namespace RallaTro
{
    /// <summary>
    /// Klasse fuer die moeglichen Artikelstati
    /// </summary>
	public class DatArtikelStatus
    {
        // public Datan
        public int statusId=-1;
        public string bezeichnung="";

        public DatArtikelStatus()
        {
            this.statusId = -1;
            this.bezeichnung = "";
        }

        /// <summary>
        /// A ComboBox shows each item through ToString, so returning the text makes the combo show
        /// it and not the type name.
        /// </summary>
        public override string ToString()
        {
            return bezeichnung;
        }
    }

    /// <summary>
    /// Klasse fuer die Liste der moeglichen Artikelstati
    /// </summary>
    public class DatArtikelStatusListe
    {
        /// <summary>
        /// Holds entries in the order the make methods add them, and that order becomes the order
        /// in the combo box.
        /// </summary>
        ArrayList stati;

        public DatArtikelStatusListe()
        {
            this.stati = new ArrayList();
        }

        /// <summary>
        /// Fuellt alle Stati
        /// </summary>
        public void makeAllStati()
        {
            DatArtikelStatus status = null;

            // Clearing first means a second call to any make method replaces the set instead of
            // appending to it.
            this.stati.Clear();

            status = new DatArtikelStatus();
            status.statusId = 0;
            status.bezeichnung = "für nächste Veröffentlichung vorgesehen";
            this.stati.Add(status);

            status = new DatArtikelStatus();
            status.statusId = 1;
            status.bezeichnung = "veröffentlicht";
            this.stati.Add(status);

            status = new DatArtikelStatus();
            status.statusId = 2;
            status.bezeichnung = "reserviert";
            this.stati.Add(status);

            status = new DatArtikelStatus();
            status.statusId = 3;
            status.bezeichnung = "verkauft";
            this.stati.Add(status);

            status = new DatArtikelStatus();
            // The ids jump from 3 to 5, so no list built in this class has an entry with id 4.
            status.statusId = 5;
            status.bezeichnung = "deaktiviert";
            this.stati.Add(status);
        }

        /// <summary>
        /// Fuellt limitierte Menge an Stati, die auswaehlbar sind, wenn ein Artikel
        /// neu angelegt wird (noch nicht auf lokaler DB vorhanden)
        /// </summary>
        public void makeForNew()
        {
            DatArtikelStatus status = null;

            // Only ids 0, 2 and 3 are offered for a new article; 1 and 5 never appear here.
            this.stati.Clear();

            status = new DatArtikelStatus();
            status.statusId = 0;
            status.bezeichnung = "für nächste Veröffentlichung vorgesehen";
            this.stati.Add(status);

            status = new DatArtikelStatus();
            status.statusId = 2;
            status.bezeichnung = "reserviert";
            this.stati.Add(status);

            status = new DatArtikelStatus();
            status.statusId = 3;
            status.bezeichnung = "verkauft";
            this.stati.Add(status);
        }

        /// <summary>
        /// Fuellt limitierte Menge an Stati, abhaengig vom aktuellen Artikelstati
        /// </summary>
        public void makeForChange(DatArtikel artikelObj)
        {
            DatArtikelStatus status = null;

            // The offered set depends on the article's current status, webStamp and webId, so
            // those must be loaded before the call.
            this.stati.Clear();

            // wenn der momentane Status=deaktiviert, dann gibts nur ne Auswahlmoeglichkeit
            if (artikelObj.status == 5)
            {
                // A deactivated article always gets id 5 first, so keeping the current state stays
                // possible, plus exactly one way back.
                status = new DatArtikelStatus();
                status.statusId = 5;
                status.bezeichnung = "deaktiviert";
                this.stati.Add(status);

                // falls noch nicht auf der Website veroeffentlicht wurde, gibts wieder die
                // Moeglichkeit veröffentlicht zu waehlen
                if (artikelObj.webStamp.Length == 0 && artikelObj.webId == 0)
                {
                    // Only an empty webStamp together with webId 0 counts as not yet on the
                    // website. If either is set, id 1 is offered instead. Example: status 5,
                    // webStamp "" and webId 0 gives [5, 0].
                    status = new DatArtikelStatus();
                    status.statusId = 0;
                    status.bezeichnung = "für nächste Veröffentlichung vorgesehen";
                    this.stati.Add(status);
                }
                else
                {
                    status = new DatArtikelStatus();
                    status.statusId = 1;
                    status.bezeichnung = "veröffentlicht";
                    this.stati.Add(status);
                }
            }
            else
            {
                // wenn noch nicht auf der Website freigegeben, dann gibts dafuer nur "für nächste Veröffentlichung vorgesehen"
                if (artikelObj.webStamp.Length == 0 && artikelObj.webId == 0)
                {
                    status = new DatArtikelStatus();
                    status.statusId = 0;
                    status.bezeichnung = "für nächste Veröffentlichung vorgesehen";
                    this.stati.Add(status);
                }
                else
                {
                    status = new DatArtikelStatus();
                    status.statusId = 1;
                    status.bezeichnung = "veröffentlicht";
                    this.stati.Add(status);
                }

                // Whichever of 0 or 1 was chosen above, ids 2 and 3 always follow it.
                status = new DatArtikelStatus();
                status.statusId = 2;
                status.bezeichnung = "reserviert";
                this.stati.Add(status);

                status = new DatArtikelStatus();
                status.statusId = 3;
                status.bezeichnung = "verkauft";
                this.stati.Add(status);

                if (artikelObj.webStamp.Length > 0 && artikelObj.webId > 0)
                {
                    // This check is stricter than the one above, because both values must be set.
                    // A webStamp with webId 0 therefore gets id 1 above but no id 5. Example:
                    // status 1, webStamp set and webId 7 gives [1, 2, 3, 5].
                    status = new DatArtikelStatus();
                    status.statusId = 5;
                    status.bezeichnung = "deaktiviert";
                    this.stati.Add(status);
                }
            }
        }

        public void fillToCombo(ComboBox combo, int selStatus)
        {
            DatArtikelStatus status = null;
            int xStatus = 0;
            // Stays 0 when selStatus matches no entry, so the first entry is selected in that
            // case.
            int idxSel = 0;

            combo.Items.Clear();
            for (xStatus = 0; xStatus < this.stati.Count; xStatus++)
            {
                status = (DatArtikelStatus)this.stati[xStatus];
                combo.Items.Add(status);
                if (selStatus == status.statusId)
                {
                    idxSel = xStatus;
                }
            }
            combo.SelectedIndex = idxSel;
            // Select activates the combo box so it takes the input focus after filling.
            combo.Select();
        }
    }
}
