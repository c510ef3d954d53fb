/*
 * Message number for posted callbacks, placed in the range starting at WM_USER.
 */
namespace Worker
{
	public class Defines
	{

		const int WM_USER = 0x400;
		public const int OWNER_MESSAGE_ID = WM_USER + 101;
	}
}
