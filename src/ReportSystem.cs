/*
 * Keeps a per-day log file of Unity log messages and mails those logs as a support report. Awake
 * hooks Application.logMessageReceived. Each message is formatted into one line and appended on
 * the next frame to persistentDataPath/logs/yyyy_MM_dd.log. SendReport zips every .log file in
 * that folder into log.zip under temporaryCachePath. It then builds a body from a localized intro,
 * device, OS, build version, portal ID, platform and the given error text, and hands the body and
 * the zip to MailTo.sendMail.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using UnityEngine;
using Random = UnityEngine.Random;


public class ReportSystem : BaseReportSystem
{

    void Awake()
    {
        // Subscribed in Awake, so messages logged before this component wakes are not written to
        // the file.
        Application.logMessageReceived += handleLog;
    }

    public override void Restart()
    {
    }


    public override void SendReport(string text = null)
    {
        SendReportInner(text);
    }

    private void SendReportInner(string text = null)
    {
        // Creates the logs folder if it is missing, so GetFiles works even before anything was
        // logged; an empty folder gives an empty archive.
        DirectoryInfo info = findOrCreateLogFolder();

        using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile(Application.temporaryCachePath + "/" + "tmp" + ".zip"))
        {
            
            FileInfo[] filesSource = info.GetFiles();
            for (int i = 0; i < filesSource.Length; i++)
            {
                if (filesSource[i].Extension != ".log")
                    continue;

                // Only .log files are taken, and they go to the archive root, so other files in
                // the folder are left out.
                zip.AddFile(filesSource[i].FullName, "/");
            }
            // The archive is written under log.zip, the same path passed to sendMail below.
            zip.Save(Application.temporaryCachePath + "/" + "log" + ".zip");
        }
        string portalId = @_.GetSystem<LoginSystem>().portalId;
        // Without a portal ID the line stays in the body but is blank.
        if (portalId != null)
            portalId = "UUID: " + portalId;
        else
            portalId = string.Empty;

        string version = @_.Platform.OperatingSystem + "-" + @_.Initializer.playerSettings_version + "(" +
                     @_.Initializer.playerSettings_bundleVersionCode + ") " + "\n";

        string messageBody = @_.GetSystem<LockitSystem>().GetLockit("fls.club.manage.shoutbox.enter_msg");
        // A null text concatenates as empty, so a report from the settings button ends with a bare
        // "Error: ".
        string warehouse = messageBody + "\n\n" + "________________________" + "\n\n" +
                           "Device: " + SystemInfo.deviceModel + "\n" +
                           "System: " + SystemInfo.operatingSystem + "\n" +
                           "Version: " + @_.Initializer.playerSettings_version + "(" +
                           @_.Initializer.playerSettings_bundleVersionCode + ")" + "\n" +
                                 portalId + "\n" +
                           "Platform: " + (@_.GetSystem<LoginSystem>().CurrentPlatform != null ? 
                           @_.GetSystem<LoginSystem>().CurrentPlatform.ToString() : "not logged")
                           + "Error: " + text;

        // reportTopic is resolved through GetLockit to give the mail subject.
        MailTo.sendMail(warehouse, GetLockit(reportTopic), Application.temporaryCachePath + "/" + "log" + ".zip");
    }

    private void SendingMail(string text)
    {
        string s = @_.GetSystem<LoginSystem>().portalId;
        if (s != null)
            s = "UUID: " + s;
        else
            s = string.Empty;

        string before = @_.Platform.OperatingSystem + "-" + @_.Initializer.playerSettings_version + "(" + @_.Initializer.playerSettings_bundleVersionCode + ") " + "\n";

        string tmp2 = @_.GetSystem<LockitSystem>().GetLockit("fls.club.manage.shoutbox.enter_msg");
        string str2 = tmp2 + "\n\n" + "________________________" + "\n\n" +
                           "Device: " + SystemInfo.deviceModel + "\n" +
                           "System: " + SystemInfo.operatingSystem + "\n" +
                           "genuineCheckAvailable: " + Application.genuineCheckAvailable + "\n" +
                           "Installer Name: " + Application.installerName + "\n" +
                           "Graphics: " + SystemInfo.graphicsDeviceVersion + "\n" +
                           "GSL: " + SystemInfo.graphicsShaderLevel + "\n" +
                           "InstallMode: " + Application.installMode + "\n" +
                                                      "Version: " + @_.Initializer.playerSettings_version + "(" + @_.Initializer.playerSettings_bundleVersionCode + ")" + "\n" +
                                                      s + "\n" +
                                                      "Platform: " + (@_.GetSystem<LoginSystem>().CurrentPlatform != null ? @_.GetSystem<LoginSystem>().CurrentPlatform.ToString() : "not logged")
                                                      + "Error: " + text;
        
        Application.OpenURL("mailto:support@game-support.example?subject=" + GetLockit(reportTopic) + "&body=" + str2);
    }

    string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20")
            .Replace("<br>", "\n")
            .Replace("<br/>", "\n");
    }

    void handleLog(string logString, string stackTrace, LogType type)
    {
        // Stores the current day of the month in day on every message, before the line is written.
        day = DateTime.Now.Day;
        log(logString, stackTrace, type);
    }

    static string getLogFileName()
    {
        // Invariant culture keeps the file name the same across device locales. The yyyy_MM_dd
        // pattern gives one file per calendar day, and all messages of a day share it.
        return DateTime.Now.ToString("yyyy_MM_dd", CultureInfo.InvariantCulture) + ".log";
    }

    static string getLogFilePath()
    {
        return getLogFolderPath() + '/' + getLogFileName();
    }

    static string getLogFolderPath()
    {
        return Application.persistentDataPath + "/logs";
    }

    DirectoryInfo findOrCreateLogFolder()
    {
        DirectoryInfo di = new DirectoryInfo(getLogFolderPath());

        if (!di.Exists)
            di.Create();
        return di;
    }

    static string prepareLogForFile(string logString, string trace, LogType type)
    {
        // The prefix is the first letter of the LogType name, so Warning gives "W\ " and both
        // Error and Exception give "E\ ". Only those two types get "; stack:" and the trace
        // appended.
        return
            type.ToString()[0] + "\\ "
                               + DateTime.Now.ToString("dd-MM HH:mm:ss", CultureInfo.InvariantCulture) + ": "
                               + logString
                               + (type == LogType.Error || type == LogType.Exception ? "; stack:" + trace : string.Empty);
    }

    void log(string logString, string stackTrace, LogType type)
    {
        // Called on every message because StreamWriter cannot create missing directories.
        findOrCreateLogFolder();
        string log = prepareLogForFile(logString, stackTrace, type);
        // The path is computed now, so a line goes to the file of the day it was logged, even if
        // the write happens after midnight.
        string fullPath = getLogFilePath();

        // The callback gets an open writer, and writeToFile_ closes it after the callback returns.
        writeToFile(fullPath, (bool result, StreamWriter fs) =>
        {
            if (result)
                fs.WriteLine(log);
            else
                return;
        });
    }

    static void writeToFile(string fullPath, Action<bool, StreamWriter> callback)
    {
        // Hands the coroutine to _.AsyncCall, so the file write happens later rather than inside
        // the logging call.
        _.AsyncCall(writeToFile_(fullPath, callback));
    }

    static IEnumerator writeToFile_(string fullPath, Action<bool, StreamWriter> callback)
    {
        // Waits one frame before opening the file. Each message opens the file, appends one line
        // and closes it on its own.
        yield return null;
        // Append mode creates the file if it does not exist yet.
        StreamWriter fs = new StreamWriter(fullPath, true);
        if (callback != null)
            callback(true, fs);
        fs.Close();
    }
}
