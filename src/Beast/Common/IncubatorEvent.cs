/*
 * Incubator events numbered 0 to 9: view enable, then Claim, Start and Finish, each followed by
 * its Success and Failed results.
 */
namespace Beast.Common
{
    public enum IncubatorEvent
    {
        /* 界面显示事件 */
        OnViewEnable,

        /* 领取 */
        Claim,

        ClaimSuccess,

        CliamFailed,

        /* 开始 */
        Start,

        StartSuccess,

        StartFailed,

        /* 完成 */
        Finish,

        FinishSuccess,

        FinishFailed,
    }
}
