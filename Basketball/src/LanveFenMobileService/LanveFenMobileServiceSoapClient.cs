namespace Basketball.LanveFenMobileService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class LanveFenMobileServiceSoapClient : System.ServiceModel.ClientBase<LanveFenMobileServiceSoap>, LanveFenMobileServiceSoap {
        
        private System.ServiceModel.ClientBase<LanveFenMobileServiceSoap>.BeginOperationDelegate onBeginPostHighScoreDelegate;
        
        private System.ServiceModel.ClientBase<LanveFenMobileServiceSoap>.EndOperationDelegate onEndPostHighScoreDelegate;
        
        private System.Threading.SendOrPostCallback onPostHighScoreCompletedDelegate;
        
        private System.ServiceModel.ClientBase<LanveFenMobileServiceSoap>.BeginOperationDelegate onBeginGetHighScoresDelegate;
        
        private System.ServiceModel.ClientBase<LanveFenMobileServiceSoap>.EndOperationDelegate onEndGetHighScoresDelegate;
        
        private System.Threading.SendOrPostCallback onGetHighScoresCompletedDelegate;
        
        private System.ServiceModel.ClientBase<LanveFenMobileServiceSoap>.BeginOperationDelegate onBeginGetPersonalScoreDelegate;
        
        private System.ServiceModel.ClientBase<LanveFenMobileServiceSoap>.EndOperationDelegate onEndGetPersonalScoreDelegate;
        
        private System.Threading.SendOrPostCallback onGetPersonalScoreCompletedDelegate;
        
        private System.ServiceModel.ClientBase<LanveFenMobileServiceSoap>.BeginOperationDelegate onBeginOpenDelegate;
        
        private System.ServiceModel.ClientBase<LanveFenMobileServiceSoap>.EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<LanveFenMobileServiceSoap>.BeginOperationDelegate onBeginCloseDelegate;
        
        private System.ServiceModel.ClientBase<LanveFenMobileServiceSoap>.EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        public LanveFenMobileServiceSoapClient() {
        }
        
        public LanveFenMobileServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Net.CookieContainer CookieContainer {
            get {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    return httpCookieContainerManager.CookieContainer;
                }
                else {
                    return null;
                }
            }
            set {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    httpCookieContainerManager.CookieContainer = value;
                }
                else {
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an HttpCookieContainerBindingElement.");
                }
            }
        }
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> PostHighScoreCompleted;
        
        public event System.EventHandler<GetHighScoresCompletedEventArgs> GetHighScoresCompleted;
        
        public event System.EventHandler<GetPersonalScoreCompletedEventArgs> GetPersonalScoreCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult LanveFenMobileServiceSoap.BeginPostHighScore(PostHighScoreRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPostHighScore(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginPostHighScore(string _playerId, string _gameId, string _playerName, string _score, System.AsyncCallback callback, object asyncState) {
            PostHighScoreRequest inValue = new PostHighScoreRequest();
            inValue.Body = new PostHighScoreRequestBody();
            inValue.Body._playerId = _playerId;
            inValue.Body._gameId = _gameId;
            inValue.Body._playerName = _playerName;
            inValue.Body._score = _score;
            return ((LanveFenMobileServiceSoap)(this)).BeginPostHighScore(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PostHighScoreResponse LanveFenMobileServiceSoap.EndPostHighScore(System.IAsyncResult result) {
            return base.Channel.EndPostHighScore(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void EndPostHighScore(System.IAsyncResult result) {
            ((LanveFenMobileServiceSoap)(this)).EndPostHighScore(result);
        }
        
        private System.IAsyncResult OnBeginPostHighScore(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string _playerId = ((string)(inValues[0]));
            string _gameId = ((string)(inValues[1]));
            string _playerName = ((string)(inValues[2]));
            string _score = ((string)(inValues[3]));
            return this.BeginPostHighScore(_playerId, _gameId, _playerName, _score, callback, asyncState);
        }
        
        private object[] OnEndPostHighScore(System.IAsyncResult result) {
            this.EndPostHighScore(result);
            return null;
        }
        
        private void OnPostHighScoreCompleted(object state) {
            if ((this.PostHighScoreCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.PostHighScoreCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PostHighScoreAsync(string _playerId, string _gameId, string _playerName, string _score) {
            this.PostHighScoreAsync(_playerId, _gameId, _playerName, _score, null);
        }
        
        public void PostHighScoreAsync(string _playerId, string _gameId, string _playerName, string _score, object userState) {
            if ((this.onBeginPostHighScoreDelegate == null)) {
                this.onBeginPostHighScoreDelegate = new BeginOperationDelegate(this.OnBeginPostHighScore);
            }
            if ((this.onEndPostHighScoreDelegate == null)) {
                this.onEndPostHighScoreDelegate = new EndOperationDelegate(this.OnEndPostHighScore);
            }
            if ((this.onPostHighScoreCompletedDelegate == null)) {
                this.onPostHighScoreCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPostHighScoreCompleted);
            }
            base.InvokeAsync(this.onBeginPostHighScoreDelegate, new object[] {
                        _playerId,
                        _gameId,
                        _playerName,
                        _score}, this.onEndPostHighScoreDelegate, this.onPostHighScoreCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult LanveFenMobileServiceSoap.BeginGetHighScores(GetHighScoresRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetHighScores(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetHighScores(int gameId, System.AsyncCallback callback, object asyncState) {
            GetHighScoresRequest inValue = new GetHighScoresRequest();
            inValue.Body = new GetHighScoresRequestBody();
            inValue.Body.gameId = gameId;
            return ((LanveFenMobileServiceSoap)(this)).BeginGetHighScores(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetHighScoresResponse LanveFenMobileServiceSoap.EndGetHighScores(System.IAsyncResult result) {
            return base.Channel.EndGetHighScores(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Collections.ObjectModel.ObservableCollection<HighScore> EndGetHighScores(System.IAsyncResult result) {
            GetHighScoresResponse retVal = ((LanveFenMobileServiceSoap)(this)).EndGetHighScores(result);
            return retVal.Body.GetHighScoresResult;
        }
        
        private System.IAsyncResult OnBeginGetHighScores(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int gameId = ((int)(inValues[0]));
            return this.BeginGetHighScores(gameId, callback, asyncState);
        }
        
        private object[] OnEndGetHighScores(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<HighScore> retVal = this.EndGetHighScores(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetHighScoresCompleted(object state) {
            if ((this.GetHighScoresCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetHighScoresCompleted(this, new GetHighScoresCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetHighScoresAsync(int gameId) {
            this.GetHighScoresAsync(gameId, null);
        }
        
        public void GetHighScoresAsync(int gameId, object userState) {
            if ((this.onBeginGetHighScoresDelegate == null)) {
                this.onBeginGetHighScoresDelegate = new BeginOperationDelegate(this.OnBeginGetHighScores);
            }
            if ((this.onEndGetHighScoresDelegate == null)) {
                this.onEndGetHighScoresDelegate = new EndOperationDelegate(this.OnEndGetHighScores);
            }
            if ((this.onGetHighScoresCompletedDelegate == null)) {
                this.onGetHighScoresCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetHighScoresCompleted);
            }
            base.InvokeAsync(this.onBeginGetHighScoresDelegate, new object[] {
                        gameId}, this.onEndGetHighScoresDelegate, this.onGetHighScoresCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult LanveFenMobileServiceSoap.BeginGetPersonalScore(GetPersonalScoreRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPersonalScore(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetPersonalScore(int _gameId, string _playerId, System.AsyncCallback callback, object asyncState) {
            GetPersonalScoreRequest inValue = new GetPersonalScoreRequest();
            inValue.Body = new GetPersonalScoreRequestBody();
            inValue.Body._gameId = _gameId;
            inValue.Body._playerId = _playerId;
            return ((LanveFenMobileServiceSoap)(this)).BeginGetPersonalScore(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetPersonalScoreResponse LanveFenMobileServiceSoap.EndGetPersonalScore(System.IAsyncResult result) {
            return base.Channel.EndGetPersonalScore(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private HighScore EndGetPersonalScore(System.IAsyncResult result) {
            GetPersonalScoreResponse retVal = ((LanveFenMobileServiceSoap)(this)).EndGetPersonalScore(result);
            return retVal.Body.GetPersonalScoreResult;
        }
        
        private System.IAsyncResult OnBeginGetPersonalScore(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int _gameId = ((int)(inValues[0]));
            string _playerId = ((string)(inValues[1]));
            return this.BeginGetPersonalScore(_gameId, _playerId, callback, asyncState);
        }
        
        private object[] OnEndGetPersonalScore(System.IAsyncResult result) {
            HighScore retVal = this.EndGetPersonalScore(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetPersonalScoreCompleted(object state) {
            if ((this.GetPersonalScoreCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetPersonalScoreCompleted(this, new GetPersonalScoreCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetPersonalScoreAsync(int _gameId, string _playerId) {
            this.GetPersonalScoreAsync(_gameId, _playerId, null);
        }
        
        public void GetPersonalScoreAsync(int _gameId, string _playerId, object userState) {
            if ((this.onBeginGetPersonalScoreDelegate == null)) {
                this.onBeginGetPersonalScoreDelegate = new BeginOperationDelegate(this.OnBeginGetPersonalScore);
            }
            if ((this.onEndGetPersonalScoreDelegate == null)) {
                this.onEndGetPersonalScoreDelegate = new EndOperationDelegate(this.OnEndGetPersonalScore);
            }
            if ((this.onGetPersonalScoreCompletedDelegate == null)) {
                this.onGetPersonalScoreCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPersonalScoreCompleted);
            }
            base.InvokeAsync(this.onBeginGetPersonalScoreDelegate, new object[] {
                        _gameId,
                        _playerId}, this.onEndGetPersonalScoreDelegate, this.onGetPersonalScoreCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        
        private void OnOpenCompleted(object state) {
            if ((this.OpenCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        
        private void OnCloseCompleted(object state) {
            if ((this.CloseCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override LanveFenMobileServiceSoap CreateChannel() {
            return new LanveFenMobileServiceSoapClientChannel(this);
        }
        
        private class LanveFenMobileServiceSoapClientChannel : System.ServiceModel.ClientBase<LanveFenMobileServiceSoap>.ChannelBase<LanveFenMobileServiceSoap>, LanveFenMobileServiceSoap {
            
            public LanveFenMobileServiceSoapClientChannel(System.ServiceModel.ClientBase<LanveFenMobileServiceSoap> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginPostHighScore(PostHighScoreRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("PostHighScore", _args, callback, asyncState);
                return _result;
            }
            
            public PostHighScoreResponse EndPostHighScore(System.IAsyncResult result) {
                object[] _args = new object[0];
                PostHighScoreResponse _result = ((PostHighScoreResponse)(base.EndInvoke("PostHighScore", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetHighScores(GetHighScoresRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetHighScores", _args, callback, asyncState);
                return _result;
            }
            
            public GetHighScoresResponse EndGetHighScores(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetHighScoresResponse _result = ((GetHighScoresResponse)(base.EndInvoke("GetHighScores", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetPersonalScore(GetPersonalScoreRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetPersonalScore", _args, callback, asyncState);
                return _result;
            }
            
            public GetPersonalScoreResponse EndGetPersonalScore(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetPersonalScoreResponse _result = ((GetPersonalScoreResponse)(base.EndInvoke("GetPersonalScore", _args, result)));
                return _result;
            }
        }
    }
}
