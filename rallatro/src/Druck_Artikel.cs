/*
 * Lays out and draws one article onto a GDI+ Graphics surface, either as a compact list entry or
 * as a single-article page. The article's parts are its title, description with condition,
 * user-field text, order number and price, payment and shipping extras, and up to two images. calc
 * must run first: it measures every block with MeasureString, builds the display strings and
 * stores the rectangles in fields, and the drawing methods later draw into exactly those
 * rectangles. print draws everything without regard to the space left, while
 * printGrunddatenForListe, printArtikelForEinzel and their Rest counterparts stop above the
 * footer, keep unprinted parts in the rest fields and return the height used. Errors are caught,
 * recorded through the base class and shown in a message box, and the height reached so far is
 * still returned.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace RallaTro
{
    /// <summary>
    /// Klasse für den Ausdruck eines Artikels
    /// </summary>
    public class Druck_Artikel: DatBasisClass
    {
        /// <summary>
        /// Article whose texts, prices and image list are read by every method; it is set once in
        /// the constructor and not replaced afterwards.
        /// </summary>
        private DatArtikel artikel;
        /// <summary>
        /// Font for the article title only. The four font fields are public and nothing in this
        /// class assigns them, so the caller has to set all of them before calc or any print method
        /// runs.
        /// </summary>
        public Font boldFont;
        /// <summary>
        /// Font for the order number, the price block and the payment and shipping lines in both
        /// modes; print's single mode also uses it for the description.
        /// </summary>
        public Font normalFontEinzel;
        /// <summary>
        /// Font for the description text in list mode, and also in printArtikelForEinzel and
        /// printArtikelRestForEinzel.
        /// </summary>
        public Font normalFontListe;
        /// <summary>
        /// Font for the joined user-field text held in zusatz.
        /// </summary>
        public Font smallFont;
        /// <summary>
        /// Title rectangle: it starts at the aktPosY passed to calc and its height is the wrapped
        /// text height. Every print method draws the title here without moving it.
        /// </summary>
        private RectangleF bezeichnungRect;
        /// <summary>
        /// Description box. In list mode with an image it sits to the right of the image and is
        /// only as tall as the image plus 2; otherwise it spans the full margin width.
        /// </summary>
        private RectangleF beschreibungZustandRect;
        /// <summary>
        /// Box below the image for the part of the description that did not fit beside it; only
        /// used when beschreibungZustand1 is non-empty.
        /// </summary>
        private RectangleF beschreibungZustandRect1;
        /// <summary>
        /// Rectangle for the zusatz text. calc places it, and printArtikelRestForListe places it
        /// again on the new page.
        /// </summary>
        private RectangleF zusatzRect;
        /// <summary>
        /// Order-number rectangle. In list mode its width is cut to the measured text width so the
        /// price rectangle can start right after it on the same line.
        /// </summary>
        private RectangleF lagerNrRect;
        /// <summary>
        /// Price rectangle, drawn right-aligned; in list mode it covers the margin width left over
        /// after the order number.
        /// </summary>
        private RectangleF preisRect;
        /// <summary>
        /// Set and used only in single mode for the payment-conditions line.
        /// </summary>
        private RectangleF zahlungsBedingungenRect;
        /// <summary>
        /// Set and used only in single mode for the shipping-conditions line.
        /// </summary>
        private RectangleF versandBedingungenRect;
        /// <summary>
        /// Box of the first image. After calc its width and height are the fitted bitmap size; the
        /// single-page print methods overwrite only its Y before drawing.
        /// </summary>
        private RectangleF bildRect1;
        /// <summary>
        /// Box of the second image, placed 5 px right of the first one in single mode; it keeps its
        /// default empty value when the article has fewer than two images.
        /// </summary>
        private RectangleF bildRect2;
        /// <summary>
        /// Description and condition joined by a space. In list mode with an image, calc shortens
        /// it to the part that fits beside the image.
        /// </summary>
        private string beschreibungZustand = "";
        /// <summary>
        /// Overflow part of the description that goes below the image in list mode; empty when
        /// everything fits beside it.
        /// </summary>
        private string beschreibungZustand1 = "";
        /// <summary>
        /// Joined extra text. In list mode it holds the payment and shipping extras followed by the
        /// user fields; in single mode it holds the user fields only.
        /// </summary>
        private string zusatz = "";
        /// <summary>
        /// Order number text prefixed with "Bestell-Nr.:", built in calc.
        /// </summary>
        private string bestellNr = "";
        /// <summary>
        /// Price text: one line in list mode, several CRLF-separated lines (price, VAT note,
        /// shipping, total) in single mode.
        /// </summary>
        private string preisStr = "";
        /// <summary>
        /// Remaining description text for the next page; empty means no remainder. The rest fields
        /// here and below are checked by the Rest methods in a fixed order, and the first non-empty
        /// one decides where printing resumes.
        /// </summary>
        private string restBeschreibungZustand = "";
        /// <summary>
        /// Non-empty when the zusatz block is still to be printed; zusatz is only ever deferred as
        /// a whole, never split.
        /// </summary>
        private string restZusatz = "";
        /// <summary>
        /// Non-empty when the order number and price line is still to be printed; it holds a copy
        /// of preisStr.
        /// </summary>
        private string restLagerNrPreis = "";
        /// <summary>
        /// Unprinted payment-conditions line including its label, used only by the single-page
        /// methods.
        /// </summary>
        private string restZahlungZusatz = "";
        /// <summary>
        /// Unprinted shipping-conditions line including its label, used only by the single-page
        /// methods.
        /// </summary>
        private string restVersandZusatz = "";
        /// <summary>
        /// The print methods set it to 1 when the images do not fit above the footer, and to 0 once
        /// they are drawn or when there are none.
        /// </summary>
        private int restBilderZuDrucken;        //Anzahl noch zu druckender Bilder
        /// <summary>
        /// Konstruktor
        /// </summary>
        public Druck_Artikel(DatArtikel artikelObj, Konfig konfigObjekt) :
            base(konfigObjekt)
        {
            // Only the article is stored and the shared strings are reset; fonts and all
            // rectangles are filled in later, by the caller and by calc.
            artikel = artikelObj;
            beschreibungZustand = "";
            beschreibungZustand1 = "";
            zusatz = "";
        }
        /// <summary>
        /// Resizing von Image innerhalb der übergebenen Region
        /// </summary>
        /// <param name="image">Image-Object</param>
        /// <param name="rect">Region</param>
        /// <returns>verkleinertes Image-Object</returns>
        public Image passImageToRect(ref Image image, ref RectangleF rect)
        {

            // Computes a size that keeps the aspect ratio and fits inside rect, then returns a new
            // scaled bitmap. The ref parameters are only read, never assigned, so the caller's
            // image and rectangle stay unchanged.
            int imageHeight = 0;
            int imageWidth = 0;
            decimal newWidth = 0;
            decimal newHeight = 0;
            imageHeight = image.Height;
            imageWidth = image.Width;
            newWidth = imageWidth;
            newHeight = imageHeight;
            // Scaling only happens when the image exceeds the box in at least one dimension; a
            // smaller image keeps its size, so the result is never larger than the original.
            if (imageWidth > rect.Width || imageHeight > rect.Height)
            {
                // Bild größer als gewünschte Kantenlänge
                if (imageWidth >= imageHeight)
                {
                    // Bild ist breiter als gewünschte Kantenlänge 
                    newWidth = (int)rect.Width;
                    // Decimal division keeps the fraction of the aspect ratio. Example: a 400x300
                    // image in a 110x75 box gives newWidth 110 and newHeight 300/400*110 = 82.5.
                    newHeight = ((decimal)imageHeight / (decimal)imageWidth) * newWidth;
                    // If fitting the width makes it too tall, fit the height instead. Continuing
                    // the example: 82.5 > 75, so newHeight 75 and newWidth 400/300*75 = 100,
                    // giving 100x75.
                    if (newHeight > (int)rect.Height)
                    {
                        // Bild ist höher als gewünschte Kantenlänge 
                        newHeight = (int)rect.Height;
                        // Width is recomputed from the new height so the ratio is kept after
                        // switching to height-fitting.
                        newWidth = ((decimal)imageWidth / (decimal)imageHeight) * newHeight;
                    }
                }
                else
                {
                    // Bild ist höher als gewünschte Kantenlänge 
                    newHeight = (int)rect.Height;
                    // A taller-than-wide image is first fitted by height. Example: 300x400 in a
                    // 75x110 box gives newHeight 110 and newWidth 300/400*110 = 82.5.
                    newWidth = ((decimal)imageWidth / (decimal)imageHeight) * newHeight;
                    // Continuing the example: 82.5 > 75, so it is refitted by width to 75 and
                    // newHeight 400/300*75 = 100, giving 75x100.
                    if (newWidth > (int)rect.Width)
                    {
                        // Bild ist breiter als gewünschte Kantenlänge 
                        newWidth = (int)rect.Width;
                        newHeight = ((decimal)imageHeight / (decimal)imageWidth) * newWidth;
                    }
                }
            }
            // The casts truncate, so 82.5 becomes 82; the result can be up to one pixel short of
            // the exact ratio.
            Size newSize = new Size((int)newWidth, (int)newHeight);
            // Bild in verkleinerter Fassung erzeugen
            Image newImage = new Bitmap(image, newSize);
            // Callers either draw the returned image or only use its Width and Height to size
            // their rectangle.
            return newImage;
        }

        /// <summary>
        /// Measures every block of the article for the chosen mode, builds the display strings and
        /// stores all rectangles in fields; the print methods depend on these values, so this must
        /// run first. It returns the height, measured from aktPosY, that the article will take.
        /// </summary>
        public int calc(
            bool listenDruck,
            bool mitBild,
            Graphics g,
            Rectangle margin,
            int aktPosY)
        {
            // Running height below aktPosY; every rectangle built here gets Y = aktPosY + retVal
            // at the moment it is created, so the order of the blocks fixes their vertical order.
            int retVal = 0;
            StringFormat strFormat = null;
            SizeF nowSize;
            int charactersPrinted;
            int linesPrinted;
            DatArtikelBild bild1 = null;
            Image image = null;
            string strTemp = "";
            decimal versandGesamt = 0;
            try
            {
                //1 Bezeichnung
                strFormat = new StringFormat();
                strFormat.Alignment = StringAlignment.Near;
                strFormat.Trimming = StringTrimming.Word;
                // Title box spans the margin width; its height is the space from aktPosY down to
                // margin.Height, so MeasureString can wrap the title over several lines.
                bezeichnungRect = new RectangleF(margin.Left, aktPosY, margin.Width, margin.Height - aktPosY);
                // MeasureString with a layout size wraps at word boundaries and reports how many
                // characters and lines fit; only the resulting height is kept here.
                nowSize = g.MeasureString(artikel.bezeichnung, boldFont,
                    bezeichnungRect.Size, strFormat, out charactersPrinted, out linesPrinted);
                bezeichnungRect.Height = nowSize.Height;
                // A 2 px gap follows the title.
                retVal = (int)bezeichnungRect.Height + 2;
                // When both parts are empty the result is a single space, which is still measured
                // as one line.
                beschreibungZustand = artikel.beschreibung + " " + artikel.zustand;
                // true selects the list layout; the default branch handles the single-article
                // layout.
                switch (listenDruck)
                {
                    case true:
                        //Listendruck
                        zusatz = "";
                        #region Zusatz
                        // Payment extras are added before shipping extras, separated by a space.
                        // Example: payment "A", shipping "B" gives "ergänzende
                        // Zahlungsbedingungen: A ergänzende Versandbedingungen: B".
                        if (artikel.zahlungZusatz.Length > 0)
                        {
                            if (zusatz.Length > 0)
                                zusatz += " ";
                            zusatz += "ergänzende Zahlungsbedingungen: " + artikel.zahlungZusatz;
                        }
                        if (artikel.versandZusatz.Length > 0)
                        {
                            if (zusatz.Length > 0)
                                zusatz += " ";
                            zusatz += "ergänzende Versandbedingungen: " + artikel.versandZusatz;
                        }
                        #endregion Zusatz
                        //3 Bild
                        if (mitBild && artikel.bildListe.bildListe.Count > 0)
                        {
                            #region Mit Bild
                            //2 Beschreibung
                            bild1 = (DatArtikelBild)artikel.bildListe.bildListe[0];
                            // A portrait image gets a 75 wide by 110 high box; a landscape or
                            // square image gets 110 by 75.
                            if (bild1.image.Height > bild1.image.Width)
                            {
                                bildRect1 = new
                                    RectangleF(margin.Left,
                                    (aktPosY + retVal),
                                    75,
                                    110);
                            }
                            else
                            {
                                bildRect1 = new
                                    RectangleF(margin.Left,
                                    (aktPosY + retVal),
                                    110,
                                    75);
                            }
                            // Scaling here is done only to learn the fitted size; the bitmap is
                            // dropped again, and the print methods scale the image once more when
                            // drawing.
                            image = passImageToRect(ref bild1.image, ref bildRect1);
                            // Shrinking the box to the fitted size lets the description start 2 px
                            // right of the image's real edge.
                            bildRect1.Height = image.Height;
                            bildRect1.Width = image.Width;
                            image = null;
                            // Forcing a collection and waiting for finalizers right after the
                            // scaled bitmap is released frees its memory before anything else is
                            // scaled; the same pair follows every scaling call in this class.
                            System.GC.Collect();                    //Speicher wichtig
                            System.GC.WaitForPendingFinalizers();   //Speicher wichtig
                            strFormat.Alignment = StringAlignment.Near;
                            strFormat.Trimming = StringTrimming.Word;
                            // The trimmed copy is the text that gets split; beschreibungZustand1
                            // is cleared first so no overflow from an earlier calc survives.
                            strTemp = beschreibungZustand;
                            beschreibungZustand1 = "";
                            strTemp = strTemp.Trim();
                            // The text box runs from 2 px right of the image to the right margin
                            // and is image height plus 2 tall, so MeasureString reports how much
                            // text fits beside the image.
                            beschreibungZustandRect = new RectangleF(
                                (margin.Left + bildRect1.Width + 2),
                                (aktPosY + retVal),
                                (margin.Width - bildRect1.Width - 2),
                                (bildRect1.Height + 2));
                            nowSize = g.MeasureString(strTemp, normalFontListe,
                                beschreibungZustandRect.Size, strFormat, out charactersPrinted, out linesPrinted);
                            // charactersPrinted below the length means the text overflows the box
                            // beside the image. Example: 300 characters with 180 fitting puts the
                            // first 180 beside the image and the trimmed other 120 into
                            // beschreibungZustand1.
                            if (strTemp.Length > charactersPrinted)
                            {
                                beschreibungZustand = strTemp.Substring(0, charactersPrinted);
                                beschreibungZustand = beschreibungZustand.Trim();
                                beschreibungZustand1 = strTemp.Substring(charactersPrinted, strTemp.Length - charactersPrinted);
                                beschreibungZustand1 = beschreibungZustand1.Trim();
                                // The shortened part is measured again to get its own height, and
                                // 4 px padding is added.
                                nowSize = g.MeasureString(beschreibungZustand, normalFontListe,
                                    beschreibungZustandRect.Size, strFormat, out charactersPrinted, out linesPrinted);
                                beschreibungZustandRect.Height = nowSize.Height + 4;
                                // In the overflow case the box is filled to about the image
                                // height, so adding the text height advances past the image as
                                // well.
                                retVal = retVal + (int)beschreibungZustandRect.Height;
                            }
                            else
                            {
                                // Everything fits beside the image; 8 px padding is added, and the
                                // taller of image and text decides how far the position moves.
                                beschreibungZustandRect.Height = nowSize.Height + 8;
                                if (bildRect1.Height > beschreibungZustandRect.Height)
                                    retVal = retVal + (int)bildRect1.Height + 2;
                                else
                                    retVal = retVal + (int)beschreibungZustandRect.Height;
                            }
                            // The overflow text continues below the image across the full margin
                            // width, followed by a 2 px gap.
                            if (beschreibungZustand1.Length > 0)
                            {
                                beschreibungZustandRect1 = new
                                    RectangleF(margin.Left, (aktPosY + retVal),
                                    margin.Width, margin.Height);
                                nowSize = g.MeasureString(beschreibungZustand1, normalFontListe,
                                    beschreibungZustandRect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                                beschreibungZustandRect1.Height = nowSize.Height;
                                retVal = retVal + (int)beschreibungZustandRect1.Height + 2;
                                beschreibungZustand1 = beschreibungZustand1.Trim();
                            }

                            #endregion
                        }
                        else
                        {
                            //nicht mit Bild
                            strFormat.Alignment = StringAlignment.Near;
                            // Without an image the description simply spans the full margin width
                            // and is never split here.
                            strFormat.Trimming = StringTrimming.Word;
                            beschreibungZustandRect = new RectangleF(
                                margin.Left, (aktPosY + retVal),
                                margin.Width, margin.Height);
                            nowSize = g.MeasureString(beschreibungZustand, normalFontListe,
                                beschreibungZustandRect.Size, strFormat, out charactersPrinted, out linesPrinted);
                            beschreibungZustandRect.Height = nowSize.Height;
                            retVal = retVal + (int)beschreibungZustandRect.Height + 2;
                        }
                        //User-Felder eintragen
                        if (artikel.userFeld1Name.Length > 0)
                            zusatz = zusatz + artikel.userFeld1Name + ": " + artikel.userFeld1Inhalt;
                        else
                            if(artikel.userFeld1Inhalt.Length > 0)
                                zusatz = zusatz + artikel.userFeld1Inhalt;

                        // User field rule, shared by all three fields: with a name the entry is
                        // "name: content", with only content it is just the content, and with both
                        // empty it is skipped. Example: name "Farbe", content "rot" gives "Farbe:
                        // rot".
                        if (artikel.userFeld2Name.Length > 0)
                        {
                            if (zusatz.Length > 0)
                                zusatz += " ";
                            zusatz = zusatz + artikel.userFeld2Name + ": " + artikel.userFeld2Inhalt;
                        }
                        else
                            if (artikel.userFeld2Inhalt.Length > 0)
                        {
                            if (zusatz.Length > 0)
                                zusatz += " ";
                            zusatz = zusatz + artikel.userFeld2Inhalt;
                        }
                        // Field 3 follows the same rule and is separated by a space from what came
                        // before.
                        if (artikel.userFeld3Name.Length > 0)
                        {
                            if (zusatz.Length > 0)
                                zusatz += " ";
                            zusatz = zusatz + artikel.userFeld3Name + ": " + artikel.userFeld3Inhalt;
                        }
                        else 
                            if (artikel.userFeld3Inhalt.Length > 0)
                        {
                            if (zusatz.Length > 0)
                                zusatz += " ";
                            zusatz = zusatz + artikel.userFeld3Inhalt;
                        }
                        // The extra block gets 5 px space above it and a 2 px gap below.
                        if (zusatz.Length > 0)
                        {
                            retVal += 5;
                            strFormat = null;
                            strFormat = new StringFormat();
                            strFormat.Alignment = StringAlignment.Near;
                            strFormat.Trimming = StringTrimming.Word;
                            zusatzRect = new RectangleF(
                                margin.Left, (aktPosY + retVal),
                                margin.Width, margin.Height);
                            nowSize = g.MeasureString(zusatz, smallFont,
                                zusatzRect.Size, strFormat, out charactersPrinted, out linesPrinted);
                            zusatzRect.Height = nowSize.Height;
                            retVal = retVal + (int)zusatzRect.Height + 2;
                        }
                        // The colon is followed directly by the stock number, without a space.
                        bestellNr = "Bestell-Nr.:" + artikel.lagerNr;
                        strFormat = null;
                        strFormat = new StringFormat();
                        strFormat.Alignment = StringAlignment.Near;
                        // No trimming: the order number is meant to stay on one line, and its
                        // measured width is used next.
                        strFormat.Trimming = StringTrimming.None;
                        lagerNrRect = new
                            RectangleF(margin.Left, (aktPosY + retVal),
                            margin.Width, margin.Height);
                        nowSize = g.MeasureString(bestellNr, normalFontEinzel,
                            lagerNrRect.Size, strFormat,
                            out charactersPrinted, out linesPrinted);
                        // Cutting the width to the measured text width makes the price rectangle
                        // start right after the order number.
                        lagerNrRect.Height = nowSize.Height;
                        lagerNrRect.Width = nowSize.Width;
                        // With VAT the label names the rate. Example: rate 19 and price 12.5 give
                        // "Preis inkl. 19% MwSt. 12.50 EUR", with the current culture's decimal
                        // separator.
                        if (artikel.mwst > 0)
                            preisStr = "Preis inkl. " + artikel.mwst.ToString() + "% MwSt. " + String.Format("{0:F2}", artikel.preis) + " EUR";
                        else
                            preisStr = "Preis " + String.Format("{0:F2}", artikel.preis) + " EUR";
                        strFormat = null;
                        strFormat = new StringFormat();
                        // Far alignment pushes the price to the right margin inside its rectangle.
                        strFormat.Alignment = StringAlignment.Far;
                        strFormat.Trimming = StringTrimming.None;
                        // The price shares the order number's Y and fills the rest of the line
                        // width.
                        preisRect = new RectangleF(
                            margin.Left + lagerNrRect.Width, (aktPosY + retVal),
                            margin.Width - lagerNrRect.Width, margin.Height);
                        nowSize = g.MeasureString(preisStr, normalFontEinzel,
                            preisRect.Size, strFormat,
                            out charactersPrinted, out linesPrinted);
                        preisRect.Height = nowSize.Height;
                        // Twice the price height is reserved: the line itself plus an empty line
                        // of equal height after the article.
                        retVal = retVal + (int)preisRect.Height * 2;
                        break;
                    // Single-article layout: description, user fields, price block, payment and
                    // shipping lines, then up to two images.
                    default:
                        //Einzelanzeige
                        #region Einzelanzeige
                        //2 Beschreibung
                        strFormat.Alignment = StringAlignment.Near;
                        strFormat.Trimming = StringTrimming.Word;
                        // Description spans the full width and is measured with the single-mode
                        // font; no gap is added after it.
                        beschreibungZustandRect = new RectangleF(
                            margin.Left, (aktPosY + retVal),
                            margin.Width, margin.Height);
                        nowSize = g.MeasureString(beschreibungZustand, normalFontEinzel,
                            beschreibungZustandRect.Size, strFormat, out charactersPrinted, out linesPrinted);
                        beschreibungZustandRect.Height = nowSize.Height;
                        retVal = retVal + (int)beschreibungZustandRect.Height;
                        #region Zusatz
                        // In single mode zusatz holds only the user fields; payment and shipping
                        // are measured as separate lines further down.
                        zusatz = "";
                        if (artikel.userFeld1Name.Length > 0)
                            zusatz = zusatz + artikel.userFeld1Name + ": " + artikel.userFeld1Inhalt;
                        else
                            if (artikel.userFeld1Inhalt.Length > 0)
                                zusatz = zusatz + artikel.userFeld1Inhalt;

                        if (artikel.userFeld2Name.Length > 0)
                        {
                            if (zusatz.Length > 0)
                                zusatz += " ";
                            zusatz = zusatz + artikel.userFeld2Name + ": " + artikel.userFeld2Inhalt;
                        }
                        else
                            if (artikel.userFeld2Inhalt.Length > 0)
                            {
                                if (zusatz.Length > 0)
                                    zusatz += " ";
                                zusatz = zusatz + artikel.userFeld2Inhalt;
                            }
                        if (artikel.userFeld3Name.Length > 0)
                        {
                            if (zusatz.Length > 0)
                                zusatz += " ";
                            zusatz = zusatz + artikel.userFeld3Name + ": " + artikel.userFeld3Inhalt;
                        }
                        else
                            if (artikel.userFeld3Inhalt.Length > 0)
                            {
                                if (zusatz.Length > 0)
                                    zusatz += " ";
                                zusatz = zusatz + artikel.userFeld3Inhalt;
                            }
                        // The user-field text is measured in the small font, and only its height
                        // is added, without a gap.
                        if (zusatz.Length > 0)
                        {
                            strFormat = new StringFormat();
                            strFormat.Alignment = StringAlignment.Near;
                            strFormat.Trimming = StringTrimming.Word;
                            zusatzRect = new RectangleF(
                                margin.Left, (aktPosY + retVal),
                                margin.Width, margin.Height);
                            nowSize = g.MeasureString(zusatz, smallFont,
                                zusatzRect.Size, strFormat, out charactersPrinted, out linesPrinted);
                            zusatzRect.Height = nowSize.Height;
                            retVal = retVal + (int)zusatzRect.Height;
                        }
                        #endregion Zusatz
                        // The order number box is placed 10 px below the top of the price block
                        // while retVal is not advanced, so it sits left-aligned beside the
                        // right-aligned price lines and only the price height counts.
                        bestellNr = "Bestell-Nr.:" + artikel.lagerNr;
                        strFormat = new StringFormat();
                        strFormat.Alignment = StringAlignment.Near;
                        strFormat.Trimming = StringTrimming.None;
                        lagerNrRect = new
                            RectangleF(margin.Left, (aktPosY + retVal + 10),
                            margin.Width, margin.Height);
                        nowSize = g.MeasureString(bestellNr, normalFontEinzel,
                            lagerNrRect.Size, strFormat,
                            out charactersPrinted, out linesPrinted);
                        lagerNrRect.Height = nowSize.Height;
                        //Versand eintragen
                        versandGesamt = 0;
                        // {0,10:F2} right-aligns the amount in ten characters. Example: 12.5 gives
                        // "Preis:      12.50 EUR". Each line ends in CRLF so MeasureString sees
                        // separate lines.
                        preisStr = String.Format("Preis: {0,10:F2} EUR\r\n", artikel.preis);
                        if (artikel.mwst > 0)
                            preisStr = preisStr + "(inkl. " + artikel.mwst.ToString() + "% MwSt.)\r\n";
                        // Shipping costs add their own line and a total. Example: price 12.50 plus
                        // shipping 4.90 gives a total line of 17.40.
                        if (artikel.versandKosten > 0)
                        {
                            preisStr += String.Format("Versandkosten: {0,10:F2} EUR\r\n", artikel.versandKosten);
                            versandGesamt = artikel.preis + artikel.versandKosten;
                        }
                        // versandGesamt stays 0 without shipping costs, so the total line only
                        // appears when a shipping line does.
                        if (versandGesamt > 0)
                            preisStr = preisStr + String.Format("Gesamt: {0,10:F2} EUR\r\n", versandGesamt);
                        strFormat = new StringFormat();
                        strFormat.Alignment = StringAlignment.Far;
                        strFormat.Trimming = StringTrimming.None;
                        preisRect = new RectangleF(
                            margin.Left, (aktPosY + retVal),
                            margin.Width, margin.Height);
                        nowSize = g.MeasureString(preisStr, normalFontEinzel,
                            preisRect.Size, strFormat, out charactersPrinted, out linesPrinted);
                        preisRect.Height = nowSize.Height;
                        // 5 px gap after the price block.
                        retVal = retVal + (int)preisRect.Height + 5;
                        strFormat = new StringFormat();
                        strFormat.Alignment = StringAlignment.Near;
                        strFormat.Trimming = StringTrimming.Word;
                        // Each extra line gets its label prefixed and is measured full width with
                        // a 5 px gap after it; an empty extra adds no height.
                        if (artikel.zahlungZusatz.Length > 0)
                        {
                            zahlungsBedingungenRect = new RectangleF(
                                margin.Left, (aktPosY + retVal),
                                margin.Width, margin.Height);
                            nowSize = g.MeasureString("Ergänzende Zahlungsbedingungen: " + artikel.zahlungZusatz, normalFontEinzel,
                                zahlungsBedingungenRect.Size, strFormat, out charactersPrinted, out linesPrinted);
                            zahlungsBedingungenRect.Height = nowSize.Height;
                            retVal = retVal + (int)zahlungsBedingungenRect.Height + 5;
                        }
                        if (artikel.versandZusatz.Length > 0)
                        {
                            versandBedingungenRect = new RectangleF(
                                margin.Left, (aktPosY + retVal),
                                margin.Width, margin.Height);
                            nowSize = g.MeasureString("Ergänzende Versandbedingungen: " + artikel.versandZusatz, normalFontEinzel,
                                versandBedingungenRect.Size, strFormat, out charactersPrinted, out linesPrinted);
                            versandBedingungenRect.Height = nowSize.Height;
                            retVal = retVal + (int)versandBedingungenRect.Height + 5;
                        }
                        #region Bild
                        // muss unbedingt die letze Aktion sein
                        // sofern außerhalb des Ausdruckrect
                        if (artikel.bildListe.bildListe.Count > 0)
                        {
                            // 5 px above the images.
                            retVal += 5;
                            //1. Bild eintragen
                            bild1 = (DatArtikelBild)artikel.bildListe.bildListe[0];
                            // Either orientation gets a box of half the margin width and half the
                            // margin height, in which the image is then fitted.
                            if (bild1.image.Height > bild1.image.Width)
                            {
                                bildRect1 = new RectangleF(
                                    margin.Left, (aktPosY + retVal),
                                    margin.Width / 2, margin.Height / 2);
                            }
                            else
                            {
                                bildRect1 = new RectangleF(
                                    margin.Left, (aktPosY + retVal),
                                    margin.Width / 2, margin.Height / 2);
                            }
                            // Measurement only: the box takes the fitted size and the bitmap is
                            // released right away.
                            image = passImageToRect(ref bild1.image, ref bildRect1);
                            bildRect1.Height = image.Height;
                            bildRect1.Width = image.Width;
                            image = null;
                            System.GC.Collect();                    //Speicher wichtig
                            System.GC.WaitForPendingFinalizers();   //Speicher wichtig
                            // The second image box starts 5 px right of the first image's fitted
                            // width. Image heights are not added to retVal, so the returned height
                            // ends above the images.
                            if (artikel.bildListe.bildListe.Count > 1)
                            {
                                bild1 = (DatArtikelBild)artikel.bildListe.bildListe[1];
                                if (bild1.image.Height > bild1.image.Width)
                                {
                                    bildRect2 = new RectangleF(
                                        (margin.Left + bildRect1.Width + 5f), (aktPosY + retVal),
                                        margin.Width / 2, margin.Height / 2);
                                }
                                else
                                {
                                    bildRect2 = new RectangleF(
                                        (margin.Left + bildRect1.Width + 5f), (aktPosY + retVal),
                                        margin.Width / 2, margin.Height / 2);
                                }
                                image = passImageToRect(ref bild1.image, ref bildRect2);
                                bildRect2.Height = image.Height;
                                bildRect2.Width = image.Width;
                                image = null;
                                System.GC.Collect();                    //Speicher wichtig
                                System.GC.WaitForPendingFinalizers();   //Speicher wichtig
                            }
                        }
                        #endregion //Bild
                        #endregion Einzelanzeige
                        break;
                }
            }
            catch (Exception expt)
            {
                
                // On any exception the error is recorded in the base class, shown to the user, and
                // the height measured so far is still returned.
                setUserError("Fehler beim Berechnen des Druckbildes");
                addInternErrorText(expt.Message);
                MessageBox.Show("Fehler beim Berechnen des Druckbildes\r\n" + expt.Message,
                Application.ProductName,
                MessageBoxButtons.OK,
                MessageBoxIcon.Hand);
            }
            // The returned value may differ from what the print methods add up, since those do not
            // count every gap used here.
            return retVal;
        }

        /// <summary>
        /// Höhe des Artikel-Kopfes bei dem Listendruck
        /// </summary>
        /// <param name="mitBild"></param>
        /// <returns></returns>
        public int getArtikelKopfHeightForListendruck(bool mitBild)
        {
            // List-mode header height from calc's rectangles: title plus 2, and with an image the
            // taller of image and description box plus 2. Example: title 20, image 75, text 60
            // gives 22 + 77 = 99.
            int retVal = 0;
            if (mitBild)
            {
                // Valid only after calc has run with the same mode; otherwise the rectangles are
                // empty or stale.
                retVal = (int)bezeichnungRect.Height + 2;
                if (bildRect1.Height < beschreibungZustandRect.Height)
                {
                    retVal = retVal +   (int)beschreibungZustandRect.Height + 2;
                }
                else
                {
                    retVal = retVal + (int)bildRect1.Height + 2;
                }
            }
            else
            {
                retVal = (int)bezeichnungRect.Height + 2;
            }
            return retVal;
        }
        public bool getIsArtikelFertigForListe()
        {
            // List mode only tracks description, extra text and price line, so these three fields
            // decide completion.
            bool retVal = true;

            if (restBeschreibungZustand.Length > 0 ||
                restZusatz.Length > 0 ||
                restLagerNrPreis.Length > 0
                )
                retVal = false;
            return retVal;
        }
        public bool getIsArtikelFertigForEinzel()
        {
            // Single mode additionally waits for the payment and shipping lines and for the
            // images.
            bool retVal = true;

            if (restBeschreibungZustand.Length > 0 ||
                restZusatz.Length > 0 ||
                restLagerNrPreis.Length > 0 ||
                restZahlungZusatz.Length > 0 ||
                restVersandZusatz.Length > 0 ||
                restBilderZuDrucken > 0
                )
                retVal = false;
            return retVal;
        }
        /// <summary>
        /// druckt in das uebergebene Graficsobjekt
        /// </summary>
        /// <param name="g">Graficsobjekt</param>
        /// <param name="margin">Ausdruck-Rahmen</param>
        /// <param name="aktPosY">aktuelle Höhe des Ausdruckes</param>
        /// <returns>Gesamthöhe</returns>        
        public int print(
            bool listenDruck,
            bool mitBild,
            Graphics g,
            Rectangle margin,
            int aktPosY)

        {
            // Draws the whole article in one pass into the rectangles calc stored, without
            // checking the space left on the page. The returned height sums the drawn blocks but
            // leaves out most of the gaps calc added.
            int retVal = 0;
            StringFormat strFormat = null;
            DatArtikelBild bild1 = null;
            Image image = null;

            try
            {
                //1 Bezeichnung
                strFormat = new StringFormat();
                strFormat.Alignment = StringAlignment.Near;
                strFormat.Trimming = StringTrimming.Word;
                switch (listenDruck)
                {
                    case true:
                        //Listendruck
                        g.DrawString(artikel.bezeichnung, boldFont, Brushes.Black, bezeichnungRect, strFormat);
                        // The title is drawn at calc's position; retVal here only adds up heights
                        // and does not change where anything is drawn.
                        retVal = retVal + (int)bezeichnungRect.Height;
                        //3 Bild
                        if (mitBild && artikel.bildListe.bildListe.Count > 0)
                        {
                            bild1 = (DatArtikelBild)artikel.bildListe.bildListe[0];
                            // The image is scaled again, because calc released its bitmap;
                            // bildRect1 already has the fitted size, so the new bitmap fills it
                            // exactly.
                            image = passImageToRect(ref bild1.image, ref bildRect1);
                            g.DrawImage(image, bildRect1);
                            image = null;
                            System.GC.Collect();                    //Speicher wichtig
                            System.GC.WaitForPendingFinalizers();   //Speicher wichtig
                            // The part of the description that fitted beside the image goes into
                            // the side box, and the overflow, if any, into the box below it.
                            g.DrawString(beschreibungZustand, normalFontListe,
                                Brushes.Black, beschreibungZustandRect, strFormat);
                            retVal = retVal + (int)beschreibungZustandRect.Height;
                            if (beschreibungZustand1.Length > 0)
                            {
                                g.DrawString(beschreibungZustand1, normalFontListe,
                                    Brushes.Black, beschreibungZustandRect1, strFormat);
                            }
                        }
                        else
                        {
                            g.DrawString(beschreibungZustand, normalFontListe,
                                Brushes.Black, beschreibungZustandRect, strFormat);
                            retVal = retVal + (int)beschreibungZustandRect.Height;
                        }
                        // zusatzRect was only set when calc found a non-empty zusatz, so the
                        // emptiness check keeps the two in step.
                        if (zusatz.Length > 0)
                        {
                            g.DrawString(zusatz, smallFont, Brushes.Black, zusatzRect, strFormat);
                            retVal = retVal + (int)zusatzRect.Height;
                        }
                        //4 Nr + Preis
                        g.DrawString(bestellNr, normalFontEinzel, Brushes.Black, lagerNrRect, strFormat);
                        retVal = retVal + (int)lagerNrRect.Height;
                        // A fresh far-aligned format puts the price flush right in its rectangle.
                        strFormat = new StringFormat();
                        strFormat.Alignment = StringAlignment.Far;
                        strFormat.Trimming = StringTrimming.Word;
                        g.DrawString(preisStr, normalFontEinzel,
                            Brushes.Black, preisRect, strFormat);
                        retVal = retVal + (int)preisRect.Height;
                        break;
                    default:
                        //Einzelanzeige
                        g.DrawString(artikel.bezeichnung, boldFont, Brushes.Black, bezeichnungRect, strFormat);
                        retVal = retVal + (int)bezeichnungRect.Height;
                        //2 Beschreibung
                        g.DrawString(beschreibungZustand, normalFontEinzel,
                            Brushes.Black, beschreibungZustandRect, strFormat);
                        retVal = retVal + (int)beschreibungZustandRect.Height;
                        //3 User
                        if (zusatz.Length > 0)
                        {
                            g.DrawString(zusatz, smallFont, Brushes.Black, zusatzRect, strFormat);
                            retVal = retVal + (int)zusatzRect.Height;
                        }
                        //3 Nr
                        g.DrawString(bestellNr, normalFontEinzel, Brushes.Black, lagerNrRect, strFormat);
                        retVal = retVal + (int)lagerNrRect.Height;
                        //4 Preis
                        strFormat = new StringFormat();
                        strFormat.Alignment = StringAlignment.Far;
                        strFormat.Trimming = StringTrimming.Word;
                        g.DrawString(preisStr, normalFontEinzel,
                            Brushes.Black, preisRect, strFormat);
                        retVal = retVal + (int)preisRect.Height;
                        strFormat = new StringFormat();
                        strFormat.Alignment = StringAlignment.Near;
                        strFormat.Trimming = StringTrimming.Word;
                        if (artikel.zahlungZusatz.Length > 0)
                        {
                            g.DrawString("Ergänzende Zahlungsbedingungen: " + artikel.zahlungZusatz, normalFontEinzel, Brushes.Black, zahlungsBedingungenRect, strFormat);
                            // Twice the line height is counted after each extra line, the same
                            // doubled spacing used elsewhere.
                            retVal = retVal + (int)zahlungsBedingungenRect.Height * 2;
                        }
                        if (artikel.versandZusatz.Length > 0)
                        {
                            g.DrawString("Ergänzende Versandbedingungen: " + artikel.versandZusatz, normalFontEinzel, Brushes.Black, versandBedingungenRect, strFormat);
                            retVal = retVal + (int)versandBedingungenRect.Height * 2;
                        }
                        //5 Bild
                        if (artikel.bildListe.bildListe.Count > 0)
                        {
                            // The images are drawn at the Y that calc recorded, which lies below
                            // all measured text.
                            bild1 = (DatArtikelBild)artikel.bildListe.bildListe[0];
                            image = passImageToRect(ref bild1.image, ref bildRect1);
                            g.DrawImage(image, bildRect1);
                            image = null;
                            System.GC.Collect();                    //Speicher wichtig
                            System.GC.WaitForPendingFinalizers();   //Speicher wichtig
                            // The second image is drawn only when the article has at least two;
                            // any further images are not printed.
                            if (artikel.bildListe.bildListe.Count > 1)
                            {
                                bild1 = (DatArtikelBild)artikel.bildListe.bildListe[1];
                                image = passImageToRect(ref bild1.image, ref bildRect2);
                                g.DrawImage(image, bildRect2);
                                image = null;
                                System.GC.Collect();                    //Speicher wichtig
                                System.GC.WaitForPendingFinalizers();   //Speicher wichtig
                            }
                        }
                        break;
                }
            }
            catch (Exception expt)
            {
                setUserError("Fehler beim Drucken");
                addInternErrorText(expt.Message);
                MessageBox.Show("Fehler beim Drucken\r\n" + expt.Message,
                Application.ProductName,
                MessageBoxButtons.OK,
                MessageBoxIcon.Hand);
            }
            return retVal;
        }

        /// <summary>
        /// druckt in das uebergebene Graficsobjekt alle Artikelgrunddaten
        /// </summary>
        /// <param name="g">Graficsobjekt</param>
        /// <param name="margin">Ausdruck-Rahmen</param>
        /// <param name="aktPosY">aktuelle Höhe des Ausdruckes</param>
        /// <param name="fussZeilenHeigh">Höhe einer Fußzeile 
        /// wenn print innerhalb einer Hauptroutine-Kopf oder Fuss oder Body</param>
        /// <returns>Gesamthöhe für diesen Teil</returns>        
        public int printGrunddatenForListe(
            bool mitBild,
            Graphics g,
            Rectangle margin,
            int aktPosY,
            int fussZeilenHeigh)

        {
            // First list-mode pass on a page with a footer: it draws the title and, if wanted, the
            // first image, then as much description as fits above the footer. Whatever does not
            // fit is kept in restBeschreibungZustand for printArtikelRestForListe.
            int retVal = 0;
            StringFormat strFormat = null;
            DatArtikelBild bild1 = null;
            Image image = null;
            SizeF nowSize;
            int charactersPrinted;
            int linesPrinted;
            RectangleF rect1;
            string temp1 = "";

            try
            {
                //1 Bezeichnung
                strFormat = new StringFormat();
                strFormat.Alignment = StringAlignment.Near;
                strFormat.Trimming = StringTrimming.Word;
                // The remainder is cleared first so that a description which fits completely
                // leaves nothing pending from an earlier run.
                restBeschreibungZustand = "";
                //Listendruck
                g.DrawString(artikel.bezeichnung, boldFont, Brushes.Black, bezeichnungRect, strFormat);
                retVal = retVal + (int)bezeichnungRect.Height;
                //3 Bild
                if (mitBild && artikel.bildListe.bildListe.Count > 0)
                {
                    bild1 = (DatArtikelBild)artikel.bildListe.bildListe[0];
                    image = passImageToRect(ref bild1.image, ref bildRect1);
                    g.DrawImage(image, bildRect1);
                    image = null;
                    System.GC.Collect();                    //Speicher wichtig
                    System.GC.WaitForPendingFinalizers();   //Speicher wichtig
                    // Beschreibung
                    g.DrawString(beschreibungZustand, normalFontListe,
                        Brushes.Black, beschreibungZustandRect, strFormat);
                    retVal = retVal + (int)beschreibungZustandRect.Height;
                    // With an image, the text beside it was already sized by calc; only the
                    // overflow below the image is split against the page space.
                    temp1 = beschreibungZustand1;
                    // Space left above the footer: margin.Height - aktPosY - retVal -
                    // fussZeilenHeigh. Example: 1000 - 700 - 120 - 50 gives 130 px.
                    rect1 = new RectangleF(
                        margin.Left, (aktPosY + retVal),
                        margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                    nowSize = g.MeasureString(temp1, normalFontListe,
                        rect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                    rect1.Height = nowSize.Height;
                    // When no line fits at all, nothing is drawn here and retVal is not advanced.
                    if (linesPrinted > 0)
                    {
                        // Split at the fitted character count. Example: 500 characters with 320
                        // fitting draws the first 320 now and keeps the trimmed other 180 for the
                        // next page.
                        if (temp1.Length > charactersPrinted)
                        {
                            //text noch nicht fertig
                            beschreibungZustand1 = temp1.Substring(0, charactersPrinted);
                            beschreibungZustand1 = beschreibungZustand1.Trim();
                            restBeschreibungZustand = temp1.Substring(charactersPrinted, temp1.Length - charactersPrinted);
                            restBeschreibungZustand = restBeschreibungZustand.Trim();
                        }
                        rect1 = new RectangleF(
                            margin.Left, (aktPosY + retVal),
                            margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                        // The kept part is measured again so its own height, not the whole text's,
                        // decides the drawn box and the advance.
                        nowSize = g.MeasureString(beschreibungZustand1, normalFontListe,
                            rect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                        rect1.Height = nowSize.Height;
                        g.DrawString(beschreibungZustand1, normalFontListe,
                            Brushes.Black, rect1, strFormat);
                        // A 2 px gap follows the drawn text.
                        retVal = retVal + (int)rect1.Height + 2;
                    }
                }
                else
                {
                    // Without an image the complete description is split against the page space in
                    // the same way.
                    temp1 = beschreibungZustand;
                    rect1 = new RectangleF(
                        margin.Left, (aktPosY + retVal),
                        margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                    nowSize = g.MeasureString(temp1, normalFontListe,
                        rect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                    rect1.Height = nowSize.Height;
                    if (linesPrinted > 0)
                    {
                        if (temp1.Length > charactersPrinted)
                        {
                            //text noch nicht fertig
                            beschreibungZustand = temp1.Substring(0, charactersPrinted);
                            beschreibungZustand = beschreibungZustand.Trim();
                            restBeschreibungZustand = temp1.Substring(charactersPrinted, temp1.Length - charactersPrinted);
                            restBeschreibungZustand = restBeschreibungZustand.Trim();
                        }
                        rect1 = new RectangleF(
                            margin.Left, (aktPosY + retVal),
                            margin.Width, margin.Height - aktPosY - retVal);
                        nowSize = g.MeasureString(beschreibungZustand, normalFontListe,
                            rect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                        // The drawing box takes the measured height of the shortened text.
                        rect1.Height = nowSize.Height;
                        g.DrawString(beschreibungZustand, normalFontListe,
                            Brushes.Black, rect1, strFormat);
                        retVal = retVal + (int)rect1.Height + 2;
                    }
                }
            }
            catch (Exception expt)
            {
                setUserError("Fehler beim Drucken");
                addInternErrorText(expt.Message);
                MessageBox.Show("Fehler beim Drucken\r\n" + expt.Message,
                Application.ProductName,
                MessageBoxButtons.OK,
                MessageBoxIcon.Hand);
            }
            // This method draws only title, image and description.
            return retVal;
        }

        /// <summary>
        /// druckt in das uebergebene Graficsobjekt den Artikelrest
        /// </summary>
        /// <param name="g">Graficsobjekt</param>
        /// <param name="margin">Ausdruck-Rahmen</param>
        /// <param name="aktPosY">aktuelle Höhe des Ausdruckes</param>
        /// <param name="fussZeilenHeigh">Höhe einer Fußzeile 
        /// wenn print innerhalb einer Hauptroutine-Kopf oder Fuss oder Body</param>
        /// <returns>Gesamthöhe für diesen Teil</returns>        
        public int printArtikelRestForListe(
            Graphics g,
            Rectangle margin,
            int aktPosY,
            int fussZeilenHeigh)

        {
            // Continues a list-mode article on a new page. It checks the description remainder
            // first, then the extra text, then the price line, and the first non-empty one is
            // where printing resumes. Each later block is drawn on the same page if it fits;
            // otherwise its remainder is stored and the height so far is returned.
            int retVal = 0;
            StringFormat strFormat = null;
            SizeF nowSize;
            int charactersPrinted;
            int linesPrinted;
            RectangleF rect1;
            string temp1 = "";

            try
            {
                strFormat = new StringFormat();
                strFormat.Alignment = StringAlignment.Near;
                strFormat.Trimming = StringTrimming.Word;
                // Resume with the description, then continue with the extra text and the price
                // line below it.
                if (restBeschreibungZustand.Length > 0)
                {
                    //Beschreibung (noch) nicht komplett
                    temp1 = restBeschreibungZustand;
                    // The box starts at the new page's aktPosY and ends above the footer.
                    rect1 = new RectangleF(
                        margin.Left, (aktPosY + retVal),
                        margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                    nowSize = g.MeasureString(temp1, normalFontListe,
                        rect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                    // rect1.Height > 0 excludes the case where no space is left above the footer.
                    if (linesPrinted > 0 &&
                        rect1.Height > 0)
                    {
                        // The drawn box gets 5 px padding and the position advances a further 2
                        // px.
                        rect1.Height = nowSize.Height + 5;
                        retVal = retVal + (int)rect1.Height + 2;
                        g.DrawString(temp1, normalFontListe,
                            Brushes.Black, rect1, strFormat);
                        // The description still does not fit, so the new, shorter remainder
                        // replaces the old one and the method ends here.
                        if (temp1.Length > charactersPrinted)
                        {
                            //text noch nicht fertig
                            restBeschreibungZustand = temp1.Substring(charactersPrinted, temp1.Length - charactersPrinted);
                            restBeschreibungZustand = restBeschreibungZustand.Trim();
                        }
                        else
                        {
                            // The description is finished; the next blocks follow on the same
                            // page.
                            restBeschreibungZustand = "";
                            //nächste Zeile
                            if (zusatz.Length > 0)
                            {
                                temp1 = zusatz;
                                // 5 px space above the extra block, as in calc.
                                retVal += 5;
                                strFormat = null;
                                strFormat = new StringFormat();
                                strFormat.Alignment = StringAlignment.Near;
                                strFormat.Trimming = StringTrimming.Word;
                                zusatzRect = new RectangleF(
                                    margin.Left, (aktPosY + retVal),
                                    margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                                nowSize = g.MeasureString(temp1, smallFont,
                                    zusatzRect.Size, strFormat, out charactersPrinted, out linesPrinted);
                                // The extra text is drawn only as a whole: every character must
                                // fit and some space must remain, otherwise it is deferred
                                // unsplit.
                                if (linesPrinted > 0 && temp1.Length == charactersPrinted && zusatzRect.Height > 0)
                                {
                                    //vollständig im übergebenen rect gedruckt
                                    zusatzRect.Height = nowSize.Height;
                                    retVal = retVal + (int)zusatzRect.Height + 2;
                                    g.DrawString(temp1, smallFont, Brushes.Black, zusatzRect, strFormat);
                                    restZusatz = "";
                                }
                                else
                                {
                                    // Deferring the extra text also defers the price line below
                                    // it, so the next call prints both in order.
                                    restZusatz = zusatz;
                                    restLagerNrPreis = preisStr;
                                    return retVal;
                                }
                            }
                            //nächste Zeile
                            strFormat = null;
                            strFormat = new StringFormat();
                            strFormat.Alignment = StringAlignment.Near;
                            strFormat.Trimming = StringTrimming.None;
                            // Order number and price share one line again, as in calc: the order
                            // number box is cut to its width and the price fills the rest,
                            // right-aligned.
                            lagerNrRect = new RectangleF(
                                margin.Left, (aktPosY + retVal),
                                margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                            nowSize = g.MeasureString(bestellNr, normalFontEinzel,
                                lagerNrRect.Size, strFormat,
                                out charactersPrinted, out linesPrinted);
                            lagerNrRect.Height = nowSize.Height;
                            lagerNrRect.Width = nowSize.Width;
                            strFormat = null;
                            strFormat = new StringFormat();
                            strFormat.Alignment = StringAlignment.Far;
                            strFormat.Trimming = StringTrimming.None;
                            preisRect = new RectangleF(
                                margin.Left + lagerNrRect.Width, (aktPosY + retVal),
                                margin.Width - lagerNrRect.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                            nowSize = g.MeasureString(preisStr, normalFontEinzel,
                                preisRect.Size, strFormat,
                                out charactersPrinted, out linesPrinted);
                            // The price line counts as fitting when at least one line was measured
                            // in the remaining space.
                            if (linesPrinted > 0)
                            {
                                preisRect.Height = nowSize.Height;
                                g.DrawString(bestellNr, normalFontEinzel, Brushes.Black, lagerNrRect, strFormat);
                                g.DrawString(preisStr, normalFontEinzel,
                                    Brushes.Black, preisRect, strFormat);
                                // Twice the order number height is reserved, matching the doubled
                                // spacing calc uses after the price.
                                retVal = retVal + (int)lagerNrRect.Height * 2;
                                restLagerNrPreis = "";
                            }
                            else
                            {
                                // The price line did not fit; it is kept for the next call, and
                                // the early return skips the rest.
                                restLagerNrPreis = preisStr;
                                return retVal;
                            }
                        }
                    }
                }
                else
                    if (restZusatz.Length > 0)
                {
                    //Zusatz (noch) nicht komplett
                    if (zusatz.Length > 0)
                    {
                        // The complete zusatz is printed, not restZusatz, since the extra text is
                        // only ever deferred as a whole, so the two hold the same text.
                        temp1 = zusatz;
                        strFormat = null;
                        strFormat = new StringFormat();
                        strFormat.Alignment = StringAlignment.Near;
                        strFormat.Trimming = StringTrimming.Word;
                        zusatzRect = new RectangleF(
                            margin.Left, (aktPosY + retVal),
                            margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                        nowSize = g.MeasureString(temp1, smallFont,
                            zusatzRect.Size, strFormat, out charactersPrinted, out linesPrinted);
                        if (linesPrinted > 0 &&
                            temp1.Length == charactersPrinted &&
                            zusatzRect.Height > 0)
                        {
                            //vollständig im übergebenen rect gedruckt
                            zusatzRect.Height = nowSize.Height;
                            retVal = retVal + (int)zusatzRect.Height + 2;
                            g.DrawString(temp1, smallFont, Brushes.Black, zusatzRect, strFormat);
                            // Extra text done; the price line follows directly below on the same
                            // page.
                            restZusatz = "";
                            //nächste Zeile
                            strFormat = null;
                            strFormat = new StringFormat();
                            strFormat.Alignment = StringAlignment.Near;
                            strFormat.Trimming = StringTrimming.None;
                            lagerNrRect = new RectangleF(
                                margin.Left, (aktPosY + retVal),
                                margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                            nowSize = g.MeasureString(bestellNr, normalFontEinzel,
                                lagerNrRect.Size, strFormat,
                                out charactersPrinted, out linesPrinted);
                            lagerNrRect.Height = nowSize.Height;
                            lagerNrRect.Width = nowSize.Width;
                            strFormat = null;
                            strFormat = new StringFormat();
                            strFormat.Alignment = StringAlignment.Far;
                            strFormat.Trimming = StringTrimming.None;
                            preisRect = new RectangleF(
                                margin.Left + lagerNrRect.Width, (aktPosY + retVal),
                                margin.Width - lagerNrRect.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                            nowSize = g.MeasureString(preisStr, normalFontEinzel,
                                preisRect.Size, strFormat,
                                out charactersPrinted, out linesPrinted);
                            if (linesPrinted > 0)
                            {
                                preisRect.Height = nowSize.Height;
                                g.DrawString(bestellNr, normalFontEinzel, Brushes.Black, lagerNrRect, strFormat);
                                g.DrawString(preisStr, normalFontEinzel,
                                    Brushes.Black, preisRect, strFormat);
                                retVal = retVal + (int)lagerNrRect.Height *2 ;
                                restLagerNrPreis = "";
                            }
                            else
                            {
                                restLagerNrPreis = preisStr;
                                return retVal;
                            }
                        }
                        else
                        {
                            // Still no room for the extra text, so both it and the price line stay
                            // pending.
                            restZusatz = zusatz;
                            restLagerNrPreis = preisStr;
                            return retVal;
                        }
                    }
                }
                else
                    if (restLagerNrPreis.Length > 0)
                {
                    //nur noch LagrNr und Preis (noch) nicht komplett
                    strFormat = null;
                    strFormat = new StringFormat();
                    strFormat.Alignment = StringAlignment.Near;
                    strFormat.Trimming = StringTrimming.None;
                    lagerNrRect = new RectangleF(
                        margin.Left, (aktPosY + retVal),
                        margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                    nowSize = g.MeasureString(bestellNr, normalFontEinzel,
                        lagerNrRect.Size, strFormat,
                        out charactersPrinted, out linesPrinted);
                    lagerNrRect.Height = nowSize.Height;
                    lagerNrRect.Width = nowSize.Width;
                    strFormat = null;
                    strFormat = new StringFormat();
                    strFormat.Alignment = StringAlignment.Far;
                    strFormat.Trimming = StringTrimming.None;
                    preisRect = new RectangleF(
                        margin.Left + lagerNrRect.Width, (aktPosY + retVal),
                        margin.Width - lagerNrRect.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                    nowSize = g.MeasureString(preisStr, normalFontEinzel,
                        preisRect.Size, strFormat,
                        out charactersPrinted, out linesPrinted);
                    // The price box takes its measured height before the fit check; it only
                    // matters if the line is drawn.
                    preisRect.Height = nowSize.Height;
                    if (linesPrinted > 0)
                    {
                        g.DrawString(bestellNr, normalFontEinzel, Brushes.Black, lagerNrRect, strFormat);
                        g.DrawString(preisStr, normalFontEinzel,
                            Brushes.Black, preisRect, strFormat);
                        retVal = retVal + (int)lagerNrRect.Height *2 ;
                        restLagerNrPreis = "";
                    }
                    else
                    {
                        restLagerNrPreis = preisStr;
                        return retVal;
                    }
                }
            }
            catch (Exception expt)
            {
                setUserError("Fehler beim Drucken");
                addInternErrorText(expt.Message);
                MessageBox.Show("Fehler beim Drucken\r\n" + expt.Message,
                Application.ProductName,
                MessageBoxButtons.OK,
                MessageBoxIcon.Hand);
            }
            // The height returned is the vertical space used on this page, which the caller can
            // add to its position.
            return retVal;
        }

        /// <summary>
        /// druckt in das uebergebene Graficsobjekt die Einzeldeite eines Artikels
        /// </summary>
        /// <param name="g">Graficsobjekt</param>
        /// <param name="margin">Ausdruck-Rahmen</param>
        /// <param name="aktPosY">aktuelle Höhe des Ausdruckes</param>
        /// <param name="fussZeilenHeigh">Höhe einer Fußzeile 
        /// wenn print innerhalb einer Hauptroutine-Kopf oder Fuss oder Body</param>
        /// <returns>Gesamthöhe für diesen Tei</returns>        
        public int printArtikelForEinzel(
            Graphics g,
            Rectangle margin,
            int aktPosY,
            int fussZeilenHeigh)

        {
            // Single-page first pass with a footer. It draws the title, then the description, the
            // user-field text, the price block with the order number, the payment and shipping
            // lines and the images, in that order. It stops at the first block that does not fit
            // above the footer and records where to resume in the rest fields.
            int retVal = 0;
            int tempNr = 0;
            StringFormat strFormat = null;
            DatArtikelBild bild1 = null;
            Image image = null;
            SizeF nowSize;
            int charactersPrinted;
            int linesPrinted;
            RectangleF rect1;
            string temp1 = "";


            try
            {
                //1 Bezeichnung
                strFormat = new StringFormat();
                strFormat.Alignment = StringAlignment.Near;
                strFormat.Trimming = StringTrimming.Word;
                // The title is drawn at the position calc stored.
                g.DrawString(artikel.bezeichnung, boldFont, Brushes.Black, bezeichnungRect, strFormat);
                retVal = retVal + (int)bezeichnungRect.Height;

                //2 Mit Zwischenschritten Beschreibung
                temp1 = beschreibungZustand;
                // The description box is limited to the space left above the footer.
                rect1 = new RectangleF(
                    margin.Left, aktPosY + retVal,
                    margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                // The description is measured here with the list font.
                nowSize = g.MeasureString(temp1, normalFontListe,
                    rect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                // The box gets 10 px padding, and retVal advances by it plus 2 even when no line
                // fits.
                rect1.Height = nowSize.Height + 10;
                retVal = retVal + (int)rect1.Height + 2;
                if (linesPrinted > 0)
                {
                    g.DrawString(temp1, normalFontListe,
                        Brushes.Black, rect1, strFormat);

                    // Part of the description is left over; it is kept for
                    // printArtikelRestForEinzel and none of the later blocks is drawn on this
                    // page.
                    if (temp1.Length > charactersPrinted)
                    {
                        //text noch nicht fertig
                        restBeschreibungZustand = temp1.Substring(charactersPrinted, temp1.Length - charactersPrinted);
                        restBeschreibungZustand = restBeschreibungZustand.Trim();
                    }
                    else
                    {
                        //Beschreibung fertig
                        restBeschreibungZustand = "";
                        #region Zusatz
                        // The user-field text is drawn only as a whole; if it does not fit it is
                        // deferred and the method returns.
                        if (zusatz.Length > 0)
                        {
                            temp1 = zusatz;
                            strFormat = null;
                            strFormat = new StringFormat();
                            strFormat.Alignment = StringAlignment.Near;
                            strFormat.Trimming = StringTrimming.Word;
                            rect1 = new RectangleF(
                                margin.Left, aktPosY + retVal,
                                margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                            nowSize = g.MeasureString(temp1, smallFont,
                                rect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                            if (linesPrinted > 0 &&
                                temp1.Length == charactersPrinted &&
                                rect1.Height > 0)
                            {
                                //vollständig im übergebenen rect gedruckt
                                rect1.Height = nowSize.Height;
                                retVal = retVal + (int)rect1.Height + 2;
                                g.DrawString(temp1, smallFont,
                                    Brushes.Black, rect1, strFormat);
                                restZusatz = "";
                            }
                            else
                            {
                                restZusatz = zusatz;
                                return retVal;
                            }
                        }
                        #endregion Zusatz
                        #region Preis
                        // The price block is drawn right-aligned and only as a whole, so its
                        // multi-line text is never split across pages.
                        temp1 = preisStr;
                        strFormat = null;
                        strFormat = new StringFormat();
                        strFormat.Alignment = StringAlignment.Far;
                        strFormat.Trimming = StringTrimming.Word;
                        rect1 = new RectangleF(
                            margin.Left, aktPosY + retVal,
                            margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                        nowSize = g.MeasureString(temp1, normalFontEinzel,
                            rect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                        if (linesPrinted > 0 &&
                            temp1.Length == charactersPrinted &&
                            rect1.Height > 0)
                        {
                            //vollständig im übergebenen rect gedruckt
                            rect1.Height = nowSize.Height;
                            // tempNr keeps the top of the price block so the order number can be
                            // drawn left-aligned at that same Y; its height is not added to
                            // retVal.
                            tempNr = retVal;
                            retVal = retVal + (int)rect1.Height + 2;
                            g.DrawString(temp1, normalFontEinzel,
                                Brushes.Black, rect1, strFormat);
                            //Bst. Nr
                            temp1 = bestellNr;
                            strFormat = null;
                            strFormat = new StringFormat();
                            strFormat.Alignment = StringAlignment.Near;
                            strFormat.Trimming = StringTrimming.Word;
                            rect1 = new RectangleF(
                                margin.Left, aktPosY + tempNr,
                                margin.Width, margin.Height - aktPosY - tempNr - fussZeilenHeigh);
                            nowSize = g.MeasureString(temp1, normalFontEinzel,
                                rect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                            rect1.Height = nowSize.Height;
                            g.DrawString(temp1, normalFontEinzel,
                                Brushes.Black, rect1, strFormat);
                             
                            // Price block and order number are both printed.
                            restLagerNrPreis = "";
                        }
                        else
                        {
                            // The price block did not fit: it stays pending, and everything after
                            // it is left to the next call.
                            restLagerNrPreis = preisStr;
                            return retVal;
                        }
                        #endregion Preis
                        #region Zahlung
                        // The payment line is drawn only as a whole. retVal advances twice by
                        // height plus 2, so a band as tall as the text stays empty after it.
                        // Example: a 30 px line advances by 64.
                        if (artikel.zahlungZusatz.Length > 0)
                        {
                            temp1 = "Ergänzende Zahlungsbedingungen: " + artikel.zahlungZusatz;
                            strFormat = null;
                            strFormat = new StringFormat();
                            strFormat.Alignment = StringAlignment.Near;
                            strFormat.Trimming = StringTrimming.Word;
                            rect1 = new RectangleF(
                                margin.Left, aktPosY + retVal,
                                margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                            nowSize = g.MeasureString(temp1, normalFontEinzel,
                                rect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                            if (linesPrinted > 0 &&
                                temp1.Length == charactersPrinted &&
                                rect1.Height > 0)
                            {
                                //vollständig im übergebenen rect gedruckt
                                rect1.Height = nowSize.Height ;
                                retVal = retVal + (int)rect1.Height + 2;
                                g.DrawString(temp1, normalFontEinzel,
                                    Brushes.Black, rect1, strFormat);
                                retVal = retVal + (int)rect1.Height + 2;
                                restZahlungZusatz = "";
                            }
                            else
                            {
                                restZahlungZusatz = temp1;
                                return retVal;
                            }
                        }
                        #endregion Zahlung
                        #region Versand
                        // The shipping line follows the same whole-or-nothing rule and doubled
                        // advance as the payment line.
                        if (artikel.versandZusatz.Length > 0)
                        {
                            temp1 = "Ergänzende Versandbedingungen: " + artikel.versandZusatz;
                            strFormat = null;
                            strFormat = new StringFormat();
                            strFormat.Alignment = StringAlignment.Near;
                            strFormat.Trimming = StringTrimming.Word;
                            rect1 = new RectangleF(
                                margin.Left, aktPosY + retVal,
                                margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                            nowSize = g.MeasureString(temp1, normalFontEinzel,
                                rect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                            if (linesPrinted > 0 &&
                                temp1.Length == charactersPrinted &&
                                rect1.Height > 0)
                            {
                                //vollständig im übergebenen rect gedruckt
                                rect1.Height = nowSize.Height;
                                retVal = retVal + (int)rect1.Height + 2;
                                g.DrawString(temp1, normalFontEinzel,
                                    Brushes.Black, rect1, strFormat);
                                retVal = retVal + (int)rect1.Height + 2;
                            }
                            else
                            {
                                restVersandZusatz = temp1;
                                return retVal;
                            }
                        }
                        #endregion
                        #region Bild
                        //3 Bild
                        if (artikel.bildListe.bildListe.Count > 0)
                        {
                            // With two images the taller fitted box decides whether they fit,
                            // since both are drawn side by side at the same Y.
                            if (artikel.bildListe.bildListe.Count > 1)
                            {
                                //2 Bilder
                                if (bildRect1.Height > bildRect2.Height)
                                    rect1 = bildRect1;
                                else
                                    rect1 = bildRect2;
                            }
                            else
                            {
                                //1 Bild
                                rect1 = bildRect1;
                            }
                            // The images are drawn only if the taller box fits above the footer;
                            // rect1.Height > 0 skips boxes that calc never sized.
                            if (rect1.Height <=
                                margin.Height - aktPosY - retVal - fussZeilenHeigh &&
                                rect1.Height > 0)
                            {
                                //Bild ohne Beschränkung druckbar
                                bild1 = (DatArtikelBild)artikel.bildListe.bildListe[0];
                                // Only Y is moved to the current position; X and size are kept
                                // from calc, so the second image stays to the right of the first.
                                bildRect1.Y = aktPosY + retVal;
                                image = passImageToRect(ref bild1.image, ref bildRect1);
                                g.DrawImage(image, bildRect1);
                                image = null;
                                System.GC.Collect();                    //Speicher wichtig
                                System.GC.WaitForPendingFinalizers();   //Speicher wichtig
                                if (artikel.bildListe.bildListe.Count > 1)
                                {
                                    bild1 = (DatArtikelBild)artikel.bildListe.bildListe[1];
                                    bildRect2.Y = aktPosY + retVal;
                                    image = passImageToRect(ref bild1.image, ref bildRect2);
                                    g.DrawImage(image, bildRect2);
                                    image = null;
                                    System.GC.Collect();                    //Speicher wichtig
                                    System.GC.WaitForPendingFinalizers();   //Speicher wichtig
                                }
                                restBilderZuDrucken = 0;
                            }
                            else
                            {
                                // The images did not fit; the flag makes the completion check
                                // fail, and the Rest method tries them again.
                                restBilderZuDrucken = 1;
                            }
                        }
                        else
                        {
                            // Without images there is nothing left to draw.
                            restBilderZuDrucken = 0;
                        }
                        #endregion //Bild
                    }
                }

            }
            catch (Exception expt)
            {
                
                // Errors are recorded and shown like in calc; the height reached until then is
                // returned.
                setUserError("Fehler beim Drucken");
                addInternErrorText(expt.Message);
                MessageBox.Show("Fehler beim Drucken\r\n" + expt.Message,
                Application.ProductName,
                MessageBoxButtons.OK,
                MessageBoxIcon.Hand);
            }
            return retVal;
        }

        /// <summary>
        /// druckt in das uebergebene Graficsobjekt den Rest eines Artikel
        /// </summary>
        /// <param name="g">Graficsobjekt</param>
        /// <param name="margin">Ausdruck-Rahmen</param>
        /// <param name="aktPosY">aktuelle Höhe des Ausdruckes</param>
        /// <param name="fussZeilenHeigh">Höhe einer Fußzeile 
        /// wenn print innerhalb einer Hauptroutine-Kopf oder Fuss oder Body</param>
        /// <returns>Gesamthöhe für diesen Tei</returns>        
        public int printArtikelRestForEinzel(
            Graphics g,
            Rectangle margin,
            int aktPosY,
            int fussZeilenHeigh)

        {
            // Continues a single-page article on a new page. The first non-empty rest field
            // decides where it resumes: description, then user-field text, price, payment,
            // shipping and finally images. From there the later blocks follow in the same order
            // and under the same fit rules as printArtikelForEinzel.
            int retVal = 0;
            int tempNr = 0;
            StringFormat strFormat = null;
            DatArtikelBild bild1 = null;
            Image image = null;
            SizeF nowSize;
            int charactersPrinted;
            int linesPrinted;
            RectangleF rect1;
            string temp1 = "";
            try
            {
                strFormat = new StringFormat();
                strFormat.Alignment = StringAlignment.Near;
                strFormat.Trimming = StringTrimming.Word;
                // Resume inside the description.
                if (restBeschreibungZustand.Length > 0)
                {
                    //Beschreibung Rest
                    temp1 = restBeschreibungZustand;
                    rect1 = new RectangleF(
                        margin.Left, aktPosY + retVal,
                        margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                    nowSize = g.MeasureString(temp1, normalFontListe,
                        rect1.Size, strFormat,
                        out charactersPrinted, out linesPrinted);
                    // The box takes the measured height, and retVal advances by it plus 2 even
                    // when no line fits.
                    rect1.Height = nowSize.Height;
                    retVal = retVal + (int)rect1.Height + 2;
                    if (linesPrinted > 0)
                    {
                        g.DrawString(temp1, normalFontListe,
                            Brushes.Black, rect1, strFormat);
                        // The remainder still does not fit completely; it is shortened again and
                        // all later blocks wait for the next call.
                        if (temp1.Length > charactersPrinted)
                        {
                            //text noch nicht fertig
                            restBeschreibungZustand = temp1.Substring(charactersPrinted, temp1.Length - charactersPrinted);
                            restBeschreibungZustand = restBeschreibungZustand.Trim();
                        }
                        else
                        {
                            #region Beschreibung fertig
                            // Description finished on this page; the remaining blocks follow
                            // below.
                            restBeschreibungZustand = "";
                            #region Zusatz
                            // The user-field text is drawn only as a whole and is deferred
                            // otherwise.
                            if (zusatz.Length > 0)
                            {
                                temp1 = zusatz;
                                strFormat = null;
                                strFormat = new StringFormat();
                                strFormat.Alignment = StringAlignment.Near;
                                strFormat.Trimming = StringTrimming.Word;
                                rect1 = new RectangleF(
                                    margin.Left, aktPosY + retVal,
                                    margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                                nowSize = g.MeasureString(temp1, smallFont,
                                    rect1.Size, strFormat,
                                    out charactersPrinted, out linesPrinted);
                                if (linesPrinted > 0 &&
                                    temp1.Length == charactersPrinted &&
                                    rect1.Height > 0)
                                {
                                    //vollständig im übergebenen rect gedruckt
                                    rect1.Height = nowSize.Height;
                                    retVal = retVal + (int)rect1.Height + 2;
                                    g.DrawString(temp1, smallFont,
                                        Brushes.Black, rect1, strFormat);
                                    restZusatz = "";
                                }
                                else
                                {
                                    restZusatz = temp1;
                                    return retVal;
                                }
                            }
                            #endregion Zusatz
                            #region Preis
                            // The price block is drawn right-aligned and only as a whole, with the
                            // order number beside it at the same Y.
                            temp1 = preisStr;
                            strFormat = null;
                            strFormat = new StringFormat();
                            strFormat.Alignment = StringAlignment.Far;
                            strFormat.Trimming = StringTrimming.Word;
                            rect1 = new RectangleF(
                                margin.Left, aktPosY + retVal,
                                margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                            nowSize = g.MeasureString(temp1, normalFontEinzel,
                                rect1.Size, strFormat,
                                out charactersPrinted, out linesPrinted);
                            if (linesPrinted > 0 &&
                                temp1.Length == charactersPrinted &&
                                rect1.Height > 0)
                            {
                                //vollständig im übergebenen rect gedruckt
                                rect1.Height = nowSize.Height;
                                // tempNr keeps the price block's top for the left-aligned order
                                // number, which adds no height of its own.
                                tempNr = retVal;
                                retVal = retVal + (int)rect1.Height + 2;
                                g.DrawString(temp1, normalFontEinzel,
                                    Brushes.Black, rect1, strFormat);
                                //mit LagerNr
                                temp1 = bestellNr;
                                strFormat = null;
                                strFormat = new StringFormat();
                                strFormat.Alignment = StringAlignment.Near;
                                strFormat.Trimming = StringTrimming.Word;
                                rect1 = new RectangleF(
                                    margin.Left, aktPosY + tempNr,
                                    margin.Width, margin.Height - aktPosY - tempNr - fussZeilenHeigh);
                                nowSize = g.MeasureString(temp1, normalFontEinzel,
                                    rect1.Size, strFormat,
                                    out charactersPrinted, out linesPrinted);
                                rect1.Height = nowSize.Height;
                                g.DrawString(temp1, normalFontEinzel,
                                    Brushes.Black, rect1, strFormat);

                                restLagerNrPreis = "";
                            }
                            else
                            {
                                restLagerNrPreis = preisStr;
                                return retVal;
                            }
                            #endregion Preis
                            #region Zahlung
                            // The payment line is drawn as a whole, with the doubled advance after
                            // it.
                            if (artikel.zahlungZusatz.Length > 0)
                            {
                                temp1 = "Ergänzende Zahlungsbedingungen: " + artikel.zahlungZusatz;
                                strFormat = null;
                                strFormat = new StringFormat();
                                strFormat.Alignment = StringAlignment.Near;
                                strFormat.Trimming = StringTrimming.Word;
                                rect1 = new RectangleF(
                                    margin.Left, aktPosY + retVal,
                                    margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                                nowSize = g.MeasureString(temp1, normalFontEinzel,
                                    rect1.Size, strFormat,
                                    out charactersPrinted, out linesPrinted);
                                if (linesPrinted > 0 &&
                                    temp1.Length == charactersPrinted &&
                                    rect1.Height > 0)
                                {
                                    //vollständig im übergebenen rect gedruckt
                                    rect1.Height = nowSize.Height;
                                    retVal = retVal + (int)rect1.Height + 2;
                                    g.DrawString(temp1, normalFontEinzel,
                                        Brushes.Black, rect1, strFormat);
                                    retVal = retVal + (int)rect1.Height + 2;
                                    restZahlungZusatz = "";
                                }
                                else
                                {
                                    restZahlungZusatz = temp1;
                                    return retVal;
                                }
                            }
                            #endregion Zahlung
                            #region Versand
                            // The shipping line is drawn as a whole, with the doubled advance
                            // after it.
                            if (artikel.versandZusatz.Length > 0)
                            {
                                temp1 = "Ergänzende Versandbedingungen: " + artikel.versandZusatz;
                                strFormat = null;
                                strFormat = new StringFormat();
                                strFormat.Alignment = StringAlignment.Near;
                                strFormat.Trimming = StringTrimming.Word;
                                rect1 = new RectangleF(
                                    margin.Left, aktPosY + retVal,
                                    margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                                nowSize = g.MeasureString(temp1, normalFontEinzel,
                                    rect1.Size, strFormat,
                                    out charactersPrinted, out linesPrinted);
                                if (linesPrinted > 0 &&
                                    temp1.Length == charactersPrinted &&
                                    rect1.Height > 0)
                                {
                                    //vollständig im übergebenen rect gedruckt
                                    rect1.Height = nowSize.Height;
                                    retVal = retVal + (int)rect1.Height + 2;
                                    g.DrawString(temp1, normalFontEinzel,
                                        Brushes.Black, rect1, strFormat);
                                    retVal = retVal + (int)rect1.Height + 2;
                                }
                                else
                                {
                                    restVersandZusatz = temp1;
                                    return retVal;
                                }
                            }
                            #endregion Versand
                            #region Bild
                            //3 Bild
                            if (artikel.bildListe.bildListe.Count > 0)
                            {
                                // As in the first pass, the taller of the two image boxes decides
                                // the fit.
                                if (artikel.bildListe.bildListe.Count > 1)
                                {
                                    //mit 2 Bildern
                                    if (bildRect1.Height > bildRect2.Height)
                                        rect1 = bildRect1;
                                    else
                                        rect1 = bildRect2;
                                }
                                else
                                {
                                    //mit 1 Bild
                                    rect1 = bildRect1;
                                }
                                // The images need the full fitted height above the footer;
                                // otherwise only the flag is set.
                                if (rect1.Height <=
                                    margin.Height - aktPosY - retVal - fussZeilenHeigh &&
                                    rect1.Height > 0)
                                {
                                    //Bild ohne Beschränkung druckbar
                                    bild1 = (DatArtikelBild)artikel.bildListe.bildListe[0];
                                    // The images move to the current Y on this page and keep their
                                    // X and size from calc.
                                    bildRect1.Y = aktPosY + retVal;
                                    image = passImageToRect(ref bild1.image, ref bildRect1);
                                    g.DrawImage(image, bildRect1);
                                    image = null;
                                    System.GC.Collect();                    //Speicher wichtig
                                    System.GC.WaitForPendingFinalizers();   //Speicher wichtig
                                    if (artikel.bildListe.bildListe.Count > 1)
                                    {
                                        bild1 = (DatArtikelBild)artikel.bildListe.bildListe[1];
                                        bildRect2.Y = aktPosY + retVal;
                                        image = passImageToRect(ref bild1.image, ref bildRect2);
                                        g.DrawImage(image, bildRect2);
                                        image = null;
                                        System.GC.Collect();                    //Speicher wichtig
                                        System.GC.WaitForPendingFinalizers();   //Speicher wichtig
                                    }
                                    restBilderZuDrucken = 0;
                                }
                                else
                                {
                                    // The images are left for a later call.
                                    restBilderZuDrucken = 1;
                                }
                            }
                            else
                            {
                                restBilderZuDrucken = 0;
                            }
                            #endregion //Bild
                            #endregion Beschreibung fertig
                        }
                    }
                }
                else
                if (restZusatz.Length > 0)
                {
                    //Text Zusatz
                    #region Zusatz
                    temp1 = restZusatz;
                    // Resume with the deferred user-field text, which holds the complete zusatz.
                    strFormat = null;
                    strFormat = new StringFormat();
                    strFormat.Alignment = StringAlignment.Near;
                    strFormat.Trimming = StringTrimming.Word;
                    rect1 = new RectangleF(
                        margin.Left, aktPosY + retVal,
                        margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                    nowSize = g.MeasureString(temp1, smallFont,
                        rect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                    // Still whole-or-nothing: if it does not fit again, it stays pending and
                    // nothing below it is drawn.
                    if (linesPrinted > 0 &&
                        temp1.Length == charactersPrinted &&
                        rect1.Height > 0)
                    {
                        //vollständig im übergebenen rect gedruckt
                        rect1.Height = nowSize.Height;
                        retVal = retVal + (int)rect1.Height + 2;
                        g.DrawString(temp1, smallFont,
                            Brushes.Black, rect1, strFormat);
                        restZusatz = "";
                    }
                    else
                    {
                        restZusatz = temp1;
                        return retVal;
                    }
                    #endregion Zusatz
                    #region Preis
                    // After the user-field text, the price block with the order number follows as
                    // a whole.
                    temp1 = preisStr;
                    strFormat = null;
                    strFormat = new StringFormat();
                    strFormat.Alignment = StringAlignment.Far;
                    strFormat.Trimming = StringTrimming.Word;
                    rect1 = new RectangleF(
                        margin.Left, aktPosY + retVal,
                        margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                    nowSize = g.MeasureString(temp1, normalFontEinzel,
                        rect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                    if (linesPrinted > 0 &&
                        temp1.Length == charactersPrinted &&
                        rect1.Height > 0)
                    {
                        //vollständig im übergebenen rect gedruckt
                        rect1.Height = nowSize.Height;
                        // tempNr keeps the price block's top for the order number beside it.
                        tempNr = retVal;
                        retVal = retVal + (int)rect1.Height + 2;
                        g.DrawString(temp1, normalFontEinzel,
                            Brushes.Black, rect1, strFormat);
                        //Bst. Nr
                        temp1 = bestellNr;
                        strFormat = null;
                        strFormat = new StringFormat();
                        strFormat.Alignment = StringAlignment.Near;
                        strFormat.Trimming = StringTrimming.Word;
                        rect1 = new RectangleF(
                            margin.Left, aktPosY + tempNr,
                            margin.Width, margin.Height - aktPosY - tempNr - fussZeilenHeigh);
                        nowSize = g.MeasureString(temp1, normalFontEinzel,
                            rect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                        rect1.Height = nowSize.Height;
                        g.DrawString(temp1, normalFontEinzel,
                            Brushes.Black, rect1, strFormat);

                        restLagerNrPreis = "";
                    }
                    else
                    {
                        restLagerNrPreis = preisStr;
                        return retVal;
                    }
                    #endregion Preis
                    #region Zahlung
                    // The payment line is drawn as a whole, with the doubled advance.
                    if (artikel.zahlungZusatz.Length > 0)
                    {
                        temp1 = "Ergänzende Zahlungsbedingungen: " + artikel.zahlungZusatz;
                        strFormat = null;
                        strFormat = new StringFormat();
                        strFormat.Alignment = StringAlignment.Near;
                        strFormat.Trimming = StringTrimming.Word;
                        rect1 = new RectangleF(
                            margin.Left, aktPosY + retVal,
                            margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                        nowSize = g.MeasureString(temp1, normalFontEinzel,
                            rect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                        if (linesPrinted > 0 &&
                            temp1.Length == charactersPrinted &&
                            rect1.Height > 0)
                        {
                            //vollständig im übergebenen rect gedruckt
                            rect1.Height = nowSize.Height;
                            retVal = retVal + (int)rect1.Height + 2;
                            g.DrawString(temp1, normalFontEinzel,
                                Brushes.Black, rect1, strFormat);
                            retVal = retVal + (int)rect1.Height + 2;
                            restZahlungZusatz = "";
                        }
                        else
                        {
                            restZahlungZusatz = temp1;
                            return retVal;
                        }
                    }
                    #endregion Zahlung
                    #region Versand
                    // The shipping line is drawn as a whole, with the doubled advance.
                    if (artikel.versandZusatz.Length > 0)
                    {
                        temp1 = "Ergänzende Versandbedingungen: " + artikel.versandZusatz;
                        strFormat = null;
                        strFormat = new StringFormat();
                        strFormat.Alignment = StringAlignment.Near;
                        strFormat.Trimming = StringTrimming.Word;
                        rect1 = new RectangleF(
                            margin.Left, aktPosY + retVal,
                            margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                        nowSize = g.MeasureString(temp1, normalFontEinzel,
                            rect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                        if (linesPrinted > 0 &&
                            temp1.Length == charactersPrinted &&
                            rect1.Height > 0)
                        {
                            //vollständig im übergebenen rect gedruckt
                            rect1.Height = nowSize.Height;
                            retVal = retVal + (int)rect1.Height + 2;
                            g.DrawString(temp1, normalFontEinzel,
                                Brushes.Black, rect1, strFormat);
                            retVal = retVal + (int)rect1.Height + 2;
                            restVersandZusatz = "";
                        }
                        else
                        {
                            restVersandZusatz = temp1;
                            return retVal;
                        }
                    }
                    #endregion Versand
                    #region Bild
                    //3 Bild
                    if (artikel.bildListe.bildListe.Count > 0)
                    {
                        // The taller of the two image boxes decides the fit.
                        if (artikel.bildListe.bildListe.Count > 1)
                        {
                            //mit 2 Bildern
                            if (bildRect1.Height > bildRect2.Height)
                                rect1 = bildRect1;
                            else
                                rect1 = bildRect2;
                        }
                        else
                        {
                            //mit 1 Bild
                            rect1 = bildRect1;
                        }
                        // The images are drawn only when the taller box fits above the footer.
                        if (rect1.Height <= margin.Height - aktPosY - retVal - fussZeilenHeigh
                            && rect1.Height > 0)
                        {
                            //Bild ohne Beschränkung druckbar
                            bild1 = (DatArtikelBild)artikel.bildListe.bildListe[0];
                            // The images take the current Y and keep X and size from calc.
                            bildRect1.Y = aktPosY + retVal;
                            image = passImageToRect(ref bild1.image, ref bildRect1);
                            g.DrawImage(image, bildRect1);
                            image = null;
                            System.GC.Collect();                    //Speicher wichtig
                            System.GC.WaitForPendingFinalizers();   //Speicher wichtig
                            if (artikel.bildListe.bildListe.Count > 1)
                            {
                                bild1 = (DatArtikelBild)artikel.bildListe.bildListe[1];
                                bildRect2.Y = aktPosY + retVal;
                                image = passImageToRect(ref bild1.image, ref bildRect2);
                                g.DrawImage(image, bildRect2);
                                image = null;
                                System.GC.Collect();                    //Speicher wichtig
                                System.GC.WaitForPendingFinalizers();   //Speicher wichtig
                            }
                            restBilderZuDrucken = 0;
                        }
                        else
                        {
                            restBilderZuDrucken = 1;
                        }
                    }
                    #endregion //Bild
                }
                else
                    if (restLagerNrPreis.Length > 0)
                {
                    #region Preis Rest
                    // The full preisStr is printed; restLagerNrPreis only marks that it is still
                    // pending.
                    temp1 = preisStr;
                    strFormat = null;
                    strFormat = new StringFormat();
                    strFormat.Alignment = StringAlignment.Far;
                    strFormat.Trimming = StringTrimming.Word;
                    rect1 = new RectangleF(
                        margin.Left, aktPosY + retVal,
                        margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                    nowSize = g.MeasureString(temp1, normalFontEinzel,
                        rect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                    if (linesPrinted > 0 &&
                        temp1.Length == charactersPrinted &&
                        rect1.Height > 0)
                    {
                        //vollständig im übergebenen rect gedruckt
                        rect1.Height = nowSize.Height;
                        // tempNr keeps the price block's top so the order number lines up with it.
                        tempNr = retVal;
                        retVal = retVal + (int)rect1.Height + 2;
                        g.DrawString(temp1, normalFontEinzel,
                            Brushes.Black, rect1, strFormat);
                        //Bst. Nr
                        temp1 = bestellNr;
                        strFormat = null;
                        strFormat = new StringFormat();
                        strFormat.Alignment = StringAlignment.Near;
                        strFormat.Trimming = StringTrimming.Word;
                        rect1 = new RectangleF(
                            margin.Left, aktPosY + tempNr,
                            margin.Width, margin.Height - aktPosY - tempNr - fussZeilenHeigh);
                        nowSize = g.MeasureString(temp1, normalFontEinzel,
                            rect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                        rect1.Height = nowSize.Height;
                        g.DrawString(temp1, normalFontEinzel,
                            Brushes.Black, rect1, strFormat);
                        restLagerNrPreis = "";
                    }
                    else
                    {
                        restLagerNrPreis = preisStr;
                        return retVal;
                    }
                    #endregion Preis Rest
                    #region Zahlung
                    // The payment line is drawn as a whole, with the doubled advance.
                    if (artikel.zahlungZusatz.Length > 0)
                    {
                        temp1 = "Ergänzende Zahlungsbedingungen: " + artikel.zahlungZusatz;
                        strFormat = null;
                        strFormat = new StringFormat();
                        strFormat.Alignment = StringAlignment.Near;
                        strFormat.Trimming = StringTrimming.Word;
                        rect1 = new RectangleF(
                            margin.Left, aktPosY + retVal,
                            margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                        nowSize = g.MeasureString(temp1, normalFontEinzel,
                            rect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                        if (linesPrinted > 0 &&
                            temp1.Length == charactersPrinted &&
                            rect1.Height > 0)
                        {
                            //vollständig im übergebenen rect gedruckt
                            rect1.Height = nowSize.Height;
                            retVal = retVal + (int)rect1.Height + 2;
                            g.DrawString(temp1, normalFontEinzel,
                                Brushes.Black, rect1, strFormat);
                            retVal = retVal + (int)rect1.Height + 2;
                            restZahlungZusatz = "";
                        }
                        else
                        {
                            restZahlungZusatz = temp1;
                            return retVal;
                        }
                    }
                    #endregion Zahlung
                    #region Versand
                    // The shipping line is drawn as a whole, with the doubled advance.
                    if (artikel.versandZusatz.Length > 0)
                    {
                        temp1 = "Ergänzende Versandbedingungen: " + artikel.versandZusatz;
                        strFormat = null;
                        strFormat = new StringFormat();
                        strFormat.Alignment = StringAlignment.Near;
                        strFormat.Trimming = StringTrimming.Word;
                        rect1 = new RectangleF(
                            margin.Left, aktPosY + retVal,
                            margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                        nowSize = g.MeasureString(temp1, normalFontEinzel,
                            rect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                        if (linesPrinted > 0 &&
                            temp1.Length == charactersPrinted &&
                            rect1.Height > 0)
                        {
                            //vollständig im übergebenen rect gedruckt
                            rect1.Height = nowSize.Height;
                            retVal = retVal + (int)rect1.Height + 2;
                            g.DrawString(temp1, normalFontEinzel,
                                Brushes.Black, rect1, strFormat);
                            retVal = retVal + (int)rect1.Height + 2;
                            restVersandZusatz = "";
                        }
                        else
                        {
                            restVersandZusatz = temp1;
                            return retVal;
                        }
                    }
                    #endregion Versand
                    #region Bild
                    //3 Bild
                    if (artikel.bildListe.bildListe.Count > 0)
                    {
                        // The taller of the two image boxes decides the fit.
                        if (artikel.bildListe.bildListe.Count > 1)
                        {
                            //mit 2 Bildern
                            if (bildRect1.Height > bildRect2.Height)
                                rect1 = bildRect1;
                            else
                                rect1 = bildRect2;
                        }
                        else
                        {
                            //mit 1 Bild
                            rect1 = bildRect1;
                        }
                        // The images are drawn only when the taller box fits above the footer.
                        if (rect1.Height <= margin.Height - aktPosY - retVal - fussZeilenHeigh &&
                            rect1.Height > 0)
                        {
                            //Bild ohne Beschränkung druckbar
                            bild1 = (DatArtikelBild)artikel.bildListe.bildListe[0];
                            // The images take the current Y and keep X and size from calc.
                            bildRect1.Y = aktPosY + retVal;
                            image = passImageToRect(ref bild1.image, ref bildRect1);
                            g.DrawImage(image, bildRect1);
                            image = null;
                            System.GC.Collect();                    //Speicher wichtig
                            System.GC.WaitForPendingFinalizers();   //Speicher wichtig
                            if (artikel.bildListe.bildListe.Count > 1)
                            {
                                bild1 = (DatArtikelBild)artikel.bildListe.bildListe[1];
                                bildRect2.Y = aktPosY + retVal;
                                image = passImageToRect(ref bild1.image, ref bildRect2);
                                g.DrawImage(image, bildRect2);
                                image = null;
                                System.GC.Collect();                    //Speicher wichtig
                                System.GC.WaitForPendingFinalizers();   //Speicher wichtig
                            }
                            restBilderZuDrucken = 0;
                        }
                        else
                        {
                            restBilderZuDrucken = 1;
                        }
                    }
                    #endregion //Bild
                }
                else
                    if (restZahlungZusatz.Length > 0)
                {
                    #region Zahlung
                    // The stored remainder already includes the "Ergänzende Zahlungsbedingungen:"
                    // label, so it is printed as stored.
                    temp1 = restZahlungZusatz;
                    strFormat = null;
                    strFormat = new StringFormat();
                    strFormat.Alignment = StringAlignment.Near;
                    strFormat.Trimming = StringTrimming.Word;
                    rect1 = new RectangleF(
                        margin.Left, aktPosY + retVal,
                        margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                    nowSize = g.MeasureString(temp1, normalFontEinzel,
                        rect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                    // The payment line is drawn only as a whole and is deferred again otherwise.
                    if (linesPrinted > 0 &&
                        temp1.Length == charactersPrinted &&
                        rect1.Height > 0)
                    {
                        //vollständig im übergebenen rect gedruckt
                        rect1.Height = nowSize.Height;
                        retVal = retVal + (int)rect1.Height + 2;
                        g.DrawString(temp1, normalFontEinzel,
                            Brushes.Black, rect1, strFormat);
                        // The second advance leaves a band as tall as the line after it.
                        retVal = retVal + (int)rect1.Height + 2;
                        restZahlungZusatz = "";
                    }
                    else
                    {
                        restZahlungZusatz = temp1;
                        return retVal;
                    }
                    #endregion Zahlung
                    #region Versand
                    // The shipping line follows, built fresh from the article with its label.
                    if (artikel.versandZusatz.Length > 0)
                    {
                        temp1 = "Ergänzende Versandbedingungen: " + artikel.versandZusatz;
                        strFormat = null;
                        strFormat = new StringFormat();
                        strFormat.Alignment = StringAlignment.Near;
                        strFormat.Trimming = StringTrimming.Word;
                        rect1 = new RectangleF(
                            margin.Left, aktPosY + retVal,
                            margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                        nowSize = g.MeasureString(temp1, normalFontEinzel,
                            rect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                        if (linesPrinted > 0 &&
                            temp1.Length == charactersPrinted &&
                            rect1.Height > 0)
                        {
                            //vollständig im übergebenen rect gedruckt
                            rect1.Height = nowSize.Height;
                            retVal = retVal + (int)rect1.Height + 2;
                            g.DrawString(temp1, normalFontEinzel,
                                Brushes.Black, rect1, strFormat);
                            retVal = retVal + (int)rect1.Height + 2;
                            restVersandZusatz = "";
                        }
                        else
                        {
                            restVersandZusatz = temp1;
                            return retVal;
                        }
                    }
                    #endregion Versand
                    #region Bild
                    //3 Bild
                    if (artikel.bildListe.bildListe.Count > 0)
                    {
                        // The taller of the two image boxes decides the fit.
                        if (artikel.bildListe.bildListe.Count > 1)
                        {
                            //mit 2 Bildern
                            if (bildRect1.Height > bildRect2.Height)
                                rect1 = bildRect1;
                            else
                                rect1 = bildRect2;
                        }
                        else
                        {
                            //mit 1 Bild
                            rect1 = bildRect1;
                        }
                        // The images are drawn only when the taller box fits above the footer.
                        if (rect1.Height <= margin.Height - aktPosY - retVal - fussZeilenHeigh &&
                            rect1.Height > 0)
                        {
                            //Bild ohne Beschränkung druckbar
                            bild1 = (DatArtikelBild)artikel.bildListe.bildListe[0];
                            // The images take the current Y and keep X and size from calc.
                            bildRect1.Y = aktPosY + retVal;
                            image = passImageToRect(ref bild1.image, ref bildRect1);
                            g.DrawImage(image, bildRect1);
                            image = null;
                            System.GC.Collect();                    //Speicher wichtig
                            System.GC.WaitForPendingFinalizers();   //Speicher wichtig
                            if (artikel.bildListe.bildListe.Count > 1)
                            {
                                bild1 = (DatArtikelBild)artikel.bildListe.bildListe[1];
                                bildRect2.Y = aktPosY + retVal;
                                image = passImageToRect(ref bild1.image, ref bildRect2);
                                g.DrawImage(image, bildRect2);
                                image = null;
                                System.GC.Collect();                    //Speicher wichtig
                                System.GC.WaitForPendingFinalizers();   //Speicher wichtig
                            }
                            restBilderZuDrucken = 0;
                        }
                        else
                        {
                            restBilderZuDrucken = 1;
                        }
                    }
                    #endregion //Bild
                }
                else
                    if (restVersandZusatz.Length > 0)
                {
                    #region Versand
                    // The stored remainder already includes its label and is printed as stored.
                    temp1 = restVersandZusatz;
                    strFormat = null;
                    strFormat = new StringFormat();
                    strFormat.Alignment = StringAlignment.Near;
                    strFormat.Trimming = StringTrimming.Word;
                    rect1 = new RectangleF(
                        margin.Left, aktPosY + retVal,
                        margin.Width, margin.Height - aktPosY - retVal - fussZeilenHeigh);
                    nowSize = g.MeasureString(temp1, normalFontEinzel,
                        rect1.Size, strFormat, out charactersPrinted, out linesPrinted);
                    // The shipping line is drawn only as a whole and is deferred again otherwise.
                    if (linesPrinted > 0 &&
                        temp1.Length == charactersPrinted &&
                        rect1.Height > 0)
                    {
                        //vollständig im übergebenen rect gedruckt
                        rect1.Height = nowSize.Height;
                        retVal = retVal + (int)rect1.Height + 2;
                        g.DrawString(temp1, normalFontEinzel,
                            Brushes.Black, rect1, strFormat);
                        // The second advance leaves a band as tall as the line after it.
                        retVal = retVal + (int)rect1.Height + 2;
                        restVersandZusatz = "";
                    }
                    else
                    {
                        restVersandZusatz = temp1;
                        return retVal;
                    }
                    #endregion Versand
                    #region Bild
                    //3 Bild
                    if (artikel.bildListe.bildListe.Count > 0)
                    {
                        // The taller of the two image boxes decides the fit.
                        if (artikel.bildListe.bildListe.Count > 1)
                        {
                            //mit 2 Bildern
                            if (bildRect1.Height > bildRect2.Height)
                                rect1 = bildRect1;
                            else
                                rect1 = bildRect2;
                        }
                        else
                        {
                            //mit 1 Bild
                            rect1 = bildRect1;
                        }
                        // The images are drawn only when the taller box fits above the footer.
                        if (rect1.Height <= margin.Height - aktPosY - retVal - fussZeilenHeigh &&
                            rect1.Height > 0)
                        {
                            //Bild ohne Beschränkung druckbar
                            bild1 = (DatArtikelBild)artikel.bildListe.bildListe[0];
                            // The images take the current Y and keep X and size from calc.
                            bildRect1.Y = aktPosY + retVal;
                            image = passImageToRect(ref bild1.image, ref bildRect1);
                            g.DrawImage(image, bildRect1);
                            image = null;
                            System.GC.Collect();                    //Speicher wichtig
                            System.GC.WaitForPendingFinalizers();   //Speicher wichtig
                            if (artikel.bildListe.bildListe.Count > 1)
                            {
                                bild1 = (DatArtikelBild)artikel.bildListe.bildListe[1];
                                bildRect2.Y = aktPosY + retVal;
                                image = passImageToRect(ref bild1.image, ref bildRect2);
                                g.DrawImage(image, bildRect2);
                                image = null;
                                System.GC.Collect();                    //Speicher wichtig
                                System.GC.WaitForPendingFinalizers();   //Speicher wichtig
                            }
                            restBilderZuDrucken = 0;
                        }
                        else
                        {
                            restBilderZuDrucken = 1;
                        }
                    }
                    #endregion //Bild
                }
                else
                    if (restBilderZuDrucken > 0)
                {
                    #region Bild
                    //3 Bild
                    if (artikel.bildListe.bildListe.Count > 0)
                    {
                        // The taller of the two image boxes decides the fit.
                        if (artikel.bildListe.bildListe.Count > 1)
                        {
                            //mit 2 Bildern
                            if (bildRect1.Height > bildRect2.Height)
                                rect1 = bildRect1;
                            else
                                rect1 = bildRect2;
                        }
                        else
                        {
                            //mit 1 Bild
                            rect1 = bildRect1;
                        }
                        // On a fresh page retVal is 0, so the available height is margin.Height -
                        // aktPosY - fussZeilenHeigh.
                        if (rect1.Height <= margin.Height - aktPosY - retVal - fussZeilenHeigh &&
                            rect1.Height > 0)
                        {
                            //Bild ohne Beschränkung druckbar
                            bild1 = (DatArtikelBild)artikel.bildListe.bildListe[0];
                            // The images take the current Y and keep X and size from calc.
                            bildRect1.Y = aktPosY + retVal;
                            image = passImageToRect(ref bild1.image, ref bildRect1);
                            g.DrawImage(image, bildRect1);
                            image = null;
                            System.GC.Collect();                    //Speicher wichtig
                            System.GC.WaitForPendingFinalizers();   //Speicher wichtig
                            if (artikel.bildListe.bildListe.Count > 1)
                            {
                                bild1 = (DatArtikelBild)artikel.bildListe.bildListe[1];
                                bildRect2.Y = aktPosY + retVal;
                                image = passImageToRect(ref bild1.image, ref bildRect2);
                                g.DrawImage(image, bildRect2);
                                image = null;
                                System.GC.Collect();                    //Speicher wichtig
                                System.GC.WaitForPendingFinalizers();   //Speicher wichtig
                            }
                            // Clearing the flag marks the article as complete for
                            // getIsArtikelFertigForEinzel, provided no other rest field is set.
                            restBilderZuDrucken = 0;
                        }
                        else
                        {
                            // The images still do not fit, so the flag stays at 1.
                            restBilderZuDrucken = 1;
                        }
                    }
                    #endregion //Bild
                }
            }
            catch (Exception expt)
            {
                
                // Errors are recorded and shown; the height reached on this page is returned.
                setUserError("Fehler beim Drucken");
                addInternErrorText(expt.Message);
                MessageBox.Show("Fehler beim Drucken\r\n" + expt.Message,
                Application.ProductName,
                MessageBoxButtons.OK,
                MessageBoxIcon.Hand);
            }
            // The returned height is the vertical space this call used below aktPosY.
            return retVal;
        }
    }
}
