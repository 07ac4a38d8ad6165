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

        /* Added by this project: CloseAfterClick hides the popup after a button click; OK, One
           (one button), OK_CANCEL, Double, dual_reward (two) and YES_NO_CROSS are button sets; the
           layout flags Center .. TipsToggle take bits the popup does not read. */
        CloseAfterClick = 0x1000000,
        Default = CloseAfterClick,
        OK = Yes | CloseAfterClick,
        OK_CANCEL = Yes | No | CloseAfterClick,
        YES_NO_CROSS = Yes | No | Close | CloseAfterClick,
        AUTO_DISSMISS = Auto,
        CanBeClose = Close,
        One = OK,
        Double = Yes | No | CloseAfterClick,
        Center = 1 << 1,
        WithRight = 1 << 2,
        WithCenter = 1 << 3,
        UICard = 1 << 5,
        UIDiamond = 1 << 6,
        Gift = 1 << 7,
        TipsToggle = 1 << 9,
        dual_reward = Double | 1 << 10,
    }
}
