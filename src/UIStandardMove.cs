namespace BrineNex.DotsGame {
    using System;    
    
    /// <summary>
    /// Wraps a UIDotBoard so that every line and ownership change also updates each neighbouring
    /// dot that shares it.
    /// </summary>
    internal class UIStandardMove {
        // Class to handle the UI operations on the GameBoard.  All game methods
        // should use one of the methods from here to do operations

        UIDotBoard gameBoard;

        public UIStandardMove(UIDotBoard board) {
            // Keep the board the operations are applied to
            gameBoard = board;
        }

        public void SetLine(int square, Side side, SegmentState state) {
            // Overload to allow for setting via board index and side of that square
            Segment orientation;

            // Convert the indices for square and side into a single indicies 
            // by dot, and a orientation from that corner
            int index = gameBoard.LineToSegment(square, side, out orientation);
            // A square side and a dot segment are two names for the same line; this converts the
            // first form to the second.
            SetLine(index, orientation, state);
        }

        public void SetLine(int dotNum, Segment orientation, SegmentState state) {
            // Overload to allow for direct calls to set the line

            // Set the segment on the specified corner with the passed state
            UIDotCorner wd = (UIDotCorner)gameBoard.BoardGrid.Children[dotNum];
            // Each line is stored on both dots it joins. Setting only one end would leave the
            // neighbour's copy out of step.
            wd.SetSegment(orientation, state);

            // set the segment on the corner on the opposite side of the segment
            wd = gameBoard.Adjacent(dotNum, orientation);
            // The other end has the reverse orientation, for example East on this dot and West on
            // the dot to its right.
            wd.SetSegment(UIDotCorner.Opposite(orientation), state);
        }

        public void SetOwner(int squareID, Owner owner) {
            // Overload to allow for direct calls to assign ownership of a square to a player.
            // Accpets Game Board indices to square and the owner to assign

            // Set the owner of the corner - always assign result to SouthEast corner.  This corner will
            // handle assigning ownership to the proper other corners.
            Segment orientation;

            // The Top side of a square maps to the square's top-left dot. That dot's SouthEast
            // region is the square itself.
            int dotNum = gameBoard.LineToSegment(squareID, Side.Top, out orientation);
            SetOwner(dotNum, Region.SouthEast, owner);
        }

        public void SetOwner(int dotNum, Region orientation, Owner owner) {
            // Overload to allow for direct calls to assign ownership of a square to a player.

            // Set the owner of the corner
            UIDotCorner wd = (UIDotCorner)gameBoard.BoardGrid.Children[dotNum];
            // The four dots around a square each keep a quarter of it, so all four must receive
            // the same owner.
            wd.SetOwner(orientation, owner);

            // set the owner of the other corners that over lap this corner
            switch (orientation)
            {
                // set the region for the corner clockwise of this corner.
                case Region.NorthEast:
                    // The order matters here: the third dot is reached from the second, giving the
                    // diagonal dot without a diagonal step.
                    wd = gameBoard.Adjacent(dotNum, Segment.North);
                    wd.SetOwner(Region.SouthEast, owner);
                    wd = gameBoard.Adjacent(dotNum, Segment.East);
                    wd.SetOwner(Region.NorthWest, owner);
                    // Stepping north from the east neighbour reaches the dot diagonally up and to
                    // the right.
                    wd = gameBoard.Adjacent(wd.DotNum, Segment.North);
                    wd.SetOwner(Region.SouthWest, owner);
                    break;
                case Region.NorthWest:
                    wd = gameBoard.Adjacent(dotNum, Segment.North);
                    wd.SetOwner(Region.SouthWest, owner);
                    wd = gameBoard.Adjacent(dotNum, Segment.West);
                    wd.SetOwner(Region.NorthEast, owner);
                    wd = gameBoard.Adjacent(wd.DotNum, Segment.North);
                    wd.SetOwner(Region.SouthEast, owner);
                    break;
                case Region.SouthEast:
                    wd = gameBoard.Adjacent(dotNum, Segment.South);
                    wd.SetOwner(Region.NorthEast, owner);
                    wd = gameBoard.Adjacent(dotNum, Segment.East);
                    wd.SetOwner(Region.SouthWest, owner);
                    // Stepping south from the east neighbour reaches the diagonal dot; for a
                    // square's SouthEast this is its bottom-right dot.
                    wd = gameBoard.Adjacent(wd.DotNum, Segment.South);
                    wd.SetOwner(Region.NorthWest, owner);
                    break;
                case Region.SouthWest:
                    wd = gameBoard.Adjacent(dotNum, Segment.South);
                    wd.SetOwner(Region.NorthWest, owner);
                    wd = gameBoard.Adjacent(dotNum, Segment.West);
                    wd.SetOwner(Region.SouthEast, owner);
                    wd = gameBoard.Adjacent(wd.DotNum, Segment.South);
                    wd.SetOwner(Region.NorthEast, owner);
                    break;
                // An unknown region sets only the first dot's region, with no neighbours changed.
                default:
                    // do nothing
                    break;
            }
        }
    }
}
