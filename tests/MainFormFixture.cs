using System;
using System.Threading;
using System.Windows.Forms;
using PAlpha;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PAlpha.Tests
{
    /// <summary>
    /// The one MainForm of the test process, shown and run on a UI thread of its own.
    /// </summary>
    public class MainFormFixture : IDisposable
    {
        public MainForm Form;
        private Thread theThread;

        public MainFormFixture()
        {
            ManualResetEvent shown = new ManualResetEvent(false);
            theThread = new Thread(() =>
            {
                Form = new MainForm();
                Form.Shown += (s, e) => shown.Set();
                Application.Run(Form);
            });
            theThread.SetApartmentState(ApartmentState.STA);
            theThread.IsBackground = true;   // a message box left open must not keep the run alive
            theThread.Start();
            Assert.True(shown.WaitOne(60000), "MainForm was not shown");
        }

        /// <summary>
        /// Run on the UI thread
        /// </summary>
        public void Ui(Action action)
        {
            Form.Invoke(action);
        }

        public T Find<T>(string name) where T : Control
        {
            return (T)Form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Wait until the condition, read on the UI thread, holds
        /// </summary>
        public bool WaitFor(Func<bool> condition, int seconds = 20)
        {
            for (int i = 0; i < seconds * 10; i++)
            {
                bool done = false;
                Ui(() => done = condition());
                if (done)
                    return true;
                Thread.Sleep(100);
            }
            return false;
        }

        public void Dispose()
        {
            Form.BeginInvoke((Action)(() => Form.Close()));
            theThread.Join(10000);
        }
    }

    [CollectionDefinition("MainForm")]
    public class MainFormCollection : ICollectionFixture<MainFormFixture> { }
}
