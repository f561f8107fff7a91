
namespace FirebirdSql.Data.Client.Gds
{
	/// <summary>
	/// A response read from the server.
	/// </summary>
	internal interface IResponse
	{
	}
}
