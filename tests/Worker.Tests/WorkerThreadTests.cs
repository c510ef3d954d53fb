/*
 * Tests the worker path without any form. A plain callback receives the outcome state, result or
 * exception. A single CommandWorker runs its commands one after another without holding up the
 * caller.
 */
using System;
using System.Reflection;
using System.Threading;
using Worker;
using Worker.Events;
using Worker.States;
using Xunit;

namespace Worker.Tests
{
    public class WorkerThreadTests
    {
        static CallbackEvent RunAndWait(Delegate func, object[] args, out int callbackThread)
        {
            CallbackEvent outcome = null;
            int thread = 0;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                CommandExecute.Execute(func, e => { outcome = e; thread = Thread.CurrentThread.ManagedThreadId; done.Set(); }, args);
                // The callback sets done only after writing outcome and thread, so both are
                // visible once WaitOne returns.
                Assert.True(done.WaitOne(5000), "no callback");
            }
            callbackThread = thread;
            return outcome;
        }

        [Fact]
        public void CompletedMethodHandsItsResultToThePlainCallbackOnAnotherThread()
        {
            int callbackThread;
            CallbackEvent e = RunAndWait(new Func<int, string, string>((n, s) => s + n), new object[] { 4, "x" }, out callbackThread);

            Assert.Equal(ExecuteStates.Completed, e.State);
            Assert.Equal("x4", e.Result);
            Assert.Null(e.Exception);
            // With no window involved, the test expects the callback on a thread other than its
            // own.
            Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, callbackThread);
        }

        [Fact]
        public void ThrowingMethodGivesErrorWithTheThrownException()
        {
            InvalidOperationException thrown = new InvalidOperationException("boom");
            int callbackThread;
            CallbackEvent e = RunAndWait(new Func<object>(() => { throw thrown; }), null, out callbackThread);

            Assert.Equal(ExecuteStates.Error, e.State);
            // The thrown exception arrives wrapped in a TargetInvocationException whose
            // InnerException is the very object thrown.
            Assert.IsType<TargetInvocationException>(e.Exception);
            Assert.Same(thrown, e.Exception.InnerException);
        }

        [Fact]
        public void NullCommandIsDroppedAndOneWorkerRunsCommandsOneAfterAnother()
        {
            CommandExecute.Execute((Command)null);

            CommandWorker worker = new CommandWorker();
            int running = 0, most = 0, finished = 0;
            Func<int> slow = () =>
            {
                int now = Interlocked.Increment(ref running);
                // most records the highest number of slow calls running at once. A value of 1
                // means the second call never started before the first ended.
                if (now > most) most = now;
                Thread.Sleep(300);
                Interlocked.Decrement(ref running);
                return now;
            };
            DateTime start = DateTime.UtcNow;
            worker.Execute(slow, e => Interlocked.Increment(ref finished), null);
            worker.Execute(slow, e => Interlocked.Increment(ref finished), null);
            // Both Execute calls must return within one 300 ms sleep, which shows they only queue
            // the work.
            Assert.True(DateTime.UtcNow - start < TimeSpan.FromMilliseconds(300), "caller was held up");

            // 5000 ms easily covers the two 300 ms runs back to back.
            SpinWait.SpinUntil(() => finished == 2, 5000);
            Assert.Equal(2, finished);
            Assert.Equal(1, most);
        }
    }
}
