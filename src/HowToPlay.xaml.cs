namespace BrineNex.DotsGame {
    using BrineNex.DotsGame.Properties;
    
    
    /// <summary>
    /// Window to display instructions on how to play the game
    /// </summary>
    public partial class HowToPlay : System.Windows.Window {
        
        public HowToPlay() {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Hides rather than closes, so the same instance stays usable and can be shown again.
        /// </summary>
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Close the form, dismiss
            this.Hide();
        }
        
        /// <summary>
        /// The text is filled in on load from the resources, so the markup holds no instructions of
        /// its own.
        /// </summary>
        private void OnLoad(object sender, System.Windows.RoutedEventArgs e) {
            this.instructions.Text = Properties.Resources.GameHelp;
        }
    }
}
