/*
 * Holds pending cross-thread calls by id and delivers them through the window message queue.
 * CreateMsg stores a delegate and its arguments under a fresh id, then posts OWNER_MESSAGE_ID to a
 * window with that id as lParam. Process, run on the receiving window's thread, takes the entry
 * back out and invokes it there. The dictionary is the only shared state, and every access locks
 * on it. Because an entry is removed when it is read, each posted id runs at most once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Worker.Params;

namespace Worker.Bases
{
	abstract class AbstractMessageManager
	{
		protected Dictionary<int, MessageParam> messageContainer = new Dictionary<int, MessageParam>();
		internal void ClearMessages()
		{
			lock (messageContainer)
			{
				messageContainer.Clear();
			}
		}
		/// <summary>
		/// Returns null when the id is unknown or was already taken, so a repeated or stale message
		/// does nothing.
		/// </summary>
		internal MessageParam getMessage(int MsgId)
		{
			lock (messageContainer)
			{
				if (messageContainer.ContainsKey(MsgId))
				{
					MessageParam msg = null;
					if (messageContainer.TryGetValue(MsgId, out msg))
					{
						messageContainer.Remove(MsgId);
						return msg;
					}
				}
			}
			return null;
		}
	}

	class MessageManager : AbstractMessageManager
	{
		protected MessageManager()
		{

		}
		private static readonly MessageManager instance = new MessageManager();
		/// <summary>
		/// The shared instance is built once by the static initializer, so every thread gets the same one.
		/// </summary>
		public static MessageManager getMessageManager()
		{
			return instance;
		}
		public void CreateMsg(IntPtr pHandle, Delegate funcDelegate, object[] param)
		{
			MessageParam msgParam = new MessageParam();
			DelegateParam delegateParam = new DelegateParam();
			delegateParam.PFunction = funcDelegate;
			delegateParam.Param = param;
			msgParam.Data = delegateParam;
			lock (messageContainer)
			{
				messageContainer.Add(msgParam.Id, msgParam);
			}
			// Only the id crosses the queue; the delegate stays in the dictionary until Process
			// removes it.
			Commons.APIs.PostMessage(pHandle, Worker.Defines.OWNER_MESSAGE_ID, 0, msgParam.Id);
		}
		public void Process(Message m)
		{
			if (m.Msg != Worker.Defines.OWNER_MESSAGE_ID)
				return;
			int msgID = m.LParam.ToInt32();
			MessageParam message = this.getMessage(msgID);
			if (message == null)
				return;
			DelegateParam param = message.Data as DelegateParam;
			System.Reflection.MethodInfo mInfo = param.PFunction.Method;

			try
			{
				if (param.Param != null)
				{
					mInfo.Invoke(param.PFunction.Target, param.Param as object[]);
				}
				else
				{
					mInfo.Invoke(param.PFunction.Target, null);
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
	}
}
