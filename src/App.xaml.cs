namespace BrineNex.DotsGame {
    public partial class App : System.Windows.Application {
    }
}
