/*
 * Mutable struct holding a lower and an upper bound; it is copied on assignment, so setting a
 * bound on a copy leaves the original unchanged.
 */
using FirebirdSql.Data.Client.Gds;

namespace FirebirdSql.Data.Common
{
	internal struct ArrayBound
	{
		#region Fields

		private int lowerBound;
		private int upperBound;
		
		#endregion

		#region Properties

		public int LowerBound
		{
			get { return lowerBound; }
			set { lowerBound = value; }
		}

		public int UpperBound
		{
			get { return upperBound; }
			set { upperBound = value; }
		}
		
		#endregion
	}
}
