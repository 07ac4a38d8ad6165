namespace Beast.Common
{
    public enum NSStyle
    {
        /* 全部 */
        Full = 0x111111,

        /* 关闭按钮 */
        Close = 0b1,

        /* 确认按钮 */
        Yes = 0x10,

        /* 取消按钮 */
        No = 0x100,

        /* 自动关闭 */
        Auto = 0x1000,

        /* 动效 | Tween */
        Tween = 0x10000,

        /* 强制吐司 无视队列 立刻弹出 | Force*/
        Force = 0x100000,
    }
}
