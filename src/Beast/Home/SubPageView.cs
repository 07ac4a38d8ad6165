/*
 * Switches among five pages placed under this object, loading each page from the resource path at
 * the same index in pagesConf the first time it is asked for. ShowPageIdx hides every other loaded
 * page. It then either shows the cached page or starts an asynchronous instantiate whose callback
 * stores, names, reparents and shows the new object. Hidden pages stay cached in pages. The pages
 * and pagesConf arrays are read with the same index and must keep the same length.
 */
using Beast.MVC;
using Beast.Unity;
using Beast.Utils;
using System.IO;
using UnityEngine;

namespace Beast.Home
{
    public class SubPageView : MonoBehaviour
    {
        private GameObject[] pages = new GameObject[5];
        private string[] pagesConf = new string[5] {
            "UI/HeroView",
            "UI/ArenaView",
            "UI/IncubatorView",
            "UI/WorldView",
            "UI/FragmentView"
        };
        private void Awake()
        {
        }
        public void ShowPageIdx(int idx)
        {
            for (int i = 0; i < pages.Length; i++)
            {
                var page = pages[i];
                if (idx != i)
                {
                    if (page != null)
                    {
                        page.GetComponent<View>().Hide();
                    }
                }
                else
                {
                    if (page == null)
                    {
                        var res = pagesConf[i];
                        if (res != null)
                        {
                            Singleton<AssetManager>.Instance.Instantiate(res, (x) =>
                            {
                                pages[i] = x;
                                // GetFileName keeps the text after the last slash, so
                                // "UI/HeroView" names the object "HeroView".
                                x.name = Path.GetFileName(res);
                                SetPage(x);
                            });
                        }
                    }
                    else
                    {
                        SetPage(page);
                    }
                }
            }
        }
        private void SetPage(GameObject page)
        {
            page.transform.SetParent(this.transform);
            // Scale and position are reset after reparenting so the page keeps no values from
            // where it was instantiated.
            page.transform.localScale = Vector3.one;
            page.transform.localPosition = Vector3.zero;
            RectTransform rect = page.GetComponent<RectTransform>();
            if (rect)
            {
                // Zeroing both offsets makes the page's edges meet its anchors inside this
                // object's rect.
                rect.offsetMax = Vector2.zero;
                rect.offsetMin = Vector2.zero;
            }
            page.GetComponent<View>().Show();
        }
    }
}
