using System;
using System.Collections;
using System.Windows.Forms;

namespace RallaTro
{
	/// <summary>
	/// Sortiert die Artikelliste nach einer Spalte; Zahlen und Preise nach ihrem Wert
	/// </summary>
	public class ArtikelListViewItemComparer : IComparer
	{
		private int column;
		private SortOrder order;

		public ArtikelListViewItemComparer(int column, SortOrder order)
		{
			this.column = column;
			this.order = order;
		}

		public int Compare(object x, object y)
		{
			string textX = ((ListViewItem)x).SubItems[column].Text;
			string textY = ((ListViewItem)y).SubItems[column].Text;
			decimal wertX, wertY;
			int ergebnis;

			// Numeric order applies only when both cells parse as decimal in the current culture,
			// so 9 sorts before 10. If either cell fails to parse, both compare as text, and "10"
			// sorts before "9".
			if (decimal.TryParse(textX, out wertX) && decimal.TryParse(textY, out wertY))
			{
				ergebnis = wertX.CompareTo(wertY);
			}
			else
			{
				ergebnis = String.Compare(textX, textY);
			}

			if (order == SortOrder.Descending)
			{
				ergebnis = -ergebnis;
			}
			return ergebnis;
		}
	}

	/// <summary>
	/// Sortiert die Bilder eines Artikels nach ihrer Reihenfolge (lfdNr)
	/// </summary>
	public class ImageListViewItemComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			// The Tag of x must be a DatArtikelBild or the cast throws. The Tag of y is passed as
			// object to DatArtikelBild.CompareTo.
			return ((DatArtikelBild)((ListViewItem)x).Tag).CompareTo(((ListViewItem)y).Tag);
		}
	}
}
