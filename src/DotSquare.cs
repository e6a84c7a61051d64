/*
 * Keeps the state of a dots-and-boxes board of size by size squares (drawn lines in a DotLine, the
 * owner of each square, both scores and whose turn it is) and picks moves for a computer player.
 * SetLine applies one line and credits any square it completes to the current player, but it never
 * changes the turn, so callers call ToggleTurn when nothing was claimed. The move search only
 * works on copies of the DotLine. FindMaxScoreMove follows chains from squares whose SideCount is
 * 3, FindAllFreeMoves lists lines that leave no square at 3, and FindMinScoreMove finds the square
 * with SideCount 2 whose chain gives the opponent the fewest squares. FindBestMove and
 * GenerateHint try these in that order and leave the chosen moves in the caller's MoveList.
 */
namespace BrineNex.DotsGame
{
    using System;

    public class DotSquare
    {
        /// <summary>
        /// Squares per row; FindAllFreeMoves uses it to recognise the last column and the last row.
        /// </summary>
        int squaresPerRow;
        int squareCount;
        bool isPlayer1Turn;
        /// <summary>
        /// The real board; the search builds copies with new DotLine(this.lines) so that simulated
        /// lines never land here.
        /// </summary>
        DotLine lines;
        /// <summary>
        /// Owner of each square, indexed row by row like the square IDs; each entry stays
        /// Owner.None until SetLine claims that square.
        /// </summary>
        Owner[] owners;

        /// <summary>
        /// size counts squares per row, so 3 gives 9 squares. Player1 moves first, and FreeSquares
        /// starts true so the first search looks for free moves.
        /// </summary>
        public DotSquare(int size)
        {
            this.Player1Score = 0;
            this.Player2Score = 0;
            this.squaresPerRow = size;
            this.squareCount = size * size;
            this.isPlayer1Turn = true;
            this.FreeSquares = true;
            this.lines = new DotLine(size);
            this.owners = new Owner[size * size];
            for (int i = 0; i < this.squareCount; i++)
            {
                this.owners[i] = Owner.None;
            }
        }
        public int Player1Score { get; private set; }
        public int Player2Score { get; private set; }
        /// <summary>
        /// Each claim adds exactly one point to one score, so the game ends once every square has
        /// been claimed.
        /// </summary>
        public bool IsGameOver { get { return (this.Player1Score + this.Player2Score >= this.squareCount); } }
        public Owner CurrentPlayer { get { return (this.isPlayer1Turn) ? Owner.Player1 : Owner.Player2; } }
        public void ToggleTurn()
        {
            this.isPlayer1Turn = !this.isPlayer1Turn;
        }
        public int Adjacent(int squareID, Side side)
        {
            return this.lines.Adjacent(squareID, side);
        }
        /// <summary>
        /// Returns true only when the new line completes this square or the neighbour that shares
        /// the line; one line can claim both squares for two points. A line that is already drawn
        /// changes nothing and returns false.
        /// </summary>
        public bool SetLine(int squareID, Side side)
        {
            bool isChanged = false;
            if (!this.lines.GetLine(squareID, side))
            {
                this.lines.SetLine(squareID, side);
                if (this.lines.CompleteSquare(squareID))
                {
                    isChanged = true;
                    this.owners[squareID] = this.CurrentPlayer;
                    if (this.CurrentPlayer == Owner.Player1)
                    {
                        this.Player1Score += 1;
                    }
                    else
                    {
                        this.Player2Score += 1;
                    }
                }
                // Adjacent gives the square on the other side of this line, or a negative value
                // when the line is on the board edge.
                int index = this.lines.Adjacent(squareID, side);
                if (index >= 0 && this.lines.CompleteSquare(index))
                {
                    isChanged = true;
                    this.owners[index] = this.CurrentPlayer;
                    if (this.CurrentPlayer == Owner.Player1)
                    {
                        this.Player1Score += 1;
                    }
                    else
                    {
                        this.Player2Score += 1;
                    }
                }
            }
            return isChanged;
        }

        public Owner GetOwner(int squareID)
        {
            return this.owners[squareID];
        }
        /// <summary>
        /// Returns the hint text and refills list as a side effect, and the window later highlights
        /// from that list. Example: with 25 free moves the text is the click prompt and list holds
        /// all 25 lines.
        /// </summary>
        public string GenerateHint(MoveList list)
        {
            int maxScore = 0;
            int minScore = 0;
            string hint = string.Empty;
            if (this.IsGameOver)
            {
                hint = "Game Over";
            }
            else if ((maxScore = this.FindMaxScoreMove(list)) > 0)
            {
                if(maxScore == 1)
                {
                    hint = "You can complete one square!";
                }
                else
                {
                    hint = "You can complete " + maxScore.ToString() + " squares!";
                }
            }
            else
            {
                // FreeSquares latches. Once a scan finds no free move it becomes false, and
                // nothing sets it true again, so later calls go straight to conceding.
                if (this.FreeSquares)
                {
                    this.FindAllFreeMoves(list);
                }
                if (this.FreeSquares)
                {
                    if (list.Count == 1)
                    {
                        hint = "There is only one good move left";
                    }
                    else if (list.Count > 20)
                    { 
                        hint = "Click here for a suggested move";
                    }
                    else
                    {
                        hint = "There are " + list.Count.ToString() + " good moves left.";
                    }
                }
                else
                {
                    minScore = this.FindMinScoreMove(list);
                    if (minScore == 1)
                    {
                        hint = "You must concede at least one square.";
                    }
                    else
                    {
                        hint = "You must concede at least " + minScore.ToString() + " squares.";
                    }
                }
            }
            return hint;
        }
        /// <summary>
        /// Tries the best scoring chain first, and bestMoves then keeps every line of it. Otherwise
        /// it picks one random free line, otherwise the first line of the cheapest concession.
        /// Returns false only when none of the three yields a move.
        /// </summary>
        public bool FindBestMove(MoveList bestMoves)
        {
            bool isFoundMove;
            int maxScore = 0;

            isFoundMove = false;
            bestMoves.ClearList();
            maxScore = this.FindMaxScoreMove(bestMoves);
            if (maxScore > 0)
            {
                isFoundMove = true;
            }
            else
            {
                // Free moves are collected in a separate list, so bestMoves ends up holding just
                // the one chosen line.
                MoveList freeMoves = new MoveList(bestMoves.Size);
                if (this.FreeSquares)
                {
                    this.FindAllFreeMoves(freeMoves);
                }
                if (freeMoves.Count > 0)
                {
                    Random generator = new Random();
                    bestMoves.AddMove(freeMoves.Move(generator.Next(freeMoves.Count)));
                    isFoundMove = true;
                }
            }
            if (!isFoundMove)
            {
                MoveList conceedMoves = new MoveList(bestMoves.Size);
                maxScore = this.FindMinScoreMove(conceedMoves);
                if (maxScore > 0)
                {
                    isFoundMove = true;
                    bestMoves.AddMove(conceedMoves.Move(0));
                }
            }
            return isFoundMove;
        }

        bool FreeSquares { get; set; }

        /// <summary>
        /// A line is free when it is undrawn, its square has SideCount below 2, and the square
        /// across it, if any, is also below 2. Drawing it therefore leaves no square at 3 for the
        /// opponent.
        /// </summary>
        bool IsFreeMove(int squareID, Side side)
        {
            bool isFree = false;
            if (!this.lines.GetLine(squareID, side) && this.lines.SideCount(squareID) < 2)
            {
                int i = this.lines.Adjacent(squareID, side);
                if (i < 0 || this.lines.SideCount(i) < 2)
                {
                    isFree = true;
                }
            }
            return isFree;
        }
        /// <summary>
        /// Scans every square from a random start, wrapping with the modulo, so the list order
        /// changes between calls. Sets FreeSquares from the count it returns.
        /// </summary>
        int FindAllFreeMoves(MoveList freeList)
        {
            int square;
            /* start at a random square to even it out. */
            Random generator = new Random();
            int start = generator.Next(this.squareCount);
            freeList.ClearList();
            for (int i = 0; i < this.squareCount; i++)
            {
                square = (start + i) % this.squareCount;
                // Top and Left are checked for every square, Right only in the last column and
                // Bottom only in the last row, so each line is visited once. With 3 squares per
                // row, squares 2, 5 and 8 add Right, and squares 6, 7 and 8 add Bottom.
                if (this.IsFreeMove(square, Side.Top))
                {
                    freeList.AddMove(square, Side.Top);
                }
                if (this.IsFreeMove(square, Side.Left))
                {
                    freeList.AddMove(square, Side.Left);
                }
                if (((square + 1) % this.squaresPerRow) == 0 && this.IsFreeMove(square, Side.Right))
                {
                    /* check right side for edge of board. */
                    freeList.AddMove(square, Side.Right);
                }
                if (square >= (this.squaresPerRow * (this.squaresPerRow - 1)) && this.IsFreeMove(square, Side.Bottom))
                {
                    /* check bottom side for edge of board. */
                    freeList.AddMove(square, Side.Bottom);
                }
            }
            this.FreeSquares = (freeList.Count > 0);
            // A MoveScore of 0 marks a free-move list; the window's hint cursor advances only for
            // such lists.
            freeList.MoveScore = 0;
            return freeList.Count;
        }
        /// <summary>
        /// Simulates taking each square whose SideCount is 3 on a fresh copy and keeps the highest
        /// chain score. The list is cleared for every candidate, so after the loop it holds the
        /// last candidate's chain. If that score differs from max, the best candidate is replayed
        /// to refill the list. Example: candidates scoring 3 then 1 leave the 1-chain behind, so
        /// the 3-chain is replayed. With no such square it returns 0.
        /// </summary>
        int FindMaxScoreMove(MoveList bestMoves)
        {
            int i;
            int count;
            int score = 0;
            int max = 0;
            int maxindex = 0;
            Side side = Side.Top;
            Side maxSide = Side.Top;
            DotLine checkLines;

            for (i = 0; i < this.squareCount; i++)
            {
                count = this.lines.SideCount(i);
                if (count == 3)
                {
                    bestMoves.ClearList();
                    checkLines = new DotLine(this.lines);
                    side = checkLines.GetFreeSide(i);
                    score = this.GetMoveScore(i, side, checkLines, bestMoves);
                    if (score > max)
                    {
                        max = score;
                        maxindex = i;
                        maxSide = side;
                    }
                }
            }
            if (score != max)
            {
                bestMoves.ClearList();
                checkLines = new DotLine(this.lines);
                score = this.GetMoveScore(maxindex, maxSide, checkLines, bestMoves);
            }
            bestMoves.MoveScore = score;
            return score;
        }
        /// <summary>
        /// Uses the same replay scheme as FindMaxScoreMove, but over squares whose SideCount is 2
        /// and keeping the lowest score, which is the number of squares the opponent can then take
        /// in a chain. MoveScore is stored negated.
        /// </summary>
        int FindMinScoreMove(MoveList bestMoves)
        {
            int i;
            int score = 0;
            int min = 10000;
            int minindex = 0;
            int count;
            Side side = Side.Top;
            Side minSide = Side.Top;
            DotLine checkLines;

            for (i = 0; i < this.squareCount; i++)
            {
                count = this.lines.SideCount(i);
                if (count == 2)
                {
                    bestMoves.ClearList();
                    checkLines = new DotLine(this.lines);
                    side = checkLines.GetFreeSide(i);
                    score = this.GetMoveScore(i, side, checkLines, bestMoves);
                    if (score < min)
                    {
                        min = score;
                        minindex = i;
                        minSide = side;
                    }
                }
            }
            if (score > min)
            {
                checkLines = new DotLine(this.lines);
                bestMoves.ClearList();
                score = this.GetMoveScore(minindex, minSide, checkLines, bestMoves);
            }
            bestMoves.MoveScore = -score;
            return score;
        }
        /// <summary>
        /// Draws side of squareID on checkLines, a private copy, and takes DotLine.SetLine's return
        /// as the points for that line. If the line scored nothing but left the square at SideCount
        /// 3, the square's last side is played next. After a scoring line it follows the square's
        /// remaining side and every neighbour left at 3, adding each line to list in play order and
        /// summing the points.
        /// </summary>
        int GetMoveScore(int squareID, Side side, DotLine checkLines, MoveList list)
        {
            int score = 0;
            int i;
            int adjacent;
            Side j;
            score = checkLines.SetLine(squareID, side);
            if (score == 0 && checkLines.SideCount(squareID) == 3)
            {
                list.AddMove(squareID, side);
                j = checkLines.GetFreeSide(squareID);
                score += this.GetMoveScore(squareID, j, checkLines, list);
            }

            if (score > 0)
            {
                list.AddMove(squareID, side);
                if (checkLines.SideCount(squareID) == 3)
                {
                    j = checkLines.GetFreeSide(squareID);
                    score += this.GetMoveScore(squareID, j, checkLines, list);
                }
                for (i = 0; i < 4; i++)
                {
                    // The cast relies on the Side values 0 to 3 naming the four sides.
                    side = (Side)i;
                    adjacent = checkLines.Adjacent(squareID, side);
                    if (adjacent >= 0 && checkLines.SideCount(adjacent) == 3)
                    {
                        j = checkLines.GetFreeSide(adjacent);
                        score += this.GetMoveScore(adjacent, j, checkLines, list);
                    }
                }
            }
            return score;
        }
    }
}
