/*
 * Static entry points that build a new CommandWorker for every call, so commands sent this way
 * never share a worker's handle or lock.
 */
using System;

namespace Worker
{
  public class CommandExecute
  {
    static object thisLock = new object();
    public static void Execute(Command cmd)
    {
      CommandWorker w = new CommandWorker();
      w.Execute(cmd);
    }

    public static void Execute(Delegate func, Worker.Delegates.CallbackDelagate callback, object[] paramvalue)
    {
      CommandWorker w = new CommandWorker();
      w.Execute(func, callback, paramvalue);
    }
  }
}
