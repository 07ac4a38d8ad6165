/*
 * Popup message data: title and content strings, an NSStyle, and a callback that receives an
 * NSStyle.
 */
using System;

namespace Beast.Common
{
    public struct NSBody
    {
        /* 标题 */
        public string title;

        /* 内容 */
        public string content;

        /* 样式 */
        public NSStyle style;

        /* 回调 */
        public Action<NSStyle> callback;
    }
}
