using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class AdTests
{
    static LoadMyAd Ad => Object.FindObjectsOfType<LoadMyAd>()[0];
    static bool Closed => !Run.Ui.adPanel.activeSelf && !Global.isFirst;

    /// <summary>A folder holding sys_advertise.txt with these rows (none: no file), as a file:// URL.</summary>
    static string Folder(string rows)
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // Null rows leave the folder empty so the read fails; otherwise the header row comes
        // first.
        if (rows != null) File.WriteAllText(Path.Combine(folder, "sys_advertise.txt"), "type\tpicture\turl\tshown\n" + rows);
        return "file://" + folder + "/";
    }

    static void Load(string url, bool offline = false)
    {
        Run.Game(offline: offline, ad: url);
        Engine.Wait(1);
    }

    [Fact]
    public void AShownRowShowsItsPictureAClickOpensItsUrlAndTheAdShowsOncePerAppOpen()
    {
        Load(Folder("ad_admob\tad_04.png\thttps://example.com/a\t1\n"));
        Assert.True(Run.Ui.adPanel.activeSelf && Global.isFirst);
        // The sprite takes the picture column's name without its extension: ad_04.png gives ad_04.
        Assert.Equal("ad_04", Ad.img.GetComponent<Image>().sprite.name);
        TextWriter stdout = Console.Out;
        var output = new StringWriter();
        // The click shows up as an OpenURL line on the console, so stdout is captured and then
        // restored before the asserts.
        Console.SetOut(output);
        Ad.img.onClick.Invoke();
        Console.SetOut(stdout);
        Assert.Contains("OpenURL https://example.com/a", output.ToString());
        Assert.True(Closed);

        // A second Load resets isFirst, so this folder's ad shows again.
        Load("file://" + Path.GetFullPath(AppContext.BaseDirectory + "../../../../stubs/adserver/lv1/ball/"));
        Assert.Equal(80, Ad.img.GetComponent<Image>().sprite.texture.width);
        Assert.True(Run.Ui.adPanel.activeSelf);
        Ad.close.onClick.Invoke();
        Assert.True(Closed);
        // Restart skips Run.Game, so isFirst stays cleared and the ad stays closed.
        Run.Ui.restartBtn.onClick.Invoke();
        Engine.Wait(1);
        Assert.True(Closed);
    }

    /// <summary>
    /// The third case's only shown row has type ad_banner, and the test expects that to close the
    /// ad.
    /// </summary>
    [Theory]
    [InlineData(true, "ad_admob\tad_04.png\thttps://example.com/a\t1\n")]
    [InlineData(false, null)]
    [InlineData(false, "ad_admob\tad_04.png\thttps://example.com/a\t0\nad_banner\tad_04.png\thttps://example.com/b\t1\n")]
    [InlineData(false, "ad_admob\tgone.png\thttps://example.com/a\t1\n")]
    public void OfflineAFailedReadNoShownRowOrAMissingPictureCloseTheAd(bool offline, string rows)
    {
        Load(Folder(rows), offline);
        Assert.True(Closed);
    }

    [Fact]
    public void AServerThatNeverAnswersClosesTheAdAfterSixSeconds()
    {
        var server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        // The listener queues the connection but never replies: at 1 + 4.8 = 5.8 seconds the ad is
        // still open, and at 6.1 it has closed.
        Load("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/");
        Engine.Wait(4.8f);
        Assert.False(Closed);
        Engine.Wait(0.3f);
        Assert.True(Closed);
        server.Stop();
    }
}
