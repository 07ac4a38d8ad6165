/*
 * Shows a floating text (damage, heal, READY and GO!) in the DamageStyle of the given style id: a
 * copy of the style's prefab, or a plain Text, under this object, moved through the style's path
 * over its life and then removed, when onComplete is called. A style id with no style lives 1 s.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Battle
{
    public class DamageEmitor : MonoBehaviour
    {
        public List<DamageStyle> styles = new List<DamageStyle>();

        public void Produce(int style, string text, Action onComplete)
        {
            var s = styles.Find(x => x.style == style) ?? new DamageStyle { style = style, life = 1f };
            GameObject go;
            if (s.prefab != null)
            {
                go = Instantiate(s.prefab, transform);
            }
            else
            {
                go = new GameObject("damage");
                go.transform.SetParent(transform);
            }
            var label = go.GetComponentInChildren<Text>();
            if (label == null)
            {
                label = go.AddComponent<Text>();
            }
            label.text = text;
            go.transform.localPosition = s.pathOffset;
            StartCoroutine(Emit(go, s, onComplete));
        }

        IEnumerator Emit(GameObject go, DamageStyle s, Action onComplete)
        {
            var path = s.path ?? new Vector3[0];
            float step = s.life / Mathf.Max(1, path.Length);
            if (path.Length == 0)
            {
                yield return new WaitForSeconds(s.life);
            }
            foreach (var point in path)
            {
                go.transform.DOLocalMove(point + s.pathOffset, step);
                yield return new WaitForSeconds(step);
            }
            Destroy(go);
            onComplete.TryCall();
        }
    }
}
