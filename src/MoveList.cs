namespace BrineNex.DotsGame {
    /// <summary>
    /// A fixed-capacity list of moves with no duplicates, sized to hold every line on the board.
    /// </summary>
    public class MoveList {
        // Class to hold and manage a list of gameMoves.  Each gameMove structur shoudl have
        // a square index and Side for which the move was intended
        public MoveList(int size) {
            // init the structure
            maxSize = 2 * size * (size + 1);
            // There are 2*n*(n+1) lines on an n by n board of squares; for example n = 5 gives 60
            // slots.
            list = new playerMove[maxSize];
            listSize = 0;
            MoveScore = 0;
        }

        public int MoveScore { get; set; }

        public int Count {
            get { return listSize; }
        }

        public int Size {
            get { return maxSize; }
        }

        public playerMove Move(int index) {
            return list[index];
        }

        public bool AddMove(playerMove move) {
            // Accepts a gameMove structure that indicates the square and side
            // and puts it on the list
            bool result = true;
            // Duplicates are found by a linear scan on square and side only. The same line named
            // from the adjacent square counts as a different move.
            for (int i = 0; i < Count; i++) {
                if (list[i].squareID == move.squareID && list[i].side == move.side) {
                    result = false;
                }
            }

            // Don't add the move if it is already on the list.  
            // No harm, no foul, just means there'e a move available to 
            // the player that the AI may not make use of.  This is a minor
            // rule I added to make the game more fun if the player makes a move
            // the AI has planned on taking itself
            if (result == true) {
                // No capacity check is made here, so a caller must not add more than Size distinct
                // moves.
                list[listSize] = move;
                listSize++;
            }

            return result;
        }

        public bool AddMove(int squareID, Side side) {
            // Overload to accept decomposed structure elements
            playerMove move = new playerMove()
            {
               squareID = squareID,
               side = side
            };

            // Call the main member to add the required move
            return AddMove(move);
        }

        /// <summary>
        /// Only the count and score are reset; the old entries stay in the array and are
        /// overwritten by later adds.
        /// </summary>
        public void ClearList() {
            // Resets the list
            listSize = 0;
            MoveScore = 0;
        }

        #region "MEMBERS"
        playerMove[] list;
        int listSize, maxSize;
        #endregion
    }
}
