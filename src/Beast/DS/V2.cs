/*
 * Two int fields, r and c, both 0 by default.
 */
namespace Beast.DS
{
    public struct V2
    {
        public int r;
        public int c;
    }
}
