/*
 * Tracks the skills installed for the left and right groups and decides when they fire. Per group,
 * three lists hold each skill, its accumulated value and its cast count at the same index.
 * CondCheck adds battle conditions to the values and dispatches HeroEvent.SkillReady once a start
 * value is reached. PerformanceSkill then casts: it dispatches the condition, apply and cooldown
 * events and resets the value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.injector.api;
using Beast.MVC;
using Beast.Data;

namespace Beast.Battle
{
    public class SkillModel : Model
    {
        /// <summary>
        /// Index 0 is LEFT and 1 is RIGHT. Per group, the three lists must stay the same length and
        /// aligned by index; only InstallSkill adds to them, and Clear empties all three together.
        /// </summary>
        protected List<List<Skill>> skillList = new List<List<Skill>> { new List<Skill>(), new List<Skill>() };
        protected List<List<float>> manaList = new List<List<float>> { new List<float>(), new List<float>() };
        protected List<List<int>> countList = new List<List<int>> { new List<int>(), new List<int>() };

        [Inject]
        public BattleConf bconf { get; set; }

        /// <summary>
        /// Looks up the configured skill that matches both id and level. Nothing is added for a
        /// group other than LEFT or RIGHT, for an unknown id and level, or for an id already
        /// installed in that group. A new skill starts with value 0 and count 0.
        /// </summary>
        public void InstallSkill(int group, int skillId, int level)
        {
            if (group != GroupUtils.LEFT && group != GroupUtils.RIGHT)
            {
                return;
            }
            List<Skill> skills = group == GroupUtils.LEFT ? skillList[0] : skillList[1];
            List<int> counts = group == GroupUtils.LEFT ? countList[0] : countList[1];
            List<float> manas = group == GroupUtils.LEFT ? manaList[0] : manaList[1];

            Skill skill = bconf.Skill.Find(x => x.id == skillId && x.skillLevel == level);
            if (skill != null
                && skills.Any(x => x.id == skillId) == false)
            {
                skills.Add(skill);
                counts.Add(0);
                manas.Add(0);
            }
        }

        /// <summary>
        /// Checks the skills of both groups, so one event from groupFrom can ready skills on either
        /// side.
        /// </summary>
        public void CondCheck(int groupFrom, int cond, float value = 0)
        {
            CondCheck(groupFrom, cond, value, GroupUtils.LEFT);
            CondCheck(groupFrom, cond, value, GroupUtils.RIGHT);
        }

        public void PerformanceSkill(int group)
        {
            Skill skill = (group == GroupUtils.LEFT ? skillList[0] : skillList[1])
                .Find(x => x.initiativePassive == FieldConst.INITIATIVE);
            if (skill != null)
            {
                PerformanceSkill(group, skill.id);
            }
        }

        public void PerformanceSkill(int group, int skillId)
        {
            List<Skill> skills = group == GroupUtils.LEFT ? skillList[0] : skillList[1];
            List<float> manas = group == GroupUtils.LEFT ? manaList[0] : manaList[1];
            List<int> counts = group == GroupUtils.LEFT ? countList[0] : countList[1];

            Skill sk = skills.Find(x => x.id == skillId);
            int index = skills.IndexOf(sk);

            if (sk == null || skillList.Count == 0) return;
            int c = counts[index];
            // A skill with the SKILL_LIMIT_COUNT repeat rule is cast at most once, since its count
            // rises after the first cast.
            if (sk.skillRepeat == FieldConst.SKILL_LIMIT_COUNT
                && c > 0)
            {
                return;
            }

            float mana = manas[index];
            // The accumulated value must be one of the skill's start values; CondCheck sets it to
            // such a value when it dispatches SkillReady, and otherwise the cast is refused.
            if (!sk.startValueGroup.Contains(mana))
            {
                return;
            }

            HeroBattleData bdata = new HeroBattleData();
            bdata.from = group;
            // When the skill's action equals GroupUtils.LEFT, the target is the caster's own
            // group; otherwise it is the opponent.
            bdata.to = sk.action == GroupUtils.LEFT ? group : GroupUtils.Oppoent(group);
            bdata.type = HeroUtil.SKILL;
            bdata.value = skillId;
            bdata.skill = sk;

            dispatcher.Dispatch(CommonEvent.Condition, new ConditionData
            {
                from = group,
                cond = HeroUtil.COND_SKILL,
                value = 1
            });
            dispatcher.Dispatch(HeroEvent.Apply, bdata);

            // After a cast the count rises and the value restarts from 0, so the skill must charge
            // again before its next cast.
            counts[index]++;
            manas[index] = 0;
            dispatcher.Dispatch(HeroEvent.SkillCD, new HeroBattleData
            {
                from = group,
                skill = sk,
            });
        }

        public void ForcePerformanceSkill(int group)
        {
            Skill skill = (group == GroupUtils.LEFT ? skillList[0] : skillList[1])
                .Find(x => x.initiativePassive == FieldConst.INITIATIVE);
            if (skill != null)
            {
                ForcePerformanceSkill(group, skill.id);
            }
        }

        /// <summary>
        /// Casts like PerformanceSkill but skips the start-value check, so the skill fires whatever
        /// its value is. It still honours the once-only repeat rule, resets the value and raises
        /// the count.
        /// </summary>
        public void ForcePerformanceSkill(int group, int skillId)
        {
            List<Skill> skills = group == GroupUtils.LEFT ? skillList[0] : skillList[1];
            List<float> manas = group == GroupUtils.LEFT ? manaList[0] : manaList[1];
            List<int> counts = group == GroupUtils.LEFT ? countList[0] : countList[1];

            Skill sk = skills.Find(x => x.id == skillId);
            int index = skills.IndexOf(sk);

            if (sk == null || skillList.Count == 0) return;
            int c = counts[index];
            if (sk.skillRepeat == FieldConst.SKILL_LIMIT_COUNT
                && c > 0)
            {
                return;
            }

            HeroBattleData bdata = new HeroBattleData();
            bdata.from = group;
            bdata.to = sk.action == GroupUtils.LEFT ? group : GroupUtils.Oppoent(group);
            bdata.type = HeroUtil.SKILL;
            bdata.value = skillId;
            bdata.skill = sk;

            dispatcher.Dispatch(CommonEvent.Condition, new ConditionData
            {
                from = group,
                cond = HeroUtil.COND_SKILL,
                value = 1
            });
            dispatcher.Dispatch(HeroEvent.Apply, bdata);

            counts[index]++;
            manas[index] = 0;
            dispatcher.Dispatch(HeroEvent.SkillCD, new HeroBattleData
            {
                from = group,
                skill = sk,
            });
        }

        /// <summary>
        /// Empties all three lists of the group together so they stay aligned; any group other than
        /// LEFT clears the right side.
        /// </summary>
        public void Clear(int group)
        {
            List<Skill> skills = group == GroupUtils.LEFT ? skillList[0] : skillList[1];
            List<float> manas = group == GroupUtils.LEFT ? manaList[0] : manaList[1];
            List<int> counts = group == GroupUtils.LEFT ? countList[0] : countList[1];
            skills.Clear();
            manas.Clear();
            counts.Clear();
        }

        private void CondCheck(int groupFrom, int cond, float value, int group)
        {
            List<Skill> skills = group == GroupUtils.LEFT ? skillList[0] : skillList[1];
            List<float> manas = group == GroupUtils.LEFT ? manaList[0] : manaList[1];
            List<int> counts = group == GroupUtils.LEFT ? countList[0] : countList[1];

            for (int i = 0; i < skills.Count; i++)
            {
                Skill skill = skills[i];
                // index is the position of cond in the skill's startTypeGroup and selects the
                // paired start value; -1 means the skill ignores this condition.
                int index = Listf.IndexOf(skill.startTypeGroup, cond);
                int c = counts[i];

                // Unless the skill listens to all groups, groupFrom must pass GroupUtils.WithIn
                // against this group (GROUP_ME) or its opponent, or the skill is skipped.
                if (skill.startGroup != HeroUtil.GROUP_ALL)
                {
                    if (GroupUtils.WithIn(
                        skill.startGroup == HeroUtil.GROUP_ME
                        ? group
                        : GroupUtils.Oppoent(group),
                        groupFrom) == false)
                        continue;
                }
                if (skill.skillRepeat == FieldConst.SKILL_LIMIT_COUNT
                    && c > 0)
                {
                    continue;
                }

                bool hitting = false;
                if (index != -1)
                {
                    // begin is the start value paired with this condition. It falls back to -1
                    // only when startValueGroup contains -1 and has no entry at index.
                    float begin = skill.startValueGroup.Contains(-1) && skill.startValueGroup.Length <= index ? -1 : skill.startValueGroup[index];
                    // The value is added before the switch for every condition, so conditions not
                    // handled below still accumulate but never ready the skill.
                    manas[i] += value;

                    float mana = manas[i];

                    // Example: startTypeGroup holds COND_ATTACK with start value 3, and each
                    // attack reports 1. The third attack takes the value to 3, which is at least
                    // begin, so the skill readies.
                    switch (cond)
                    {
                        case HeroUtil.COND_BEST_TARGET_HP:
                        case HeroUtil.COND_WORST_TARGET_HP:
                        case HeroUtil.COND_RANDOM_TARGET_HP:
                            hitting = mana >= begin;
                            break;

                        case HeroUtil.COND_REMAIN_HEALTH_RATE:
                            hitting = true;
                            break;

                        case HeroUtil.COND_SINGLE_TARGET_HP:
                            // COND_SINGLE_TARGET_HP replaces the value rather than adding to it,
                            // and readies the skill when that value is at or below begin.
                            manas[i] = value;
                            hitting = value <= begin;
                            break;

                        case HeroUtil.COND_SKILL:
                            hitting = mana >= begin;
                            break;

                        case HeroUtil.COND_ATTACK:
                            hitting = mana >= begin;
                            break;

                        case HeroUtil.COND_RATE_DAMAGE:
                            hitting = mana >= begin;
                            break;

                        case HeroUtil.COND_TOTAL_AP:
                            hitting = mana >= begin;
                            break;

                        case HeroUtil.COND_TOTAL_HP:
                            hitting = mana >= begin;
                            break;
                    }

                    if (hitting)
                    {
                        // Setting the value to exactly begin lets the later PerformanceSkill call
                        // pass its check that the value is one of the start values.
                        manas[i] = begin;
                        HeroBattleData data = new HeroBattleData
                        {
                            from = group,
                            skill = skill
                        };
                        dispatcher.Dispatch(HeroEvent.SkillReady, data);
                    }
                }
            }
        }
    }
}
