/*
 * Two direction enums in opposite orders: Direct.Vertical is 0, but Layout.Vertical is 1.
 */
namespace Beast.Common
{
    public enum Direct
    {
        /* 垂直方向 */
        Vertical,

        /* 水平方向 */
        Horizontal
    }

    public enum Layout
    {
        /* 水平方向 */
        Horizontal,

        /* 垂直方向 */
        Vertical,        
    }
}
