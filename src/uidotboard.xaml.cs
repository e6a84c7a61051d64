namespace BrineNex.DotsGame {
    /// <summary>
    /// Interaction logic for UIDotBoard.xaml
    /// </summary>
    public partial class UIDotBoard : System.Windows.Controls.UserControl {
        #region "MEMBERS"

        // Properties for managing dependancy property registry.
        private static System.Windows.DependencyProperty dotsPerRowProperty;
        /// <summary>
        /// The move helper is created before InitializeComponent, so it already exists when the
        /// markup first applies GameSize.
        /// </summary>
        private UIStandardMove hover;
        #endregion

        #region "CONSTRUCTION"
        // Static Method to Register the properties in the class factory
        static UIDotBoard() {
            // DP for controlling the overall segmentSize and column count of the UIDotBoards grid.
            UIDotBoard.dotsPerRowProperty = System.Windows.DependencyProperty.Register(
                "GameSize", typeof(int), typeof(UIDotBoard), new System.Windows.FrameworkPropertyMetadata(6, OnGameSizeChanged));
        }

        // Class handles creation of a 6 X 6 gameboard made up of UIDotCorner user controls
        public UIDotBoard() {
            // Do these things first - create a new wrapped dir handler
            hover = new UIStandardMove(this);
            InitializeComponent();
        }

        #endregion

        #region "PROPERTIES"

        public int DotsPerRow {
            get { return (int)this.GetValue(dotsPerRowProperty); }
            set { this.SetValue(dotsPerRowProperty, value); }
        }

        #endregion

        #region "PUBLIC METHODS"

        /// <summary>
        /// The board has DotsPerRow dots per row and DotsPerRow-1 squares per row. Each segment
        /// maps to a side of a square that touches it, preferring the square up and to the left.
        /// </summary>
        public int SegmentToLine(int dotNum, Segment orientation, out Side side) {
            // Translates the index of a dot and it's relative orientation to
            // neighboring dots into an index and side oriented appropriately ( i.e. if passed 0, south - function
            // SegmentState a line off the bottom of the first dot on the board, 2, west - return a line off the
            // west side of the third dot on the board
            int index = 0;
            int row = dotNum / DotsPerRow;
            int col = dotNum % DotsPerRow;
            side = Side.Top;

            switch (orientation) {
                case Segment.North:
                    if (col > 0) {
                        // With 6 dots per row, dot 8 (row 1, col 2) going North gives square 1,
                        // Right side.
                        index = (row - 1) * (DotsPerRow - 1) + (col - 1);
                        side = Side.Right;
                    }
                    else {
                        // On the first column there is no square to the left, so the square to the
                        // right is used with its Left side.
                        index = (row - 1) * (DotsPerRow - 1);
                        side = Side.Left;
                    }
                    break;
                case Segment.East:
                    if (row > 0) {
                        index = (row - 1) * (DotsPerRow - 1) + (col);
                        side = Side.Bottom;
                    }
                    else {
                        // In the top row there is no square above, so the line is the Top side of
                        // the square below.
                        index = (col);
                        side = Side.Top;
                    }
                    break;
                case Segment.South:
                    if (col > 0) {
                        index = (row) * (DotsPerRow - 1) + (col - 1);
                        side = Side.Right;
                    }
                    else {
                        index = (row) * (DotsPerRow - 1);
                        side = Side.Left;
                    }
                    break;
                case Segment.West:
                    if (row > 0) {
                        index = (row - 1) * (DotsPerRow - 1) + (col - 1);
                        side = Side.Bottom;
                    }
                    else {
                        // Dot 0 West gives -1. West and North from edge dots have no square; Reset
                        // disables those segments.
                        index = (col - 1);
                        side = Side.Top;
                    }
                    break;
                default:
                    break;
            }

            return index;
        }

        public int LineToSegment(int squareID, Side side, out Segment orientation) {
            // Against expecation, the method returns the dot index and out parameter
            // the appropriate corner segment orientatin for the provided squareID and side 
            // If passed a board index (0-Size**2 -1) and a side, this function returns the corrdinates needed to show 
            // or access the line coordinates.  If a square ID (0 to (size - 1)**2 - 1) and a Side are passed, then this 
            // returns the corner index and corner orientation
            int dotNum = 0;
            // Squares are numbered across the DotsPerRow-1 columns. With 6 dots per row, square 7
            // is at row 1, col 2.
            int row = squareID / (DotsPerRow - 1);
            int col = squareID % (DotsPerRow - 1);
            orientation = Segment.North;

            switch (side) {
                case Side.Top:
                    // Each side is named from one of the square's corners, going clockwise from
                    // the top-left. For square 7 with 6 dots per row, Top gives dot 8 going East.
                    dotNum = row * DotsPerRow + col;
                    orientation = Segment.East;
                    break;
                case Side.Right:
                    dotNum = row * DotsPerRow + (col + 1);
                    orientation = Segment.South;
                    break;
                case Side.Bottom:
                    // Bottom is taken from the bottom-right corner going West; for square 7 this
                    // gives dot 15.
                    dotNum = (row + 1) * DotsPerRow + (col + 1);
                    orientation = Segment.West;
                    break;
                case Side.Left:
                    dotNum = (row + 1) * DotsPerRow + col;
                    orientation = Segment.North;
                    break;
            }

            return (dotNum);
        }

        #endregion
        #region "METHODS"

        #region "EVENTS"

        // On load us a common method to call local Reset subroutine which will rest the
        // board and start a new game
        private void OnLoad(object sender, System.Windows.RoutedEventArgs e) {
            Reset();
        }

        /// <summary>
        /// Game size change event.
        /// </summary>
        /// <param name="e"></param>
        private static void OnGameSizeChanged(System.Windows.DependencyObject sender, System.Windows.DependencyPropertyChangedEventArgs e) {
            // Take the sender value and reset the game
            UIDotBoard gameBoard = (UIDotBoard)sender;
            // The reset comes first, since it rebuilds the grid from the new DotsPerRow value
            // already stored in the property.
            gameBoard.Reset();
            gameBoard.theSpot.GameSize = (int)e.NewValue;
        }

        #endregion

        #region "ROUTINES"
        public void Reset() {
            // Resize and Reset uniform grid to an empty form
            BoardGrid.Children.Clear();
            // The grid is square, so row and column counts are both the dots-per-row value.
            BoardGrid.Rows = DotsPerRow;
            BoardGrid.Columns = DotsPerRow;
            theSpot.DimSpot(true);
            // Populate the cells
            int dotCount = BoardGrid.Rows * BoardGrid.Columns;
            // One UIDotCorner is created for each dot, in row-major order, so a child index equals
            // the dot number.
            for (int index = 0; index < dotCount; index++) {
                UIDotCorner dotCorner = new UIDotCorner(index);
                // The brushes come from resources found through this control, so a skin must
                // define DotBrush, VertLineBrush, HorzLineBrush and SpotLightBrush.
                dotCorner.DotBrush = (System.Windows.Media.Brush)this.FindResource("DotBrush");
                dotCorner.VertLineBrush = (System.Windows.Media.Brush)this.FindResource("VertLineBrush");
                dotCorner.HorzLineBrush = (System.Windows.Media.Brush)this.FindResource("HorzLineBrush");
                theSpot.SpotBackBrush = (System.Windows.Media.Brush)this.FindResource("SpotLightBrush");

                // Segments that point off the board are disabled, so no line can leave the edge.
                if (index < BoardGrid.Columns) dotCorner.SetSegment(Segment.North, SegmentState.Disabled);
                if (index >= dotCount - BoardGrid.Columns) dotCorner.SetSegment(Segment.South, SegmentState.Disabled);
                if (index % BoardGrid.Columns == 0) dotCorner.SetSegment(Segment.West, SegmentState.Disabled);
                if (index % BoardGrid.Columns == BoardGrid.Columns - 1) dotCorner.SetSegment(Segment.East, SegmentState.Disabled);

                BoardGrid.Children.Add(dotCorner);
            }
        }

        public void UpdateScheme() {
        }

        /// <summary>
        /// Returns the neighbouring dot one step away. A step off the board edge throws instead of
        /// wrapping to the next row.
        /// </summary>
        public UIDotCorner Adjacent(int cell, Segment pos) {
            // Returns the adjacent cell in position specified by 'pos'
            int target = 0;

            switch (pos) {
                case Segment.East:
                    if (cell % BoardGrid.Columns == BoardGrid.Columns - 1)
                        throw new System.Exception("No cell to right of indicated cell");
                    target = cell + 1;
                    break;
                case Segment.North:
                    if (cell < BoardGrid.Columns)
                        throw new System.Exception("No cell above indicated cell");
                    target = cell - BoardGrid.Columns;
                    break;
                case Segment.South:
                    // The bottom row starts at index (Rows-1)*Columns; for 6 by 6 that is index
                    // 30.
                    if (cell >= (BoardGrid.Rows - 1) * BoardGrid.Columns)
                        throw new System.Exception("No cell below indicated cell");
                    target = cell + BoardGrid.Columns;
                    break;
                case Segment.West:
                    if (cell % BoardGrid.Columns == 0)
                        throw new System.Exception("No cell to left of indicated cell");
                    target = cell - 1;
                    break;
            }

            return (UIDotCorner)BoardGrid.Children[target];
        }

        #endregion

        #endregion
    }
}
