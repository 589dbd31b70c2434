// Stand-in for meltaro_access.Message.Message, the proxy of the SMS service, which can't be had
// here: it sends nothing and holds no messages.
namespace meltaro_access.Message
{
	public class Message
	{
		public int GetMessageCount(string account, string password)
		{
			return 0;
		}
	}
}
