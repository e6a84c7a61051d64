// Stand-in for the AEA.WPFControls split button, which no package registry serves. It holds only
// what the game's scoreboard uses, built from stock WPF controls: a button part that raises Click,
// and an arrow that drops down the items to pick from.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace AEA.WPFControls
{
    [ContentProperty("Items")]
    public class SplitButton : DockPanel
    {
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent(
            "Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SplitButton));

        readonly Button button = new Button();
        readonly ContextMenu dropDown = new ContextMenu();
        SplitButtonItem chosen;

        public SplitButton()
        {
            Button arrow = new Button();
            arrow.Content = "\u25BE";
            DockPanel.SetDock(arrow, Dock.Right);
            Children.Add(arrow);
            Children.Add(button);

            dropDown.PlacementTarget = this;
            dropDown.Placement = PlacementMode.Bottom;
            arrow.Click += (sender, e) => dropDown.IsOpen = true;
            button.Click += (sender, e) => RaiseEvent(new RoutedEventArgs(ClickEvent, this));
            // Picking an item chooses it first, so its Selected handlers see it chosen.
            dropDown.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler((sender, e) =>
            {
                SplitButtonItem item = e.OriginalSource as SplitButtonItem;
                if (item != null)
                {
                    Choose(item);
                    item.RaiseEvent(new RoutedEventArgs(SplitButtonItem.SelectedEvent, item));
                }
            }));
        }

        public event RoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        public ItemCollection Items
        {
            get { return dropDown.Items; }
        }

        /// <summary>
        /// The item now chosen: the first one until the user picks another.
        /// </summary>
        public object SelectionBoxItem
        {
            get { return chosen; }
        }

        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);
            Choose((Items.Count > 0) ? (SplitButtonItem)Items[0] : null);
        }

        void Choose(SplitButtonItem item)
        {
            chosen = item;
            button.Content = (item == null) ? null : item.Content;
        }
    }

    public class SplitButtonItem : MenuItem
    {
        public static readonly RoutedEvent SelectedEvent = EventManager.RegisterRoutedEvent(
            "Selected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SplitButtonItem));

        public object Content
        {
            get { return Header; }
            set { Header = value; }
        }

        public event RoutedEventHandler Selected
        {
            add { AddHandler(SelectedEvent, value); }
            remove { RemoveHandler(SelectedEvent, value); }
        }
    }
}
