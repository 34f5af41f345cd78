/*
 * Catches Unity error and exception log messages and reports them to the server. handleError keeps
 * at most one pending entry and then, depending on release mode, restarts the game or opens a
 * ReportWindow. After login starts, eachSecond runs once a second. It dequeues entries, skipping
 * those already sent or matching a filter phrase, and sends the first one left as a REPORT
 * message. Restart stops the per-second sending until the next login start.
 */
using System;
using System.Collections;

using System.Collections.Generic;
using P31RestKit;

public abstract class BaseReportSystem : AGameSystem
{
	public static string reportTopic = "feedbackMailSubject";

	/// <summary>
	/// Matched against the message text only, not the stack trace, after both sides are lowercased
	/// and stripped of apostrophes. For example, "Can't download image" and "cant download image"
	/// reduce to the same text.
	/// </summary>
	readonly string[] FILTRATED = 
	{
		"can't be loaded",
		"cant be loaded",
		"Cant download image",
		"Can't download image",
		"EGL_BAD_ALLOC",
		"Cannot create FMOD::Sound instance for resource",
		"IOException: Disk",
		"Stale touch detected!",
		"Why would you close window if there isnt any",
	    "CustomCException",
        "Call to a member function registerPayment()"
	};
	
	protected int day;

	/// <summary>
	/// Each pair holds the log message first and the stack trace second.
	/// </summary>
	protected Queue<Pair<string, string>> exceptionQueue = new Queue<Pair<string, string>>();
	HashSet<Pair<string, string>> alreadySentLogs = new HashSet<Pair<string, string>>();

    public void openWindow()
    {
        // The window is opened only after the restart, through the callback queued on LoginSystem.
        LoginSystem.execAfterRestart += () => WindowsManager.OpenWindow<ReportWindow>();
        GetSystem<LoginSystem>().RestartGame();
    }
	
	public void Start()
	{
		LoginSystem._OnLoginStarted += onLoginStarted;
		UnityEngine.Application.logMessageReceived += handleError;
	}

    public override void Restart()
    {
        Timer.onEachSecond -= eachSecond;
    }
	
	void onLoginStarted()
	{
		// Reports start flowing only after login has begun; Restart removes this handler again.
		Timer.onEachSecond += eachSecond;
	}
	
	void eachSecond()
	{
		if (exceptionQueue.Count > 0) 
		{
			Pair<string, string> lastException = null;
			
			do
			{
				// Entries are dequeued before filtering, so any entry that is filtered out is gone
				// for good.
				lastException = exceptionQueue.Dequeue();
				lastException = Filter(lastException);
			} while (lastException == null && exceptionQueue.Count > 0);
			
			if (lastException == null)
				return;
			
			// An entry that got this far has already been dequeued, so it is dropped rather than
			// kept for a later send.
			if (!this.GetSystem<LoginSystem>().IsLoggedIn)
				return;
		
			// Recorded before sending, so the same pair is filtered out from then on.
			alreadySentLogs.Add(lastException);
			Send(BRARIMEX.MessageType.REPORT, new object[] { Platform.Provider, prepareLog(lastException.first), prepareLog(lastException.second) }, false, null);
		}
	}
	
	Pair<string, string> Filter(Pair<string, string> pr)
	{
		if (alreadySentLogs.Contains(pr))
			return null;
		
		foreach (string f in FILTRATED)
			if (RebuildString(pr.first).Contains(RebuildString(f)))
				return null;
		
		return pr;
	}
	
	string RebuildString(string str)
	{
		return str.ToLower().Replace("'", string.Empty);
	}
	
	void handleError(string logString, string stackTrace, UnityEngine.LogType type)
	{
		if (type == UnityEngine.LogType.Error || type == UnityEngine.LogType.Exception) {
			UnityEngine.Debug.Log("[BaseReportSystem] Handle: " + type + ", " + logString + ", stack: " + stackTrace + ", type: " + type);
			WindowsManager.CloseWindow<WaitForServer>();
		   
            // Only one entry can wait at a time; further errors are not queued until eachSecond
            // empties the queue.
            if (exceptionQueue.Count < 1)
                exceptionQueue.Enqueue(new Pair<string, string>(logString, stackTrace));

            if (type == UnityEngine.LogType.Error || type == UnityEngine.LogType.Exception)
            {
				bool wasPreloaded = WindowsManager.GetWindow<PreloaderWindow>() != null;

				// In release mode no report window is shown. The game restarts only if a preloader
				// window was open when the error came in.
				if (Initializer.ReleaseMode)
				{
					if (wasPreloaded)
						GetSystem<LoginSystem>().RestartGame();
				}
				else
				{
					ReportWindow w = WindowsManager.OpenWindow<ReportWindow>();
					w.Init(logString, true);

					if(wasPreloaded)
						w.OnClosed += ()=> GetSystem<LoginSystem>().RestartGame();
				}
            }
		}
	}

	public abstract void SendReport(string text = null);
	
	protected string prepareLog(string rawLog)
	{
        // Slashes of both kinds become '|' and apostrophes are removed; for example, "C:\a/b's"
        // becomes "C:|a|bs".
        return rawLog
            .Replace("/", "|")
            .Replace("\\", "|")
            .Replace("'", string.Empty);
	}
}
