/*
 * These tests exercise Logger and Emulator directly, without the form. The first test has two
 * threads each log 500 lines to one Logger, then checks that the last array from LogEvent holds
 * all 1000 lines and that each thread's lines keep their own order. The second test writes a
 * two-line script to the common app data path and starts the Emulator. It polls the logged lines
 * for output from both streams, then stops the emulator, starts it again and kills that second
 * run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PAlpha;
using Xunit;

namespace PAlpha.Tests
{
    public class EmulatorTests
    {
        [Fact]
        public void LoggerKeepsTheLinesOfTwoThreadsInOrder()
        {
            Logger logger = new Logger();
            string[] last = null;
            // Only the newest Lines array is kept, so the length check expects each event to carry
            // every line logged so far.
            logger.LogEvent += (sender, args) => last = args.Lines;
            Thread[] threads = new[] { "out", "err" }.Select(name => new Thread(() =>
            {
                for (int i = 0; i < 500; i++)
                    logger.LogLine(name + " " + i);
            })).ToArray();
            foreach (Thread thread in threads)
                thread.Start();
            foreach (Thread thread in threads)
                thread.Join();

            Assert.Equal(1000, last.Length);
            // The two threads may interleave, so order is checked per prefix: filtering on "out"
            // must give "out 0" through "out 499" in sequence.
            foreach (string name in new[] { "out", "err" })
                Assert.Equal(Enumerable.Range(0, 500).Select(i => name + " " + i), last.Where(l => l.StartsWith(name)));
        }

        [Fact]
        public void EmulatorLogsBothStreamsAndStopsOnExit()
        {
            File.WriteAllText(Application.CommonAppDataPath + "/alpha.emu", "memory 1024\npower on\n");
            Emulator emulator = new Emulator();
            string[] lines = new string[0];
            emulator.Logger.LogEvent += (sender, args) => lines = args.Lines;
            ManualResetEvent stopped = new ManualResetEvent(false);
            emulator.StoppedEvent += (sender, args) => stopped.Set();

            emulator.Start();
            // This polls up to 200 times at 100 ms, about 20 seconds; lines is replaced on each
            // event, so Contains sees the latest log.
            for (int i = 0; i < 200 && !lines.Contains("alpha.exe: running"); i++)
                Thread.Sleep(100);
            Assert.True(emulator.IsRunning());
            Assert.Contains(lines, l => l.StartsWith("alpha.exe: reading"));   // stderr
            Assert.Contains("load: power on", lines);                          // stdout

            emulator.Stop();
            Assert.True(stopped.WaitOne(15000));
            Assert.True(emulator.Wait(5000));
            Assert.False(emulator.IsRunning());
            Assert.Contains("command: exit", lines);

            // Kill ends the emulator itself, so its pipes close and the run ends.
            emulator.Start();
            // The count must reach 2 because the first run's "alpha.exe: running" line is still in
            // the log.
            for (int i = 0; i < 200 && lines.Count(l => l == "alpha.exe: running") < 2; i++)
                Thread.Sleep(100);
            emulator.Kill();
            Assert.True(emulator.Wait(5000));
        }
    }
}
