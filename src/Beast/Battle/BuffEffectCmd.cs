/*
 * Applies a fired buff to the players. It plays the buff's sound when one is set, then chooses the
 * output and input players by comparing each buff group with the self player's group. Depending on
 * the effect type, it sets attack, heals and reports the heal via HeroEvent.Valid, or adds coins
 * to the battle model. Any other effect type does nothing beyond the sound.
 */
using Beast.Audio;
using Beast.MVC;
using strange.extensions.dispatcher.eventdispatcher.api;
using Beast.Unity;

namespace Beast.Battle
{
	public class BuffEffectCmd : Command
	{
		public BuffEffectCmd ()
		{

		}

		[Inject]
		public SelfPlayer selfPlayer{ get; set; }

		[Inject]
		public RobotPlayer robotPlayer{ get; set; }

		[Inject]
		public global::Beast.Common.BattleModel battleModel{ get; set; }

		public override void Execute ()
		{
			var buffdata = evt.data as global::Beast.Data.Buff;
			int outputGroup = buffdata.outputGroup;
			int outputObject = buffdata.outputObject;
			int inputGroup = buffdata.inputGroup;
			int inputObject = buffdata.inputObject;
			int effectType = buffdata.effectType;

			if (!string.IsNullOrEmpty (buffdata.sound)) {
				MonoSingleton<AudioManager>.Instance.Sfx.Play ("Audios/" + buffdata.sound);
			}

			// Any group other than the self player's, including a battle-wide one, resolves to the
			// robot player.
			var outputPlayer = outputGroup == selfPlayer.group ? (global::Beast.Battle.PlayerBase)selfPlayer : robotPlayer;
			var inputPlayer = inputGroup == selfPlayer.group ? (global::Beast.Battle.PlayerBase)selfPlayer : robotPlayer;
			switch (effectType) {
			case CommonDict.D1_FIGHT_BUFF_ATK:
				// The base value is the input player's original attack, but the result is set on
				// the output player.
				outputPlayer.SetAtk ((int)Calc.Eval (inputPlayer.originAtk, buffdata.effectValue, buffdata.effectOperator));
				break;
			case CommonDict.D1_FIGHT_BUFF_HP:
				HeroBattleData heroBattleData = new HeroBattleData ();
				heroBattleData.from = outputPlayer.group;
				heroBattleData.to = outputPlayer.group;
				heroBattleData.type = CommonDict.D1_FIGHT_HEAL;
				// Healing amounts are derived from the input player's original HP through the
				// buff's operator and value.
				heroBattleData.value = (int)Calc.Eval (inputPlayer.originHp, buffdata.effectValue, buffdata.effectOperator);

				outputPlayer.Heal (heroBattleData.value);
				dispatcher.Dispatch (HeroEvent.Valid, heroBattleData);
				break;
			case CommonDict.D1_FIGHT_BUFF_ABSORB:
				HeroBattleData healData = new HeroBattleData ();
				healData.from = outputPlayer.group;
				healData.to = outputPlayer.group;
				healData.type = CommonDict.D1_FIGHT_HEAL;
				healData.value = (int)Calc.Eval (inputPlayer.originHp, buffdata.effectValue, buffdata.effectOperator);

				outputPlayer.Heal (healData.value);
				dispatcher.Dispatch (HeroEvent.Valid, healData);
				break;
			case FieldConst.EFFECT_GOLD_ADD:
                //收集x钱
                var coin = (int)Calc.Eval(0, buffdata.effectValue, buffdata.effectOperator);
                battleModel.coin += coin;
                break;
			default:
				break;
			}
		}
	}
}
