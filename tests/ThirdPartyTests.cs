/*
 * Runs two jobs whose results rest on the replaced third-party libraries. YoutubeSearch sends its
 * query to a one-shot local HTTP server that UNITY_WEB_HOSTS maps in place of the API host, and
 * the JSON answer must come back as video entries. Frame's path length is checked against lengths
 * known from plain geometry.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

// 006's jobs whose results rest on the third-party replacements in stubs/: the YouTube search read
// by SimpleJSON, a frame's path length measured by iTween.
public class ThirdPartyTests
{
    // SearchVideo against a local server that answers for the YouTube Data API (UNITY_WEB_HOSTS).
    static YoutubeVideoData[] Search(string answer)
    {
        // Binding to port 0 lets the system pick a free port; the probe is stopped at once so
        // HttpListener can take that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using (var listener = new HttpListener())
        {
            listener.Prefixes.Add(url + "/");
            listener.Start();
            // Only one request is answered; the body is written with the listener's default
            // status.
            listener.BeginGetContext(r =>
            {
                HttpListenerContext c = listener.EndGetContext(r);
                byte[] body = Encoding.UTF8.GetBytes(answer);
                c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            }, null);
            Environment.SetEnvironmentVariable("UNITY_WEB_HOSTS", "www.googleapis.com=" + url + ";" + Environment.GetEnvironmentVariable("UNITY_WEB_HOSTS"));
            YoutubeVideoData[] found = null;
            var search = new GameObject("Youtube Search").AddComponent<YoutubeSearch>();
            search.onSearchCompleted += videos => found = videos;
            search.SearchVideo("goal kick");
            // At most 300 frames; if the answer never arrives, found stays null and the caller's
            // assertions fail.
            for (int i = 0; i < 300 && found == null; i++)
                PlayerLoop.Run(1);
            // The query is kept URL-escaped, with the space as %20.
            Assert.Equal("goal%20kick", search.currentSearch);
            UnityEngine.Object.Destroy(search.gameObject);
            return found;
        }
    }

    [Fact]
    public void YoutubeSearchListsTheVideosOfTheAnswer()
    {
        YoutubeVideoData[] videos = Search("{\"nextPageToken\":\"CAoQAA\",\"items\":[" +
            "{\"id\":{\"videoId\":\"v1\"},\"snippet\":{\"title\":\"Goal kick\",\"thumbnails\":{\"default\":{\"url\":\"http://img/v1.jpg\"}}}}," +
            "{\"id\":{\"videoId\":\"v2\"},\"snippet\":{\"title\":\"Short goal kick\",\"thumbnails\":{\"default\":{\"url\":\"http://img/v2.jpg\"}}}}]}");

        Assert.Equal(new[] { "v1", "v2" }, Array.ConvertAll(videos, v => v.id));
        Assert.Equal("Short goal kick", videos[1].title);
        Assert.Equal("http://img/v1.jpg", videos[0].thumbURL);
    }

    [Fact]
    public void YoutubeSearchKeepsAnEntryWithoutItsFieldsEmpty()
    {
        // An item whose id object is empty still yields one entry; its fields are left null
        // instead of the item being dropped.
        YoutubeVideoData video = Assert.Single(Search("{\"items\":[{\"id\":{}}]}"));

        Assert.Null(video.id);
        Assert.Null(video.title);
        Assert.Null(video.thumbURL);
    }

    [Fact]
    public void FramePathLengthFollowsTheCurveThroughItsPoints()
    {
        var frame = new Frame { path = new[] { Vector3.zero } };
        frame.SetLastPoint(new Vector3(3f, 4f, 0f));
        // From the origin to (3, 4, 0) the path is straight, 3-4-5, so its length is 5; the last
        // argument is the number of decimal places compared.
        Assert.Equal(5f, frame.pathLength, 3);

        frame.AddPointToEnd(new Vector3(6f, 8f, 0f));
        // Three evenly spaced points on one line keep the curve straight: 5 + 5 = 10.
        Assert.Equal(10f, frame.pathLength, 3);

        // Bent at the middle point, the curve is longer than the two straight pieces.
        frame.SetLastPoint(new Vector3(3f, 4f, 5f));
        // The path is now (0,0,0), (3,4,0), (3,4,5), and its straight pieces sum to 5 + 5 = 10.
        // The curve bulges past the corner, so its length must exceed 10.01, while 10.5 bounds the
        // bulge.
        Assert.InRange(frame.pathLength, 10.01f, 10.5f);
    }
}
