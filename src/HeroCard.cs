/*
 * Binds a full hero card prefab. The constructor looks up named child objects once, and Refresh
 * fills them from a hero's item id, star, level, evolution count and team slot. The background
 * comes from the star row of the evolution background table and the corner frames from the row
 * matching the evolution count, with resources resolved through Res.
 */
using UnityEngine;
using Beast.Data;
using UnityEngine.UI;
using Beast.Common;

public class HeroCard
{
    public Image Star;
    public Image Hero;
    public Text Slot;
    public Text Level;

    public RawImage FrameTopRight;
    public RawImage FrameBottomLeft;
    public Image CardBg;
    public Transform New;

    public GameObject gameObject;

    /// <summary>
    /// The prefab must have children named Star, Level, Slot, Hero, FrameBottomLeft, FrameTopRight,
    /// Bg and New.
    /// </summary>
    public HeroCard( GameObject go)
    {
        this.gameObject = go;
        this.Star = go.transform.Find("Star").GetComponent<Image>();
        this.Level = go.transform.Find("Level").GetComponent<Text>();
        this.Slot = go.transform.Find("Slot").GetComponent<Text>();
        this.Hero = go.transform.Find("Hero").GetComponent<Image>();
        this.FrameBottomLeft = go.transform.Find("FrameBottomLeft").GetComponent<RawImage>();
        this.FrameTopRight = go.transform.Find("FrameTopRight").GetComponent<RawImage>();
        this.CardBg = go.transform.Find("Bg").GetComponent<Image>();
        this.New = go.transform.Find("New");
    }

    /// <summary>
    /// Defaults slot to -1, which hides the slot label.
    /// </summary>
    public void Refresh(VoUserHero data, int slot = -1)
    {
        Refresh(data.itemId, data.star, data.level, data.evolveCount, slot);
    }

    /// <summary>
    /// Here slot defaults to 0, which shows H0; pass a negative slot to hide the label. Example:
    /// slot 2 shows H2.
    /// </summary>
    public void Refresh(int hero, int star, int level,int evolutionCount=0, int slot = 0)
    {
        var bg = CfgService._sheets.TbCardEvolutionBackground.Find(x => x.star == star);
        // Without a matching star row the previous background stays.
        if (bg != null)
        {
            CardBg.Load(Res.Items(bg.pictureNumber));
        }
        
        if(evolutionCount>0)
        {
            var fg = CfgService._sheets.TbCardEvolutionBackground.Find(x => x.evolutionTimes == evolutionCount);
            // Frames show only for a positive evolution count whose row exists and has a frame
            // name other than none; every other case hides both.
            if(fg!=null&& fg.pictureFrameNumber!="none")
            {
                FrameBottomLeft.LoadAsnyc(Res.Items(fg.pictureFrameNumber));
                FrameTopRight.LoadAsnyc(Res.Items(fg.pictureFrameNumber));

                FrameBottomLeft.gameObject.SetActive(true);
                FrameTopRight.gameObject.SetActive(true);
            }else
            {
                FrameBottomLeft.gameObject.SetActive(false);
                FrameTopRight.gameObject.SetActive(false);
            }
        }else
        {
            FrameBottomLeft.gameObject.SetActive(false);
            FrameTopRight.gameObject.SetActive(false);
        }
        if (slot >= 0)
        {
            Slot.text = "H" + slot;
            Slot.gameObject.SetActive(true);
        }
        else
        {
            Slot.gameObject.SetActive(false);
        }
        this.Star.LoadAsnyc(Res.Stars(star));
        Hero.LoadAsnyc(Res.HeroSprite(hero));
        
        Level.text = "Lv " + level;
    }
}
