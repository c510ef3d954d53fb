/*
 * CallBackMethod matches CommandWorker.CallBack so it can be marshalled with Control.Invoke;
 * CallbackDelagate is the signature callbacks must have.
 */
using System.Reflection;
using System.Windows.Forms;
using Worker.Events;

namespace Worker.Delegates
{
    internal delegate void CallBackMethod(MethodInfo method, CallbackEvent e, Control ctr);
    public delegate void CallbackDelagate(CallbackEvent e);
}
