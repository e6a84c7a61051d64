/*
 * Checks the DotSquare game model through its own calls: SetLine draws a line, ToggleTurn passes
 * the move, FindBestMove picks the computer's lines and GenerateHint words a hint. Boards are
 * built by the Board helper, which never toggles the turn, so any square closed while building
 * goes to Player1. FindBestMove and GenerateHint both fill a MoveList that the test then reads or
 * plays in order, and one MoveList is reused across several GenerateHint calls. Tests whose chosen
 * line can vary run 30 times, each on a fresh board.
 */
using Xunit;

namespace BrineNex.DotsGame.Tests
{
    /// <summary>
    /// The game model as MainWindow drives it: lines drawn, the computer's moves and the hints.
    /// </summary>
    public class DotSquareTests
    {
        /// <summary>
        /// Draws the lines in the order given while Player1 is to move and ignores whether each one
        /// closes a square, so a list that completes a square leaves Player1 holding it; a shared
        /// line can be named from either square.
        /// </summary>
        static DotSquare Board(int size, params (int square, Side side)[] lines)
        {
            DotSquare game = new DotSquare(size);
            foreach (var line in lines)
            {
                game.SetLine(line.square, line.side);
            }
            return game;
        }

        // 2x2: every square has two sides; square 0 alone concedes 1, squares 1, 3 and 2 concede 3.
        static readonly (int, Side)[] OneAndThreeChains =
        {
            (0, Side.Right), (0, Side.Bottom), (1, Side.Right), (3, Side.Right), (3, Side.Bottom), (2, Side.Bottom)
        };

        // 3x3: square 0 has three sides and the top row closes as a chain of three; square 8,
        // found later, closes alone.
        static readonly (int, Side)[] TopRowChain =
        {
            (0, Side.Top), (1, Side.Top), (2, Side.Top), (0, Side.Bottom), (1, Side.Bottom), (2, Side.Bottom), (0, Side.Left),
            (8, Side.Right), (8, Side.Bottom), (8, Side.Left)
        };

        [Fact]
        public void FourthSideClaimsTheSquareForThePlayerToMove()
        {
            // Square 0 has three sides and no owner yet; ToggleTurn hands the move to Player2, so
            // the closing line scores for Player2 and Player1 stays at 0.
            DotSquare game = Board(2, (0, Side.Top), (0, Side.Left), (0, Side.Bottom));
            game.ToggleTurn();

            Assert.True(game.SetLine(0, Side.Right));
            Assert.Equal(Owner.Player2, game.GetOwner(0));
            Assert.Equal(1, game.Player2Score);
            Assert.Equal(0, game.Player1Score);
        }

        [Fact]
        public void OneLineClosingTwoSquaresScoresTwo()
        {
            // Square 0 lacks only its right side and square 1 only its left, and these are one
            // shared line, so drawing it claims both squares for the mover.
            DotSquare game = Board(2, (0, Side.Top), (0, Side.Left), (0, Side.Bottom), (1, Side.Top), (1, Side.Right), (1, Side.Bottom));

            Assert.True(game.SetLine(1, Side.Left));
            Assert.Equal(2, game.Player1Score);
            Assert.Equal(Owner.Player1, game.GetOwner(0));
            Assert.Equal(Owner.Player1, game.GetOwner(1));
        }

        [Fact]
        public void ALineAlreadyDrawnChangesNothing()
        {
            // Building the board closes square 0 for Player1; after the toggle, a refused redraw
            // must not give Player2 anything or change the owner.
            DotSquare game = Board(2, (0, Side.Top), (0, Side.Left), (0, Side.Bottom), (0, Side.Right));
            game.ToggleTurn();

            // The same line again, under its own name and under the neighbour's.
            Assert.False(game.SetLine(0, Side.Right));
            Assert.False(game.SetLine(1, Side.Left));
            Assert.Equal(1, game.Player1Score);
            Assert.Equal(0, game.Player2Score);
            Assert.Equal(Owner.Player1, game.GetOwner(0));
        }

        [Fact]
        public void TheGameIsOverOnceEverySquareIsClaimed()
        {
            // Squares 0 and 1 close for Player1 while building; squares 2 and 3 are each one side
            // short, and both miss the line between them.
            DotSquare game = Board(2, (0, Side.Top), (0, Side.Left), (0, Side.Bottom), (0, Side.Right),
                (1, Side.Top), (1, Side.Right), (1, Side.Bottom), (2, Side.Left), (2, Side.Bottom), (3, Side.Bottom), (3, Side.Right));

            Assert.False(game.IsGameOver);
            // That shared line closes squares 2 and 3 at once, so Player1's 4 is the whole 2x2
            // board.
            Assert.True(game.SetLine(2, Side.Right));
            Assert.True(game.IsGameOver);
            Assert.Equal(4, game.Player1Score);
        }

        [Fact]
        public void BestMoveIsTheCaptureChainInPlayingOrder()
        {
            // The chain plays in order: (0, Right) closes square 0 and is square 1's left, giving
            // it three sides for (1, Right), and so on to the border; the list holds this chain,
            // not square 8's single capture.
            DotSquare game = Board(3, TopRowChain);
            MoveList moves = new MoveList(3);

            Assert.True(game.FindBestMove(moves));
            Assert.Equal(3, moves.MoveScore);
            Assert.Equal(3, moves.Count);
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(i, moves.Move(i).squareID);
                Assert.Equal(Side.Right, moves.Move(i).side);
            }
        }

        [Fact]
        public void BestMoveWithoutACaptureLeavesNoSquareWithThreeSides()
        {
            // Square 0 has two sides, so its right and bottom lines would give it away.
            (int, Side)[] drawn = { (0, Side.Top), (0, Side.Left) };
            // Each try builds a fresh board, so a pick that can differ from run to run is checked
            // 30 times.
            for (int tries = 0; tries < 30; tries++)
            {
                DotSquare game = Board(2, drawn);
                MoveList moves = new MoveList(2);
                // A separate DotLine mirrors the drawn lines, so the side counts after the chosen
                // move can be checked without playing it on the game.
                DotLine lines = new DotLine(2);
                foreach (var (square, side) in drawn)
                {
                    lines.SetLine(square, side);
                }

                Assert.True(game.FindBestMove(moves));
                Assert.Equal(1, moves.Count);
                // The chosen line must not already be drawn; once it is added, every square must
                // still have at most two sides, so the move gives nothing away.
                Assert.False(lines.GetLine(moves.Move(0).squareID, moves.Move(0).side));
                lines.SetLine(moves.Move(0).squareID, moves.Move(0).side);
                for (int square = 0; square < 4; square++)
                {
                    Assert.True(lines.SideCount(square) < 3);
                }
            }
        }

        [Fact]
        public void BestMoveWithNoSafeLineConcedesTheFewestSquares()
        {
            DotSquare game = Board(2, OneAndThreeChains);
            MoveList moves = new MoveList(2);

            // Drawing square 0's top or left gives away square 0 alone, while every other free
            // line opens the three-square chain, so only those two lines pass.
            Assert.True(game.FindBestMove(moves));
            Assert.Equal(1, moves.Count);
            Assert.Equal(0, moves.Move(0).squareID);
            Assert.Contains(moves.Move(0).side, new[] { Side.Top, Side.Left });
        }

        [Fact]
        public void HintNamesTheSquaresThatCanBeCompleted()
        {
            MoveList moves = new MoveList(3);

            // A 1x1 board with three sides drawn offers one square; on TopRowChain the hint
            // reports the chain's 3, though square 8 could also be closed, for 4 in all.
            Assert.Equal("You can complete one square!", Board(1, (0, Side.Top), (0, Side.Left), (0, Side.Bottom)).GenerateHint(moves));
            Assert.Equal("You can complete 3 squares!", Board(3, TopRowChain).GenerateHint(moves));
        }

        [Fact]
        public void HintCountsTheGoodMovesLeft()
        {
            MoveList moves = new MoveList(4);

            // An empty 2x2 board has 2*2*3 = 12 lines and none gives a square three sides, so all
            // 12 are counted; the empty 4x4 board's 40 such lines get the plain prompt instead of
            // a count.
            Assert.Equal("Click here for a suggested move", new DotSquare(4).GenerateHint(moves));
            Assert.Equal("There are 12 good moves left.", new DotSquare(2).GenerateHint(moves));
            // Square 3 keeps only its bottom side, so its right side is the one safe line.
            DotSquare game = Board(2, (0, Side.Right), (0, Side.Bottom), (1, Side.Right), (3, Side.Bottom), (2, Side.Bottom));
            Assert.Equal("There is only one good move left", game.GenerateHint(moves));
        }

        [Fact]
        public void HintNamesTheFewestSquaresToConcede()
        {
            MoveList moves = new MoveList(2);

            // On OneAndThreeChains the smallest loss is square 0 on its own.
            Assert.Equal("You must concede at least one square.", Board(2, OneAndThreeChains).GenerateHint(moves));
            // Two chains of two: squares 0 and 1, squares 2 and 3.
            (int, Side)[] twoChains = { (0, Side.Top), (0, Side.Bottom), (1, Side.Top), (1, Side.Bottom), (2, Side.Bottom), (3, Side.Bottom) };
            for (int tries = 0; tries < 30; tries++)
            {
                DotSquare game = Board(2, twoChains);
                // Every free line here opens one of the two-square chains, so any move loses two
                // squares; the hint also leaves in moves the lines that show it.
                Assert.Equal("You must concede at least 2 squares.", game.GenerateHint(moves));
                // The list plays in order: the conceding line, then each line that takes a square.
                Assert.False(game.SetLine(moves.Move(0).squareID, moves.Move(0).side));
                for (int i = 1; i < moves.Count; i++)
                {
                    Assert.True(game.SetLine(moves.Move(i).squareID, moves.Move(i).side));
                }
            }
        }

        [Fact]
        public void HintAtGameOver()
        {
            DotSquare game = Board(1, (0, Side.Top), (0, Side.Left), (0, Side.Bottom), (0, Side.Right));

            Assert.Equal("Game Over", game.GenerateHint(new MoveList(1)));
        }

        [Fact]
        public void ComputerAgainstComputerClaimsEverySquare()
        {
            // "Easy:7" is 7 dots per row, 6 squares per row, as MainWindow sizes the game.
            const int size = 7 - 1;
            DotSquare game = new DotSquare(size);
            MoveList moves = new MoveList(size);

            // The loop is capped at the board's 2*6*7 = 84 lines, so a turn that draws nothing
            // cannot run it forever, and reaching the cap with squares left fails the IsGameOver
            // check below.
            for (int turns = 0; !game.IsGameOver && turns < 2 * size * (size + 1); turns++)
            {
                // As MainWindow.ComputerMove: Move(0) first, then the rest of the list.
                game.FindBestMove(moves);
                // A first line that closes a square keeps the turn; otherwise the turn passes only
                // after the whole list is played.
                bool scoringMove = game.SetLine(moves.Move(0).squareID, moves.Move(0).side);
                for (int i = 1; i < moves.Count; i++)
                {
                    game.SetLine(moves.Move(i).squareID, moves.Move(i).side);
                }
                if (!scoringMove)
                {
                    game.ToggleTurn();
                }
            }

            Assert.True(game.IsGameOver);
            // All 36 squares must have an owner, and the two scores must sum to 36.
            Assert.Equal(size * size, game.Player1Score + game.Player2Score);
            for (int square = 0; square < size * size; square++)
            {
                Assert.NotEqual(Owner.None, game.GetOwner(square));
            }
        }
    }
}
