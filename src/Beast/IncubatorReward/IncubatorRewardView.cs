/*
 * Plays the three-stage egg-opening reward animation and reports when it finishes. The mediator
 * turns the global reward list into shard entries (TShard) and item entries (VoUserItem), sets the
 * egg sprite and calls Init. Stage 1 shows the reward count for a fixed time. Stage 2 then shows
 * one reward at a time, taking it off the front of the list; each button press shows the next.
 * When the list is empty, stage 3 shows the full grid that was filled before stage 2 began, and
 * onComplete fires after a delay, which unloads the Incubator scene.
 */
using System.Collections;
using System.Collections.Generic;
using Beast.Common;
using Beast.Data;
using Beast.i18n;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Beast.MVC;
using UnityEngine.SceneManagement;
namespace Beast.IncubatorReward {
    /// <summary>
    /// Pairs a hero shard with the amount needed for its next synthesis, so the bar can show
    /// progress as amount / total.
    /// </summary>
    public class TShard
    {
        public VoUserHeroShard vo;
        public int total;
    }


    public class IncubatorRewardView : View
    {
        [SerializeField] GameObject stage1;
        [SerializeField] GameObject stage2;
        [SerializeField] GameObject stage3;
        [SerializeField] GameObject itemGO;
        [SerializeField] GameObject shardGO;
        [SerializeField] GameObject effect2;
        [SerializeField] GameObject effect3;
        [SerializeField] Animator animator1;
        [SerializeField] Animator animator2;
        [SerializeField] Animator animator3;
        /// <summary>
        /// The rewardsGOs, stage3Items, stage3Shards and numTxts lists are indexed by reward
        /// position. Each needs at least as many entries as there are rewards.
        /// </summary>
        [SerializeField] List<GameObject> rewardsGOs;
        [SerializeField] List<GameObject> stage3Items;
        [SerializeField] List<GameObject> stage3Shards;
        [SerializeField] Text stage1NumTxt;
        [SerializeField] Text numTxt;
        [SerializeField] Text itemName;
        [SerializeField] Text itemDes;
        [SerializeField] Text itemNum;
        [SerializeField] Text shardName;
        [SerializeField] Text shardDes;
        [SerializeField] ProgressBar shardPb;
        [SerializeField] Text shardPbTxt;
        [SerializeField] List<Text> numTxts;
        [SerializeField] ImageSpriteSwapper egg;
        [SerializeField] ImageSpriteSwapper eggOpen1;
        [SerializeField] ImageSpriteSwapper eggOpen2;
        [SerializeField] Button stage2Btn;

        /// <summary>
        /// Seconds waited for stage 1 (time1) and stage 3 (time3).
        /// </summary>
        const float time1 = 1.5f, time2 =1.5f, time3 =2.5f;
        private List<object> rewards = new List<object>();
        public UnityEvent onComplete = new UnityEvent();
        /// <summary>
        /// Everything starts hidden; Play and SetRewardsGOs turn on only what the current rewards
        /// use. Stage 2 advances only on a button press.
        /// </summary>
        protected override void Awake() {
            stage1.SetActive (false);
            stage2.SetActive (false);
            stage3.SetActive (false);
            effect2.SetActive(false);
            effect3.SetActive(false);
            itemGO.SetActive(false);
            shardGO.SetActive(false);
            rewardsGOs.ForEach( x => {
                x.SetActive(false);
			});
            stage3Items.ForEach( x => {
                x.SetActive(false);
			});
            stage3Shards.ForEach( x => {
                x.SetActive(false);
			});
            numTxts.ForEach( x => {
                x.gameObject.SetActive(false);
			});
            stage2Btn.onClick.AddListener(WaitForAnimation2);
            base.Awake();
        }

        /// <summary>
        /// Keeps the caller's list by reference. Stage 2 removes entries from it, so the caller's
        /// list is emptied too.
        /// </summary>
        public void Init(List<object> rewards)
        {
            this.rewards = rewards;
            // The grid must be filled before Play, while the list still holds every reward; stage
            // 2 consumes the list.
            SetRewardsGOs();
            Play();
        }

        /// <summary>
        /// level picks the sprite index on the closed egg and on both open-egg images.
        /// </summary>
        public void SetEggIcon(int level)
        {
            egg.state = level;
            eggOpen1.state = level;
            eggOpen2.state = level;
        }

        void SetRewardsGOs()
        {
            for (int i = 0; i < rewards.Count; i++) {
				rewardsGOs [i].SetActive (true);
				stage3Items [i].SetActive (true);
				stage3Shards [i].SetActive (true);
				SetReward (rewards [i], i);
            }
        }

        void Play()
        {
			stage1.SetActive (true);
			animator1.Play ("IncubatorStage1");
            // Both labels start at the full count. numTxt then drops as stage 2 removes rewards,
            // e.g. 3, then 2, 1, 0.
            stage1NumTxt.text = rewards.Count.ToString();
            numTxt.text = rewards.Count.ToString();
			StartCoroutine (WaitForAnimation1 ());
        }

		IEnumerator WaitForAnimation1()
		{ 
			yield return new WaitForSeconds(time1);
			stage1.SetActive (false);
			stage2.SetActive (true);
			effect2.SetActive(true);
            // Assumes at least one reward; the first is shown automatically and the rest on button
            // presses.
            var reward = rewards[0];
            rewards.RemoveAt(0);
            SetReward(reward);
            numTxt.text = rewards.Count.ToString();
			animator2.Play ("IncubatorStage2");
		}

        /// <summary>
        /// Any reward that is not a VoUserItem is treated as a TShard. With index &gt;= 0 it fills
        /// that stage-3 grid slot and its "X amount" label. With the default -1 it fills the
        /// single-reward panel of stage 2.
        /// </summary>
        void SetReward(object reward,int index = -1)
        {
            if (reward.GetType() == typeof(VoUserItem))
            {
                if (index >= 0)
                {
                    stage3Items[index].SetActive(true);
                    stage3Shards[index].SetActive(false);
                    stage3Items[index].GetComponent<Image>().sprite = Resources.Load<Sprite>(Res.Items((reward as VoUserItem).icon));
                    numTxts[index].text = "X " + (reward as VoUserItem).amount;
                    numTxts[index].gameObject.SetActive(true);
                }
                else
                {
                    SetItem(reward as VoUserItem);
                }
            }
            else
            {
                if (index >= 0)
                {
                    stage3Shards[index].SetActive(true);
                    stage3Items[index].SetActive(false);
                    var card = new HeroCardLite(stage3Shards[index]);
                    // In the grid branch the shard is read from rewards at the same index. This
                    // runs from SetRewardsGOs, before stage 2 removes anything.
                    var shard = rewards[index] as TShard;
                    card.Refresh(shard.vo);
                    numTxts[index].text = "X " + shard.vo.amount;
                    numTxts[index].gameObject.SetActive(true);
                }
                else
                {
                    SetShard(reward as TShard);
                }
            }
        }

        void SetItem(VoUserItem item)
        {
            itemGO.SetActive(true);
            shardGO.SetActive(false);
            itemGO.transform.Find("Item").GetComponent<Image>().sprite
                = Resources.Load<Sprite>(Res.Items(item.icon));
            itemName.text = item.name.i18n();
            itemNum.text = "X " + item.amount;
            
            Debug.Log("SetItem");

        }

        void SetShard(TShard shard)
        {
            itemGO.SetActive(false);
            shardGO.SetActive(true);
            var card = new HeroCardLite(shardGO.transform.Find("HeroRender").gameObject);
            card.Refresh(shard.vo);
            shardName.text = shard.vo.name.i18n();
            // The float cast avoids integer division. For example 30 of 50 gives 0.6 on the bar
            // and "30 / 50" as text.
            shardPb.SetValue((float)shard.vo.amount / shard.total);
            shardPbTxt.text = shard.vo.amount + " / " + shard.total; 
            Debug.Log("SetShard");
        }

		/// <summary>
		/// Button handler for stage 2. While rewards remain, it shows the next one and replays the
		/// stage-2 animation; stage2 is toggled off and on around the new reward. Once the list is
		/// empty, it switches to the stage-3 summary and starts the final timer.
		/// </summary>
		void WaitForAnimation2()
		{
			if(rewards.Count>0)
			{
				Debug.Log("Restart animator 2!!!!!!!!!!!!!!");
				stage2.SetActive (false);
				itemGO.SetActive (false);
				shardGO.SetActive (false);
                var reward = rewards[0];
                rewards.RemoveAt(0);
				stage2.SetActive (true);
                SetReward(reward);
                numTxt.text = rewards.Count.ToString();
                animator2.Play ("IncubatorStage2");
			}
			else
			{
				stage2.SetActive (false);
				stage3.SetActive (true);
				effect2.SetActive(false);
				effect3.SetActive(true);
				animator3.Play ("IncubatorStage3");
				StartCoroutine (WaitForAnimation3 ());
			}
		}

		IEnumerator WaitForAnimation3()
		{
			yield return new WaitForSeconds(time3);
			// The mediator's listener unloads the Incubator scene here.
			onComplete.Invoke ();
			Debug.Log ("Animation Complete!!!!!");
		}
    }
    

    public class IncubatorRewardViewMediator : Mediator
    {
        [Inject]
        public IncubatorRewardView view { get; set; }
        [Inject]
        public GlobalModel globalModel { get; set; }
        [Inject]
        public UserModel user { get; set; }
        
        public override void OnRegister() {
            base.OnRegister();
            view.onComplete.AddListener(()=>{
                SceneManager.UnloadSceneAsync("Incubator");
            });
            // The claim level counts from 1 while sprite states count from 0, so level 1 selects
            // state 0.
            view.SetEggIcon(globalModel.ClaimIncubatorLevel - 1);
            
            var rewards = new List<object>();
            // Each global reward is checked against four user collections. It is added once for
            // each collection whose itemId matches, with the name and icon taken from the config
            // tables.
            globalModel.rewards.ForEach(x => {
                // 宝箱碎片
                var userShard = user.shards.Find(s => { return s.itemId == x.itemId; } );
                if(userShard != null)
                {
                    var shard = new TShard();
                    shard.vo = userShard;
                    var xlsShard = CfgExt.Of(CfgService._sheets.TbShard, userShard.itemId);
                    // The requirement comes from the synthesis row for the shard's star and the
                    // next combine step. For example, combinedCount 2 looks up step 3 and uses its
                    // combineNum as total.
                    var synthesis = CfgExt.Of(CfgService._sheets.TbHeroSynthesis, xlsShard.star, userShard.combinedCount+1);
                    shard.total = synthesis.combineNum;
                    userShard.name = xlsShard.name;
                    rewards.Add(shard);
                }


                var upgradeMaterial= user.equipmentUpgradeMaterials.Find(m => { return m.itemId == x.itemId; });
                if(upgradeMaterial != null)
                {
                    x.icon = upgradeMaterial.icon;
                    x.name = CfgService._sheets.TbMaterial.Find(xlsMaterial => { return xlsMaterial.id == x.itemId; }).materialName;
                    rewards.Add(x);
                }

                // 进化材料
                var evolveMaterial = user.heroEvolveMaterials.Find(m => { return m.itemId == x.itemId; });
                if (evolveMaterial != null) {
                    x.name = CfgService._sheets.TbMaterial.Find(xlsMaterial => { return xlsMaterial.id == x.itemId; }).materialName;
                    x.icon = evolveMaterial.icon;
                    rewards.Add(x);
                }
                // 金币、钻石
                var property = user.properties.Find(p => { return p.itemId == x.itemId; });
                if(property!= null)
                {
                    // Currencies use the English name column and the picture number as icon.
                    x.name = CfgService._sheets.TbCurrency.Find(currency => { return currency.id == x.itemId; }).nameEn;
                    x.icon = CfgService._sheets.TbCurrency.Find(currency => { return currency.id == x.itemId; }).pictureNumber;
                    rewards.Add(x);
                }
                

            });
            // Init takes this list and consumes it during stage 2.
            view.Init(rewards);
            
        }
        
        public override void OnRemove() {
            base.OnRemove();
            // Clears the unload listener so the removed mediator no longer reacts to the view.
            view.onComplete.RemoveAllListeners();
        }
    }
}
