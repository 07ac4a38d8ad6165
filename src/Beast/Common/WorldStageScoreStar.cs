/*
 * Shows a rating of up to three stars by activating the first value star images and hiding the
 * rest. Setting value refreshes at once, and Awake refreshes again once the three serialized
 * images are collected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Common
{
    public class WorldStageScoreStar : MonoBehaviour
    {
        [SerializeField]
        private RawImage star1;
        [SerializeField]
        private RawImage star2;
        [SerializeField]
        private RawImage star3;

        private int _value;

        private List<RawImage> stars = new List<RawImage>();

        private void Awake()
        {
            stars.Add(star1);
            stars.Add(star2);
            stars.Add(star3);
            // Before Awake the list is empty, so a value set earlier is only stored; this call
            // applies it.
            RefreshStar();
        }

        public int value
        {
            set
            {
                _value = value;
                RefreshStar();
            }
            get
            {
                return _value;
            }
        }

        private void RefreshStar()
        {
            for (var i = 0; i < stars.Count; i++)
            {
                // Star i shows when value exceeds i, so value 2 shows stars 0 and 1. Values above
                // 3 show all stars, and zero or below shows none.
                if (stars[i] != null)
                    stars[i].gameObject.SetActive(value > i);
            }
        }
    }
}
