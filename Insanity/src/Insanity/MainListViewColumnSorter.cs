using System;
using System.Windows.Forms;
using System.Collections;
using System.Text.RegularExpressions;
using System.Drawing;

namespace Insanity
{
	/// This class is an implementation of the 'IComparer' interface.
	public class MainListViewColumnSorter : IComparer 
	{
		/// Specifies the column to be sorted
		private int ColumnToSort;
		/// Specifies the order in which to sort (i.e. 'Ascending').
		private SortOrder OrderOfSort;
		/// Case insensitive comparer object
		private CaseInsensitiveComparer ObjectCompare;

		/// Class constructor.  Initializes various elements
		public MainListViewColumnSorter()
		{
			// Initialize the column to '0'
			ColumnToSort = 0;
			
			// Initialize the sort order to 'none'
			OrderOfSort = SortOrder.None;
			
			// Initialize the CaseInsensitiveComparer object
			ObjectCompare = new CaseInsensitiveComparer();
		}

		/// Compare two size (file or file and disk)
		/// First file size
		/// Second file size
		private int CompareAbsSize(string size1, string size2) 
		{
			// Text that does not match "number unit" leaves its size at 0, so it sorts with the
			// zero-size entries.
			long tmp1 = 0, tmp2 = 0;

			// The number is written in the current culture, so "1.5 KB" or "1,5 KB".
			if(Regex.IsMatch(size1,@"([0123456789.,]+) (\S+)")) 
			{
				Match m = Regex.Match(size1,@"([0123456789.,]+) (\S+)");
				
				// Example: "1.5 KB" gives 1.5 * 1024 = 1536; the cast drops any fraction of a
				// byte.
				tmp1 = (long)(double.Parse(m.Groups[1].Value, System.Threading.Thread.CurrentThread.CurrentCulture) * Koeficient(m.Groups[2].Value));
			}
			if(Regex.IsMatch(size2,@"([0123456789.,]+) (\S+)")) 
			{
				Match m = Regex.Match(size2,@"([0123456789.,]+) (\S+)");
				
				tmp2 = (long)(double.Parse(m.Groups[1].Value, System.Threading.Thread.CurrentThread.CurrentCulture) * Koeficient(m.Groups[2].Value));
			}

			if(tmp1 > tmp2)
				return 1;
			else if(tmp1 == tmp2)
				return 0;
			else
				return -1;
		}

		/// Return size koeficient
		/// Size string value ( eg. KB or GB or ...)
		private int Koeficient(string s) 
		{
			// Units match case-sensitively, and any other unit returns 0, so that size compares as
			// 0. 1024^3 still fits in an int.
			switch(s) 
			{
				case "B":
					return 1;
				case "KB":
					return 1024;
				case "MB":
					return 1024 * 1024;
				case "GB":
					return 1024 * 1024 * 1024;
				default:
					return 0;
			}
		}
		
		/// Comapre two datetime
		/// First date time
		/// Second date time
		private int CompareDateTime(string date1, string date2) 
		{
			DateTime dt1,dt2;

			// Text that does not parse as a date throws FormatException out of the sort.
			dt1 = DateTime.Parse(date1);
			dt2 = DateTime.Parse(date2);

			if(dt1 > dt2)
				return 1;
			else if(dt1 == dt2)
				return 0;
			else
				return -1;
		}

		/// Comapre two timespan
		/// First time span
		/// Second time span
		private int CompareTimeSpan(string date1, string date2) 
		{
			TimeSpan dt1,dt2;

			dt1 = TimeSpan.Parse(date1);
			dt2 = TimeSpan.Parse(date2);

			if(dt1 > dt2)
				return 1;
			else if(dt1 == dt2)
				return 0;
			else
				return -1;
		}
		
		/// This method is inherited from the IComparer interface.  It is used to compare two objects.
		/// First object to be compared
		/// Second object to be compared
		public int Compare(object x, object y) 
		{
			int compareResult;
			ListViewItem listviewX, listviewY;
			
			// Cast the objects to be compared to ListViewItem objects
			listviewX = (ListViewItem)x;
			// Both arguments must be ListViewItem; any other type throws InvalidCastException
			// here.
			listviewY = (ListViewItem)y;

			// Compare the two items
			if(ColumnToSort == 0 || ColumnToSort == 4 || ColumnToSort == 5) // Name and Archive and Readonly Column
			{
				// Columns 0, 4 and 5 compare as plain text, ignoring case.
				compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);
			} 
			else if(ColumnToSort == 1) // Size column
			{
				compareResult = CompareAbsSize(listviewX.SubItems[1].Text,listviewY.SubItems[1].Text);
			}
			else if(ColumnToSort == 2) // Modify date
			{
				compareResult = CompareDateTime(listviewX.SubItems[2].Text,listviewY.SubItems[2].Text);
			} 
			else // Create date
			{
				// Any column index not handled above is compared by the create-date column 3.
				compareResult = CompareDateTime(listviewX.SubItems[3].Text,listviewY.SubItems[3].Text);
			}

			// Calculate correct return value based on object comparison
			if (OrderOfSort == SortOrder.Ascending) 
			{
				// Ascending sort is selected, return normal result of compare operation
				return compareResult;
			} 
			else if (OrderOfSort == SortOrder.Descending) 
			{
				// Descending sort is selected, return negative result of compare operation
				return (-compareResult);
			}
			else 
			{
				// Return '0' to indicate they are equal
				return 0;
			}
		}

		/// Gets or sets the number of the column to which to apply the sorting operation (Defaults to '0').
		public int SortColumn 
		{
			get 
			{
				return ColumnToSort;
			}
			set 
			{
				ColumnToSort = value;
			}
		}
		/// Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending').
		public SortOrder Order 
		{
			get 
			{
				return OrderOfSort;
			}
			set 
			{
				OrderOfSort = value;
			}
		}
	}
}
