/*
 * Holds the article filter that DatArtikel.isKriterium checks: status switches, an optional price
 * range and search text kept as entered text, and the set of category ids ticked in a TreeView. A
 * fresh object has every status switch off and no category selected, so isKriterium rejects every
 * article until fillKategorieAuswahl has collected at least one category.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace RallaTro
{
    public class DatArtikelVorgaben
    {
        public Boolean statusVeroeffentlicht;
        public Boolean statusNichtVeroeffentlicht;
        public Boolean statusVerkauft;
        public Boolean statusVorgemerkt;
        public Boolean statusDeaktiviert;
        public Boolean statusKommission;
        public string preisVon = "";
        public string preisBis = "";
        public string enthaltenerText = "";
        /// <summary>
        /// Boxed int ids of the ticked leaf categories, cleared and rebuilt on each
        /// fillKategorieAuswahl call.
        /// </summary>
        private ArrayList slectedKategorien;

        public DatArtikelVorgaben()
        {
            slectedKategorien = new ArrayList();

            statusVeroeffentlicht = false;
            statusNichtVeroeffentlicht = false;
            statusVerkauft = false;
            statusVorgemerkt = false;
            statusDeaktiviert = false;
            statusKommission = false;
            preisVon = "";
            preisBis = "";
            enthaltenerText = "";
        }

        /// <summary>
        /// Turns on every status switch except the commission filter and clears price and text, but
        /// leaves the category selection as it is.
        /// </summary>
        public void setDefaults()
        {
            statusVeroeffentlicht = true;
            statusNichtVeroeffentlicht = true;
            statusVerkauft = true;
            statusVorgemerkt = true;
            statusDeaktiviert = true;
            statusKommission = false;
            preisVon = "";
            preisBis = "";
            enthaltenerText = "";
        }

        /// <summary>
        /// Collects the ids of all checked leaf nodes at any depth. A node with children counts
        /// only through its leaves, whether or not it is itself checked. Each leaf's Tag must hold
        /// a DatKategorie, otherwise the cast throws.
        /// </summary>
        public void fillKategorieAuswahl(TreeView treeView)
        {
            int i = 0;
            DatKategorie kat = null;

            slectedKategorien.Clear();
            
            for (i=0; i<treeView.Nodes.Count;i++)
            {
                if (treeView.Nodes[i].Nodes.Count > 0)
                {
                    this.analyseNodeForCheck(treeView.Nodes[i]);
                }
                else
                {
                    if (treeView.Nodes[i].Checked)
                    {
                        kat = (DatKategorie) treeView.Nodes[i].Tag;
                        slectedKategorien.Add(kat.id);
                    }
                } 
            }
        }

        private void analyseNodeForCheck(TreeNode node)
        {
            int i = 0;
            DatKategorie kat = null;

            for (i = 0; i < node.Nodes.Count; i++)
            {
                if (node.Nodes[i].Nodes.Count > 0)
                {
                    // Kategoriengruppe
                    this.analyseNodeForCheck(node.Nodes[i]);
                }
                else
                {
                    // Kategorie
                    if (node.Nodes[i].Checked)
                    {
                        kat = (DatKategorie) node.Nodes[i].Tag;
                        slectedKategorien.Add(kat.id);
                    }
                }
            }
        }

        /// <summary>
        /// ArrayList.IndexOf compares with Equals, so the boxed int matches a stored id by value.
        /// </summary>
        public Boolean isKategorieIdInAuswahlListe(int kategorieId)
        {
            if (slectedKategorien.IndexOf(kategorieId) >= 0)
            {
                return true;
            }
            
            return false;
        }
    }



}
