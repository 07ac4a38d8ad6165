/*
 * Game events numbered from 0. Most *Cmd members are followed by a matching event, such as
 * GameStartCmd then GameStart.
 */
namespace Beast.Battle
{
    public enum GameEvent
    {
        GameStartupCmd = 0,

        GameStartup,

        GameShutdownCmd,

        GameStartCmd,

        GameStart,

        GameOverCmd,

        GameOver,

        GameOverCheckCmd,

        GamePauseCmd,

        GamePause,

        GameResumeCmd,

        GameResume,

        GameTimeUpdate,

        GameTimeOver
    }
}
