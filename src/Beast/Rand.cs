namespace Beast
{
    /// <summary>
    /// The random source shared by the grid helpers (SimpleGridExtenstion.Shuffler).
    /// </summary>
    public static class Rand
    {
        public static System.Random rand = new System.Random();
    }
}
