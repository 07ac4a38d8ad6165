namespace Beast.Unity
{
    /// <summary>When AxisXAdapter resizes its camera (None at Awake, Start at Start).</summary>
    public enum StartupAdapterMode
    {
        None,
        Start
    }
}
