/*
 * Tests the app end to end against a PHP server serving stubs/server: the static constructor
 * starts php on a free loopback port, captures console output, points the app at that server and
 * launches one activity. Tests drive it with typed touches and poll the printed output with Seen,
 * starting from the offset Touch returns so older text cannot satisfy a check. Dispose pops every
 * modal page so each test starts from the main page.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Android.Webkit;
using ClotureSolbetixForms;
using ClotureSolbetixForms.Droid;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

// The app's state is static: one phone, started once as stubs/Phone starts it, on the server stand-in.
public class AppTests : IDisposable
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
        php.StandardError.ReadLine(); // started
        // Draining the rest of stderr keeps php from blocking on a full pipe.
        php.StandardError.BaseStream.CopyToAsync(Stream.Null);
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => php.Kill();
        // All console output, the stubs' printed screen included, goes into one synchronized
        // buffer that Seen polls.
        Console.SetOut(TextWriter.Synchronized(output));
        // Set before Launch so the first page loads already go to the local server.
        AppGlobals.AppInfoServer = AppGlobals.ScriptsServer = server;
        activity.Launch();
    }

    /// <summary>
    /// Walks up from the test binaries until a directory holds the solution file; it throws once it
    /// climbs past the top directory.
    /// </summary>
    static string FindRoot(string dir) => File.Exists(dir + "/ClotureSolbetixForms.slnx") ? dir : FindRoot(Path.GetDirectoryName(dir.TrimEnd('/')));

    // What the phone printed from the given position on, once it holds the text.
    static string Seen(string text, int from = 0)
    {
        string seen = "";
        // Rereads the buffer from the offset up to 100 times, 100 ms apart, so about 10 seconds
        // before the assertion fails.
        for (int i = 0; i < 100 && !(seen = output.ToString().Substring(from)).Contains(text); i++)
            Thread.Sleep(100);
        Assert.Contains(text, seen);
        return seen;
    }

    // Where what the touch prints starts.
    static int Touch(string line)
    {
        // Measured before the touch, so Seen skips everything printed earlier.
        int from = output.ToString().Length;
        activity.Touch(line);
        return from;
    }

    // Taps the site's button and waits for the pop-up; answers where what the tap printed starts.
    static int Open(string site)
    {
        Seen("button " + site);
        int from = Touch("tap " + site);
        Seen("show webbrowser", from);
        return from;
    }

    public void Dispose()
    {
        while (Application.Current.MainPage.Navigation.ModalStack.Count > 0)
            Application.Current.MainPage.Navigation.PopModalAsync();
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
        // A fresh MainPage pointed at a missing path makes its refresh fail; the pause lets that
        // run before the address is restored.
        AppGlobals.AppInfoServer = server + "/down"; // a refresh that fails
        new MainPage();
        Thread.Sleep(500);
        AppGlobals.AppInfoServer = server;
    }

    [Fact]
    public void TappedSiteOpensInThePopUpWithItsScript()
    {
        int from = Open("Chantiers");
        Seen("show webbrowser\npage " + server + "/sites/chantiers.html: Suivi des chantiers", from);
        Seen("script on " + server + "/sites/chantiers.html: " + File.ReadAllText(root + "/stubs/server/webscripts/Chantiers.js") + "\n", from);
    }

    [Fact]
    public void SiteWithNoScriptRunsAnEmptyOne()
    {
        Seen("script on " + server + "/sites/catalogue.html: \n", Open("Catalogue"));
    }

    [Fact]
    public void RendererSetsUpTheWebViews()
    {
        var settings = activity.Renderers[Application.Current.MainPage].Control.Settings;
        Assert.True(settings.JavaScriptEnabled && settings.DomStorageEnabled && settings.AllowFileAccess && settings.AllowFileAccessFromFileURLs && settings.AllowUniversalAccessFromFileURLs);
        Assert.Equal(MixedContentHandling.AlwaysAllow, settings.MixedContentMode);
    }

    [Fact]
    public void TelLinkDialsAndIsNotLoaded()
    {
        Open("Chantiers");
        // The tel: link reaches the dialer while the page itself is never loaded.
        Assert.DoesNotContain("page tel:", Seen("dial 0102030405", Touch("link tel:0102030405")));
    }

    [Fact]
    public void FileLinksGoToTheLauncherOrTheBrowser()
    {
        var apk = server + "/fence/ClotureSolbetixForms-" + data["latest"] + ".apk";
        Seen("open " + apk, Touch("link " + apk));
        Open("Catalogue");
        Seen("browser " + server + "/sites/catalogue.pdf", Touch("link " + server + "/sites/catalogue.pdf"));
    }

    [Fact]
    public void SwipeClosesThePopUp()
    {
        Open("Catalogue");
        Seen("closed webbrowser", Touch("swipe"));
        Assert.Empty(Application.Current.MainPage.Navigation.ModalStack);
    }
}
