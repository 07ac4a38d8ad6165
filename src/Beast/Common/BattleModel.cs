/*
 * Plain data holder for the current battle: type, world and stage ids, a countdown, results, and
 * one player record per side. Start resets the per-fight flags and counters when a fight begins;
 * Leave clears those plus the battle identity and rewards when it ends.
 */
using Beast.Data;
using Beast.MVC;
using strange.extensions.injector.api;
using UnityEngine;

namespace Beast.Common
{
    public class BattleModel
    {
        public const int DEDAULT_TIME = 60;

        public BattleModel()
        {
            this.self = new DataBattlePlayer();
            this.opponent = new DataBattlePlayer();
            this.timeFull = DEDAULT_TIME;
        }

        public BattleType battleType { get; set; }

        public bool isFighting { get; set; } // is battle started

        public bool isGameOver { get; set; }

        public bool isPaused { get; set; }

        public int battleId { get; set; }

        // world
        public bool isBossStage { get; set; }

        public int worldId { get; set; }

        public int stageId { get; set; }

        public int revengeId { get; set; }



        // time
        public int timeFull { get; set; }

        public int timeSpend { get; set; }

        /// <summary>
        /// Not clamped, so it goes negative once timeSpend passes timeFull; e.g. full 60 and spent
        /// 45 give 15.
        /// </summary>
        public int timeLeft
        {
            get { return this.timeFull - this.timeSpend; }
        }

        // result
        public int winOrLose { get; set; }
        public int cellKillNum { get; set; }
        public int playType;
        public int coin { get; set; }

        public DataBattlePlayer self { get; private set; }

        public DataBattlePlayer opponent { get; private set; }

        /// <summary>
        /// Leaves battleId, battleType, coin, playType and the world and stage fields as they are.
        /// </summary>
        public void Start()
        {
            this.timeSpend = 0;
            this.isFighting = true;
            this.isGameOver = false;
            this.isPaused = false;
            this.cellKillNum = 0;
            this.winOrLose = 0;
            this.timeSpend = 0;
        }

        /// <summary>
        /// Does not touch timeFull, worldId, stageId, revengeId or the two player records.
        /// </summary>
        public void Leave()
        {
            this.timeSpend = 0;
            this.isFighting = false;
            this.isGameOver = false;
            this.isPaused = false;
            this.cellKillNum = 0;
            this.winOrLose = 0;
            this.timeSpend = 0;
            this.battleId = 0;
            this.coin = 0;
            this.isBossStage = false;
            this.battleType = BattleType.Nil;
            this.playType = BattlePlayType.Time;
        }
    }
}
