/*
 * Builds one dot per page under its own object, each with a hidden cursor image as a child, and
 * shows the cursor of the current page. Initialized rebuilds the row for a new page count and
 * selects page 0. SetPageIndex then moves the highlight by hiding every cursor and showing one.
 * Both sprites must be assigned, otherwise nothing is built.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Common
{
    public class PagingDots : MonoBehaviour
    {
        [SerializeField]
        private Sprite dotSprite;

        [SerializeField]
        private Sprite cursorSprite;

        /// <summary>
        /// Parallel lists: cursors[i] is the child of dots[i]. Both stay null until the first
        /// Initialized with both sprites and a positive count.
        /// </summary>
        private List<GameObject> cursors;
        private List<GameObject> dots;

        public void Initialized(int number)
        {
            if (dotSprite == null || cursorSprite == null)
            {
                return;
            }
            // A count of zero or less returns before reset, so the previous row of dots stays as
            // it was.
            if (number <= 0)
            {

                return;
            }
            this.reset();
            for (int i = 0; i < number; i++)
            {
                GameObject dot = new GameObject(i.ToString());
                var image = dot.AddComponent<Image>();
                image.sprite = this.dotSprite;
                dot.transform.localPosition = Vector3.zero;
                // Sized to the sprite's rect so each dot keeps the sprite's native size.
                dot.GetComponent<RectTransform>().sizeDelta = this.dotSprite.rect.size;

                GameObject cursor = new GameObject(i.ToString());
                var cursorImage = cursor.AddComponent<Image>();
                cursorImage.sprite = this.cursorSprite;
                cursor.transform.localPosition = Vector3.zero;
                cursor.GetComponent<RectTransform>().sizeDelta = this.cursorSprite.rect.size;
                // As a child of its dot, the cursor moves with the dot and draws after it.
                cursor.transform.SetParent(dot.transform);
                cursor.SetActive(false);
                // Dots are added in page order, so sibling order follows the page number.
                dot.transform.SetParent(this.gameObject.transform);
                dot.transform.localScale = Vector2.one;

                cursors.Add(cursor);
                dots.Add(dot);
            }
            // Always starts on page 0; Pagination then selects its own page.
            SetPageIndex(0);
        }

        /// <summary>
        /// Detaches and destroys the previous dots and cursors, then starts fresh lists for the new
        /// row.
        /// </summary>
        private void reset()
        {
            if (cursors != null)
            {
                cursors.ForEach(go =>
                {
                    go.transform.SetParent(null);
                    Destroy(go);
                    go = null;
                });
            }
            if (dots != null)
            {
                dots.ForEach(go =>
                {
                    go.transform.SetParent(null);
                    Destroy(go);
                    go = null;
                });
            }
            this.dots = new List<GameObject>();
            this.cursors = new List<GameObject>();
        }
        public void SetPageIndex(int index)
        {
            // Does nothing before any row is built. Otherwise index must be between 0 and the dot
            // count minus 1, since cursors[index] throws for anything else.
            if (cursors != null && cursors.Count > 0)
            {
                this.cursors.ForEach(x =>
                {
                    x.SetActive(false);
                });
                this.cursors[index].SetActive(true);
            }
        }
    }
}
