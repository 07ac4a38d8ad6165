using System;
using UnityEngine;

namespace Beast.Battle
{
    [Serializable]
    public class DamageStyle
    {
        public int style;
        public string name;

        /// <summary>
        /// 有效时间
        /// </summary>
        public float life;

        /// <summary>
        /// 位置偏移
        /// </summary>
        public Vector3 pathOffset;

        /// <summary>
        /// 大小偏移
        /// </summary>
        public Vector3 scaleOffset;
        /// <summary>
        /// initial rotation
        /// </summary>
        public Vector3 rotation;
        /// <summary>
        /// initial scale
        /// </summary>
        public Vector3 scale;
        /// <summary>
        /// 该样式有效数据位置序列
        /// 整个动画序列的位置结点
        /// </summary>
        public Vector3[] path;

        /// <summary>
        /// 文本初始化透明度
        /// </summary>
        [Tooltip("ONLY FOR TEXT")]
        public float originAlpha;
        /// <summary>
        /// 数字颜色变化序列
        /// </summary>
        [Tooltip("ONLY FOR TEXT")]
        public Color[] randColor;
        public GameObject prefab;
    }
}
