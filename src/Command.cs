using System;
using Worker.Params;
using Worker.Delegates;
using System.Windows.Forms;

namespace Worker
{
    /// <summary>
    /// Wraps the method, its arguments and the callback; the arguments are passed to the method as
    /// given.
    /// </summary>
    public class Command
    {
      private DelegateParam _Param;
      internal DelegateParam Param
      {
        get { return _Param; }
        set { _Param = value; }
      }
      public Command(Delegate mothodDelegate, CallbackDelagate _calback, object[] paramvalue)
      {
        DelegateParam _Param = new DelegateParam();
        _Param.Param = paramvalue;
        _Param.PFunction = mothodDelegate;
        _Param.Callback = _calback;
        this.Param = _Param;
      }
    }
}
