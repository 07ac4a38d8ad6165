/*
 * PlayerBase holds one side's battle state: the hero roster, the index of the next hero, current
 * and maximum hp and attack, a power meter, and run and pause flags. Install must come before
 * Start, because Start calls NextHero, which reads the roster. CollectAttackPower fills the meter,
 * and once it reaches fullPower, Attack sends an Apply message whose damage scales with the stored
 * power. Damage lowers hp and reports conditions; on death it sends a DIE message and brings in
 * the next hero, and an empty roster ends in AllDie. RobotPlayer fills its meter from a UniRx
 * timer, while SelfPlayer adds nothing of its own.
 */
using Beast.Data;
using Beast.MVC;
using UnityEngine;
using UniRx;
using Beast.Common;
using System.Collections.Generic;

namespace Beast.Battle
{
    /// <summary>
    /// Payload for CommonEvent.Condition: the group, a condition code, and a value that is a
    /// counter, a fight-time count or an hp ratio.
    /// </summary>
    public class ConditionData
    {
        public int from;
        public int cond;
        public float value;
    }

    public class PlayerBase : Model
    {
        [Inject]
        public BattleConf bconf { get; set; }

        public bool isValid { get { return isRunning && !isPaused; } }

        public bool isPaused { get; protected set; }

        public bool isRunning { get; protected set; }

        public int group { get; protected set; }

        public float apm { get; protected set; }

        public int originHp { get; protected set; }

        public int originAtk { get; protected set; }

        public int hp { get; protected set; }

        public int atk { get; protected set; }

        /// <summary>
        /// This is one behind nextHeroIndex because NextHero increments only after sending its
        /// events; it is -1 before the first hero.
        /// </summary>
        public int currentHeroIndex { get { return nextHeroIndex - 1; } }

        protected List<VoUserHero> heroes;

        protected int nextHeroIndex;

        protected float heroFightTime;

        protected float currentPower;

        /// <summary>
        /// The meter is full at 6. A const can be read in a field initializer even though it is
        /// declared further down.
        /// </summary>
        protected float fullPower = 1f * bonus;

        private const float bonus = 6f;

        // 是否英雄已死亡
        public bool isDie { get { return hp <= 0; } }

        // 是否全部已死亡
        public bool isAllDie { get { return isDie && (Listf.IsEmpty(heroes) || nextHeroIndex >= heroes.Count); } }

        /// <summary>
        /// The four setters clamp negative values to 0 and set no upper bound, so SetHp can go
        /// above originHp.
        /// </summary>
        public void SetOriginHp(int value)
        {
            if (value < 0)
            {
                value = 0;
            }
            this.originHp = value;
        }

        public void SetOriginAtk(int value)
        {
            if (value < 0)
            {
                value = 0;
            }
            this.originAtk = value;
        }

        public void SetHp(int value)
        {
            if (value < 0)
            {
                value = 0;
            }
            this.hp = value;
        }

        public void SetAtk(int value)
        {
            if (value < 0)
            {
                value = 0;
            }
            this.atk = value;
        }

        /// <summary>
        /// Adds 1 per call, and NextHero resets it to 0, then reports the running count as the live
        /// fight-time condition.
        /// </summary>
        public void OnGameTime()
        {
            heroFightTime += 1;
            dispatcher.Dispatch(CommonEvent.Condition, new ConditionData
            {
                from = group,
                cond = CommonDict.CONDITION_ON_LIVE_FIGHT_TIME,
                value = heroFightTime
            });
        }

        /// <summary>
        /// Only announces the death of the current hero; hp is left as it is. It needs a hero
        /// already sent, otherwise the index is -1.
        /// </summary>
        public void Die()
        {
            var data = new HeroBattleData
            {
                from = group,
                type = CommonDict.D1_FIGHT_DIE,
                value = heroes[currentHeroIndex].id
            };
            dispatcher.Dispatch(HeroEvent.Die, data);
        }

        /// <summary>
        /// Sets the stats and group to -1 and empties the roster. With hp at -1 isDie is true, and
        /// Install is needed again before Start.
        /// </summary>
        public void Reset()
        {
            nextHeroIndex = 0;

            hp = originHp = atk = originAtk = group = -1;

            currentPower = 0;

            heroes = null;

            isRunning = false;

            isPaused = false;
        }

        /// <summary>
        /// Only the first Start sends a hero. A later Start just sets the running flag again and
        /// does not restart the roster.
        /// </summary>
        public virtual void Start()
        {
            isRunning = true;
            if (nextHeroIndex == 0)
            {
                NextHero();
            }
        }

        public virtual void Stop()
        {
            isRunning = false;
            Reset();
        }

        public virtual void Pause()
        {
            isPaused = true;
        }

        public virtual void Resume()
        {
            isPaused = false;
        }

        /// <summary>
        /// Loads the roster entry so that base and current stats match. It then sends GoFight, a
        /// fight-time condition of 1, and an Apply GO_FIGHT message. The index moves on only after
        /// these are sent, so listeners that read currentHeroIndex while they run still see the
        /// previous hero.
        /// </summary>
        public void NextHero()
        {
            if (nextHeroIndex < heroes.Count)
            {
                heroFightTime = 0;

                var vohero = heroes[nextHeroIndex];

                hp = vohero.hp;
                atk = vohero.atk;

                originHp = vohero.hp;
                originAtk = vohero.atk;

                var data = new HeroBattleData
                {
                    from = group,
                    to = group,
                    type = CommonDict.D1_FIGHT_GO_FIGHT,
                    value = vohero.id
                };
                dispatcher.Dispatch(HeroEvent.GoFight, data);
                dispatcher.Dispatch(CommonEvent.Condition, new ConditionData
                {
                    from = group,
                    cond = CommonDict.CONDITION_ON_LIVE_FIGHT_TIME,
                    value = 1
                });

                var innerdata = new HeroBattleData
                {
                    from = group,
                    to = group,
                    type = CommonDict.D1_FIGHT_GO_FIGHT,
                    value = vohero.id
                };
                dispatcher.Dispatch(HeroEvent.Apply, innerdata);

                nextHeroIndex++;
            }
            else
            {
                // The roster is used up, and AllDie is sent with no payload.
                dispatcher.Dispatch(HeroEvent.AllDie);
            }
        }

        /// <summary>
        /// The result is clamped to the range 0 to originHp. For example, hp 80, originHp 100 and a
        /// heal of 30 give 100.
        /// </summary>
        public void Heal(int value)
        {
            hp += value;
            if (hp < 0) hp = 0;
            else if (hp > originHp) hp = originHp;
        }

        public void Resurgence()
        {
            hp = originHp;
            atk = originAtk;
        }

        public void Install(int group, float apm, List<VoUserHero> heroes)
        {
            // The list is copied, so later adds or removes on the caller's list leave the roster
            // alone; the hero objects themselves are shared.
            this.heroes = new List<VoUserHero>(heroes);
            this.group = group;
            this.apm = apm;
        }

        /// <summary>
        /// Only the running flag is checked; the pause flag is not. With steps of 1, the sixth call
        /// reaches 6 and triggers Attack. A dead side leaves the meter full, so every later call
        /// tries again.
        /// </summary>
        public void CollectAttackPower(float num = 0)
        {
            if (isRunning)
            {
                currentPower += num;
                if (currentPower >= fullPower)
                {
                    Attack();
                }
            }
        }

        public void Damage(int damage)
        {
            // A hero that is already dead ignores further damage, so its death is reported only
            // once.
            if (isDie)
            {
                return;
            }

            hp -= damage;

            if (hp <= 0)
                hp = 0;

            // Zero or negative damage reports no conditions. The hp ratio is current over maximum:
            // 30 out of 120 gives 0.25.
            if (damage > 0)
            {
                dispatcher.Dispatch(CommonEvent.Condition, new ConditionData
                {
                    from = group,
                    cond = CommonDict.CONDITION_ON_BEHIT,
                    value = 1
                });

                dispatcher.Dispatch(CommonEvent.Condition, new ConditionData
                {
                    from = group,
                    cond = CommonDict.CONDITION_ON_HP_CHANGE,
                    value = hp * 1f / originHp
                });
            }


            // Death sends the ON_DIE condition, then an Apply DIE message. isDie is checked again
            // afterwards, so if something dispatched during those events restored hp, no new hero
            // is brought in.
            if (isDie)
            {
                var data = new HeroBattleData
                {
                    from = group,
                    to = group,
                    type = CommonDict.D1_FIGHT_DIE,
                    value = heroes[currentHeroIndex].id
                };
                dispatcher.Dispatch(CommonEvent.Condition, new ConditionData
                {
                    from = group,
                    cond = CommonDict.CONDITION_ON_DIE,
                    value = 1
                });
                dispatcher.Dispatch(HeroEvent.Apply, data);
                if (isDie) NextHero();
            }
        }

        /// <summary>
        /// Damage is atk × power / fullPower, truncated. With atk 50 and power 6 it is 50; with
        /// power 7 it is 58. The meter is emptied before the message goes out.
        /// </summary>
        public void Attack()
        {
            if (!isDie)
            {
                var data = new HeroBattleData
                {
                    from = group,
                    to = GroupUtils.Oppoent(group),
                    type = CommonDict.D1_FIGHT_ATTACK,
                    value = (int)(atk * (currentPower * 1.0f / fullPower))
                };
                currentPower = 0;

                dispatcher.Dispatch(CommonEvent.Condition, new ConditionData
                {
                    from = group,
                    cond = CommonDict.CONDITION_ON_ATTACK,
                    value = 1
                });

                dispatcher.Dispatch(HeroEvent.Apply, data);
            }
        }
    }

    /// <summary>
    /// Fills its meter by 1 on every tick of a repeating UniRx timer whose period is 1 / apm
    /// seconds. With apm 2 there is a tick every 0.5 s, so an attack about every 3 s; an apm of 0
    /// or less uses int.MaxValue seconds. AddTo binds the subscription to a helper GameObject, and
    /// destroying that object in Stop disposes it.
    /// </summary>
    public class RobotPlayer : PlayerBase
    {
        private GameObject timer;

        public override void Start()
        {
            base.Start();

            timer = new GameObject("RobotPlayerTimer");
            Observable.
                Timer(System.TimeSpan.FromSeconds(apm > 0 ? 1f / apm : int.MaxValue)).
                RepeatSafe().
                Subscribe(_ =>
                {
                    // Ticks that arrive while paused or stopped are skipped rather than saved up.
                    if (!isPaused && isRunning)
                    {
                        CollectAttackPower(1);
                    }
                }).
                AddTo(timer);
        }

        public override void Stop()
        {
            base.Stop();
            if (timer != null) Object.Destroy(timer);
        }
    }

    /// <summary>
    /// Adds no power source here; its meter is filled only by outside calls to CollectAttackPower.
    /// </summary>
    public class SelfPlayer : PlayerBase { }
}
