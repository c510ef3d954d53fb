/*
 * Carries a run's outcome to its callback: State is Completed with Result set, or Error with
 * Exception set and Result left null.
 */
using System;

using Worker.States;
namespace Worker.Events
{
	public class CallbackEvent : System.EventArgs
	{
		private object _Result;
		private Exception _Exception;
		private ExecuteStates _State;
		public ExecuteStates State
		{
			get
			{
				return _State;
			}
			set
			{
				_State = value;
			}
		}
		public Exception Exception
		{
			get
			{
				return _Exception;
			}
			set
			{
				_Exception = value;
			}
		}
		public object Result
		{
			get
			{
				return _Result;
			}
			set
			{
				_Result = value;
			}
		}
	}
}
