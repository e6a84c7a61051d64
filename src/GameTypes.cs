/*
 * Declares the shared enums, a move struct and an event delegate used by the dots game.
 */
namespace BrineNex.DotsGame
{
    public delegate void MoveEventHandler(object sender, MoveEventArgs e);

    public enum Owner
    {
        None,
        Player1,
        Player2
    }

    public enum Region
    {
        NorthWest,
        NorthEast,
        SouthEast,
        SouthWest
    }

    public enum Segment
    {
        North,
        East,
        South,
        West
    }

    public enum SegmentState
    {
        On, 
        Off,
        Hover,
        Disabled
    }

    /// <summary>
    /// DotLine.GetFreeSide casts the integers 0 to 3 into this enum, so it depends on its numeric
    /// order.
    /// </summary>
    public enum Side
    {
        Top,
        Right,
        Left,
        Bottom
    }

    /// <summary>
    /// Holds the same square ID and side pair that DotLine.SetLine takes.
    /// </summary>
    public struct playerMove
    {
        public int squareID;
        public Side side;
    }

}
