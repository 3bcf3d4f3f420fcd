// Stand-in for the Picasa Web Albums service, which can't be had here. It serves the user's album
// feed of the Data API on 127.0.0.1, and stands in for sign-in too: only the access token given on
// its command line is accepted, any other or none gets 401.
// Usage: PicasaWebAlbumsStub PORT ACCESS_TOKEN ALBUMS_FILE (one album a line: id, a tab, title)
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;

static class PicasaWebAlbumsStub
{
    static void Main(string[] args)
    {
        XNamespace atom = "http://www.w3.org/2005/Atom";
        XNamespace gphoto = "http://schemas.google.com/photos/2007";
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/data/");
        listener.Start();
        Console.WriteLine("Serving http://127.0.0.1:" + args[0] + "/data/feed/api/user/default");
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            using (HttpListenerResponse response = context.Response)
            {
                if (context.Request.Url.AbsolutePath != "/data/feed/api/user/default")
                {
                    response.StatusCode = 404;
                }
                else if (context.Request.Headers["Authorization"] != "Bearer " + args[1])
                {
                    response.StatusCode = 401;
                }
                else
                {
                    XElement feed = new XElement(atom + "feed", new XAttribute(XNamespace.Xmlns + "gphoto", gphoto),
                        File.ReadLines(args[2]).Where(line => line.Contains("\t")).Select(line => line.Split(new[] { '\t' }, 2))
                            .Select(album => new XElement(atom + "entry", new XElement(atom + "title", album[1]), new XElement(gphoto + "id", album[0]))));
                    response.ContentType = "application/atom+xml";
                    feed.Save(response.OutputStream);
                }
            }
        }
    }
}
