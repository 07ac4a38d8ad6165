namespace Beast.Unity
{
    /// <summary>When AxisXAdapter resizes its camera (both modes resize at Awake and Start).</summary>
    public enum StartupAdapterMode
    {
        None,
        Start
    }
}
