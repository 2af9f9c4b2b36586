using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Threading.Timer;

namespace PAlpha
{
	/// <summary>
	/// Represents an emulator instance
	/// </summary>
	public class Emulator
	{
    /// <summary>
    /// Raised on the emulator thread, not the UI thread. Handlers that touch controls must marshal
    /// to the UI thread.
    /// </summary>
    public event EventHandler StoppedEvent;

    private Logger theLogger;
    private Process theProcess;
    private Thread theThread;
    private Thread theOutputReader;
    private Thread theErrorReader;
    private Timer  theStopTimer;

    /// <summary>
    /// Empty constructor
    /// </summary>
    public Emulator()
    {
        theLogger = new Logger();
    	// The timer is created without a due time, so it stays disarmed until Stop arms it.
    	theStopTimer = new Timer(new TimerCallback(StopTimerTick));
    }

		/// <summary>
		/// The logger object for logging emulator output
		/// </summary>
    public Logger Logger
    {
        get { return theLogger; }
    }

		/// <summary>
		/// Trigger the Stop event
		/// </summary>
		private void TriggerStoppedEvent()
		{
			if (StoppedEvent != null)
				StoppedEvent(this,new EventArgs());
		}

    /// <summary>
    /// Start the emulator
    /// </summary>
    public void Start()
    {
        // theProcess is non-null only while Routine is running.
        if (theProcess != null)
        {
            MessageBox.Show("The process is already running", "Error Starting the emulator");
            throw new Exception("The process is already running");
        }


        theThread = new Thread(new ThreadStart(Routine));
        theThread.Start();
    }

    /// <summary>
    /// Stop the emulation. 
    /// </summary>
    public void Stop()
    {
        if (theProcess != null)
        {
            SendCommand("exit");
            // A one-shot timer: it fires once after 10 s (an infinite period means no repeat) and
            // kills the emulator if it has not exited by then.
            theStopTimer.Change(10000, Timeout.Infinite);
        }
    }

    /// <summary>
    /// Send an operator command to emulator
    /// </summary>
    /// <param name="command"></param>
    public void SendCommand(string command)
    {
        // Precondition: the process is running. When it is not, theProcess is null and this
        // throws.
        theProcess.StandardInput.WriteLine(command);
        theProcess.StandardInput.Flush();
    }

		/// <summary>
		/// Kill the emulator. Note that the emulator is just killed, and no
		/// cleanup is performed.
		/// </summary>
    public void Kill()
    {
        if (theProcess != null)
        {
            try
            {
                // Kill throws InvalidOperationException if the process has already exited, and
                // that case is ignored.
                theProcess.Kill();
            }
            catch (InvalidOperationException)
            {
            }
        }
    }

		/// <summary>
		/// Wait for emulator to stop running
		/// </summary>
    public bool Wait(int msec)
    {
        // Start must have been called first, since theThread is null until then. The thread ends
        // only after the process exits and both readers finish.
        return theThread.Join(msec);
    }

		/// <summary>
		/// Wait for emulator to stop running
		/// </summary>
		public void Wait()
		{
			theThread.Join();
		}

		/// <summary>
		/// Stop emulator and exit program. First try nicely
		/// stopping it using Stop/Wait, and then forcing it 
		/// to stop using Kill.
		/// </summary>
    public void Exit()
    {

        try{
            Stop();
            if (!Wait(60000))
            {
                Kill();
                Wait();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Exception at exit");
        }
    }

		/// <summary>
		/// The emulator thread. This is where we start the emulator process.
		/// </summary>
    private void Routine()
    {
        try
        {
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.WorkingDirectory = Application.StartupPath;

            // alpha.exe is started itself, not through a shell, so Kill ends the emulator. The
            // system looks it up (Windows beside this program first, then on the PATH), and the
            // config path is quoted in case it has spaces.
            psi.FileName = "alpha.exe";
            psi.Arguments = "-f \"" + Application.CommonAppDataPath + "\\alpha.emu\"";
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            psi.CreateNoWindow = true;
            psi.ErrorDialog = false;

            theProcess = Process.Start(psi);
            if (theProcess == null)
            {
                throw new Exception("failed to start");
            }
            // Each redirected stream gets its own reader, so neither pipe can fill up and stall
            // the emulator while the other is being read.
            theOutputReader = new Thread(new ThreadStart(OutputReaderThread));
            theOutputReader.Start();
            theErrorReader = new Thread(new ThreadStart(ErrorReaderThread));
            theErrorReader.Start();
            // The readers are joined after exit, so all output is logged before StoppedEvent is
            // raised.
            theProcess.WaitForExit();
            theErrorReader.Join();
            theOutputReader.Join();

        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Emulator startup failed");
        }
        finally
        {
            // Disarm the stop timer so a late tick cannot kill a process started afterwards.
            // StoppedEvent fires before theProcess is cleared, and IsRunning still reports true
            // inside its handlers.
            theStopTimer.Change(Timeout.Infinite, Timeout.Infinite);
            TriggerStoppedEvent();
            if (theProcess != null)
                theProcess.Dispose();
            theProcess = null;
        }
    }

		/// <summary>
		/// Log loop for logging output from the emulator process
		/// </summary>
		/// <param name="s">Stream to log</param>
    private void ReadLoop(StreamReader s)
    {
        string line;
        // ReadLine returns null once the process closes the pipe, which ends the thread.
        while( (line = s.ReadLine()) != null)
        {
            theLogger.LogLine(line);
        }
    }

		/// <summary>
		/// Thread for reading error output
		/// </summary>
    private void ErrorReaderThread()
    {
        ReadLoop(theProcess.StandardError);
    }

		/// <summary>
		/// Thread for reading output
		/// </summary>
    private void OutputReaderThread()
    {
        ReadLoop(theProcess.StandardOutput);
    }

		/// <summary>
		/// Check if emulator is running
		/// </summary>
		/// <returns>True if emulator is running</returns>
    public bool IsRunning() 
    {
        return theThread.IsAlive;
    }

		/// <summary>
		/// Timer function for stop timer. This timer will go off when
		/// emulator has not responded to a stop command within a specified
		/// amount of time.
		/// </summary>
		/// <param name="o">Argument provided by timer</param>
    private void StopTimerTick(object o)
    {
        Kill();
    }

    

	}
}
