namespace RallaTro
{
	/// <summary>
	/// Art einer Webabgleich-Aufgabe; alle Bild-Aufgaben stehen hinter den Artikel-Aufgaben
	/// </summary>
	public enum web_abgleich_art
	{
		web_abgleich_art_none,
		web_abgleich_art_artikelAdd,
		web_abgleich_art_artikelChange,
		web_abgleich_art_artikelDelete,
		web_abgleich_art_artikelGet,
		web_abgleich_art_artikelLokalDelete,
		/// <summary>
		/// Insert new Artikel kinds above this line so that every Bild value stays after all
		/// Artikel values.
		/// </summary>
		web_abgleich_art_bildAdd,
		web_abgleich_art_bildChange,
		web_abgleich_art_bildDelete,
		web_abgleich_art_bildGet
	}
}
