/*
 * Derives incubator display values from the injected user's incubator record and the incubator
 * config sheet: a cooldown flag with its countdown to UTC midnight, and the energy bar's fraction
 * and text for the current energy level.
 */
using Beast.Data;
using Beast.MVC;
using System;

namespace Beast.Common
{
    /// <summary>
    /// 孵化蛋页面的 孵化器耐力数据
    /// </summary>
    public class IncubatorEnergyModel : Model
    {
        const int MAX_LEVEL = 4;
        const int CD_SECOND = 0;
        [Inject]
        public UserModel user { get; set; }

        [Inject]
        public CfgService cfg { get; set; }

        public IncubatorEnergyModel()
        {
            
        }

        /// <summary>
        /// 是否在CD
        /// </summary>
        public bool IsIncubatorCD()
        {
            // Cooldown applies only at level 4 with a non-zero status.
            return user.userIncubator.level == MAX_LEVEL && user.userIncubator.status != 0;
        }

        /// <summary>
        /// CD时间的文本 01:21:21
        /// </summary>
        public string GetCDString()
        {
            var dateTime = DateTime.UtcNow;
            var tsEnd = new TimeSpan(24, 0, 0);
            // Time left until the next UTC midnight; e.g. at 22:38:39 UTC this is 01:21:21, and
            // Substring keeps hh:mm:ss without the fractional seconds.
            var ts = tsEnd - dateTime.TimeOfDay;
            return $"{ts}".Substring(0, 8);
        }

        /// <summary>
        /// CD是否时间到
        /// </summary>
        public bool IsCDComplete()
        {
            var currentDateTime = DateTime.UtcNow;
            var ts = currentDateTime.TimeOfDay - new TimeSpan(0, 0, 0);
            // True only during the first second after UTC midnight, so callers must poll within
            // that second to notice it.
            return ts.Hours == CD_SECOND && ts.Minutes == CD_SECOND && ts.Seconds == CD_SECOND;
        }

        /// <summary>
        /// 返回耐力进度条 0.0～1.0
        /// </summary>
        public float GetProgress()
        {
            var xls = CfgExt.Of(cfg.sheets.TbIncubator, user.userIncubator.energyLevel);
            // E.g. energyStart 20, energyEnd 70 and amount 55 give 35/50 = 0.7; amounts past
            // energyEnd cap at 1.0, but nothing clamps below 0.
            return Math.Min(1.0f, (float)(user.userIncubator.amount - xls.energyStart) / (float)(xls.energyEnd - xls.energyStart));
        }

        /// <summary>
        /// 返回孵化器的等级 1～MAX_LEVEL
        /// </summary>
        public int GetLevel()
        {
            return user.userIncubator.energyLevel;
        }

        /// <summary>
        /// 返回孵化器进度条数值 35/50
        /// </summary>
        public string GetProgressString()
        {
            // Same offsets as GetProgress without the cap, so an amount above energyEnd shows e.g.
            // 60/50.
            var xls = CfgExt.Of(cfg.sheets.TbIncubator, user.userIncubator.energyLevel);
            var now = user.userIncubator.amount - xls.energyStart;
            var end = xls.energyEnd - xls.energyStart;
            return now + "/" + end; 
        }
    }
}
