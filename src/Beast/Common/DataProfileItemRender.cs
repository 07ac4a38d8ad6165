using System;

namespace Beast.Common
{
    /// <summary>
    /// One selectable flag or item cell of the profile popups.
    /// </summary>
    public class DataProfileItemRender
    {
        public int id;
        public string icon;
        public bool select;
        public Action<object> OnUpdateData;//点选时
        public Action<object> OnUpdateRender;//刷新时
    }
}
