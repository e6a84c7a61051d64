/*
 * Tracks which edges of an n-by-n grid of squares are drawn. Each shared edge is stored once in a
 * flat bool array, so neighbouring squares see the same line. Callers name a line by a square ID
 * (row-major, 0 to n*n-1) and a side. LineIndex maps that pair to an array slot, SetLine marks it
 * and reports how many squares it closed, and Adjacent finds the neighbour across a side.
 */
using System;

namespace BrineNex.DotsGame
{
    public class DotLine
    {
        public DotLine(int size)
        {
            squaresPerSide = size;
            squareCount = size * size;
            // Horizontal lines fill the first n*(n+1) slots (n per row, n+1 rows) and vertical
            // lines the rest; for n=3 that is 24 slots, 12 of each.
            lines = new bool[2 * size * (size + 1)]; 
        }
        public DotLine(DotLine orig):this(orig.squaresPerSide)
        {
            // The chained constructor has already built an array of the same length, so only the
            // values are copied.
            for (int i = lines.GetUpperBound(0); i >= 0; i--)
                lines[i] = orig.lines[i];
        }
        public bool GetLine(int squareID, Side side)
        {
            return lines[LineIndex(squareID, side)];
        }
        /// <summary>
        /// Returns 0, 1 or 2, because the square and its neighbour across this side share the line.
        /// Completeness is checked after marking, so a square counts whenever all four of its sides
        /// are set at that point.
        /// </summary>
        public int SetLine(int squareID, Side side)
        {
            int numberCompleted = 0;
            lines[LineIndex(squareID, side)] = true;

            if (CompleteSquare(squareID))
                numberCompleted++;

            int neighborID = Adjacent(squareID, side);

            // A border line has no neighbour (-1), so only one square can be closed by it.
            if (neighborID >= 0 && CompleteSquare(neighborID))
                numberCompleted++;
                

            return numberCompleted;
        }
        public int SideCount(int squareID)
        {
            int count = 0;
            if (GetLine(squareID, Side.Top))
                count++;
            if (GetLine(squareID, Side.Right))
                count++;
            if (GetLine(squareID, Side.Bottom))
                count++;
            if (GetLine(squareID, Side.Left))
                count++;

            return count;
        }
        public bool CompleteSquare(int squareID)
        {
            bool isComplete = true;
            // The else-if chain stops at the first missing side.
            if(!GetLine(squareID, Side.Top))
                isComplete = false;
            else if(!GetLine(squareID, Side.Right))
                isComplete = false;
            else if(!GetLine(squareID, Side.Bottom))
                isComplete = false;
            else if(!GetLine(squareID, Side.Left))
                isComplete = false;
            return isComplete;
        }
        public int Adjacent(int squareID, Side side)
        {
            // Stays -1 when the side lies on the grid border.
            int result = -1;
            switch(side)
            {
                case Side.Top:
                    if (squareID >= squaresPerSide)
                        result = squareID - squaresPerSide;
                    break;
                case Side.Right:
                    // For n=3, square 5 gives 5%3=2, which is the last column, so there is no
                    // right neighbour.
                    if (squareID % squaresPerSide != squaresPerSide - 1)
                        result = squareID + 1;
                    break;
                case Side.Bottom:
                    if(squareID < squareCount - squaresPerSide)
                        result = squareID + squaresPerSide;
                    break;
                case Side.Left:
                    if (squareID % squaresPerSide > 0)
                        result = squareID - 1;
                    break;
            }
            return result;
        }

        public Side GetFreeSide(int squareID)
        {
            Side result = Side.Top;
            Random rnd = new Random();
            // Starting at a random side and wrapping with % 4 tries each side once; if all four
            // are set, the last side tried is returned even though it is drawn.
            int start = rnd.Next(4);
            for (int i = 0; i < 4; i++)
            {
                // Casts 0 to 3 into Side in its declaration order: Top, Right, Left, Bottom.
                result = (Side)((start + i) % 4);
                if (!GetLine(squareID, result))
                    break;
            }
            return result;
        }

        private int LineIndex(int square, Side side)
        {
            int result = 0;
            switch (side)
            {
                case Side.Top:
                    result = square;
                    break;
                case Side.Right:
                    // For n=3, the last-column square 2 maps to 9+1+12-1=21 and square 8 to 23,
                    // the final slot. An interior right edge such as square 0's is 13, the same
                    // slot as square 1's left edge.
                    if ((square + 1) % squaresPerSide == 0)
                        result = squareCount + ((square + 1) / squaresPerSide) + squaresPerSide * (squaresPerSide + 1) - 1;
                    else
                        result = square + 1 + squaresPerSide * (squaresPerSide + 1);
                    break;
                case Side.Bottom:
                    // For n=3, square 4's bottom is slot 7, the same as square 7's top.
                    result = square + squaresPerSide;
                    break;
                case Side.Left:
                    result = square + squaresPerSide * (squaresPerSide + 1);
                    break;
            }
            return result;
        }
        int squaresPerSide;
        int squareCount;
        bool[] lines;
    }
}
