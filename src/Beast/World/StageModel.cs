/*
 * Holds the selection state used while preparing a stage: the current stage id, two equipment
 * slots with the index of the slot being edited, the chosen hero and a friend hero. Stage, monster
 * and boss answers come from the config tables in CfgService._sheets, and owned equipment, owned
 * heroes and hero cooldowns come from the injected user model. Callers set StageId, Equipment1,
 * Equipment2, HandleEquipmentIndex and Hero first, because the selectable and removable answers
 * are computed from whatever those hold at call time.
 */
using UnityEngine;
using System.Collections.Generic;
using Beast.MVC;
using strange.extensions.injector.api;
using Beast.Common;
using Beast.Data;
using Beast.Unity.UI;
using Beast.Utils;

namespace Beast.World
{
    public class StageModel : Model
    {
        public StageModel() { }

        [Inject]
        public Common.UserModel user { get; set; }

        /// <summary>
        /// 普通关卡，包括副本中的PVE关卡
        /// </summary>
        public const int TYPE_MONSTER = 1;
        /// <summary>
        /// BOSS关卡，包括副本中的BOSS关卡
        /// </summary>
        public const int TYPE_BOSS = 3;

        public XlsStage Stage
        {
            get
            {
                // Looked up again on every read, so it always follows the current StageId.
                return CfgService._sheets.TbStage.Of(StageId);
            }
        }

        public int StageId { get; set; }

        /// <summary>
        /// 是否为Boss关卡
        /// </summary>
        /// <returns></returns>
        public bool IsBossStage()
        {
            // Checks only the first stage-monster row for the stage; the result is false when that
            // row or its monster config is missing, and true only when that monster's type equals
            // TYPE_BOSS.
            XlsStageMonster stageMonster = CfgService._sheets.TbStageMonster.Find(_ => _.stageId == StageId);
            if (stageMonster != null)
            {
                XlsMonster monster = CfgService._sheets.TbMonster.Find(_ => _.id == stageMonster.monsterId);
                if (monster != null)
                {
                    return monster.type == TYPE_BOSS;
                }
            }

            return false;
        }

        /// <summary>
        /// Same lookup as the parameterless overload, but for the given id instead of StageId.
        /// </summary>
        public bool IsBossStage(int stageId)
        {
            XlsStageMonster stageMonster = CfgService._sheets.TbStageMonster.Find(_ => _.stageId == stageId);
            if (stageMonster != null)
            {
                XlsMonster monster = CfgService._sheets.TbMonster.Find(_ => _.id == stageMonster.monsterId);
                if (monster != null)
                {
                    return monster.type == TYPE_BOSS;
                }
            }

            return false;
        }

        /// <summary>
        /// 获取当前关卡的怪物信息
        /// </summary>
        /// <returns></returns>
        public List<XlsMonster> StageMonsters()
        {
            List<XlsMonster> monsters = new List<XlsMonster>();
            // Monsters come back in stage-monster row order, and a row whose monster id has no
            // config is dropped. A monster listed twice appears twice.
            List<XlsStageMonster> stageMonsters = CfgService._sheets.TbStageMonster.FindAll(_ => _.stageId == StageId);
            stageMonsters.ForEach(_ =>
            {
                XlsMonster monster = CfgService._sheets.TbMonster.Find(m => m.id == _.monsterId);
                if (monster != null)
                {
                    monsters.Add(monster);
                }
            });

            return monsters;
        }//关卡中怪物

        /* ********************************** 装备图片 *********************************** */
        /// <summary>
        /// 根据装备Id返回装备显示图片(用于在失败输掉装备界面上显示图片)
        /// </summary>
        /// <param name="equipmentId"></param>
        /// <returns></returns>
        public string EquipmentDisplay(int equipmentId)
        {
            // Reads pictureNumber straight off the lookup result, so the id must exist in the
            // equipment table.
            return CfgService._sheets.TbEquipment.Of(equipmentId).pictureNumber;
        }

        public List<VoUserEquipment> Equipments
        {
            get
            {
                // Builds a new list on each read, slot 1 before slot 2, skipping empty slots; with
                // only Equipment2 set the list has one item.
                List<VoUserEquipment> equipments = new List<VoUserEquipment>();

                if (Equipment1 != null) 
                {
                    equipments.Add(Equipment1);
                }

                if (Equipment2 != null) 
                {
                    equipments.Add(Equipment2);
                }

                return equipments;
            }
        }

        public VoUserEquipment Equipment1 { get; set; }

        public VoUserEquipment Equipment2 { get; set; }

        /// <summary>
        /// 0 selects slot 1; any other value selects slot 2.
        /// </summary>
        public int HandleEquipmentIndex { get; set; } = 0;

        /// <summary>
        /// 获取正在操作的装备
        /// </summary>
        /// <returns></returns>
        public VoUserEquipment GetHandleEquipment()
        {
            Debug.Log("Handle index:" + HandleEquipmentIndex);
            return HandleEquipmentIndex == 0 ? Equipment1 : Equipment2;
        }

        /// <summary>
        /// 装备是否可移除
        /// </summary>
        /// <param name="vo"></param>
        /// <returns></returns>
        public bool IsEquipmentRemoveAble(VoUserEquipment vo)
        {
            VoUserEquipment voUserEquipment = GetHandleEquipment();
            if (voUserEquipment != null)
            {
                Debug.Log("equipment" + voUserEquipment.itemId);
            }
            else
            {
                Debug.Log("null equipment");
            }

            // True only when the slot being edited holds an item with the same id as vo, so the
            // remove option applies to that slot's own item.
            return voUserEquipment != null && voUserEquipment.id == vo.id;
        }

        /// <summary>
        /// 选择替换装备时，可选列表。
        /// </summary>
        /// <returns></returns>
        public List<VoUserEquipment> SelectableEquipments()
        {
            // Leaves out the item in the other slot so one item can't fill both slots; the edited
            // slot's own item stays in the list, and with the other slot empty every owned item is
            // returned.
            VoUserEquipment unselctableEquipment = HandleEquipmentIndex == 0 ? Equipment2 : Equipment1;
            return user.equipments.FindAll(_ => unselctableEquipment == null || _.id != unselctableEquipment.id);
        }

        /* ================================= 英雄 ============================== */
        public VoUserHero Hero { get; set; }

        /// <summary>
        /// 选择替换英雄时，可选列表。
        /// </summary>
        /// <returns></returns>
        public List<VoUserHero> SelectableHeroes()
        {
            return HeroesSort(user.heroes);
        }

        /// <summary>
        /// Splits heroes into those in cooldown and the rest, sorts each group with SortByStar and
        /// puts the cooldown group first. For A (cooldown), B, C (cooldown) the result is the
        /// sorted [A, C] followed by [B].
        /// </summary>
        private List<VoUserHero> HeroesSort(List<VoUserHero> userHeroes)
        {
            List<VoUserHero> heroes = new List<VoUserHero>();

            List<VoUserHero> CDHeroes = new List<VoUserHero>();
            List<VoUserHero> normalHeroes = new List<VoUserHero>();
            userHeroes.ForEach(_ =>
            {
                if (IsCDHero(_))
                {
                    CDHeroes.Add(_);
                }
                else
                {
                    normalHeroes.Add(_);
                }
            });

            CDHeroes.SortByStar();
            heroes.AddRange(CDHeroes);

            normalHeroes.SortByStar();
            heroes.AddRange(normalHeroes);

            return heroes;
        }

        public bool IsHeroRemoveable(VoUserHero vo)
        {
            // Needs a chosen hero, a matching id and no running cooldown; with no chosen hero the
            // answer is false.
            return Hero == null ? false : vo.id == Hero.id && (!IsCDHero(vo));
        }

        /// <summary>
        /// 是否可选，CD期间英雄不可选.
        /// </summary>
        /// <param name="vo"></param>
        /// <returns></returns>
        public bool IsHeroEnable(VoUserHero vo)
        {
            return !IsCDHero(vo);
        }

        /// <summary>
        /// 是否为CD中的英雄
        /// </summary>
        /// <param name="hero"></param>
        /// <returns></returns>
        public bool IsCDHero(VoUserHero hero)
        {
            // A hero with no cooldown record counts as free; with a record, the answer depends on
            // the CD() check of its end time.
            VoUserHeroCD userHeroCD = user.worldCDHeroes.Find(x => x.heroId == hero.id);
            return userHeroCD != null && userHeroCD.endAt.CD();
        }

        public string HeroCDEndAt(VoUserHero hero)
        {
            VoUserHeroCD userHeroCD = user.worldCDHeroes.Find(x => x.heroId == hero.id);

            // Expects a cooldown record for the hero, such as one for which IsCDHero is true; with
            // no record, Find returns null and reading endAt throws.
            return userHeroCD.endAt;
        }

        /// <summary>
        /// 计算长cd消耗的钻石数量
        /// </summary>
        /// <param name="heroId"></param>
        /// <returns></returns>
        public int CostNum(int heroId)
        {
            // Expects a cooldown record for heroId, for the same reason as HeroCDEndAt.
            VoUserHeroCD userHeroCD = user.worldCDHeroes.Find(x => x.heroId == heroId);

            int value = CfgService._sheets.TbConfig.Find(x => x.key == "EGG_WORLD_HERO_GEM_CD").value;

            // Gem cost is the remaining seconds divided by the config value, rounded up: 250
            // seconds with a value of 60 gives 4.17, which costs 5.
            return Mathf.CeilToInt((float)userHeroCD.endAt.Offset().TotalSeconds / value);
        }

        /* ================================= 好友支援的英雄 ============================== */
        public VoUserHero friendHero { get; set; }
    }
}
