/*
 * Builds and plays move animations on a UIDotBoard. SetLine and SetOwner add timelines to the
 * shared storyboard held in moveStoryboard. MakeMove then starts it, and on completion swaps in a
 * fresh Storyboard before raising MakeMoveCompleted, so those calls come first and SetLine must
 * have run to set dot1. PlayMoveList works apart from the storyboard: it highlights each move's
 * spot and waits for SpotOnTarget before the next.
 */
using System;
using System.Windows.Media.Animation;

namespace BrineNex.DotsGame
{
  public class UIAnimatedMove
  {
    // A Storyboard animation to update the gameboard
    private UIDotBoard gameBoard;
    private Storyboard moveStoryboard;
    // Pointer to the associated dotsquares
    private UIDotCorner dot1, dot2;
    private int squareID;
    private Side squareSide;

    public UIAnimatedMove(UIDotBoard board)
    {
      gameBoard = board;
      moveStoryboard = new Storyboard();
    }

    public event EventHandler MakeMoveCompleted;

    public event MoveEventHandler SingleMoveCompleted;

    public event MoveEventHandler AllMovesCompleted;

    public void SetLine(int square, Side side)
    {
      squareID = square;
      squareSide = side;

      gameBoard.theSpot.HighLightSpot(square, side);

      // Find the corner dot square adjacent to resident dot
      Segment dotSeg;
      // A line is drawn from two dots: LineToSegment gives the grid index of one dot and its
      // segment, and the dot across that segment animates the opposite one, e.g. East on this dot
      // pairs with West on its neighbour.
      int dotNum = gameBoard.LineToSegment(square, side, out dotSeg);

      dot1 = (UIDotCorner)gameBoard.BoardGrid.Children[dotNum];
      dot1.AnimateSegementOn(moveStoryboard, dotSeg);

      dot2 = gameBoard.Adjacent(dotNum, dotSeg);
      dot2.AnimateSegementOn(moveStoryboard, UIDotCorner.Opposite(dotSeg));
    }

    public void SetOwner(int square, Owner player)
    {
      Segment orientation;
      // The square's four corner dots are the one found from its top side, the dots south and east
      // of it, and the dot south of that east one; each colours its quarter that faces the square.
      int dotNum = gameBoard.LineToSegment(square, Side.Top, out orientation);

      UIDotCorner curDot = (UIDotCorner)gameBoard.BoardGrid.Children[dotNum];
      curDot.AnimateSetOwner(moveStoryboard, Region.SouthEast, player);

      curDot = gameBoard.Adjacent(dotNum, Segment.South);
      curDot.AnimateSetOwner(moveStoryboard, Region.NorthEast, player);

      curDot = gameBoard.Adjacent(dotNum, Segment.East);
      curDot.AnimateSetOwner(moveStoryboard, Region.SouthWest, player);

      curDot = gameBoard.Adjacent(curDot.DotNum, Segment.South);
      curDot.AnimateSetOwner(moveStoryboard, Region.NorthWest, player);
    }

    public void MakeMove()
    {
      moveStoryboard.Completed += delegate(object sender, EventArgs e)
      {
        moveStoryboard = new Storyboard();

        if (MakeMoveCompleted != null)
          MakeMoveCompleted(this, e);
      };

      moveStoryboard.Begin(dot1, HandoffBehavior.Compose);
    }

    public void PlayMoveList(MoveList moves, int start)
    {
      EventHandler moveComplete = null;
      // Declared first and assigned after, so the handler can unsubscribe itself before recursing
      // and each SpotOnTarget advances the list by exactly one move.
      moveComplete =
        delegate(object sender, EventArgs e)
        {
          gameBoard.theSpot.SpotOnTarget -= moveComplete;

          if (SingleMoveCompleted != null)
            SingleMoveCompleted(this, new MoveEventArgs(squareID, squareSide));

          PlayMoveList(moves, start +1);
        };

      if (start < moves.Count)
      {
        squareID = moves.Move(start).squareID;
        squareSide = moves.Move(start).side;

        gameBoard.theSpot.SpotOnTarget += moveComplete;

        gameBoard.theSpot.HighLightSpot(squareID, squareSide);
      }
      else
      {
        // AllMovesCompleted reports the last move in the list again, not a new one.
        start = moves.Count - 1;
        squareID = moves.Move(start).squareID;
        squareSide = moves.Move(start).side;

        if (AllMovesCompleted != null)
          AllMovesCompleted(this, new MoveEventArgs(squareID, squareSide));
      }
    }
  }
}
