namespace Beast.Geom
{
    /// <summary>
    /// Directions as bit flags: a diagonal is the OR of its two cardinals (see Orientate2D.Add),
    /// Origin (no move) is 0 and NiL is its complement, so neither counts as valid.
    /// </summary>
    public enum Orientation2D
    {
        NiL = -1,
        Origin = 0,
        Nort = 1,
        East = 2,
        South = 4,
        West = 8,
        Norteast = Nort | East,
        Southeast = South | East,
        Northwest = Nort | West,
        Southwest = South | West
    }
}
