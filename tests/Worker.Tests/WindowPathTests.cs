/*
 * Tests that outcomes and queued delegates travel back to a form through window messages and run
 * on the thread that owns it. TestForm records each callback result and thread. It also counts
 * messages whose number is Defines.OWNER_MESSAGE_ID and can run a hook before passing them to
 * MessageNotifier.Process. The tests run no Application.Run loop, so Pump drives message handling
 * with Application.DoEvents until a condition holds or time runs out.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Worker;
using Worker.Events;
using Xunit;

namespace Worker.Tests
{
    public class WindowPathTests
    {
        class TestForm : Form
        {
            public readonly List<object> Results = new List<object>();
            public readonly List<int> Threads = new List<int>();
            public int OwnerMessages;
            /// <summary>
            /// Runs for owner messages only, before Process sees them, so a test can act while the
            /// message is still unprocessed.
            /// </summary>
            public Action<Message> BeforeProcess;

            public void OnDone(CallbackEvent e)
            {
                Results.Add(e.Result);
                Threads.Add(Thread.CurrentThread.ManagedThreadId);
            }

            protected override void WndProc(ref Message m)
            {
                if (m.Msg == Defines.OWNER_MESSAGE_ID)
                {
                    OwnerMessages++;
                    if (BeforeProcess != null)
                        BeforeProcess(m);
                }
                MessageNotifier.Process(m);
                base.WndProc(ref m);
            }
        }

        static void Pump(Func<bool> done, int milliseconds)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(milliseconds);
            // Pump returns silently on timeout, and the asserts that follow report any shortfall.
            // For example, 10000 ms with 5 ms sleeps allows about 2000 rounds.
            while (!done() && DateTime.UtcNow < end)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        [Fact]
        public void EveryOutcomeOfCommandsStartedAtOnceReachesTheFormOnceOnItsThread()
        {
            using (TestForm form = new TestForm())
            {
                const int count = 50;
                for (int i = 0; i < count; i++)
                    CommandExecute.Execute(new Func<int, int>(n => n * 2), form.OnDone, new object[] { i });

                Pump(() => form.Results.Count >= count, 10000);
                // Pumping another 200 ms lets a duplicate delivery push the count past 50, which
                // fails the equality check.
                Pump(() => false, 200);

                List<object> expected = new List<object>();
                for (int i = 0; i < count; i++)
                    expected.Add(i * 2);
                // All 50 commands start together and may finish in any order, so the results are
                // sorted before being compared with 0, 2, …, 98.
                form.Results.Sort();
                Assert.Equal(expected, form.Results);
                Assert.All(form.Threads, t => Assert.Equal(Thread.CurrentThread.ManagedThreadId, t));
            }
        }

        [Fact]
        public void CreateMessageRunsTheDelegateWithItsArgumentsOnTheFormThread()
        {
            using (TestForm form = new TestForm())
            {
                string got = null;
                int thread = 0;
                // Reading form.Handle creates the window, so the message has a target even though
                // the form is never shown.
                MessageNotifier.CreateMessage(form.Handle, new Action<string, int>((s, n) => { got = s + n; thread = Thread.CurrentThread.ManagedThreadId; }), new object[] { "a", 7 });

                Pump(() => got != null, 5000);
                Assert.Equal("a7", got);
                Assert.Equal(Thread.CurrentThread.ManagedThreadId, thread);
            }
        }

        [Fact]
        public void ClearedOrMisnumberedMessagesRunNothing()
        {
            using (TestForm form = new TestForm())
            {
                int runs = 0;
                Action run = () => runs++;

                MessageNotifier.CreateMessage(form.Handle, run, null);
                // The queue is cleared before any pumping, so the message is still delivered and
                // counted once, but it must run nothing.
                MessageNotifier.ClearMessages();
                Pump(() => form.OwnerMessages == 1, 5000);
                Assert.Equal(1, form.OwnerMessages);
                Assert.Equal(0, runs);

                int runsAfterOtherNumber = -1;
                form.BeforeProcess = m =>
                {
                    // Process first receives a copy numbered one higher, and runs must still be 0
                    // after it. The real message that follows then runs the delegate once.
                    MessageNotifier.Process(Message.Create(m.HWnd, m.Msg + 1, m.WParam, m.LParam));
                    runsAfterOtherNumber = runs;
                };
                MessageNotifier.CreateMessage(form.Handle, run, null);
                Pump(() => form.OwnerMessages == 2, 5000);
                Assert.Equal(0, runsAfterOtherNumber);
                Assert.Equal(1, runs);
            }
        }
    }
}
