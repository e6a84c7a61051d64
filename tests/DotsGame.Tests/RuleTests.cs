/*
 * Checks DotLine's board geometry and MoveList's handling of a repeated move. Squares are numbered
 * row by row, so on a 3x3 board square 4 is the centre, and its neighbours differ by 1 across and
 * by 3 up and down.
 */
using Xunit;

namespace BrineNex.DotsGame.Tests
{
    /// <summary>
    /// The rules the game model rests on: the lines squares share, the board's border and the move
    /// list.
    /// </summary>
    public class RuleTests
    {
        static readonly Side[] Sides = { Side.Top, Side.Right, Side.Left, Side.Bottom };

        [Fact]
        public void EachLineIsSharedWithTheNeighbourAcrossItAlone()
        {
            const int size = 3;
            foreach (Side side in Sides)
            {
                for (int square = 0; square < size * size; square++)
                {
                    // A fresh DotLine each time keeps exactly one line drawn, so any count of 1
                    // comes from that line.
                    DotLine lines = new DotLine(size);
                    lines.SetLine(square, side);
                    // At the border Adjacent gives -1, which no square number matches, so only the
                    // square itself counts the line there; inside, square 4's top gives squares 4
                    // and 1 a count of 1 and the rest 0.
                    int neighbour = lines.Adjacent(square, side);
                    for (int other = 0; other < size * size; other++)
                    {
                        int expected = (other == square || other == neighbour) ? 1 : 0;
                        Assert.Equal(expected, lines.SideCount(other));
                    }
                }
            }
        }

        [Fact]
        public void AdjacentIsNegativeAtTheBorderOnly()
        {
            DotLine lines = new DotLine(3);

            // Squares 0, 3, 5 and 7 each lie on the 3x3 border on the side asked.
            Assert.Equal(-1, lines.Adjacent(0, Side.Top));
            Assert.Equal(-1, lines.Adjacent(3, Side.Left));
            Assert.Equal(-1, lines.Adjacent(5, Side.Right));
            Assert.Equal(-1, lines.Adjacent(7, Side.Bottom));
            Assert.Equal(1, lines.Adjacent(4, Side.Top));
            Assert.Equal(3, lines.Adjacent(4, Side.Left));
            Assert.Equal(5, lines.Adjacent(4, Side.Right));
            Assert.Equal(7, lines.Adjacent(4, Side.Bottom));
        }

        [Fact]
        public void MoveListRefusesADuplicate()
        {
            MoveList moves = new MoveList(2);

            Assert.True(moves.AddMove(0, Side.Right));
            Assert.False(moves.AddMove(0, Side.Right));
            Assert.Equal(1, moves.Count);
        }
    }
}
