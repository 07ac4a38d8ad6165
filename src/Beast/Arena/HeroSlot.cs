/*
 * An arena team slot: the hero's portrait and level when it holds one. Its button raises OnAddHero
 * with the slot data (null before any data is set).
 */
using System;
using Beast.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Arena
{
    public class HeroSlot : MonoBehaviour
    {
        [SerializeField]
        Image hero;
        [SerializeField]
        Text level;
        [SerializeField]
        Button button;

        public Action<VoUserHeroSlot> OnAddHero;

        VoUserHeroSlot data;

        void Awake()
        {
            button.onClick.AddListener(() => OnAddHero.TryCall(data));
        }

        public void SetData(VoUserHeroSlot vo)
        {
            data = vo;
            bool has = vo != null && vo.hero != null;
            hero.gameObject.SetActive(has);
            level.gameObject.SetActive(has);
            if (has)
            {
                hero.LoadAsnyc(Res.Items(vo.hero.image));
                level.text = "Lv " + vo.hero.level;
            }
        }
    }
}
