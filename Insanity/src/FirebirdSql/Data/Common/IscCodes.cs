
namespace FirebirdSql.Data.Common
{
	/// <summary>
	/// The SQL type codes of the Firebird API (ibase.h) that TypeEncoder uses.
	/// </summary>
	internal sealed class IscCodes
	{
		public const int SQL_LONG = 496;
		public const int SQL_SHORT = 500;
		public const int SQL_QUAD = 550;
		public const int SQL_INT64 = 580;

		private IscCodes()
		{
		}
	}
}
