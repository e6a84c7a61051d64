/*
 * Runs a dots-and-boxes game between a human and the computer in a WPF window, tying a DotSquare
 * model to the DotUI board and the Scoreboard. OnLoad wires the menu commands, applies the saved
 * skin and size, then starts a game with ApplicationCommands.New. A human click goes through
 * HumanMove and PlayMove; when no square is claimed the turn passes to ComputerMove. ComputerMove
 * asks FindBestMove for moves, applies the first at once, animates the rest and calls itself again
 * while it keeps scoring. The shared playerMoves list holds both the computer's chosen moves and
 * the hint moves, and AnimationInProgress blocks human input until the computer hands the turn
 * back.
 */
namespace BrineNex.DotsGame
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;
    using System.Collections.Specialized;
    using BrineNex.DotsGame.Properties;

    public partial class MainWindow : Window
    {
        /// <summary>
        /// A new DotSquare always starts with Player1, so with the computer as Player2 the human
        /// opens each game.
        /// </summary>
        Owner computer = BrineNex.DotsGame.Owner.Player2;
        DotSquare game = null;
        /// <summary>
        /// Shared by FindBestMove, GenerateHint and OnShowHint. Each new game replaces it with a
        /// list sized to the board.
        /// </summary>
        MoveList playerMoves = null;
        /// <summary>
        /// The command that started the current game, either New or SelectAll; GameOver runs it
        /// again so a replay starts the same way.
        /// </summary>
        ICommand lastReset = ApplicationCommands.New;
        HowToPlay helpWindow = null;
        bool hintMode = false;
        /// <summary>
        /// Index of the next hint move in playerMoves; ShowGameStatus resets it to 0.
        /// </summary>
        int hintCounter = 0;

        public MainWindow()
            : base()
        {
            InitializeComponent();
            // game and playerMoves stay null until OnLoad runs New.
            this.helpWindow = null;
            this.hintMode = false;
            this.hintCounter = 0;
            this.AnimationInProgress = false;
        }
        /// <summary>
        /// Set from the start of a computer turn until the computer hands the turn back; NewGame
        /// clears it.
        /// </summary>
        bool AnimationInProgress { get; set; }

        private void OnLoad(object sender, RoutedEventArgs e)
        {
            this.Scoreboard.PopulateGameLevels(Settings.Default.GameLevels, Settings.Default.CurrentLevel);
            this.Scoreboard.PopulateGameSkins(Settings.Default.GameSkins, Settings.Default.CurrentSkin);
            this.Scoreboard.PopulateGameTimes(Settings.Default.GameTimes);
            this.Scoreboard.PopulateWinCounts(Settings.Default.WinsLosses);
            this.PopulateMenu(this.menuLevel, Settings.Default.GameLevels);
            this.PopulateMenu(this.menuColor, Settings.Default.GameSkins);

            // Standard commands are reused as menu actions: SelectAll starts a game with
            // pre-played lines, Delete clears history, Redo changes board size and Refresh changes
            // skin.
            CommandBinding NewCommand = new CommandBinding(ApplicationCommands.New);
            CommandBinding SelectAllCommand = new CommandBinding(ApplicationCommands.SelectAll);
            CommandBinding ClearHistoryCommand = new CommandBinding(ApplicationCommands.Delete);
            CommandBinding NewSizeCommand = new CommandBinding(ApplicationCommands.Redo);
            CommandBinding ColorChangeCommand = new CommandBinding(NavigationCommands.Refresh);
            CommandBinding UserHelpCommand = new CommandBinding(ApplicationCommands.Help);

            /* Add menu event handlers. */
            NewCommand.Executed += new ExecutedRoutedEventHandler(this.NewGame_Executed);
            this.CommandBindings.Add(NewCommand);
            SelectAllCommand.Executed += new ExecutedRoutedEventHandler(this.NewGame_Executed);
            this.CommandBindings.Add(SelectAllCommand);
            ClearHistoryCommand.Executed += new ExecutedRoutedEventHandler(this.clearHistory_Executed);
            this.CommandBindings.Add(ClearHistoryCommand);
            NewSizeCommand.Executed += new ExecutedRoutedEventHandler(this.NewSize_Executed);
            this.CommandBindings.Add(NewSizeCommand);
            ColorChangeCommand.Executed += new ExecutedRoutedEventHandler(this.NewSkin_Executed);
            this.CommandBindings.Add(ColorChangeCommand);
            UserHelpCommand.Executed += new ExecutedRoutedEventHandler(this.UserHelp_Executed);
            this.CommandBindings.Add(UserHelpCommand);
            // Clicks and rollovers both arrive as SegmentClickEvent; HumanMove tells them apart by
            // the segment state.
            this.DotUI.AddHandler(UIDotCorner.SegmentClickEvent, new UIDotCorner.SegmentClickEventHandler(this.HumanMove));

            /* Join game with skins and settings. */
            this.menuHintDefault.IsChecked = Settings.Default.ShowHintDefault;
            // Skin and size are set before New runs, because NewGame_Executed builds the model
            // from DotUI.DotsPerRow.
            NavigationCommands.Refresh.Execute(this.Scoreboard.SkinName, null);
            this.DotUI.DotsPerRow = this.Scoreboard.DotsPerRow;
            // NewGame_Executed never reads the parameter; it tests e.Command instead.
            ApplicationCommands.New.Execute(ApplicationCommands.New, null);
        }

        /// <summary>
        /// Empties the win counts and game times shown on the scoreboard. The settings take them
        /// from the scoreboard only when the window closes.
        /// </summary>
        private void clearHistory_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.Scoreboard.PopulateWinCounts(new StringCollection());
            this.Scoreboard.PopulateGameTimes(new StringCollection());
            this.Scoreboard.UpdateHistory();
        }

        /// <summary>
        /// Builds one item per "name:value" entry, split at the last colon, so "Big:10" gets the
        /// header "Big" and the Tag "10". Entries without a colon are skipped. Items keep list
        /// order, and OnShowMenuOptions and OnClickMenuOptions address them by index.
        /// </summary>
        private void PopulateMenu(MenuItem menu, StringCollection list)
        {
            menu.Items.Clear();
            MenuItem submenu = null;
            string name, value;
            int index;

            foreach (string item in list)
            {
                index = item.LastIndexOf(':');
                if (index >= 0)
                {
                    name = item.Substring(0,index);
                    value = item.Substring(index+1);
                    submenu = new MenuItem();
                    submenu.SetValue(MenuItem.HeaderProperty, name);
                    submenu.Tag = value;
                    submenu.Click += new RoutedEventHandler(this.OnClickMenuOptions);
                    menu.Items.Add(submenu);
                }
            }
        }

        /// <summary>
        /// Settings are saved only if the user agrees to stop a running game; otherwise the close
        /// is cancelled and nothing is saved.
        /// </summary>
        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.QueryStopGame())
            {
                Settings.Default.CurrentLevel = this.Scoreboard.GameLevel;
                Settings.Default.CurrentSkin = this.Scoreboard.GameSkin;
                Settings.Default.ShowHintDefault = this.menuHintDefault.IsChecked;
                Settings.Default.GameTimes = this.Scoreboard.GetGameTimes();
                Settings.Default.WinsLosses = this.Scoreboard.GetWinCounts();
                Settings.Default.Save();
            }
            else
            {
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Asks only while a game is in progress and otherwise returns true without asking. A Yes
        /// clears GameInProgress, so a second call within the same action, as when NewSize_Executed
        /// calls NewGame_Executed, does not ask again.
        /// </summary>
        public bool QueryStopGame()
        {
            MessageBoxResult result = MessageBoxResult.Yes;
            if (this.Scoreboard.GameInProgress)
            {
                result = MessageBox.Show(Properties.Resources.EndGameQuery, Properties.Resources.MessageBoxTitle, MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {
                    this.Scoreboard.GameInProgress = false;
                }
            }
            return (result == MessageBoxResult.Yes);
        }
        private void NewGame_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (QueryStopGame())
            {
                this.AnimationInProgress = false;
                this.DotUI.theSpot.DimSpot(true);
                // n dots per row bound n - 1 squares per row, so both the model and the move list
                // use DotsPerRow - 1.
                this.game = new DotSquare(this.DotUI.DotsPerRow - 1);
                this.playerMoves = new MoveList(this.DotUI.DotsPerRow - 1);
                this.DotUI.Reset();
                this.Scoreboard.ResetScoreBoard();
                this.DotUI.Cursor = Cursors.Arrow;

                // SelectAll pre-plays D*(D-1)*3/4 lines for D dots per row, for example 15 on a
                // 5-dot board and 9 on a 4-dot board. Each line is the computer's own best choice
                // at that moment, and the turn is never toggled in this loop.
                if (e.Command == ApplicationCommands.SelectAll)
                {
                    int autoMoves = this.DotUI.DotsPerRow*(this.DotUI.DotsPerRow-1)*3/4;
                    int square;
                    Side side;
                    this.lastReset = ApplicationCommands.SelectAll;
                    UIStandardMove animator = new UIStandardMove(this.DotUI);
                    for (int i = 0; i < autoMoves; i++)
                    {
                        this.game.FindBestMove(this.playerMoves);
                        square = this.playerMoves.Move(0).squareID;
                        side = this.playerMoves.Move(0).side;
                        this.game.SetLine(square, side);
                        animator.SetLine(square, side, SegmentState.On);
                    }
                }
                else
                {
                    this.lastReset = ApplicationCommands.New;
                }
                this.Scoreboard.ComputerPlayer = this.computer;

                if (this.game.CurrentPlayer == this.computer)
                {
                    this.ComputerMove(0, Side.Top);
                }
                else
                {
                    this.ShowGameStatus(false);
                }
            }
        }

        /// <summary>
        /// The parameter must parse as a positive dots-per-row count, or nothing changes. The
        /// restart reuses this Redo event, so NewGame_Executed takes its plain New path. If the
        /// user declines to stop the game, the scoreboard's level is set back to the current board
        /// size.
        /// </summary>
        private void NewSize_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (QueryStopGame())
            {
                int newSize = 0;
                Int32.TryParse((string)e.Parameter, out newSize);
                if(newSize > 0)
                {
                    this.DotUI.DotsPerRow = newSize;
                    this.NewGame_Executed(sender, e);
                }
            }
            else
            {
                this.Scoreboard.UpdateGameLevel(this.DotUI.DotsPerRow);
            }
        }
        /// <summary>
        /// The parameter is a relative URI of a resource dictionary. The skin replaces merged
        /// dictionary 0, so it has to stay at index 0 of the application resources.
        /// </summary>
        private void NewSkin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            string file = (string)e.Parameter;
            ResourceDictionary skin = new ResourceDictionary();
            skin.Source = new Uri(file, UriKind.Relative);
            if (Application.Current.Resources.MergedDictionaries.Count > 0)
            {
                Application.Current.Resources.MergedDictionaries[0] = skin;
            }
            else
            {
                Application.Current.Resources.MergedDictionaries.Add(skin);
            }
        }
        /// <summary>
        /// Keeps a single help window. The Closed handler clears the field, so the next Help
        /// creates a new window instead of reusing the closed one.
        /// </summary>
        private void UserHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.helpWindow == null)
            {
                this.helpWindow = new HowToPlay();
                this.helpWindow.Owner = this;
                this.helpWindow.Closed += delegate(object closedSender, EventArgs closedArgs) { this.helpWindow = null; };
            }
            this.helpWindow.Show();
        }
        private void HumanMove(object sender, RoutedSegmentArgs e)
        {
            if (this.AnimationInProgress)
            {
                /* a human player must have originated this quick move. */
                return;
            }
            this.DotUI.theSpot.DimSpot(false);
            if (e.State == SegmentState.On)
            {
                Side side;
                int square = this.DotUI.SegmentToLine(e.DotNum, e.Orientation, out side);
                // The first line played starts the game, so later restarts or closing ask for
                // confirmation.
                if (!this.Scoreboard.GameInProgress)
                {
                    this.Scoreboard.GameInProgress = true;
                }
                // A scoring move keeps the human's turn; otherwise the turn passes to the computer
                // straight away.
                if (this.PlayMove(square, side))
                {
                    if (this.game.IsGameOver)
                    {
                        this.Scoreboard.GameInProgress = false;
                        // GameOver unsubscribes itself, so this handler is attached once per
                        // finished game.
                        this.DotUI.theSpot.FanfareComplete += GameOver;
                        this.DotUI.theSpot.PlayFanFare(12);
                    }
                    this.ShowGameStatus(false);
                }
                else
                {
                    this.game.ToggleTurn();
                    this.ComputerMove(square, side);
                }
            }
            else
            {
                /* Show slight animation for rollover. */
                UIStandardMove animator = new UIStandardMove(DotUI);
                animator.SetLine(e.DotNum, e.Orientation, e.State);
            }
        }
        /// <summary>
        /// The incoming square and side are overwritten by FindBestMove's first move before they
        /// are used. Only move 0 is applied here; SingleMoveCompleted applies the rest one at a
        /// time as PlayMoveList plays them from index 1. The return value reflects only that first
        /// line.
        /// </summary>
        private bool ComputerMove(int square, Side side)
        {
            this.ShowGameStatus(false);

            /* Take control of UI during animations and move calculations. */
            this.AnimationInProgress = true;
            this.DotUI.Cursor = Cursors.Wait;
            this.Scoreboard.CurrentPlayer = this.computer;

            /* Find next moves that maximize score potential. */
            DotSquare moveGame = this.game;
            this.game.FindBestMove(this.playerMoves);
            square = this.playerMoves.Move(0).squareID;
            side = this.playerMoves.Move(0).side;

            /* Start the animation, set the first line and perhaps
             * additional lines if the move completes a square.  */
            bool scoringMove = this.game.SetLine(square, side);
            UIAnimatedMove animated = new UIAnimatedMove(DotUI);
            animated.SetLine(square, side);
            if (scoringMove)
            {
                // SetLine may have claimed only the neighbouring square, so each square is marked
                // only if it now belongs to the current player.
                if (this.game.GetOwner(square) == this.game.CurrentPlayer)
                {
                    animated.SetOwner(square, this.game.GetOwner(square));
                }
                square = this.game.Adjacent(square, side);
                if (square >= 0 && this.game.GetOwner(square) == this.game.CurrentPlayer)
                {
                    animated.SetOwner(square, this.game.GetOwner(square));
                }
            }
            animated.MakeMoveCompleted += delegate(object sender, EventArgs e)
            {
                // Every callback checks AnimationInProgress, because NewGame clears it, and the
                // game, because a move in the new game sets the flag again. Callbacks from an
                // abandoned game must then do nothing.
                if (this.AnimationInProgress && moveGame == this.game)
                {
                    /* queue the rest of the lines to animate. */
                    animated.PlayMoveList(this.playerMoves, 1);
                }
                // Only the computer's score is copied here; PlayMove copies both scores for the
                // lines that follow.
                if (this.computer == BrineNex.DotsGame.Owner.Player1)
                {
                    this.Scoreboard.Player1Score = this.game.Player1Score;
                }
                else
                {
                    this.Scoreboard.Player2Score = this.game.Player2Score;
                }
            };
            animated.SingleMoveCompleted += delegate(object sender, MoveEventArgs e)
            {
                if (this.AnimationInProgress && moveGame == this.game)
                {
                    this.PlayMove(e.SquareID, e.SquareSide);
                }
            };
            animated.AllMovesCompleted += delegate(object sender, MoveEventArgs e)
            {
                if (this.AnimationInProgress && moveGame == this.game)
                {
                    // scoringMove comes from the first line only, and the later lines of a chain
                    // do not change which branch runs.
                    if (scoringMove)
                    {
                        if (this.game.IsGameOver)
                        {
                            this.Scoreboard.GameInProgress = false;
                            this.DotUI.theSpot.FanfareComplete += GameOver;
                            this.DotUI.theSpot.PlayFanFare(12);
                        }
                        else
                        {
                            /* no need to change turn, another computer move.*/
                            this.ComputerMove(e.SquareID, e.SquareSide);
                        }
                    }
                    else
                    {
                        /* finished scoring move, wait for human
                         * player to activate line.             */
                        this.game.ToggleTurn();
                        this.Scoreboard.CurrentPlayer = (this.computer == BrineNex.DotsGame.Owner.Player1) ? BrineNex.DotsGame.Owner.Player2 : BrineNex.DotsGame.Owner.Player1;
                        this.AnimationInProgress = false;
                        this.DotUI.Cursor = Cursors.Arrow;
                        this.ShowGameStatus(false);
                    }
                }
            };
            // Returns as soon as the animation starts; the remaining model updates and the next
            // turn happen in the callbacks above.
            animated.MakeMove();
            return scoringMove;
        }
        /// <summary>
        /// Removes itself from FanfareComplete first, because each finished game adds it again. If
        /// the computer is the current player, the turn is toggled back to the human. Playing again
        /// reruns lastReset, so the restart uses the same New or SelectAll mode.
        /// </summary>
        private void GameOver(object sender, EventArgs e)
        {
            this.DotUI.theSpot.FanfareComplete -= GameOver;
            if (this.game.CurrentPlayer == this.computer)
            {
                this.game.ToggleTurn();
            }
            if(this.Scoreboard.PlayAgain())
            {
                this.lastReset.Execute(null);
            }
            else
            {
                Application.Current.Shutdown();
            }
        }
        /// <summary>
        /// Applies a line to the model, draws it and, on a claim, marks the owners and copies both
        /// scores to the scoreboard. It serves human moves and each later line of a computer chain,
        /// so CurrentPlayer must already be the player making the move.
        /// </summary>
        private bool PlayMove(int square, Side side)
        {
            bool result = false;
            result = this.game.SetLine(square, side);
            UIStandardMove animation = new UIStandardMove(DotUI);
            animation.SetLine(square, side, SegmentState.On);

            if (result)
            {
                animation.SetOwner(square, this.game.GetOwner(square));
                square = this.game.Adjacent(square, side);
                if (square >= 0 && this.game.GetOwner(square) == this.game.CurrentPlayer)
                {
                    animation.SetOwner(square, this.game.GetOwner(square));
                }
                this.Scoreboard.Player1Score = this.game.Player1Score;
                this.Scoreboard.Player2Score = this.game.Player2Score;
            }
            return result;
        }

        private void OnShowAbout(object sender, RoutedEventArgs e)
        {
            AboutBox box = new AboutBox(this);
            box.ShowDialog();
        }
        /// <summary>
        /// On the first click outside hint mode, ShowGameStatus(true) fills the hint text and
        /// playerMoves. Later clicks highlight moves from that list.
        /// </summary>
        private void OnShowHint(object sender, RoutedEventArgs e)
        {
            if (this.game.CurrentPlayer == computer)
                return;
            if (this.hintMode)
            {
                int square = this.playerMoves.Move(this.hintCounter).squareID;
                Side side = this.playerMoves.Move(this.hintCounter).side;
                this.DotUI.theSpot.HighLightSpot(square, side);
                if (this.playerMoves.MoveScore == 0)
                {
                    /* No score. just show where a move can go.  
                     * Otherwise, let player complete this move with 
                     * a click (no need to show each score move. */
                    this.hintCounter += 1;
                }
                // Wraps back to the first move after the last one, so free-move hints cycle.
                if (this.hintCounter >= this.playerMoves.Count)
                {
                    /* reset move list */
                    this.hintCounter = 0;
                }
            }
            else
            {
                /* Update the hint string */
                this.ShowGameStatus(true);
            }
        }
        private void OnChangeHintMode(object sender, RoutedEventArgs e)
        {
            if (this.menuHintDefault.IsChecked)
            {
                /* check menu will glitch when toggled with the click function. */
                this.hintMode = true;
            }
            else
            {
                this.hintMode = false;
            }
            this.ShowGameStatus(this.hintMode);
        }
        /// <summary>
        /// showHint requests the hint text once, while the checked default-hint menu forces hint
        /// mode on every status refresh. GenerateHint also refills playerMoves, so the highlights
        /// match the text shown.
        /// </summary>
        private void ShowGameStatus(bool showHint)
        {
            this.hintMode = showHint;
            if (this.menuHintDefault.IsChecked)
            {
                /* if menu checked, show hints possible moves with mouse over */
                this.hintMode = true;
            }
            // On the computer's turn no hint is generated, so playerMoves is left alone while
            // ComputerMove's chain is still playing from it.
            if (this.game.CurrentPlayer == this.computer)
            {
                this.hintMenu.SetValue(MenuItem.HeaderProperty, "Computer move in progress...");
            }
            else if (this.hintMode)
            {
                this.hintMenu.SetValue(MenuItem.HeaderProperty, this.game.GenerateHint(this.playerMoves));
            }
            else
            {
                this.hintMenu.SetValue(MenuItem.HeaderProperty, "Show Hint");
            }
            this.hintCounter = 0;
        }

        /// <summary>
        /// GameLevel and GameSkin are used as item indexes, so they must lie within the items
        /// PopulateMenu created.
        /// </summary>
        private void OnShowMenuOptions(object sender, RoutedEventArgs e)
        {
            /* Every time the menu is opended, clear all checks and then
             * set the check next to the current game options.  */
            MenuItem menu = (MenuItem)sender;

            foreach (MenuItem item in menu.Items)
            {
                item.SetValue(MenuItem.IsCheckedProperty, false);
            }
            ((MenuItem)this.menuLevel.Items[this.Scoreboard.GameLevel]).SetValue(MenuItem.IsCheckedProperty, true);
            ((MenuItem)this.menuColor.Items[this.Scoreboard.GameSkin]).SetValue(MenuItem.IsCheckedProperty, true);
        }
        /// <summary>
        /// The parent menu is identified by its XAML name, and the clicked item's position becomes
        /// the level or skin index.
        /// </summary>
        private void OnClickMenuOptions(object sender, RoutedEventArgs e)
        {
            MenuItem item = (MenuItem)sender;
            MenuItem parent = (MenuItem)item.Parent;
            if (parent.Name.CompareTo("menuLevel") == 0)
            {
                /* Show game settings at the next new game. */
                this.Scoreboard.GameLevel = parent.Items.IndexOf(item);
            }
            if (parent.Name.CompareTo("menuColor") == 0)
            {
                /* Show game skin and level at the next new game. */
                this.Scoreboard.GameSkin = parent.Items.IndexOf(item);
            }
        }

        /// <summary>
        /// Minimizing clears GameInProgress, which pauses the timer and also stops QueryStopGame
        /// from asking while the window is minimized. Restoring sets it again only when GameTime
        /// shows that a game has already been running.
        /// </summary>
        private void OnWindow_StateChanged(object sender, EventArgs e)
        {
            WindowState state = this.WindowState;
            if (state == WindowState.Minimized)
            {
                this.Scoreboard.GameInProgress = false;
            }
            else if (this.Scoreboard.GameTime > 0)
            {
                /* resume timer */
                this.Scoreboard.GameInProgress = true;
            }
        }
    }
}
