namespace BrineNex.DotsGame {
    
    /// <summary>
    /// Records one player pick: the square index and the side of that square that was chosen.
    /// </summary>
    public class MoveEventArgs : System.EventArgs
    {
        // Class to manage Square selection event.  This record the
        // square in question, and the side of the square that
        // the player choose

        public MoveEventArgs(int square, Side side)
        {
            // The arguments are the ID of the square and the side
            // that was clicked on
            this.SquareID = square;
            this.SquareSide = side;
        }

        public int SquareID { get; private set; }
        public Side SquareSide { get; private set; }
    }
}
