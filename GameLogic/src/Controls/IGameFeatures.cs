/*
 * The contract a game control meets so the container and trigger actions can drive it. It covers
 * the lifecycle calls Start, Stop, Pause and Resume, descriptive metadata, and events for score,
 * lives, time and game over. ChangeGamePropertiesAction feeds values into OnScoresChanged and
 * OnLivesChanged.
 */
using System;

namespace GameLogic.Controls
{
    public interface IGameFeatures
    {
        event EventHandler<ScoresChangedEventArgs> ScoresChanged;
        event EventHandler<LivesChangedEventArgs> LivesChanged;
        event EventHandler<TimeChangedEventArgs> TimeChanged;
        event EventHandler<GameOverEventArgs> GameOver;

        string GameName { get; }
        string DeveloperName { get; }
        string CompanyName { get; }
        string Description { get; }
        bool IsTimeBased { get; }
        bool IsLifeBased { get; }
        TimeSpan GameDuration { get; }
        Uri SettingsPage { get; }

        void Start();
        void Stop();
        void Pause();
        void Resume();
        void OnScoresChanged(int scores);
        void OnLivesChanged(int lives);
    }
}
