namespace Basketball.LanveFenMobileService {
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://lanvefen.example/LanveFenMobileService.asmx/", ConfigurationName="LanveFenMobileService.LanveFenMobileServiceSoap")]
    public interface LanveFenMobileServiceSoap {

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://lanvefen.example/LanveFenMobileService.asmx/PostHighScore", ReplyAction="*")]
        System.IAsyncResult BeginPostHighScore(PostHighScoreRequest request, System.AsyncCallback callback, object asyncState);
        
        PostHighScoreResponse EndPostHighScore(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://lanvefen.example/LanveFenMobileService.asmx/GetHighScores", ReplyAction="*")]
        System.IAsyncResult BeginGetHighScores(GetHighScoresRequest request, System.AsyncCallback callback, object asyncState);
        
        GetHighScoresResponse EndGetHighScores(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://lanvefen.example/LanveFenMobileService.asmx/GetPersonalScore", ReplyAction="*")]
        System.IAsyncResult BeginGetPersonalScore(GetPersonalScoreRequest request, System.AsyncCallback callback, object asyncState);
        
        GetPersonalScoreResponse EndGetPersonalScore(System.IAsyncResult result);
    }
}
