/*
 * Repeating timers under a caller-chosen id, built on MTimer: Register fires tick every interval
 * seconds, repeat times (forever by default), and keeps running across scene loads; Remove and
 * Timeline.Instance.Cancel stop the timers with that id. NewId hands out an id no one else uses.
 */
using System;
using Beast.TimerUtils;

namespace Beast.Common
{
    public static class TimerManager
    {
        private static int lastId = 1000;

        /// <summary>A new id above every Config.TimerID, for a timer of one's own, such as each list item's countdown.</summary>
        public static int NewId()
        {
            return ++lastId;
        }

        public static void Register(int id, float interval, Action tick, int repeat = int.MaxValue)
        {
            MTimer.Do(() => tick()).SetTID((uint)id).Wait(interval).Loop(repeat).DontDestroyOnLoad();
        }

        public static void Remove(int id)
        {
            Timeline.Instance.Cancel(id);
        }
    }

    public class Timeline
    {
        public static readonly Timeline Instance = new Timeline();

        public void Cancel(int id)
        {
            MTimer.Kill(id);
        }
    }

    public static class Config
    {
        /// <summary>
        /// TimerManager ids; the values are this project's own choice, distinct and positive so they
        /// never meet the negative ids MTimer.Do hands out.
        /// </summary>
        public static class TimerID
        {
            public const int SYN = 1;
            public const int INCUBATORENERGYT = 2;
            public const int FRIEND_HERO_CD = 3;
            public const int REVENGE = 4;
            public const int SHOP = 5;
            public const int WORLD = 6;
            public const int FIREBASE = 7;
            public const int HEART = 8;
        }

        public static class Sns
        {
            public const string PLATFORM = Beast.Data.SNSFlatform.Facebook;
        }
    }
}
