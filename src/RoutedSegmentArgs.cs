/*
 * Carries a dot index, a segment orientation and that segment's state along with the routed event
 * raised for them.
 */
namespace BrineNex.DotsGame {
    public class RoutedSegmentArgs : System.Windows.RoutedEventArgs
    {
        /// <summary>
        /// The routed event goes to the base class, and only this constructor assigns the three
        /// values.
        /// </summary>
        public RoutedSegmentArgs(System.Windows.RoutedEvent routedEvent, int id, Segment pos, SegmentState status) : base(routedEvent)
        {
            DotNum = id;
            Orientation = pos;
            State = status;
        }

        public Segment Orientation { get; private set; }
        public int DotNum { get; private set; }
        public SegmentState State { get; private set; }
    }

}
