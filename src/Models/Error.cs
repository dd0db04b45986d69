/*
 * The failure passed to callbacks. Code 404 with Message "Not Found" prints as "404 Not Found".
 */
namespace Cyvanix.AppSteroid.Models
{
	public class Error
	{
		public int Code { get; set; }
		public string Message { get; set; }

		public override string ToString()
		{
			return Code + " " + Message;
		}
	}
}
