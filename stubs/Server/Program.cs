// Stand-in for the game's server (not rebuilt): filled by the start issue.
namespace Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
