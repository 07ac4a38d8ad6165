/*
 * Turns one hero battle message into changes on the two players and into follow-up events. Execute
 * hands the event's HeroBattleData to BuffModel, which may rewrite or drop it. The message is then
 * handled by type. Attacks schedule a delayed MAKE_DAMAGE message (0.5 s), and skill changes apply
 * stat changes at once or schedule delayed damage or heal messages (1.5 s); both kinds are sent as
 * HeroEvent.Apply. Every other type is applied straight to a player. Each message that gets
 * through is re-sent as HeroEvent.Valid so views can show it.
 */
using System;
using Beast.Data;
using Beast.MVC;
using Beast.TimerUtils;
using UnityEngine;

namespace Beast.Battle
{
    public class HeroDataTransformCmd : Command
    {
        [Inject]
        public BattleConf bconf { get; set; }

        [Inject]
        public SelfPlayer selfPlayer { get; set; }

        [Inject]
        public RobotPlayer opponentPlayer { get; set; }

        [Inject]
        public BuffModel buffModel { get; set; }

        public HeroDataTransformCmd()
        {
        }

        public override void Execute()
        {
            // The payload is read with `as`, so a missing or wrong payload reaches Request as null
            // and throws at its first field access.
            Request(evt.data as HeroBattleData);
        }

        private void Request(HeroBattleData data)
        {
            // The buff model hears the source group and type before Apply runs on the message.
            buffModel.Update(data.from, data.type);

            data = buffModel.Apply(data);

            // When Apply returns null the message is dropped: nothing changes and no Valid event
            // is sent.
            if (data == null)
            {
                return;
            }

            var from = data.from;
            var to = data.to;

            // The acting side is selfPlayer only when `from` equals its group; any other `from`
            // makes the robot the actor and selfPlayer the other side.
            var player = from == selfPlayer.group ? (PlayerBase)selfPlayer : opponentPlayer;
            var opponet = from == selfPlayer.group ? (PlayerBase)opponentPlayer : selfPlayer;

            switch (data.type)
            {
                case CommonDict.D1_FIGHT_ATTACK:
                    // Valid goes out straight away while the damage is only scheduled, so views
                    // see the attack about 0.5 s before the matching damage message is sent.
                    RequestAttack(data, from, to, player, opponet);
                    /*触发点5*/
                    dispatcher.Dispatch(HeroEvent.Valid, data);
                    break;

                case CommonDict.D1_FIGHT_CHANGE_SKILL:
                    // Skill stat changes are applied before Valid is sent; damage and heal parts
                    // follow 1.5 s later.
                    RequestSkill(data, from, to, player, opponet);
                    /*触发点6*/
                    dispatcher.Dispatch(HeroEvent.Valid, data);
                    break;

                default:
                    // Every type not named above goes to Apply, including damage, heal and death
                    // messages.
                    Apply(data);
                    break;
            }
        }

        private void Apply(HeroBattleData data)
        {
            var from = data.from;
            var to = data.to;

            var player = from == selfPlayer.group ? (PlayerBase)selfPlayer : opponentPlayer;
            var opponet = from == selfPlayer.group ? (PlayerBase)opponentPlayer : selfPlayer;
            // The target is resolved against the acting side: `to` equal to the actor's group hits
            // the actor, and any other `to` hits the other side. For example, with from = to =
            // self's group the self player is the target.
            var entity = to == player.group ? player : opponet;

            switch (data.type)
            {
                case CommonDict.D1_FIGHT_MAKE_DAMAGE:
                    entity.Damage(data.value);
                    break;
                case CommonDict.D1_FIGHT_DIE:
                    entity.Die();
                    break;
                case CommonDict.D1_FIGHT_HEAL:
                    entity.Heal(data.value);
                    break;
                case CommonDict.D1_FIGHT_CHANGE_HP:
                    // Only the maximum hp changes here; current hp keeps its value.
                    entity.SetOriginHp(data.value);
                    break;
                case CommonDict.D1_FIGHT_CHANGE_ATK:
                    entity.SetAtk(data.value);
                    break;
                case CommonDict.D1_FIGHT_RESURGENCE:
                    // Revival refills current hp to the maximum and leaves attack as it is.
                    entity.SetHp(entity.originHp);
                    break;

                // Sets current attack exactly as CHANGE_ATK does. A type with no case changes
                // nothing, but Valid below is still sent.
                case CommonDict.D1_FIGHT_BUFF_ATK_CHANGE:
                    entity.SetAtk(data.value);
                    break;
            }
            /*触发点4*/
            dispatcher.Dispatch(HeroEvent.Valid, data);
        }

        /// <summary>
        /// Returns data unchanged. The damage message is built inside the timer callback, so
        /// `data.value` is read when the timer fires, 0.5 s later, and the result goes out as
        /// HeroEvent.Apply.
        /// </summary>
        private HeroBattleData RequestAttack(HeroBattleData data, int from, int to, PlayerBase player, PlayerBase opponet)
        {
            MTimer.Do(()=>{
                HeroBattleData innerdata = new HeroBattleData();
                innerdata.type = CommonDict.D1_FIGHT_MAKE_DAMAGE;
                innerdata.value = data.value;
                innerdata.from = from;
                innerdata.to = to;
                dispatcher.Dispatch(HeroEvent.Apply, innerdata);
            }).Wait(TIME_ATTACK_DELAY).Once();

            return data;
        }

        /// <summary>
        /// `skill.action` picks the side that receives stat changes, and `skill.against` picks the
        /// side whose base stats feed each formula. In both cases the PLAYER constant means the
        /// acting side and anything else means the other side. Damage and heal parts are addressed
        /// with the message's own from/to, not with these two targets.
        /// </summary>
        private HeroBattleData RequestSkill(HeroBattleData data, int from, int to, PlayerBase player, PlayerBase opponent)
        {
            var skill = data.skill;

            //进攻对象
            var attackTarget = skill.action == CommonDict.D1_SKILL_OBJECT_PLAYER ? player : opponent;
            //挨打对象
            var beatenTarget = skill.against == CommonDict.D1_SKILL_OBJECT_PLAYER ? player : opponent;

            // Each buff id creates a buff owned by the caster's group; entries equal to -1 are
            // skipped.
            if (Listf.IsNotEmpty(skill.buffIdGroup))
            {
                Listf.ForEachL(skill.buffIdGroup,
                    x =>
                    {
                        /*触发点7*/
                        if (x != -1)
                            dispatcher.Dispatch(BuffEvent.Create, new BuffCreateInfo
                            {
                                fromGroup = from,
                                buffId = x
                            });
                    }
                );
            }

            // Effect types run in list order, and each one rolls SkillValue again. A type listed
            // twice applies twice with two different rolls.
            foreach (var type in skill.skillTypeGroup)
            {
                switch (type)
                {
                    case CommonDict.D1_FIGHT_BUFF_ATK://buff
                        // Calc.Eval combines the base stat with the rolled value according to
                        // skill.calculation. The int cast drops the fraction.
                        int buffAtk = (int)Calc.Eval(beatenTarget.originAtk, SkillValue(skill), skill.calculation);
                        // Setting both base and current attack means Resurgence and later formulas
                        // see the new value as the base.
                        attackTarget.SetOriginAtk(buffAtk);
                        attackTarget.SetAtk(buffAtk);
                        break;
                    case CommonDict.D1_FIGHT_BUFF_HP://buff
                        // The heal is computed from the beaten side's maximum hp and is sent after
                        // 1.5 s.
                        RequestSkill2Heal(from, to, (int)Calc.Eval(beatenTarget.originHp, SkillValue(skill), skill.calculation));
                        break;
                    case CommonDict.D1_FIGHT_BUFF_ATK_CHANGE://buff
                        // Same result as BUFF_ATK; only the order of the two setters differs.
                        int skillback = (int)Calc.Eval(beatenTarget.originAtk, SkillValue(skill), skill.calculation);
                        attackTarget.SetAtk(skillback);
                        attackTarget.SetOriginAtk(skillback);
                        break;
                    // These codes are meant only for buffs. Inside a skill they just log a
                    // warning.
                    case 223://buff only
                    case 224://buff only
                    case 225://buff only
                    case 227://buff only
                    case 229://buff only
                    case 230://buff only
                        UnityEngine.Debug.LogWarning("buff only:设定技能效果不存在这种逻辑");
                        break;
                    case CommonDict.D1_FIGHT_BUFF_ABSORB://吸血
                        // The amount is computed once. The heal message has `from` and `to`
                        // swapped and the damage message keeps them as given; both fire together
                        // after the 1.5 s delay.
                        int skillValue = (int)Calc.Eval(beatenTarget.originHp, SkillValue(skill), skill.calculation);
                        RequestSkill2Heal(to, from, skillValue);
                        RequestSkill2Damage(from, to, skillValue);
                        break;
                    case CommonDict.D1_FIGHT_BUFF_RESURGE://buff
                        // Hp is refilled right away. The RESURGENCE message built below carries no
                        // `to` and is sent only as Valid, so it changes no state.
                        attackTarget.SetHp(attackTarget.originHp);

                        var resurgence = new HeroBattleData
                        {
                            from = attackTarget.group,
                            type = CommonDict.D1_FIGHT_RESURGENCE
                        };
                        dispatcher.Dispatch(HeroEvent.Valid, resurgence);

                        break;
                    case CommonDict.D1_FIGHT_BUFF_HURT://buff
                        // Delayed damage scaled from the beaten side's maximum hp; LOST_HP below
                        // does the same.
                        RequestSkill2Damage(from, to, (int)Calc.Eval(beatenTarget.originHp, SkillValue(skill), skill.calculation));
                        break;
                    case CommonDict.D1_FIGHT_BUFF_LOST_HP://buff
                        int skillvalue = (int)Calc.Eval(beatenTarget.originHp, SkillValue(skill), skill.calculation);
                        RequestSkill2Damage(from, to, skillvalue);
                        break;
                    case CommonDict.D1_FIGHT_BUFF_HP_CHANGE://buff
                        int hp = (int)Calc.Eval(beatenTarget.originHp, SkillValue(skill), skill.calculation);
                        // A side at full hp stays full: with originHp 100, hp 100 and a new value
                        // 150, both become 150. With hp 60, only the maximum becomes 150 and hp
                        // stays 60.
                        if (attackTarget.originHp == attackTarget.hp)
                        {
                            attackTarget.SetOriginHp(hp);
                            attackTarget.SetHp(hp);
                        }
                        else
                        {
                            attackTarget.SetOriginHp(hp);
                        }
                        break;

                }
            }

            return data;
        }

        /// <summary>
        /// Delays in seconds before skill effects and before attack damage are sent.
        /// </summary>
        private const float TIME_SKILL_DELAY = 1.5f;
        private const float TIME_ATTACK_DELAY = 0.5f;

        private void RequestSkill2Damage(int from, int to, int value)
        {
            RequestSkill2Any(from, to, value, CommonDict.D1_FIGHT_MAKE_DAMAGE);
        }

        private void RequestSkill2Heal(int from, int to, int value)
        {
            RequestSkill2Any(from, to, value, CommonDict.D1_FIGHT_HEAL);
        }

        /// <summary>
        /// After TIME_SKILL_DELAY, `to` equal to D1_ALL fans out into two messages with the same
        /// value, one to D1_SELF and one to D1_OPPONENT. Any other `to` produces a single message.
        /// </summary>
        private void RequestSkill2Any(int from, int to, int value, int type)
        {
            MTimer.Do(() =>
            {
                if (to == CommonDict.D1_ALL)
                {
                    for (int i = 0; i < 2; i++)
                    {

                        var data = new HeroBattleData();
                        data.type = type;
                        data.from = from;
                        data.to = i == 0 ? CommonDict.D1_SELF : CommonDict.D1_OPPONENT;
                        data.value = value;
                        dispatcher.Dispatch(HeroEvent.Apply, data);

                    }
                }
                else
                {
                    var data = new HeroBattleData();
                    data.type = type;
                    data.from = from;
                    data.to = to;
                    data.value = value;
                    dispatcher.Dispatch(HeroEvent.Apply, data);
                }
            }).Wait(TIME_SKILL_DELAY).Once();
        }

        private float SkillValue(Skill skill)
        {
            // Uniform roll between the lowest and highest values. With lowest 10, highest 20 and a
            // roll of 0.25, the result is 10 + 10 × 0.25 = 12.5.
            return skill.skillValueLowest + (skill.skillValueHighest - skill.skillValueLowest) * UnityEngine.Random.Range(0f, 1f);
        }
    }
}
