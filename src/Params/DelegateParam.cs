/*
 * Holds the delegate to run, its arguments and the optional callback. Param is stored as object
 * and read back with as object[] before the invoke.
 */
using System;

namespace Worker.Params
{
	class DelegateParam
	{
		private Delegate _PFunction;
		private Delegate _Callback;
		private object _Param;

		public Delegate Callback
		{
			get
			{
				return _Callback;
			}
			set
			{
				_Callback = value;
			}
		}
		public object Param
		{
			get
			{
				return _Param;
			}
			set
			{
				_Param = value;
			}
		}

		public Delegate PFunction
		{
			get
			{
				return _PFunction;
			}
			set
			{
				_PFunction = value;
			}
		}
	}
}
