/*
 * Holds the relative component URIs of the library's four XAML pages as static fields, so
 * navigation code shares one definition; HighscorePageUri is built from the HighscorePageUrl
 * string, which is also exposed for callers that build their own Uri.
 */
using System;

namespace GameLogic
{
    public class Const
    {
        public Const() { }
        public static string HighscorePageUrl = "/GameLogic;component/Pages/HighscorePage.xaml";
        public static Uri HighscorePageUri = new Uri(HighscorePageUrl, UriKind.Relative);
        public static Uri MenuPageUri = new Uri("/GameLogic;component/Pages/MenuPage.xaml", UriKind.Relative);
        public static Uri AboutPageUri = new Uri("/GameLogic;component/Pages/AboutPage.xaml", UriKind.Relative);
        public static Uri GamePageUri = new Uri("/GameLogic;component/Pages/GamePage.xaml", UriKind.Relative); 

    }
}
