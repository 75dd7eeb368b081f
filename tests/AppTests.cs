using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using ClotureSolbetixForms;
using ClotureSolbetixForms.Droid;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xunit;

// The app's state is static: one phone, started once, as stubs/Phone starts it, on the server stand-in.
public class AppTests
{
    static readonly string root = FindRoot(AppContext.BaseDirectory);
    static readonly JObject data = JObject.Parse(File.ReadAllText(root + "/stubs/server/fence/appinfo.json"));
    static readonly StringWriter output = new StringWriter();
    static readonly MainActivity activity = new MainActivity();
    static readonly string server;

    static AppTests()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        server = "http://" + listener.LocalEndpoint;
        listener.Stop();
        var php = Process.Start(new ProcessStartInfo("php", "-S " + server.Substring(7) + " -t " + root + "/stubs/server") { RedirectStandardOutput = true, RedirectStandardError = true });
        php.BeginOutputReadLine();
        php.BeginErrorReadLine();
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => php.Kill();
        for (int i = 0; i < 50 && !Connects(server.Substring(7)); i++)
            Thread.Sleep(100);
        Console.SetOut(TextWriter.Synchronized(output));
        AppGlobals.AppInfoServer = AppGlobals.ScriptsServer = server;
        activity.Launch();
    }

    static string FindRoot(string dir) => File.Exists(dir + "/ClotureSolbetixForms.slnx") ? dir : FindRoot(Path.GetDirectoryName(dir.TrimEnd('/')));

    static bool Connects(string address)
    {
        try
        {
            new TcpClient().Connect(IPEndPoint.Parse(address));
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    // What the phone printed from the given position on, once it holds the text.
    static string Seen(string text, int from = 0)
    {
        string seen = "";
        for (int i = 0; i < 100 && !(seen = output.ToString().Substring(from)).Contains(text); i++)
            Thread.Sleep(100);
        Assert.Contains(text, seen);
        return seen;
    }

    [Fact]
    public void StartShowsTheVersionPageOfThisBuild()
    {
        Seen("show MainPage");
        Seen("page " + server + "/fence/appinfo.php?v=" + AppInfo.BuildString + ": Version " + AppInfo.BuildString + " : la version " + data["latest"] + " est disponible.");
    }

    [Fact]
    public void SiteListShowsOneButtonPerSite()
    {
        var sites = (JObject)data["sites"];
        foreach (var site in sites)
            Seen("button " + site.Key + "\n");
        Assert.Equal(sites.Count, Regex.Matches(output.ToString(), "^button ", RegexOptions.Multiline).Count);
    }
}
