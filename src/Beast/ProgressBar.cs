/*
 * Bar with two fills, each scaled along x from its left edge: fill shows the value, and preview,
 * drawn behind it, shows the second value, such as the level an upgrade would reach (0 hides it).
 * Value is the value of the main fill.
 */
using UnityEngine;

namespace Beast
{
    public class ProgressBar : MonoBehaviour
    {
        [SerializeField]
        RectTransform preview;
        [SerializeField]
        RectTransform fill;

        public float Value { get; private set; }

        public void SetValue(float value, float second = 0f)
        {
            Value = value;
            fill.localScale = new Vector3(value, 1f, 1f);
            preview.localScale = new Vector3(second, 1f, 1f);
        }
    }
}
