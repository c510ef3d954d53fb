/*
 * Runs a delegate on a new thread and reports the outcome to a callback. Execute records the
 * callback target's window handle when that target is a Control, then starts RunFunction on a
 * thread. RunFunction invokes the delegate by reflection and stores the result or the exception in
 * a CallbackEvent. A callback on a non-Control target runs directly on the worker thread. For a
 * Control, the event is posted through MessageNotifier, and the window's thread runs it once it
 * hands that message to MessageNotifier.Process. A worker reused for several commands shares
 * pHandleControl and serializes them through thisLock.
 */
using System;
using Worker.Params;
using System.Reflection;
using System.Threading;
using Worker.Events;
using Worker.Delegates;
using System.Windows.Forms;
using Worker.States;

namespace Worker
{
    public class CommandWorker
    {      
        private object thisLock = new object();
        /// <summary>
        /// Set only when the callback target is a Control; PostCallBack reads it later from the
        /// worker thread.
        /// </summary>
        IntPtr pHandleControl = IntPtr.Zero;
        public void Execute(Delegate func, CallbackDelagate callback, object[] paramvalue)
        {
            Command cmd = new Command(func, callback, paramvalue);
            Execute(cmd);
        }
        public void Execute(Command cmd)
        {

            if (cmd == null)
                return;
            if (cmd.Param == null)
                return;
            if (cmd.Param.Callback != null)
            {
                Control control = cmd.Param.Callback.Target as Control;
                if (control != null)
                {
                    // Read on the calling thread before the worker starts, so PostCallBack has a
                    // handle to post to.
                    pHandleControl = control.Handle;
                }               
            }
            Thread T = new Thread(new ParameterizedThreadStart(RunFunction));
            T.Start(cmd.Param);

          

        }
        private void RunFunction(object x)
        {
            lock (thisLock)
            {
                DelegateParam _param = x as DelegateParam;
                MethodInfo method = _param.PFunction.Method;
                CallbackEvent e = new CallbackEvent();
                try
                {
                    if (_param.Param != null)
                    {
                        // An exception thrown by the target arrives wrapped in
                        // TargetInvocationException, and that wrapper is what e.Exception then
                        // holds.
                        e.Result = method.Invoke(_param.PFunction.Target, _param.Param as object[]);
                    }
                    else
                    {
                        e.Result = method.Invoke(_param.PFunction.Target, null);
                    }
                    e.State = ExecuteStates.Completed;
                }
                catch (Exception ex)
                {
                    e.State = ExecuteStates.Error;
                    e.Exception = ex;
                }
                // With no callback, the result is simply dropped.
                if (_param.Callback == null)
                    return;
                Control uiobject = _param.Callback.Target as Control;
                method = _param.Callback.Method;
                if (uiobject == null)
                {
                    // The callback runs on the worker thread itself.
                    MethodCall(method, e, _param.Callback.Target);
                }
                else
                {
                    PostCallBack(_param.Callback, e);
                }
            }
        }
        private void MethodCall(MethodInfo method, CallbackEvent e, object tag)
        {
            method.Invoke(tag, new object[] { e });
        }
        private void CallBack(MethodInfo method, CallbackEvent e, Control ctr)
        {
            // On the control's own thread the callback is called directly; otherwise
            // Control.Invoke re-enters this method on that thread, which then takes this branch.
            if (!ctr.InvokeRequired)
            {
                method.Invoke(ctr, new object[] { e });
            }
            else
            {

                ctr.Invoke(new CallBackMethod(CallBack), new object[] { method, e, ctr });
            }
        }
        /// <summary>
        /// Posts the outcome to the window handle captured in Execute; with no handle nothing is
        /// sent; if posting throws, the callback is invoked on the control's thread instead.
        /// </summary>
        private void PostCallBack(Delegate functionCallback, CallbackEvent e)
        {
            try
            {
                if (pHandleControl != IntPtr.Zero)
                {
                    MessageNotifier.CreateMessage(pHandleControl, functionCallback, new object[] { e });
                }
            }
            catch
            {
                CallBack(functionCallback.Method, e, functionCallback.Target as Control);
            }
        }
    }
}
