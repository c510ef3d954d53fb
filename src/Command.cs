/*
 * Bundles a target delegate, its argument array and an optional callback into one DelegateParam,
 * which CommandWorker later runs on a new thread.
 */
using System;
using Worker.Params;
using Worker.Delegates;
using System.Windows.Forms;

namespace Worker
{
    public class Command
    {
      private DelegateParam _Param;
      internal DelegateParam Param
      {
        get { return _Param; }
        set { _Param = value; }
      }
      /// <summary>
      /// paramvalue may be null; the target is then invoked with no arguments.
      /// </summary>
      public Command(Delegate methodDelegate, CallbackDelagate callback, object[] paramvalue)
      {
        DelegateParam param = new DelegateParam();
        param.Param = paramvalue;
        param.PFunction = methodDelegate;
        param.Callback = callback;
        this.Param = param;
      }
    }
}
