namespace GalriVo.Inverse
{
	/// <summary>
	/// The error a server reply reports: its id and the server's message, which may be empty.
	/// </summary>
	public class ErrorReturn
	{
		public int ErrorID;

		public string ErrorMessage = string.Empty;
	}
}
