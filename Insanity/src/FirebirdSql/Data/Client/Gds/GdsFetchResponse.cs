 
/*
 * Immutable pair of a status and a count exposed as an IResponse; the constructor sets both values
 * and the properties only read them.
 */
namespace FirebirdSql.Data.Client.Gds
{
	/// <summary>
	/// Summary description for GdsFetchResponse.
	/// </summary>
	public class GdsFetchResponse : IResponse
	{
		#region ¿ Instance Fields ?
	
		private int status;
		private int count;
	
		#endregion

		#region ¿ Properties ?

		public int Status
		{
			get { return this.status; }
		}

		public int Count
		{
			get { return this.count; }
		}
	
		#endregion

		#region ¿ Constructors ?
	
		public GdsFetchResponse(int status, int count)
		{
			this.status = status;
			this.count = count;
		}
		
		#endregion
	}
}
