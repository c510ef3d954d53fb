/*
 * A small Windows Forms window that reads n from a text box and, on a button click, hands Sum and
 * that text to CommandExecute.Execute. It then shows the total, or the error message, in a label.
 * WndProc passes every message to MessageNotifier.Process before the base handling, and closing
 * the form calls MessageNotifier.ClearMessages.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Worker;
using Worker.Events;
using Worker.States;

namespace Example
{
    /// <summary>
    /// Sums 1..n on a worker thread; the outcome comes back to this form through its WndProc.
    /// </summary>
    public class MainForm : Form
    {
        TextBox input = new TextBox { Left = 10, Top = 10, Width = 120 };
        Button run = new Button { Left = 140, Top = 8, Width = 80, Text = "Sum 1..n" };
        Label output = new Label { Left = 10, Top = 40, Width = 300 };

        public MainForm()
        {
            Text = "Worker example";
            ClientSize = new System.Drawing.Size(320, 70);
            Controls.AddRange(new Control[] { input, run, output });
            run.Click += (s, e) =>
            {
                output.Text = "Working...";
                CommandExecute.Execute(new Func<string, long>(Sum), OnDone, new object[] { input.Text });
            };
        }

        static long Sum(string text)
        {
            // int.Parse throws on empty or non-numeric text, and OnDone then shows that as an
            // error message.
            int n = int.Parse(text);
            Thread.Sleep(500);
            // A long holds the total for any int n, because n(n+1)/2 stays below long's range. For
            // example, n = 100 gives 5050, and a negative n skips the loop and gives 0.
            long sum = 0;
            for (int i = 1; i <= n; i++)
                sum += i;
            return sum;
        }

        void OnDone(CallbackEvent e)
        {
            if (e.State == ExecuteStates.Completed)
                output.Text = e.Result.ToString();
            else
                output.Text = (e.Exception.InnerException ?? e.Exception).Message;
        }

        protected override void WndProc(ref Message m)
        {
            MessageNotifier.Process(m);
            base.WndProc(ref m);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            MessageNotifier.ClearMessages();
            base.OnFormClosed(e);
        }

        [STAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
