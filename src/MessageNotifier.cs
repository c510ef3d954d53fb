/*
 * Static front for the shared MessageManager. A window must pass its messages to Process for
 * posted callbacks to run, and ClearMessages drops any that are still pending.
 */
using System;
using System.Windows.Forms;
using Worker.Bases;

namespace Worker
{
	public static class MessageNotifier
	{
		public static void CreateMessage(IntPtr pHandle, Delegate funcDelegate, object[] param)
		{
			MessageManager.getMessageManager().CreateMsg(pHandle, funcDelegate, param);
		}
		public static void Process(Message m)
		{
			MessageManager.getMessageManager().Process(m);
		}
		public static void ClearMessages()
		{
			MessageManager.getMessageManager().ClearMessages();
		}
	}
}
