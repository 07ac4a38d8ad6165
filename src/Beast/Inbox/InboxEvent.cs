namespace Beast.Inbox
{
    public enum InboxEvent
    {
        GetMails,
        Read,
        ReadSuccess,
        ReadFailed,
        Claim,
        ClaimSuccess,
        ClaimFailed,
        ClaimAll,
        ClaimAllSuccess,
        ClaimAllFailed,
        SetUnread,
    }
}
