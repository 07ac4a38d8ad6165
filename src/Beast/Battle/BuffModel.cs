/*
 * Buffs move through two stages. Create clones a configured buff, turns its relative groups into
 * concrete ones, and either validates it at once or parks it in invalidBuffs. Update feeds
 * condition events to both lists: pending buffs count startValue down and become valid at zero,
 * while valid buffs build progress in lanchAmount toward launchValue and fire Effect when it is
 * reached. Apply lets the acting group's valid buffs rewrite or cancel a HeroBattleData. Effect
 * consumes loops and dispatches BuffEvent.Effect.
 */
using System.Collections.Generic;
using System.Linq;
using Beast.Data;
using Beast.MVC;
using DG.Tweening;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Beast.Battle
{
	public class BuffModel : Model
	{
		//check invalidBuffs list every cycle
		protected List<Buff> invalidBuffs = new List<Buff> ();
		//check validBuffs list every cycle
		protected List<Buff> validBuffs = new List<Buff> ();

		protected List<float> startupCondAmount = new List<float> ();

		/// <summary>
		/// Holds launch progress per buff. An entry is added in Create and dropped on removal, and
		/// Effect resets it to 0 so a looping buff starts accumulating afresh.
		/// </summary>
		private Dictionary<Buff, float> lanchAmount = new Dictionary<Buff, float> ();

		[Inject]
		public BattleConf bconf { get; set; }

		/// <summary>
		/// Cloning copies the configured row, so per-instance counters and groups can change
		/// without touching the BattleConf table; selfObject starts at -1 and is then set by
		/// Create.
		/// </summary>
		private Buff CloneBuff (Buff buff)
		{
			return new Buff () {
			   id = buff.id,
            
				assetMain           =  buff.assetMain,
				assetFlight         =  buff.assetFlight,
				assetEffect             =  buff.assetEffect,

				selfGroup           =  buff.selfGroup,
				selfObject          =  -1,
				startType           =  buff.startType,
				startValue          =  buff.startValue,

				launchType          =  buff.launchType,
				launchValue         =  buff.launchValue,
				launchGroup         =  buff.launchGroup,

				inputGroup          =  buff.inputGroup,
				inputObject         =  buff.inputObject,
				inputValue          =  buff.inputValue,

				effectType          =  buff.effectType,
				effectOperator      =  buff.effectOperator,
				effectValue         =  buff.effectValue,

				outputObject        =  buff.outputObject,
				outputGroup         =  buff.outputGroup,

				loopType            =  buff.loopType,
				loopCount           =  buff.loopCount,
				loopInterval        =  buff.loopInterval,
			};
		}

		/// <summary>
		/// 按组创建buff
		/// instanceId, 可能是装备方的 id 啊，人物的 id 啊
		/// </summary>
		/// <param name="fromGroup">From group.</param>
		/// <param name="buffId">Buff identifier.</param>
		/// <param name="instanceId">Instance identifier.</param>
		public void Create (int fromGroup, int buffId, int instanceId)
		{
            // If no row has this id, Find returns null and CloneBuff throws.
            var xlsBuff = bconf.Buff.Find(x => x.id == buffId);
            var buff = CloneBuff(xlsBuff);

            buff.selfObject = instanceId;
            // Relative groups are rewritten: SELF becomes fromGroup, any other non-BATTLE value
            // becomes Oppoent(fromGroup), and BATTLE is kept.
            var toGroup = GroupUtils.Oppoent (fromGroup);
            if (buff.selfGroup != GroupUtils.BATTLE) {
                buff.selfGroup = buff.selfGroup == GroupUtils.SELF ? fromGroup : toGroup;
            }
            if (buff.inputGroup != GroupUtils.BATTLE) {
                buff.inputGroup = buff.inputGroup == GroupUtils.SELF ? fromGroup : toGroup;
            }
            if (buff.outputGroup != GroupUtils.BATTLE) {
                buff.outputGroup = buff.outputGroup == GroupUtils.SELF ? fromGroup : toGroup;
            }
            if (buff.launchGroup != GroupUtils.BATTLE) {
                buff.launchGroup = buff.launchGroup == GroupUtils.SELF ? fromGroup : toGroup;
            }

            // A pending buff with the same id and owner is replaced rather than stacked, and a
            // Removed event is sent for it; gold-adding buffs are exempt. Valid copies are not
            // touched.
            invalidBuffs.RemoveAll (x => {
				//解决同一个人，上buff，会导致效果叠加, 同id的，没有生效的，要替换成最新的效果
				if(x.id == buffId && x.selfGroup == buff.selfGroup && x.effectType != FieldConst.EFFECT_GOLD_ADD) {
                    dispatcher.Dispatch(BuffEvent.Removed, x);
                    return true;
                }
                return false;
            });
            lanchAmount.Add(buff, 0);
            dispatcher.Dispatch(BuffEvent.Created, buff);

            // A start value of zero or less means there is no start condition, so the buff becomes
            // valid right away.
            if (buff.startValue <= 0) {
                Valid(buff);
            }
            else {
                invalidBuffs.Add(buff);
            }
        }


		/// <summary>
		/// Remove the specified group and buffId.
		/// </summary>
		/// <param name="group">Group.</param>
		/// <param name="buffId">Buff identifier.</param>
		public void Remove (int group, int buffId)
		{
			invalidBuffs.RemoveAll (x => {
				return x.selfGroup == group && x.id == buffId;
			});
			//移除lanchamount
			lanchAmount.Keys.ToList ().FindAll (x => {
				return x.selfGroup == group && x.id == buffId;
			}).ForEach (x => lanchAmount.Remove (x));

			validBuffs.FindAll (x => {
				return x.selfGroup == group && x.id == buffId;
			}).ForEach (Remove);
		}

		/// <summary>
		/// Remove the specified group.
		/// </summary>
		/// <param name="group">Group.</param>
		public void Remove (int group)
		{
			invalidBuffs.RemoveAll (x => {
				return x.selfGroup == group;
			});

			//移除lanchamount
			lanchAmount.Keys.ToList ().FindAll (x => {
				return x.selfGroup == group;
			}).ForEach (x => lanchAmount.Remove (x));

			validBuffs.FindAll (x => {
				return x.selfGroup == group;
			}).ForEach (Remove);
		}

		/// <summary>
		/// Applies the valid buffs to the specified data.
		/// </summary>
		/// <param name="data">Data.</param>
		public HeroBattleData Apply (HeroBattleData data)
		{
            // Only buffs owned by the acting group take part. The loop runs over a copy because
            // Effect may remove buffs.
            int group = data.from;
			int type = data.type;
			//基于现有type效果，修改模型属性
			bool stop = false;
			var buffs = validBuffs.ToList ();
			for (int i = 0; i < buffs.Count; i++) {
				if (stop) {
					break;
				}
				var buff = buffs [i];
				if (buff.selfGroup != group)
					continue;
                int effectType = buff.effectType;
				switch (type) {
				case CommonDict.D1_FIGHT_CHANGE_SKILL:
					switch (effectType) {
					case 230:
						// Returning null cancels the action, so callers must check the result for
						// null.
						data = null;
						Effect (buff);
						stop = true;
						break;                    
					}
					break;
				case CommonDict.D1_FIGHT_ATTACK:
					switch (effectType) {
					case CommonDict.D1_FIGHT_BUFF_ATK:
					case CommonDict.D1_FIGHT_BUFF_ATK_CHANGE:
						// Attack buffs chain: each matching buff transforms the already modified
						// value in list order.
						data.value = (int)Calc.Eval (data.value, buff.effectValue, buff.effectOperator);
						Effect (buff);
						break;
					case 229:
						Effect (buff);
						data = null;
						stop = true;
						break;
					}
					break;
				case CommonDict.D1_FIGHT_MAKE_DAMAGE:
					switch (effectType) {
					case FieldConst.EFFECT_GOD:
						Effect (buff);
                        data = null;
                        stop = true;
                        break;
                    case FieldConst.EFFECT_REFLECT_ATK:
						// Redirects the damage and stops any later buffs from applying.
						data.to = GroupUtils.Oppoent (data.to);
						data.from = GroupUtils.Oppoent (data.to);
						Effect (buff);
						stop = true;
						break;
					case FieldConst.EFFECT_REFLECT_DAMAGE:
						// Damage is retargeted at the battle group, and later buffs are still
						// checked.
						data.to = GroupUtils.BATTLE;
						Effect (buff);
						break;
					case CommonDict.D1_FIGHT_BUFF_ABSORB:
						Effect (buff);
						break;
					}
					break;
				}
			}

			return data;
		}

		/// <summary>
		/// Effect the specified buff.
		/// </summary>
		/// <param name="buff">Buff.</param>
		void Effect (Buff buff)
		{
			// A buff with loopCount 1 (and any loop type but 23) fires and drops to 0; a second
			// firing drops it to -1, after which it is removed. Loop type 23 is counted in
			// UpdateValidBuffs instead.
			if (buff.loopCount >= 0) {
				if (buff.loopType != 23) {
					buff.loopCount--;
				}
				//清除lanchamount 复用于loop场景
				lanchAmount [buff] = 0;
				dispatcher.Dispatch (BuffEvent.Effect, buff);
			}
			if (buff.loopCount < 0) {
				Remove (buff);
			}
		}

		void Remove (Buff buff)
		{
			// BuffEvent.Remove is sent only when the buff was valid, so pending buffs leave
			// without a view update.
			lanchAmount.Remove (buff);
			invalidBuffs.Remove (buff);
			if (validBuffs.Remove (buff)) {
				dispatcher.Dispatch (BuffEvent.Remove, buff);
			}
		}

		void Valid (Buff buff)
		{
			dispatcher.Dispatch (BuffEvent.Valid, buff);
			validBuffs.Add (buff);
			invalidBuffs.Remove (buff);
			//判断立即生效
			float v = lanchAmount [buff];
			// Progress starts at 0, so a buff with launchValue 0 or less fires as soon as it
			// becomes valid.
			if (v >= buff.launchValue) {
				Effect (buff);
			}
		}

		/// <summary>
		/// Updates the buffs that are not yet valid.
		/// </summary>
		/// <param name="group">Group.</param>
		/// <param name="cond">Condition.</param>
		void UpdateInvalidBuffs (int group, int cond, float value = 0, int instanceId = -1)
		{
			if (invalidBuffs.Count == 0)
				return;
			
			invalidBuffs.ForEach (x => {
				// A BATTLE group on either side matches everything. The instance id must match
				// exactly, so buffs made with -1 react only to updates without an instance id.
				if (group == GroupUtils.BATTLE || x.selfGroup == GroupUtils.BATTLE || x.selfGroup == group) {
					if (x.startType == cond && instanceId == x.selfObject) {
						x.startValue--;
					}
				}			
			});

			// Valid edits invalidBuffs, so FindAll snapshots the ready buffs first.
			invalidBuffs.FindAll (x => x.startValue <= 0).ForEach (Valid);

		}

		/// <summary>
		/// Updates the valid buffs.
		/// </summary>
		/// <param name="group">Group.</param>
		/// <param name="cond">Condition.</param>
		void UpdateValidBuffs (int group, int cond, float value = 0, int instanceId = -1)
		{
			if (validBuffs.Count == 0)
				return;

			validBuffs.ToList ().ForEach (x => {
				//为None时匹配所有组，否则buff的组一定要和条件的一致
				if (group == GroupUtils.BATTLE || x.launchGroup == GroupUtils.BATTLE || x.launchGroup == group) {
					if (x.launchType == cond && x.selfObject == instanceId) {
						if (x.loopType == 23) {//全部效果只触发一次的
							x.loopCount--;
						}

						//每干掉xx个珠子，进行一次效果
						if (x.loopType == 23 && x.loopInterval != -1 && x.loopCount % x.loopInterval == 0) {
							Effect (x);
						} else if (lanchAmount.ContainsKey (x)) {//被动技升级，升级后的技能还没有，则过
							//累积触发
							//如果当前次数凑不成一次触发，记录下来
							float a = lanchAmount [x] + value;
							if (a >= x.launchValue) {
								Effect (x);
							} else {
								lanchAmount [x] = a;
							}
						}
					} else if (x.loopType == 23 && cond == ConditionType.BATTLE_CELL) {//其他状态下，loop仍然执行
						x.loopCount--;
					}
				}
			});
			// Valid buffs are removed at zero or less here, whereas Effect removes only below
			// zero.
			validBuffs.FindAll (x => x.loopCount <= 0).ForEach (Remove);

		}

		/// <summary>
		/// Update the buffs for the specified condition.
		/// </summary>
		/// <param name="group">Group.</param>
		/// <param name="cond">Condition.</param>
		public void Update (int group, int cond, float value = 0, int instanceId = -1)
		{
			// Pending buffs are updated first, so one validated by this event is then checked
			// against the same event by UpdateValidBuffs.
			UpdateInvalidBuffs (group, cond, value, instanceId);

			UpdateValidBuffs (group, cond, value, instanceId);

		}

	}
}
