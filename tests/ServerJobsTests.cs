/*
 * Runs TopPoints, Notifications and addCount against a GameServer started on the configured port,
 * or with none running to test failures. Top and Notes build each menu with a hidden row template.
 * The scripts clone that template under the same list, so Rows reads the clones as the template's
 * siblings and Txt reads one named text in a row. Requests are answered as the host runs frames,
 * so each check after a request follows a Host.Run or Step.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>TopPoints, Notifications and addCount against the web server stand-in (started in-process).</summary>
[Collection("server")]
public class ServerJobsTests : SceneTest
{
    /// <summary>
    /// Read once for the class; every server in these tests starts on this port.
    /// </summary>
    static readonly int Port = GameServer.PortFromEnvironment();   // the port the engine's WWW is pointed at

    // A hidden row template under a list, with the named texts under it.
    static GameObject Row(Transform list, params string[] texts)
    {
        var row = Make("Row", list);
        foreach (var t in texts) Make<Text>(t, row.transform);
        row.SetActive(false);
        return row;
    }
    /// <summary>
    /// Every child of the template's parent except the template itself, which are the filled rows.
    /// </summary>
    static Transform[] Rows(GameObject field) => field.transform.parent.Cast<Transform>().Where(t => t != field.transform).ToArray();
    static string Txt(Transform row, string name) => row.Find(name).GetComponent<Text>().text;
    static GameObject Hidden(string name) { var g = new GameObject(name); g.SetActive(false); return g; }

    // The menu's top table: the TopB panel holds a scroll list with the row template; the avatars and noServer beside it.
    static TopPoints Top()
    {
        // TopB starts hidden and Favatar shown, so getTop has something to show and hide; Mavatar
        // starts hidden to check that closeTop restores each avatar's earlier state rather than
        // showing both.
        var top = Make<TopPoints>("Top");
        top.TopB = Hidden("TopB");
        top.scrollr = Make<ScrollRect>("List", top.TopB.transform);
        top.field = Row(top.scrollr.transform, "Pos", "Name", "Points");
        top.scroll = Make("Scrollbar", top.TopB.transform);
        top.Favatar = new GameObject("Favatar");
        top.Mavatar = Hidden("Mavatar");
        top.STop = top.gameObject.AddComponent<AudioSource>();
        top.noServer = Hidden("noServer");
        top.names = new System.Collections.Generic.List<string>();
        top.points = new System.Collections.Generic.List<int>();
        return top;
    }

    [Fact]
    public void TopPointsFillsTheTableFromTheServerAndCloses()
    {
        using var server = GameServer.Start(Port);
        var top = Top();
        Host.Step();
        // getTop opens the panel and hides the avatar right away; the rows arrive during the
        // following second.
        top.getTop();
        Assert.True(top.TopB.activeSelf);
        Assert.False(top.Favatar.activeSelf);
        Host.Run(1f);
        var rows = Rows(top.field);
        // Each row reads as its 1-based position, name and points, in server order, for example "1
        // <first name> <first points>".
        Assert.Equal(GameServer.Points.Select((p, i) => $"{i + 1} {p[0]} {p[1]}"), rows.Select(r => $"{Txt(r, "Pos")} {Txt(r, "Name")} {Txt(r, "Points")}"));
        Assert.True(rows.All(r => r.gameObject.activeSelf));
        Assert.True(top.scroll.activeSelf && top.scrollr.enabled);   // 9 rows > 7
        top.closeTop();
        Assert.False(top.TopB.activeSelf);
        Assert.True(top.Favatar.activeSelf);
        Assert.False(top.Mavatar.activeSelf);                       // it was hidden before, so it stays hidden
    }

    [Fact]
    public void TopPointsShowsNoServerAndTriesAgainButNeverRefills()
    {
        var top = Top();
        Host.Step();
        top.getTop();
        Host.Run(0.5f);
        Assert.True(top.noServer.activeSelf);
        Assert.Empty(Rows(top.field));
        Assert.False(top.scroll.activeSelf || top.scrollr.enabled);
        // Once a later call has succeeded, a further call adds no rows, so the nine rows are not
        // duplicated.
        using var server = GameServer.Start(Port);
        top.getTop();
        Host.Run(1f);
        Assert.Equal(9, Rows(top.field).Length);
        top.getTop();                                               // after a success: "ALREADY", no new rows
        Host.Run(1f);
        Assert.Equal(9, Rows(top.field).Length);
    }

    [Fact]
    public void TopPointsKeepsTheTableOpenWhileFillingAndShowsAtMost100Rows()
    {
        var data = Path.GetTempFileName();
        // 120 lines in the "points|name|score" form, P1 to P120, so the table has more entries
        // than it shows.
        File.WriteAllLines(data, Enumerable.Range(1, 120).Select(i => $"points|P{i}|{1000 - i}"));
        try
        {
            using var server = GameServer.Start(Port, data);
            var top = Top();
            Host.Step();
            top.getTop();
            Host.Run(0.5f);
            // Closing is refused while rows are still being added.
            top.closeTop();                                         // still filling: ignored
            Assert.True(top.TopB.activeSelf);
            Host.Run(6f);
            var rows = Rows(top.field);
            // Only the first 100 entries become rows, each one unit below the one before, so row
            // 100 sits 99 units below the template.
            Assert.Equal(100, rows.Length);
            Assert.Equal("P100", Txt(rows[99], "Name"));
            Assert.Equal(top.field.transform.position.y - 99, rows[99].position.y, 3);
            top.closeTop();
            Assert.False(top.TopB.activeSelf);
        }
        finally { File.Delete(data); }
    }

    // The menu's notifications: the Notify panel holds the list with a row template (a Button, its Image, a Title).
    static Notifications Notes()
    {
        var go = new GameObject("Notifications");
        // Inactive while its fields are set, so the component's startup sees them all when the
        // object is activated at the end.
        go.SetActive(false);
        var n = go.AddComponent<Notifications>();
        n.Notify = Hidden("Notify");
        n.scrollr = Make<ScrollRect>("List", n.Notify.transform);
        n.field = Row(n.scrollr.transform, "Title");
        n.field.AddComponent<Button>();
        // Yellow is the row colour an unread note keeps; a read note is turned white.
        n.field.AddComponent<Image>().color = Color.yellow;          // unread colour
        n.scroll = Make("Scrollbar", n.Notify.transform);
        n.ShowMsj = Hidden("ShowMsj");
        n.Title = Make<Text>("Title", n.ShowMsj.transform);
        n.Message = Make<Text>("Message", n.ShowMsj.transform);
        n.NotReadNo = Hidden("NotReadNo");
        n.NotRead = Make<Text>("NotRead", n.NotReadNo.transform);
        n.noServer = Hidden("noServer");
        go.SetActive(true);
        return n;
    }

    [Fact]
    public void NotificationsCountsUnreadListsTitlesAndMarksShownOnesRead()
    {
        using var server = GameServer.Start(Port);
        // Note 2 is marked read, so two of the three notes count as unread and the second row
        // ("New track") is white.
        PlayerPrefs.SetString("ReadNotification2", "Yes");
        var n = Notes();
        Host.Run(0.2f);
        Assert.True(n.NotReadNo.activeSelf);
        Assert.Equal("2", n.NotRead.text);
        n.getNotify();
        Host.Run(0.2f);
        var rows = Rows(n.field);
        Assert.Equal(new[] { "Welcome", "New track", "Weekend cup" }, rows.Select(r => Txt(r, "Title")));
        Assert.Equal(new[] { Color.yellow, Color.white, Color.yellow }, rows.Select(r => r.GetComponent<Image>().color));
        // Opening the third note shows its title and message, turns its row white and drops the
        // unread count from 2 to 1.
        n.ShowMsjW(rows[2].GetComponent<Button>());
        Host.Run(0.2f);
        Assert.True(n.ShowMsj.activeSelf);
        Assert.Equal("Weekend cup", n.Title.text);
        Assert.Equal("Double points this weekend.", n.Message.text);
        Assert.Equal(Color.white, rows[2].GetComponent<Image>().color);
        Assert.Equal("1", n.NotRead.text);
        n.ShowMsjW(rows[0].GetComponent<Button>());
        Host.Run(0.2f);
        Assert.Equal("Welcome", n.Title.text);
        // Opening the first note leaves nothing unread, so the count badge hides.
        Assert.False(n.NotReadNo.activeSelf);                        // all read: the count hides
        n.closeNotify(); Host.Run(0.2f);
        // Adds notes 4 to 11, giving eleven in all; reopening the list must build one row per
        // note, not add to the old rows.
        for (int i = 4; i <= 11; i++) GameServer.Notes.Add(new[] { i.ToString(), "Note " + i, "" });
        n.getNotify();                                               // reopened with eleven notes: each row once
        Host.Run(0.2f);
        rows = Rows(n.field);
        Assert.Equal(11, rows.Length);
        n.ShowMsjW(rows[10].GetComponent<Button>());
        // The title is set by ShowMsjW itself, since it is checked without running a frame.
        Assert.Equal("Note 11", n.Title.text);
    }

    [Fact]
    public void NotificationsShowNoServerWhenItIsDown()
    {
        // No server: the panel and noServer show, the unread badge stays hidden and no rows are
        // made.
        var n = Notes();
        Host.Run(0.2f);
        n.getNotify();
        Host.Run(0.2f);
        Assert.True(n.Notify.activeSelf && n.noServer.activeSelf);
        Assert.False(n.NotReadNo.activeSelf);
        Assert.Empty(Rows(n.field));
    }

    [Fact]
    public void AddCountSendsPlayedAndScannedAndTheServerCountsThem()
    {
        using var server = GameServer.Start(Port);
        var ac = Make<addCount>();
        addCount.AC.WrapperSendPlayed();
        // A send sets sending at once and clears it after one frame, when the reply arrives.
        Assert.True(ac.sending);
        Host.Step();
        Assert.False(ac.sending);
        // Two scan sends in the same frame are both counted, so the server ends with one play and
        // two scans.
        addCount.AC.WrapperSendScanned();
        addCount.AC.WrapperSendScanned();
        Host.Step();
        Assert.False(ac.sending);
        Assert.Equal((1, 2), (GameServer.Played, GameServer.Scanned));
    }
}
