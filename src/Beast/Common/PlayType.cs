/*
 * Play modes numbered explicitly from 1, so default(PlayType) is 0, which has no name.
 */
namespace Beast.Common
{
    public enum PlayType
    {
        /* 计时模式 */
        Time = 1,

        /* 目标模式 */
        Target = 2,

        /* 限制模式 */
        Limit = 3,
    }
}
