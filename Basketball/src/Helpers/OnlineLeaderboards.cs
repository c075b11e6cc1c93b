using System;
using System.Collections.ObjectModel;
using System.IO;
using System.ServiceModel;
using System.Windows;
using System.Xml.Linq;
using Basketball.LanveFenMobileService;

namespace Basketball.Helpers
{
    /// <summary>
    /// The online leaderboards of the LanveFen service. Each reply is kept here and announced by
    /// an event raised on the UI thread. A failed call leaves an empty board (or no personal
    /// score) and still raises its event, so the page can stop waiting.
    /// </summary>
    public class OnlineLeaderboards
    {
        public delegate void LatestOnlineLeaderboardsHandler();
        public delegate void LatestPersonalLeaderboardsHandler();

        public event LatestOnlineLeaderboardsHandler LatestOnlineLeaderboards;
        public event LatestPersonalLeaderboardsHandler LatestPersonalLeaderboards;

        /// <summary>The last board received, highest score first.</summary>
        public ObservableCollection<LanveFenMobileService.HighScore> OnlineLeaderboardsList = new ObservableCollection<LanveFenMobileService.HighScore>();

        /// <summary>The player's score from the last GetPersonal; null when there is none.</summary>
        public LanveFenMobileService.HighScore PersonalLeaderboardsScore;

        LanveFenMobileServiceSoapClient client;

        public OnlineLeaderboards()
        {
            client = CreateClient();
            client.GetHighScoresCompleted += client_GetHighScoresCompleted;
            client.GetPersonalScoreCompleted += client_GetPersonalScoreCompleted;
        }

        public void GetLeaderboards(int gameId)
        {
            client.GetHighScoresAsync(gameId);
        }

        public void GetPersonal(int gameId, string playerId)
        {
            client.GetPersonalScoreAsync(gameId, playerId);
        }

        /// <summary>gameId and score are sent as EncDec.Encrypt made them.</summary>
        public void PostScore(string playerId, string gameId, string playerName, string score)
        {
            client.PostHighScoreAsync(playerId, gameId, playerName, score);
        }

        void client_GetHighScoresCompleted(object sender, GetHighScoresCompletedEventArgs e)
        {
            ObservableCollection<LanveFenMobileService.HighScore> list = null;
            if (e.Error == null)
                list = e.Result;
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                OnlineLeaderboardsList = list ?? new ObservableCollection<LanveFenMobileService.HighScore>();
                if (LatestOnlineLeaderboards != null)
                    LatestOnlineLeaderboards();
            });
        }

        void client_GetPersonalScoreCompleted(object sender, GetPersonalScoreCompletedEventArgs e)
        {
            LanveFenMobileService.HighScore score = null;
            if (e.Error == null)
                score = e.Result;
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                PersonalLeaderboardsScore = score;
                if (LatestPersonalLeaderboards != null)
                    LatestPersonalLeaderboards();
            });
        }

        /// <summary>
        /// The client for the endpoint that ServiceReferences.ClientConfig (shipped beside the
        /// app) names: configuration/system.serviceModel/client/endpoint/@address, SOAP 1.1 over
        /// plain HTTP.
        /// </summary>
        static LanveFenMobileServiceSoapClient CreateClient()
        {
            XDocument config = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "ServiceReferences.ClientConfig"));
            XElement endpoint = config.Root.Element("system.serviceModel").Element("client").Element("endpoint");
            BasicHttpBinding binding = new BasicHttpBinding();
            binding.MaxReceivedMessageSize = int.MaxValue;
            return new LanveFenMobileServiceSoapClient(binding, new EndpointAddress((string)endpoint.Attribute("address")));
        }
    }
}
