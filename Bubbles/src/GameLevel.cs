namespace Bubbles
{
    /// <summary>
    /// Provides information about GameLevels 
    /// </summary>
    public enum GameLevel { Hard, Normal, Easy };
    
}
