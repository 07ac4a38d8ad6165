/*
 * Binds a compact card prefab used by list rows, showing either an owned hero or a stack of hero
 * shards. Both Refresh overloads hide the optional combine effect. The hero form hides the shard
 * overlay and draws evolution frames, while the shard form shows the overlay, hides the frames and
 * draws the target hero's icon with the amount held. Art is chosen from config tables by star and
 * evolution count and resolved through Res.
 */
using UnityEngine;
using Beast.Data;
using UnityEngine.UI;
using Beast.Common;

public class HeroCardLite
{
    public Image Star;
    public Image Hero;
    public Text Level;
    public Image FrameTopRight;
    public Image FrameBottomLeft;
    public Image CardBg;

    public Transform Shard;
    public Transform New;

    /// <summary>
    /// Stays null when the prefab has no combineEffect child; both Refresh methods check for that.
    /// </summary>
    public GameObject combineEffect;

    public HeroCardLite(GameObject go)
    {
        this.Star = go.transform.Find("Star").GetComponent<Image>();
        this.Level = go.transform.Find("Level").GetComponent<Text>();
        this.Hero = go.transform.Find("Hero").GetComponent<Image>();
        this.FrameBottomLeft = go.transform.Find("FrameBottomLeft").GetComponent<Image>();
        this.FrameTopRight = go.transform.Find("FrameTopRight").GetComponent<Image>();
        this.CardBg=go.transform.Find("Bg").GetComponent<Image>();
        this.New = go.transform.Find("New");
        this.Shard = go.transform.Find("Shard");

        if(go.transform.Find("combineEffect")!=null)
        {
            this.combineEffect = go.transform.Find("combineEffect").gameObject;
        }
    }

    public void Refresh(VoUserHero data)
    {
        if(combineEffect!=null)
        {
            combineEffect.SetActive(false);
        }
        this.Shard.gameObject.SetActive(false);
        // The star row of the evolution background table is used directly, so one must exist for
        // the hero's star.
        var bg = CfgService._sheets.TbCardEvolutionBackground.Find(x => x.star == data.star);
        CardBg.Load(Res.Items(bg.iconNumber));
        // Same frame rule as HeroCard but with icon-sized frame names: shown only for a positive
        // evolution count whose row exists and is not named none.
        if (data.evolveCount > 0)
        {
            var fg = CfgService._sheets.TbCardEvolutionBackground.Find(x => x.evolutionTimes == data.evolveCount);
            if (fg != null && fg.iconFrameNumber != "none")
            {
                FrameBottomLeft.LoadAsnyc(Res.Items(fg.iconFrameNumber));
                FrameTopRight.LoadAsnyc(Res.Items(fg.iconFrameNumber));

                FrameBottomLeft.gameObject.SetActive(true);
                FrameTopRight.gameObject.SetActive(true);
            }
            else
            {
                FrameBottomLeft.gameObject.SetActive(false);
                FrameTopRight.gameObject.SetActive(false);
            }
        }
        else
        {
            FrameBottomLeft.gameObject.SetActive(false);
            FrameTopRight.gameObject.SetActive(false);
        }
        Level.text = "Lv " + data.level;
        Hero.LoadAsnyc(Res.Items(data.image));
        this.Star.LoadAsnyc(Res.Stars(data.star));
    }

    public void Refresh(VoUserHeroShard data)
    {
        // Shows the shard overlay that the hero overload hides, so a reused card can alternate
        // between the two forms.
        Shard.gameObject.SetActive(true);
        // The shard's config row gives its star and, through dstId, the hero whose icon is drawn.
        var conf = CfgService._sheets.TbShard.Find(x => x.id == data.itemId);
        var bg = CfgService._sheets.TbCardEvolutionBackground.Find(x => x.star == conf.star);
        CardBg.LoadAsnyc(Res.Items(bg.iconNumber));
        FrameBottomLeft.gameObject.SetActive(false);
        FrameTopRight.gameObject.SetActive(false);
        // Shows the amount held where a hero card shows its level, e.g. x5 for five shards.
        Level.text = "x" + data.amount;
        var heroConf = CfgService._sheets.TbHero.Find(x => x.id == conf.dstId);
        Hero.LoadAsnyc(Res.Items(heroConf.iconNumber));
        this.Star.LoadAsnyc(Res.Stars(conf.star));

        int count = CfgService._sheets.TbHeroSynthesis.Of(conf.star, data.combinedCount + 1).combineNum;
        if (combineEffect != null)
        {
            combineEffect.SetActive(false);
        }
    }
}
