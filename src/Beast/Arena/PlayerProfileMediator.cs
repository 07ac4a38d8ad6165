/*
 * Shows another player's profile popup. PlayerProfileMediator waits for
 * ArenaEvent.ViewProfileSuccess, then copies the fetched profile, arena hero team, arena stats and
 * career from PlayerProfileModel into PlayerProfileView. The view owns the widgets: it wires its
 * close button, hides all hero cards on Awake, and each setter fills one part. SetHeros fills a
 * fixed set of hero cards from the team slots sorted by position, showing a card only when its
 * slot holds a hero.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Beast.Common;
using Beast.Arena;
using Beast.Data;
using Beast.MVC;
using Beast.Managers;
using Beast.Unity.UI;

namespace Beast.Arena
{
    public class PlayerProfileMediator : Mediator
    {
        [Inject]
        public PlayerProfileView view { get; set; }
        [Inject]
        public SNSService sns { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            // The popup is filled only when ArenaEvent.ViewProfileSuccess arrives; nothing from
            // the model is shown before that.
            dispatcher.AddListener(ArenaEvent.ViewProfileSuccess, ShowView);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            dispatcher.RemoveListener(ArenaEvent.ViewProfileSuccess, ShowView);
        }

        private void ShowView()
        {
            InitView();
        }

        [Inject]
        public PlayerProfileModel user { get; set; }

        /// <summary>
        /// Reads every value again from the model on each success event, so a repeated success
        /// refreshes all widgets.
        /// </summary>
        private void InitView()
        {
            view.SetId(user.profile.uid);

            var profile = user.profile;
            view.SetAvatar(user.profile.AvatarIcon());
            view.SetFlag(profile.flag);
            view.SetName(profile.name);
            view.SetLevel(profile.level);
            view.SetDescription(profile.description);
            view.SetHeros(user.arenaHeroTeam);
            view.SetArenaInfo(user.arena);
            view.SetCareer(user.career);
        }



    }

    public class PlayerProfileView : PopupView
    {
        /// <summary>
        /// Of all the widget fields, only idTxt is checked for null before use.
        /// </summary>
        public UnityEngine.UI.Image avatarImage;
        public UnityEngine.UI.Image flagImage;
        public UnityEngine.UI.Text nameTxt;
        public UnityEngine.UI.Text levelTxt;
        public UnityEngine.UI.Text idTxt;
        public UnityEngine.UI.Text facebookTxt;
        public UnityEngine.UI.Text gradeTxt;
        public UnityEngine.UI.Text scoreTxt;
        public UnityEngine.UI.Text rankTxt;

        public UnityEngine.UI.Text winCount;
        public UnityEngine.UI.Text loseCount;
        public UnityEngine.UI.Text winRate;
        public UnityEngine.UI.InputField desTxt;
        public UnityEngine.UI.Button closeBtn;

        /// <summary>
        /// One card object per team position. Each card needs child objects named heroImage,
        /// starImage, frameBottomLeft, frameTopRight, levelTxt, TextSlot and cardBg.
        /// </summary>
        [SerializeField]
        private List<GameObject> heroes;

        protected override void Awake()
        {
            base.Awake();

            closeBtn.onClick.AddListener(() =>
            {
                this.Hide();
            });
            // Cards start hidden, so positions without a hero stay hidden until SetHeros runs.
            heroes.ForEach(x => x.SetActive(false));
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Drops the close handler added in Awake.
            closeBtn.onClick.RemoveAllListeners();
        }

        public void SetId(int uid)
        {
            if (idTxt != null)
            {
                idTxt.text = uid.ToString();
            }
        }

        public void SetAvatar(string icon)
        {
            // The avatar loads through LoadAsnyc, while the flag below uses Load.
            avatarImage.LoadAsnyc(Res.Items(icon));
        }

        public void SetName(string name)
        {
            nameTxt.text = name;
        }

        public void SetLevel(int level)
        {
            // Example: level 12 shows as "Lv 12".
            levelTxt.text = "Lv " + level;
        }

        public void SetFlag(int id)
        {
            flagImage.Load(Res.Items(id));
        }

        public void SetDescription(string description)
        {
            desTxt.text = description;
        }

        public void SetFacebook(string name = null)
        {

        }


        public void SetHeros(List<VoUserHeroSlot> team)
        {

            // Sorting by pos makes card i show the slot with the i-th lowest position, whatever
            // order the list arrives in. Only the parameter is rebound; the caller's list keeps
            // its order.
            team = team.OrderBy(x => x.pos).ToList();


            int heroesCount = heroes.Count;//配列の数
            int teamCount = team.Count;
            for (int i = 0; i < heroesCount; i++)
            {
                var hero_ui = heroes[i];
                // Cards beyond the team count get null and are hidden, as are cards whose slot is
                // empty. Example: three cards and two filled slots show cards 0 and 1, labelled H1
                // and H2, and hide card 2.
                var hero = i < teamCount ? team[i].hero : null;

                var heroImage = hero_ui.transform.Find("heroImage").GetComponent<UnityEngine.UI.Image>();
                var starImage = hero_ui.transform.Find("starImage").GetComponent<UnityEngine.UI.Image>();
                var frameBottomLeft = hero_ui.transform.Find("frameBottomLeft").GetComponent<UnityEngine.UI.RawImage>();
                var frameTopRight = hero_ui.transform.Find("frameTopRight").GetComponent<UnityEngine.UI.RawImage>();
                var levelTxt = hero_ui.transform.Find("levelTxt").GetComponent<UnityEngine.UI.Text>();
                var text = hero_ui.transform.Find("TextSlot").GetComponent<UnityEngine.UI.Text>();
                var cardBg = hero_ui.transform.Find("cardBg").GetComponent<UnityEngine.UI.Image>();
                if (hero != null)
                {
                    heroImage.sprite = Resources.Load<Sprite>(Res.HeroSprite(hero.itemId));
                    starImage.sprite = Resources.Load<Sprite>(Res.Stars(hero.star));
                    levelTxt.text = "Lv " + hero.level;
                    text.text = "H" + (i + 1);

                    // The card background is picked by star count. With no matching row, the
                    // previous background stays.
                    var backgroundImage = CfgService._sheets.TbCardEvolutionBackground.Find(x => x.star == hero.star);
                    if (backgroundImage != null)
                    {
                        cardBg.Load(Res.Items(backgroundImage.pictureNumber));
                    }

                    hero_ui.SetActive(true);

                    // Evolution frames show only for evolved heroes that have a config row whose
                    // iconFrameNumber is not "none"; in every other case both frames are hidden.
                    if (hero.evolveCount > 0)
                    {
                        var bg = CfgService._sheets.TbCardEvolutionBackground.Find(x => x.evolutionTimes == hero.evolveCount);
                        if (bg != null && bg.iconFrameNumber != "none")
                        {
                            frameBottomLeft.Load(Res.Items(bg.iconFrameNumber));
                            frameTopRight.Load(Res.Items(bg.iconFrameNumber));

                            frameBottomLeft.gameObject.SetActive(true);
                            frameTopRight.gameObject.SetActive(true);
                        }
                        else
                        {
                            frameBottomLeft.gameObject.SetActive(false);
                            frameTopRight.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        frameBottomLeft.gameObject.SetActive(false);
                        frameTopRight.gameObject.SetActive(false);
                    }
                }
                else
                {
                    hero_ui.SetActive(false);
                }
            }
        }

        public void SetArenaInfo(VoUserArena vo)
        {
            // The rank field goes to gradeTxt, and ranking goes to rankTxt.
            gradeTxt.text = vo.rank.ToString();
            scoreTxt.text = vo.score.ToString();
            rankTxt.text = vo.ranking.ToString();
        }

        public void SetCareer(VoUserCareer vo)
        {
            winCount.text = vo.arenaWinCount.ToString();
            loseCount.text = vo.arenaLoseCount.ToString();
            // The rate is scaled by 100 before the percent sign, so 0.25 shows as "25%".
            winRate.text = (vo.arenaWinRate * 100f) + "%";
        }
    }
}
