// Stands in for the LanveFen leaderboard server (LanveFenMobileService.asmx), for Basketball.
// Answers SOAP 1.1 POSTs for PostHighScore, GetHighScores and GetPersonalScore on
// http://127.0.0.1:<port>/ (any path) and keeps the scores in memory while it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Basketball.Helpers;

namespace LeaderboardService
{
    public class LeaderboardServer
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Ns = "http://lanvefen.example/LanveFenMobileService.asmx/";

        class Entry
        {
            public int GameId;
            public string PlayerId;
            public string PlayerName;
            public int Score;
        }

        // One entry per game and player: the best score posted, under the latest name.
        readonly List<Entry> entries = new List<Entry>();
        readonly HttpListener listener = new HttpListener();

        public LeaderboardServer(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        /// <summary>Starts listening and answers requests, one at a time, on a background thread.</summary>
        public void Start()
        {
            listener.Start();
            Thread thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch { return; }
                try { Answer(context); }
                catch (Exception e) { Console.Error.WriteLine("error: " + e.Message); }
            }
        }

        void Answer(HttpListenerContext context)
        {
            XElement reply;
            int status = 200;
            try
            {
                XDocument request = XDocument.Load(context.Request.InputStream);
                XElement call = request.Root.Element(Soap + "Body").Elements().First();
                reply = Call(call);
            }
            catch (Exception e)
            {
                status = 500;
                reply = new XElement(Soap + "Fault",
                    new XElement("faultcode", "soap:Server"),
                    new XElement("faultstring", e.Message));
            }
            XDocument envelope = new XDocument(
                new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
                    new XElement(Soap + "Body", reply)));
            byte[] bytes = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        XElement Call(XElement call)
        {
            if (call.Name == Ns + "PostHighScore")
            {
                PostHighScore((string)call.Element(Ns + "_playerId"),
                    int.Parse(EncDec.Decrypt((string)call.Element(Ns + "_gameId"))),
                    (string)call.Element(Ns + "_playerName"),
                    int.Parse(EncDec.Decrypt((string)call.Element(Ns + "_score"))));
                return new XElement(Ns + "PostHighScoreResponse");
            }
            if (call.Name == Ns + "GetHighScores")
            {
                int gameId = (int)call.Element(Ns + "gameId");
                return new XElement(Ns + "GetHighScoresResponse",
                    new XElement(Ns + "GetHighScoresResult",
                        entries.Where(x => x.GameId == gameId).OrderByDescending(x => x.Score)
                            .Select(x => ToXml("HighScore", x))));
            }
            if (call.Name == Ns + "GetPersonalScore")
            {
                int gameId = (int)call.Element(Ns + "_gameId");
                string playerId = (string)call.Element(Ns + "_playerId");
                Entry entry = entries.FirstOrDefault(x => x.GameId == gameId && x.PlayerId == playerId);
                XElement response = new XElement(Ns + "GetPersonalScoreResponse");
                if (entry != null)
                    response.Add(ToXml("GetPersonalScoreResult", entry));
                return response;
            }
            throw new InvalidOperationException("Unknown operation " + call.Name);
        }

        void PostHighScore(string playerId, int gameId, string playerName, int score)
        {
            Entry entry = entries.FirstOrDefault(x => x.GameId == gameId && x.PlayerId == playerId);
            if (entry == null)
            {
                entry = new Entry { GameId = gameId, PlayerId = playerId, Score = score };
                entries.Add(entry);
            }
            entry.PlayerName = playerName;
            if (score > entry.Score)
                entry.Score = score;
            Console.WriteLine("posted: game " + gameId + " " + playerName + " " + score);
        }

        static XElement ToXml(string name, Entry entry)
        {
            return new XElement(Ns + name,
                new XElement(Ns + "PlayerId", entry.PlayerId),
                new XElement(Ns + "PlayerName", entry.PlayerName),
                new XElement(Ns + "Score", entry.Score));
        }
    }
}
