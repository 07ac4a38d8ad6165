namespace Beast.World
{
    /// <summary>
    /// One goal shown by the stage-ready popup: a resource (type, id, icon) and the amount to reach.
    /// </summary>
    public class DataTargetRender
    {
        public int type;
        public int resId;
        public string icon;
        public int num;
    }
}
