using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace BrineNex.DotsGame
{
    /// <summary>
    /// Interaction logic for UIDotSpotLight.xaml
    /// </summary>
    public partial class UIDotSpotLight : UserControl
    {
        bool animationInProgress;

        #region Constructor

        public UIDotSpotLight()
        {
            InitializeComponent();

            DimSpot();
            Canvas.SetTop(theSpot, 0);
            Canvas.SetLeft(theSpot, 0);
            animationInProgress = false;
        }
        #endregion

        #region FrameWork Properties

        public Brush SpotBackBrush
        {
            get { return (Brush)GetValue(SpotBackBrushProperty); }
            set { SetValue(SpotBackBrushProperty, value); }
        }

        //Using a DependencyProperty as the backing store for SpotBackBrush.  
        //This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SpotBackBrushProperty =
            DependencyProperty.Register("SpotBackBrush", typeof(Brush), typeof(UIDotSpotLight),
            new UIPropertyMetadata(Brushes.Yellow, new PropertyChangedCallback(OnBackColorChange)));

        private static void OnBackColorChange(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

        public int GameSize { get; set; }

        public playerMove Position { get; set; }

        #endregion

        #region Event Supports

        //Notify owner that target has been reached
        event EventHandler spotOnTarget;
        public event EventHandler SpotOnTarget
        {
            add { spotOnTarget += value; }
            remove { spotOnTarget -= value; }
        }

        // Notify owner that fanfare is complete
        event EventHandler fanfareComplete;
        public event EventHandler FanfareComplete
        {
            add { fanfareComplete += value; }
            remove { fanfareComplete -= value; }
        }

        #endregion

        #region Public methods

        public void DimSpot(bool force = true)
        {
            // With force false, a spot that is still animating stays visible, so mouse movement
            // cannot hide it in mid-move.
            if (force || !animationInProgress)
            {
                theSpot.Visibility = Visibility.Hidden;
            }
        }

        public void HighLightSpot(int square, Side side)
        {
            Position = new playerMove() { squareID = square, side = side };

            // A visible spot slides from where it is now; a hidden one grows in from the adjacent
            // line end.
            if (theSpot.Visibility == Visibility.Visible)
                MoveSpot(square, side);
            else
                ActivateSpot(square, side);
        }

        /// <summary>
        /// Make spot visit all four corners
        /// </summary>
        /// <param name="cycles">Number of corner moves still to make.</param>
        public void PlayFanFare(int cycles)
        {
            int move = -1;
            Side side;
            // Corner squares in order: top-left, top-right, bottom-right, bottom-left. With
            // GameSize 5 (4x4 squares) they are 0, 3, 15 and 12.
            int[] corners = new int[4] { 0, GameSize - 2, (GameSize - 1) * (GameSize - 1) - 1, (GameSize - 1) * (GameSize - 1) - 1 - (GameSize - 2) };

            // Local event handler that signals next in chain of events
            EventHandler spotMoved = null;
            // The handler unhooks itself before recursing so that each arrival triggers exactly
            // one further corner move.
            spotMoved = (sender, e) =>
            {
                //remove our event
                SpotOnTarget -= spotMoved;

                //move the target
                PlayFanFare(cycles - 1);
            };

            if (cycles > 0)
            {
                //set up our event
                SpotOnTarget += spotMoved;

                // pick a random corner that isn't where we are
                Random rnd = new Random();
                // Loops until the chosen corner differs from the current square, so two corners in
                // a row are never the same square.
                do
                {
                    move = rnd.Next(4);
                } while (corners[move] == Position.squareID);
                // The first two corners lie on the top row and are lit on their top side; the last
                // two lie on the bottom row and are lit on their bottom side.
                side = (move < 2) ? Side.Top : Side.Bottom;

                //start a move
                HighLightSpot(corners[move], side);

            }
            else
            {
                // Raised once, after the final corner move completes with cycles at zero.
                if (fanfareComplete != null)
                    fanfareComplete(this, new EventArgs());
            }
         }

        #endregion

        #region Private Methods

        private void MoveSpot(int square, Side side)
        {
            //Make a new storyboard...
            Storyboard myStory = new Storyboard();

            //Calc Spot's Target Position
            Double targetX = CalcX(square, side);
            Double targetY = CalcY(square, side);

            //Instantiate a new DoubleAnimation
            TimeSpan t = TimeSpan.FromMilliseconds(500);
            DoubleAnimation dblAnimationMoveX = new DoubleAnimation(targetX, new Duration(t));
            Storyboard.SetTarget(dblAnimationMoveX, theSpot);
            Storyboard.SetTargetProperty(dblAnimationMoveX, new PropertyPath(Canvas.LeftProperty));

            //Instantiate another new DoubleAnimation
            DoubleAnimation dblAnimationMoveY = new DoubleAnimation(targetY, new Duration(t));
            // The Y animation is targeted by name and resolved against this control when
            // Begin(this) is called.
            Storyboard.SetTargetName(dblAnimationMoveY, theSpot.Name);
            Storyboard.SetTargetProperty(dblAnimationMoveY, new PropertyPath(Canvas.TopProperty));

            //Add the animations to the storyboard
            myStory.Children.Add(dblAnimationMoveX);
            myStory.Children.Add(dblAnimationMoveY);

            //Make the spot visible
            theSpot.Visibility = Visibility.Visible;

            // Clearing the flag before raising SpotOnTarget lets a handler that starts the next
            // move set it again without it being overwritten.
            myStory.Completed += (sender, e) =>
            {
                //We're done
                myStory = null;
                animationInProgress = false;

                if (spotOnTarget != null)
                    spotOnTarget(this, e);
            };

            animationInProgress = true;
            myStory.Begin(this);
        }

        private void ActivateSpot(int square, Side side)
        {
            //Make a new storyboard...
            Storyboard myStory = new Storyboard();

            //set initial position as adjacent square in line with target
            playerMove adjacent = Adjacent(square, side);
            Double initialX = CalcX(adjacent.squareID, adjacent.side);
            Double initialY = CalcY(adjacent.squareID, adjacent.side);
            // The spot is placed at the start point first so that it does not flash at its old
            // position before the animation takes over.
            Canvas.SetTop(theSpot, initialY);
            Canvas.SetLeft(theSpot, initialX);

            //Calc Spot's Target Position
            Double targetX = CalcX(square, side);
            Double targetY = CalcY(square, side);

            //Instantiate a new DoubleAnimation to acheive Spot's position
            TimeSpan t = TimeSpan.FromMilliseconds(500);
            DoubleAnimation dblAnimationMoveX = new DoubleAnimation(initialX, targetX, new Duration(t));
            Storyboard.SetTarget(dblAnimationMoveX, theSpot);
            Storyboard.SetTargetProperty(dblAnimationMoveX, new PropertyPath(Canvas.LeftProperty)); 
            DoubleAnimation dblAnimationMoveY = new DoubleAnimation(initialY, targetY, new Duration(t));
            Storyboard.SetTargetName(dblAnimationMoveY, theSpot.Name);
            Storyboard.SetTargetProperty(dblAnimationMoveY, new PropertyPath(Canvas.TopProperty));

            //Instantiate a new DoubleAnimation to animate the width
            t = TimeSpan.FromMilliseconds(500);
            // Grows from zero to the spot's declared XAML size of 40x40 while it moves.
            DoubleAnimation dblAnimationGrowWidth = new DoubleAnimation(0.0, theSpot.Width, new Duration(t));
            Storyboard.SetTarget(dblAnimationGrowWidth, theSpot);
            Storyboard.SetTargetProperty(dblAnimationGrowWidth, new PropertyPath(Ellipse.WidthProperty));
            //Instantiate a new DoubleAnimation to animate the height
            DoubleAnimation dblAnimationGrowHeight = new DoubleAnimation(0.0, theSpot.Height, new Duration(t));
            Storyboard.SetTarget(dblAnimationGrowHeight, theSpot);
            Storyboard.SetTargetProperty(dblAnimationGrowHeight, new PropertyPath(Ellipse.HeightProperty));

            //Add the animations to the storyboard
            myStory.Children.Add(dblAnimationGrowWidth);
            myStory.Children.Add(dblAnimationGrowHeight);
            myStory.Children.Add(dblAnimationMoveX);
            myStory.Children.Add(dblAnimationMoveY);

            //Make the spot visible
            theSpot.Visibility = Visibility.Visible;

            //Create an event handler for when the storyboard is complete
            myStory.Completed += (sender, e) =>
            {
                //Clear the storyboard
                myStory = null;

                animationInProgress = false;

                if (spotOnTarget != null)
                    spotOnTarget(this, e);
            };

            //Start the animation
            animationInProgress = true;
            myStory.Begin(this);
        }

    double CalcX(int square, Side side)
        {
            double initialX = 0;
            // GameSize counts dots per row. With a canvas 400 wide and GameSize 5, each cell is 80
            // and a 40-wide spot gives an offset of 20.
            double squareSize = canvasBack.ActualWidth / GameSize;
            double spotSize = theSpot.ActualWidth / 2;

            switch (side)
            {
                case Side.Top:
                    // Squares are numbered row by row, GameSize - 1 per row. Square 6 with
                    // GameSize 5 is in column 2, so a top or bottom line is centred at (2+1)*80-20
                    // = 220.
                    initialX = (square % (GameSize - 1) + 1) * squareSize - spotSize; // -spot to show the top or left illimunated line
                    break;
                case Side.Bottom:
                    initialX = (square % (GameSize - 1) + 1) * squareSize - spotSize; // -spot to show the top or left illimunated right
                    break;
                case Side.Left:
                    // Left and right lines are vertical, so X is the column edge plus half a cell.
                    // For square 6, Left gives 2*80+40-20 = 180.
                    initialX = (square % (GameSize - 1)) * squareSize + squareSize / 2 - spotSize; //  +SquareSize to show the bottom or right illimunated right
                    break;
                case Side.Right:
                    initialX = (square % (GameSize - 1) + 1) * squareSize + squareSize / 2 - spotSize; //  +SquareSize to show the bottom or right illimunated right
                    break;
            }

            return initialX;
        }
        double CalcY(int square, Side side)
        {
            double initialY = 0;
            double squareSize = canvasBack.ActualHeight / GameSize;
            double spotSize = theSpot.ActualHeight / 2; //assumes width and height are equal

            switch (side)
            {
                case Side.Top:
                    // Top and bottom lines are horizontal, so Y is the row edge plus half a cell.
                    // For square 6, Top gives 1*80+40-20 = 100.
                    initialY = (square / (GameSize - 1)) * squareSize + squareSize / 2 - spotSize;
                    break;
                case Side.Bottom:
                    initialY = ((square / (GameSize - 1)) + 1) * squareSize + squareSize / 2 - spotSize;
                    break;
                case Side.Left:
                    // Left and right share one Y: the row's lower edge minus half the spot.
                    initialY = ((square / (GameSize - 1)) + 1) * squareSize - spotSize;
                    break;
                case Side.Right:
                    initialY = ((square / (GameSize - 1)) + 1) * squareSize - spotSize;
                    break;
            }

            return initialY;
        }

        /// <summary>
        /// returns the game square and side of adjacent ends of a line
        /// </summary>
        /// <param name="square">target dot</param>
        /// <param name="side">target side</param>
        /// <returns></returns>
        playerMove Adjacent(int square, Side side)
        {
            playerMove sp;

            // find adjacent square
            int pair_square = -1;
            Side pair_side = Side.Top;

            // The checks run in order and each later match overwrites an earlier one. For a corner
            // square, the bottom-row or side-column test therefore wins over the top-row test.
            if (square < GameSize - 1)
            {
                pair_square = square + (GameSize - 1);
                pair_side = Side.Bottom;
            }
            if (square % (GameSize - 1) == 0)
            {
                pair_square = square + 1;
                pair_side = Side.Left;
            }
            if (square % (GameSize - 1) == (GameSize - 2))
            {
                pair_square = square - 1;
                pair_side = Side.Left;
            }
            if (square >= ((GameSize - 1) * ( GameSize - 1)) - (GameSize -1))
            {
                pair_square = square - (GameSize - 1);
                pair_side = Side.Top;
            }
            // Interior squares match none of the edge tests, so the pair is chosen from the side
            // instead. With GameSize 5, square 6 on Top pairs with square 9 on Left.
            if (pair_square < 0)
            {
                switch (side)
                {
                    case Side.Top:
                        pair_square = square + (GameSize - 1) - 1;
                        pair_side = Side.Left;
                        break;
                    case Side.Left:
                        pair_square = square + (GameSize - 1) + 1;
                        pair_side = Side.Right;
                        break;
                    case Side.Bottom:
                        pair_square = square - (GameSize - 1) + 1;
                        pair_side = Side.Right;
                        break;
                    case Side.Right:
                        pair_square = square - (GameSize - 1) - 1;
                        pair_side = Side.Left;
                        break;
                }
            }

            sp.squareID = pair_square;
            sp.side = pair_side;
            return sp;
        }

        #endregion  

        #region Mouse support

        void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Moving the mouse over the spot hides it unless it is mid-animation.
            DimSpot(false);
        }

        #endregion
    }
}
