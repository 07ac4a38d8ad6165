namespace Beast.Home
{
    public enum HomeEvent
    {
        HomeLaunch,
        ClearHint,
    }
}
