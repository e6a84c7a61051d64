/*
 * Runs the game's scoreboard: scores, whose turn it is, a one-second game timer, and per-level
 * best times and win/loss counts. The level and skin combo boxes are filled from "text:tag" string
 * collections, and best times and win counts load from and save to "a:b" string collections.
 * PopulateGameLevels must run before PopulateGameTimes and PopulateWinCounts, because those size
 * their arrays from the level count. Those arrays must be filled before ResetScoreBoard,
 * UpdateHistory, PlayAgain or a timer tick, which index them by GameLevel. User choices are passed
 * on by executing routed commands (New, SelectAll, Redo, Refresh) for the owning window to handle.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using AEA.WPFControls;

namespace BrineNex.DotsGame
{
    /// <summary>
    /// Interaction logic for UIScoreboard.xaml
    /// </summary>
    public partial class UIScoreboard : UserControl
    {
        #region Structures
        /// <summary>
        /// Per-level record; a seconds value of 0 or less means the level has never been won, and
        /// datePlayed then holds "Never".
        /// </summary>
        struct BestTime
        {
            public Int32 seconds;
            public string datePlayed;
        }
        #endregion

        #region Private Attributes (Feilds)

        /// <summary>
        /// Set by UpdateGameLevel so that a level change made in code skips the Redo command once;
        /// OnChangeLevel clears it on every call.
        /// </summary>
        bool disableSelectionChanged = false;
        /// <summary>
        /// Created in OnLoaded, so GameInProgress must not be set before the control has loaded.
        /// </summary>
        System.Windows.Threading.DispatcherTimer timer;
        bool gameInProgress;
        Owner currentPlayer;
        Owner computerPlayer;
        /// <summary>
        /// Indexed by difficulty level (combo index) and allocated by PopulateGameTimes, with one
        /// slot per level item.
        /// </summary>
        BestTime[] bestTimes;
        /// <summary>
        /// Win and loss arrays are allocated together by PopulateWinCounts and always share one
        /// length.
        /// </summary>
        int[] totalWins;
        int[] totalLosses;

        #endregion

        #region Public Properties

        /// <summary>
        /// Seconds elapsed in the current game, incremented by Timer_Tick and zeroed by
        /// ResetScoreBoard.
        /// </summary>
        public int GameTime { get; private set; }

        /// <summary>
        /// Setting this starts or stops the timer, so PlayAgain clearing it freezes GameTime before
        /// the best-time comparison.
        /// </summary>
        public bool GameInProgress
        {
            get { return gameInProgress; }
            set
            {
                gameInProgress = value;
                EnableTimer(gameInProgress);
            }
        }

        /// <summary>
        /// Decides which score column is labelled "Computer"; PlayAgain uses the same value to tell
        /// the human's score from the computer's.
        /// </summary>
        public Owner ComputerPlayer
        {
            get { return computerPlayer; }
            set
            {
                computerPlayer = value;
                if (computerPlayer == Owner.Player1)
                {
                    player1Name.Content = "Computer";
                    player2Name.Content = "You";
                }
                else
                {
                    player1Name.Content = "You";
                    player2Name.Content = "Computer";
                }
            }
        }

        /// <summary>
        /// The score lives only in the label text, so the getter parses it back and relies on the
        /// label always holding a number.
        /// </summary>
        public Int32 Player1Score
        {
            get { return Convert.ToInt32(player1Score.Content); }
            set { player1Score.Content = value.ToString(); }
        }

        public Int32 Player2Score
        {
            get { return Convert.ToInt32(player2Score.Content); }
            set { player2Score.Content = value.ToString(); }
        }

        /// <summary>
        /// Assigning this changes the combo selection, which raises OnChangeLevel unless the
        /// suppression flag is set.
        /// </summary>
        public Int32 GameLevel
        {
            get { return difficultyCombo.SelectedIndex; }
            set { difficultyCombo.SelectedIndex = value; }
        }

        /// <summary>
        /// UpdateGameLevel compares a dots-per-row count against each level item's Tag.
        /// </summary>
        public Int32 DotsPerRow
        {
            get { return Convert.ToInt32(difficultyCombo.SelectedValue); }
        }

        public Int32 GameSkin
        {
            get { return skinCombo.SelectedIndex; }
            set { skinCombo.SelectedIndex = value; }
        }

        public String SkinName
        {
            get { return skinCombo.SelectedValue.ToString(); }
        }

        public Boolean IsPrefill { get; set; }

        /// <summary>
        /// Both name labels get scoreBold in either branch; only the square styles switch to mark
        /// the active player.
        /// </summary>
        public Owner CurrentPlayer
        {
            get { return currentPlayer; }
            set
            {
                currentPlayer = value;
                if (currentPlayer == Owner.Player1)
                {
                    player1Name.Style = (Style)this.Resources["scoreBold"];
                    player1Square.Style = (Style)this.Resources["squareBold"];
                    player2Name.Style = (Style)this.Resources["scoreBold"];
                    player2Square.Style = (Style)this.Resources["squareNormal"];
                }
                else
                {
                    player2Name.Style = (Style)this.Resources["scoreBold"];
                    player2Square.Style = (Style)this.Resources["squareBold"];
                    player1Name.Style = (Style)this.Resources["scoreBold"];
                    player1Square.Style = (Style)this.Resources["squareNormal"];
                }
            }
        }
        #endregion

        #region Public Methds
        public UIScoreboard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Needs the level, time and win arrays populated, because UpdateHistory indexes them by
        /// GameLevel.
        /// </summary>
        public void ResetScoreBoard()
        {
            GameTime = 0;
            Player1Score = 0;
            Player2Score = 0;
            CurrentPlayer = Owner.Player1;
            UpdateHistory();
        }

        public void UpdateHistory()
        {
            timeBar.ToolTip = "Timer is stopped.";
            timeBar.Minimum = 0.0;
            // The bar runs from the best time, or 100 when the level was never won, and starts
            // full so Timer_Tick can count it down.
            timeBar.Maximum = (bestTimes[GameLevel].seconds > 0) ? bestTimes[GameLevel].seconds : 100;
            timeBar.Value = timeBar.Maximum;

            int gameAttempts = totalLosses[GameLevel] + totalWins[GameLevel];
            // Value is zeroed before the range changes and set again afterwards, so the final
            // count is applied against the new Maximum; for 3 wins in 5 games, Maximum is 5 and
            // Value is 3, while with no games Maximum is 100 and Value is 0.
            winCount.Value = 0.0;
            winCount.Minimum = 0.0;
            winCount.Maximum = (gameAttempts > 0) ? gameAttempts : 100;
            winCount.Value = totalWins[GameLevel];
            winCount.ToolTip = String.Format("{0} wins out of {1} games played.", totalWins[GameLevel], gameAttempts);

            lossCount.Value = 0.0;
            lossCount.Minimum = 0.0;
            lossCount.Maximum = (gameAttempts > 0) ? gameAttempts : 100;
            lossCount.Value = totalLosses[GameLevel];
            lossCount.ToolTip = String.Format("{0} games lost out of {1} games played.", totalLosses[GameLevel], gameAttempts);
            
            DisplayGameTime(GameLevel);
        }

        /// <summary>
        /// Each entry is "seconds:text", split at the last colon; for "125:X", seconds is 125 and
        /// the date text is "X". The list is used only when its count equals the level count;
        /// otherwise every level keeps 0 and "Never". Int32.Parse throws on a non-numeric seconds
        /// part.
        /// </summary>
        public void PopulateGameTimes(StringCollection list)
        {
            Int32 pos;
            Int32 level = 0;

            Int32 maxLevels = difficultyCombo.Items.Count;
            
            bestTimes = new BestTime[maxLevels];
            for (level = 0; level < maxLevels; level++)
            {
                bestTimes[level].seconds = 0;
                bestTimes[level].datePlayed = "Never";
            }

            if ((list != null) && (list.Count == maxLevels))
            {
                level = 0;
                foreach (string s in list)
                {
                    pos = s.LastIndexOf(':');
                    // An entry without a colon, or with one at index 0, is skipped without
                    // advancing level, so the later entries move up one level.
                    if (pos > 0)
                    {
                        bestTimes[level].seconds = Int32.Parse(s.Substring(0, pos));
                        bestTimes[level].datePlayed = s.Substring(pos + 1);
                        level++;
                    }
                }
            }
        }

        /// <summary>
        /// Produces the same "seconds:date" form that PopulateGameTimes reads. It returns an empty
        /// list when the times were never populated, because max stays -1.
        /// </summary>
        public StringCollection GetGameTimes()
        {
            string s;
            Int32 max = -1;
            StringCollection list = new StringCollection();
            if (bestTimes != null)
                max = bestTimes.GetUpperBound(0);

            for (Int32 level = 0; level <= max; level++)
            {
                s = String.Format("{0}:{1}", bestTimes[level].seconds.ToString(), bestTimes[level].datePlayed);
                list.Add(s);
            }

            return list;
        }

        /// <summary>
        /// Entries are "wins:losses"; TryParse leaves 0 in place of a part that is not a number
        /// instead of throwing, and the skipping rule matches PopulateGameTimes.
        /// </summary>
        public void PopulateWinCounts(StringCollection list)
        {
            Int32 pos;
            Int32 level = 0;

            Int32 maxLevels = difficultyCombo.Items.Count;

            totalWins = new int[maxLevels];
            totalLosses = new int[maxLevels];
            for (level = 0; level < maxLevels; level++)
            {
                totalWins[level] = 0;
                totalLosses[level] = 0;
            }

            if ((list != null) && (list.Count == maxLevels))
            {
                level = 0;
                foreach (string s in list)
                {
                    pos = s.LastIndexOf(':');
                    if (pos > 0)
                    {
                        Int32.TryParse(s.Substring(0, pos), out totalWins[level]);
                        Int32.TryParse(s.Substring(pos + 1), out totalLosses[level]);
                        level++;
                    }
                }
            }
        }

        /// <summary>
        /// Produces the "wins:losses" form read back by PopulateWinCounts, or an empty list if the
        /// counts were never populated.
        /// </summary>
        public StringCollection GetWinCounts()
        {
            string s;
            Int32 max = -1;
            StringCollection list = new StringCollection();
            if (totalWins != null)
                max = totalWins.GetUpperBound(0);

            for (Int32 level = 0; level <= max; level++)
            {
                s = String.Format("{0}:{1}", totalWins[level].ToString(), totalLosses[level].ToString());
                list.Add(s);
            }

            return list;
        }

        void EnableTimer(bool start)
        {
            if (start)
                timer.Start();
            else
                timer.Stop();
        }
        
        /// <summary>
        /// Stops the timer, records the result for the current level and asks whether to play
        /// again. A tie counts as a human win.
        /// </summary>
        public bool PlayAgain()
        {
            bool playAgain = false;

            // The first branch below is the human winning or tying.
            Int32 humanScore = (ComputerPlayer == Owner.Player1) ? Player2Score : Player1Score;
            Int32 computerScore = (ComputerPlayer == Owner.Player1) ? Player1Score : Player2Score;

            GameInProgress = false;

            if (humanScore >= computerScore)
            {
                // A new best is taken when no time is stored or this game was faster; with 90
                // stored and GameTime 75, the record becomes 75. The record is saved whatever the
                // answer to the dialog.
                if ((GameTime < bestTimes[GameLevel].seconds) || (bestTimes[GameLevel].seconds == 0))
                {
                    if (MessageBox.Show(Properties.Resources.WinGameQuery,
                                             Properties.Resources.MessageBoxTitle,
                                             MessageBoxButton.YesNo,
                                             MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        playAgain = true;
                    }
                    bestTimes[GameLevel].seconds = GameTime;
                    bestTimes[GameLevel].datePlayed = DateTime.Today.ToShortDateString();
                    DisplayGameTime(GameLevel);
                }
                else if (MessageBox.Show(Properties.Resources.FinishGameQuery,
                                        Properties.Resources.MessageBoxTitle,
                                        MessageBoxButton.YesNo,
                                        MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    playAgain = true;
                }
                totalWins[GameLevel]++; // increment win count
            }
            else
            {
                // show loser message and return play again option
                if (MessageBox.Show(Properties.Resources.LoseGameQuery, Properties.Resources.MessageBoxTitle, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    playAgain = true;
                }
                totalLosses[GameLevel]++; // increment loss count
            }

            return playAgain;
        }



        /// <summary>
        /// Each entry is "name:tag", split at the last colon into item Content and Tag. Entries
        /// without a colon are skipped and take no index, so start selects among the added items
        /// only. A colon at index 0 is accepted here and gives an empty name.
        /// </summary>
        public void PopulateGameLevels(StringCollection list, Int32 start)
        {
            Int32 pos;
            Int32 level = 0;

            difficultyCombo.Items.Clear();
            foreach (string s in list)
            {
                pos = s.LastIndexOf(':');
                if (pos >= 0)
                {
                    ComboBoxItem newItem = new ComboBoxItem();
                    newItem.Content = s.Substring(0, pos);
                    newItem.Tag = s.Substring(pos + 1);
                    if (start == level)
                        newItem.IsSelected = true;

                    difficultyCombo.Items.Add(newItem);
                    level++;
                }
            }
        }

        /// <summary>
        /// Same parsing and selection rules as PopulateGameLevels, applied to the skin combo.
        /// </summary>
        public void PopulateGameSkins(StringCollection list, Int32 start)
        {
            Int32 pos;
            Int32 level = 0;

            skinCombo.Items.Clear();
            foreach (string s in list)
            {
                pos = s.LastIndexOf(':');
                if (pos >= 0)
                {
                    ComboBoxItem newItem = new ComboBoxItem();
                    newItem.Content = s.Substring(0, pos);
                    newItem.Tag = s.Substring(pos + 1);
                    if (start == level)
                        newItem.IsSelected = true;

                    skinCombo.Items.Add(newItem);
                    level++;
                }

            }
        }
        #endregion

        #region Private Helpers
        /// <summary>
        /// Shows the best time for a level as a TimeSpan string, so 125 seconds shows as
        /// "00:02:05". Unpopulated times or 0 seconds show "Never".
        /// </summary>
        void DisplayGameTime(int level)
        {
            bestTime.ToolTip = "Never won this level";

            if (bestTimes == null)
            {
                bestTime.Content = "Never";
                return;
            }

            if (bestTimes[level].seconds <= 0)
            {
                bestTime.Content = "Never";
                return;
            }
            else
            {
                TimeSpan t = new TimeSpan(0, 0, bestTimes[level].seconds);
                bestTime.Content = t.ToString();
                bestTime.ToolTip = String.Format("Fastest game played on {0}", bestTimes[level].datePlayed);
                return;
            }
        }
        #endregion
        #region Event Handlers

        /// <summary>
        /// The timer ticks once a second and is left stopped until a game begins.
        /// </summary>
        void OnLoaded(object sender, RoutedEventArgs e)
        {      
            timer = new System.Windows.Threading.DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += Timer_Tick;

            GameInProgress = false;
        }

        /// <summary>
        /// GameTime always advances, but the bar counts down only while a best time exists and it
        /// has not reached zero.
        /// </summary>
        void Timer_Tick(object sender, EventArgs e)
        {
            GameTime++;

            if ((bestTimes[GameLevel].seconds > 0) && (timeBar.Value > 0.0))
            {
                timeBar.Value -= 1.0;
                // Above a minute the tooltip uses h:mm:ss, so 61 shows "00:01:01 remaining."; from
                // 60 down it shows plain seconds.
                if (timeBar.Value > 60.0)
                {
                    TimeSpan span = new TimeSpan(0, 0, Convert.ToInt32(timeBar.Value));
                    timeBar.ToolTip = span.ToString() + " remaining.";
                }
                else
                {
                    timeBar.ToolTip = timeBar.Value.ToString() + " seconds left.";
                }
            }
            // This actives the Canexecute for the commands
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Acts on the split button's current selection. The newGame item runs New; any other item
        /// runs SelectAll. IsPrefill becomes true only after SelectAll returns, so that command's
        /// handlers still see false.
        /// </summary>
        void OnResetGame(object sender, RoutedEventArgs e)
        {
            SplitButton source = (SplitButton)e.Source;
            SplitButtonItem item = (SplitButtonItem)source.SelectionBoxItem;
            IsPrefill = false;

            if (item == newGame)
            {
                System.Windows.Input.ApplicationCommands.New.Execute(item, this);
            }
            else
            {
                System.Windows.Input.ApplicationCommands.SelectAll.Execute(item, this);
                IsPrefill = true;
            }
        }

        /// <summary>
        /// Same dispatch as OnResetGame, but for an item picked from the split button's list.
        /// </summary>
        void OnResetSelected(object sender, RoutedEventArgs e)
        {
            SplitButtonItem item = (SplitButtonItem)e.Source;
            IsPrefill = false;
 
            if (item == newGame)
            {
                System.Windows.Input.ApplicationCommands.New.Execute(item, this);
            }
            else
            {
                System.Windows.Input.ApplicationCommands.SelectAll.Execute(item, this);
                IsPrefill = true;
            }
        }

        /// <summary>
        /// A user level change runs Redo with the selected value and refreshes the best-time
        /// display. Clearing the flag afterwards makes the suppression last for one selection
        /// change only.
        /// </summary>
        void OnChangeLevel(object sender, SelectionChangedEventArgs e)
        {
            if (!disableSelectionChanged)
            {
                System.Windows.Input.ApplicationCommands.Redo.Execute(difficultyCombo.SelectedValue, this);
                DisplayGameTime(difficultyCombo.SelectedIndex);
            }
            disableSelectionChanged = false;
        }

        /// <summary>
        /// Selects the level whose Tag equals dotsPerRow. For 5 dots matched at index 2 while
        /// GameLevel is 0, the flag is set and GameLevel becomes 2. The resulting OnChangeLevel
        /// then skips Redo and the best-time refresh. Nothing changes and no flag is set when the
        /// level already matches.
        /// </summary>
        public void UpdateGameLevel(int dotsPerRow)
        {
            Int32 idx = 0;
            foreach (ComboBoxItem cmbItem in difficultyCombo.Items)
            {
                if (Convert.ToInt32(cmbItem.Tag) == dotsPerRow && GameLevel != idx)
                {
                    disableSelectionChanged = true;
                    GameLevel = idx;
                }
                idx++;
            }
        }

        /// <summary>
        /// Passes the selected skin to the window through the Refresh navigation command.
        /// </summary>
        void OnChangeSkin(object sender, SelectionChangedEventArgs e)
        {
            System.Windows.Input.NavigationCommands.Refresh.Execute(skinCombo.SelectedValue, this);
        }
        #endregion

        /// <summary>
        /// Opens a link through the shell using the URI's absolute form, and marks the event
        /// handled so it goes no further.
        /// </summary>
        void RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            if ((e.Uri != null) && (!String.IsNullOrEmpty(e.Uri.OriginalString)))
            {
                String s = e.Uri.AbsoluteUri;
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(s));
                e.Handled = true;
            }
        }

    }
}
