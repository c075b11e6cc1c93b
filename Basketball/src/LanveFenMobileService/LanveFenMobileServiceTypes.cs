/*
 * Describes the XML of the leaderboard service's three calls: posting a score, fetching one game's
 * board, and fetching one player's entry. Each request or response message class wraps a single
 * body data contract. The completed-event argument classes pass the decoded result to the handlers
 * in OnlineLeaderboards. This service HighScore is separate from Basketball.HighScore: it carries
 * the player id and an int Score, so code that uses both names this one with its namespace.
 * Element names and the namespace are the contract with the server, so renaming a member changes
 * the XML the server reads.
 */
namespace Basketball.LanveFenMobileService {
    using System.Collections.ObjectModel;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    // The messages of the LanveFen leaderboard service (an ASMX service, SOAP 1.1,
    // document/literal wrapped). Each request and response is one body element named after the
    // operation, its parts elements in the service namespace, in the order given here.

    [DataContract(Namespace="http://lanvefen.example/LanveFenMobileService.asmx/")]
    public class HighScore {
        /// <summary>
        /// EmitDefaultValue=false leaves a null PlayerId out of the XML rather than writing a nil
        /// element, and the same goes for every other member marked this way.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string PlayerId { get; set; }

        [DataMember(EmitDefaultValue=false, Order=1)]
        public string PlayerName { get; set; }

        /// <summary>
        /// IsRequired makes reading a HighScore without a Score element fail, and Score is always
        /// written, even when it is 0. The server in LeaderboardServer writes PlayerId, PlayerName
        /// and Score in this same Order.
        /// </summary>
        [DataMember(IsRequired=true, Order=2)]
        public int Score { get; set; }
    }

    [MessageContract(IsWrapped=false)]
    public class PostHighScoreRequest {
        /// <summary>
        /// IsWrapped=false adds no wrapper of its own, so this member's Name and Namespace make the
        /// body element PostHighScore, with the body contract's members as its children.
        /// </summary>
        [MessageBodyMember(Name="PostHighScore", Namespace="http://lanvefen.example/LanveFenMobileService.asmx/", Order=0)]
        public PostHighScoreRequestBody Body;
    }

    [DataContract(Namespace="http://lanvefen.example/LanveFenMobileService.asmx/")]
    public class PostHighScoreRequestBody {
        /// <summary>
        /// The underscored names are the element names on the wire, and the server in
        /// LeaderboardServer looks up _playerId, _gameId, _playerName and _score by exactly these
        /// names.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string _playerId;

        /// <summary>
        /// _gameId and _score hold EncDec.Encrypt text, not digits. LeaderboardServer decrypts them
        /// and parses an int, so plain numbers or text under another key end in a SOAP fault.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string _gameId;

        [DataMember(EmitDefaultValue=false, Order=2)]
        public string _playerName;

        [DataMember(EmitDefaultValue=false, Order=3)]
        public string _score;
    }

    [MessageContract(IsWrapped=false)]
    public class PostHighScoreResponse {
        [MessageBodyMember(Name="PostHighScoreResponse", Namespace="http://lanvefen.example/LanveFenMobileService.asmx/", Order=0)]
        public PostHighScoreResponseBody Body;
    }

    /// <summary>
    /// PostHighScore returns nothing, so the reply body is an empty PostHighScoreResponse element.
    /// </summary>
    [DataContract(Namespace="http://lanvefen.example/LanveFenMobileService.asmx/")]
    public class PostHighScoreResponseBody {
    }

    [MessageContract(IsWrapped=false)]
    public class GetHighScoresRequest {
        [MessageBodyMember(Name="GetHighScores", Namespace="http://lanvefen.example/LanveFenMobileService.asmx/", Order=0)]
        public GetHighScoresRequestBody Body;
    }

    [DataContract(Namespace="http://lanvefen.example/LanveFenMobileService.asmx/")]
    public class GetHighScoresRequestBody {
        /// <summary>
        /// This element is named gameId, without the underscore that GetPersonalScore's _gameId
        /// has, and each name must match what the server reads. Because EmitDefaultValue is not
        /// false, a game id of 0 is still sent.
        /// </summary>
        [DataMember(Order=0)]
        public int gameId;
    }

    [MessageContract(IsWrapped=false)]
    public class GetHighScoresResponse {
        [MessageBodyMember(Name="GetHighScoresResponse", Namespace="http://lanvefen.example/LanveFenMobileService.asmx/", Order=0)]
        public GetHighScoresResponseBody Body;
    }

    [DataContract(Namespace="http://lanvefen.example/LanveFenMobileService.asmx/")]
    public class GetHighScoresResponseBody {
        /// <summary>
        /// When the result element is absent the list stays null, and OnlineLeaderboards replaces
        /// null with an empty collection.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ObservableCollection<HighScore> GetHighScoresResult;
    }

    [MessageContract(IsWrapped=false)]
    public class GetPersonalScoreRequest {
        [MessageBodyMember(Name="GetPersonalScore", Namespace="http://lanvefen.example/LanveFenMobileService.asmx/", Order=0)]
        public GetPersonalScoreRequestBody Body;
    }

    [DataContract(Namespace="http://lanvefen.example/LanveFenMobileService.asmx/")]
    public class GetPersonalScoreRequestBody {
        [DataMember(Order=0)]
        public int _gameId;

        [DataMember(EmitDefaultValue=false, Order=1)]
        public string _playerId;
    }

    [MessageContract(IsWrapped=false)]
    public class GetPersonalScoreResponse {
        [MessageBodyMember(Name="GetPersonalScoreResponse", Namespace="http://lanvefen.example/LanveFenMobileService.asmx/", Order=0)]
        public GetPersonalScoreResponseBody Body;
    }

    [DataContract(Namespace="http://lanvefen.example/LanveFenMobileService.asmx/")]
    public class GetPersonalScoreResponseBody {
        /// <summary>
        /// LeaderboardServer adds no result element when the player has no score for the game, so
        /// this stays null and becomes OnlineLeaderboards.PersonalLeaderboardsScore.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public HighScore GetPersonalScoreResult;
    }

    public class GetHighScoresCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        /// <summary>
        /// results holds the call's outputs, and index 0 is the operation's return value that
        /// Result casts.
        /// </summary>
        public GetHighScoresCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>Throws the call's error, as generated clients do, when it failed.</summary>
        public ObservableCollection<HighScore> Result {
            get {
                // RaiseExceptionIfNecessary throws a TargetInvocationException wrapping Error when
                // the call failed, and an InvalidOperationException when it was cancelled. For
                // that reason the handlers in OnlineLeaderboards test Error before reading Result.
                base.RaiseExceptionIfNecessary();
                return ((ObservableCollection<HighScore>)(this.results[0]));
            }
        }
    }

    public class GetPersonalScoreCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetPersonalScoreCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public HighScore Result {
            get {
                // This follows the same rule as the board result: read it only when Error is null.
                // A successful call with no entry gives null.
                base.RaiseExceptionIfNecessary();
                return ((HighScore)(this.results[0]));
            }
        }
    }
}
