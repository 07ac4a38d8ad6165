/*
 * Holds UI references for a shard cell in a paginated list (hero and star images, a switch button,
 * count text and lock image), alongside a data type with private needed and current counts and
 * select and lock flags.
 */
using Beast.Common;
using UnityEngine;
using Beast.Data;
using UnityEngine.UI;
using Beast.i18n;

namespace Beast.Reinforcement
{
    public class DataShardRender
    {
        int needNum;
        int curNum;
        bool select;
        bool islock;
    }

    public class FragmentRenderView : IPaginationCellView
    {
        public Image heroImage;
        public Image starImage;
        public SwitchButton switchButton;
        public Text numTxt;
        public Image lockImage;

        private DataShardRender data;

        public void SetData(object data)
        {

        }
    }
}
