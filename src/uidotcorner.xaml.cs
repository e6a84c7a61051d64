/*
 * A WPF user control for one dot of the board, drawing a centre dot, four segment rectangles
 * around it and four quarter regions that show a square's owner. Each segment's state and each
 * region's owner is kept in fields, which SetSegment, SetOwner and the Animate methods update
 * together with the matching rectangle. Clicks and hovers on a segment bubble out as the routed
 * SegmentClick event carrying this dot's number, the segment and the requested state, but only
 * while that segment is Off or Hover. The Animate methods run nothing themselves; they add
 * timelines to a Storyboard the caller begins.
 */
using System;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BrineNex.DotsGame
{
  public partial class UIDotCorner : UserControl
  {
    public delegate void SegmentClickEventHandler(object sender, RoutedSegmentArgs e);

    /// <summary>
    /// Registered in the static constructor with OnColorChanged as change callback; that callback
    /// is empty, so setting a new brush runs no code in this class.
    /// </summary>
    private static DependencyProperty DotBrushProperty;
    private static DependencyProperty VertLineBrushProperty;
    private static DependencyProperty HorzLineBrushProperty;

    /// <summary>
    /// Uses bubbling routing, so any ancestor element can handle SegmentClick for all its dots in
    /// one place.
    /// </summary>
    public static readonly RoutedEvent SegmentClickEvent;

    // Purpose: adjacent DotCorner widgets will need to know ownership status to render
    Owner northEastRegion = Owner.None;
    Owner northWestRegion = Owner.None;
    Owner southEastRegion = Owner.None;
    Owner southWestRegion = Owner.None;

    private int dotnum;

    // Segment ownership
    private SegmentState northSegment = SegmentState.Off;
    private SegmentState eastSegment = SegmentState.Off;
    private SegmentState southSegment = SegmentState.Off;
    private SegmentState westSegment = SegmentState.Off;
    
    /// <summary>
    /// Common constructor
    /// </summary>
    public UIDotCorner() : this(0)
    {}

    public UIDotCorner(int num)
    {
      dotnum = num;

      InitializeComponent();

      // Reset must follow InitializeComponent because it uses the named rectangles and looks up
      // styles; as all segments start Off, each gets opacity 0 and each region its unowned style.
      Reset();
    }

    static UIDotCorner()
    {
      DotBrushProperty = DependencyProperty.Register("DotBrush", typeof(Brush), typeof(UIDotCorner),
        new FrameworkPropertyMetadata(new PropertyChangedCallback(OnColorChanged)));
      VertLineBrushProperty = DependencyProperty.Register("VertLineBrush", typeof(Brush), typeof(UIDotCorner),
        new FrameworkPropertyMetadata(new PropertyChangedCallback(OnColorChanged)));
      HorzLineBrushProperty = DependencyProperty.Register("HorzLineBrush", typeof(Brush), typeof(UIDotCorner),
        new FrameworkPropertyMetadata(new PropertyChangedCallback(OnColorChanged)));

      SegmentClickEvent = EventManager.RegisterRoutedEvent("SegmentClick",
        RoutingStrategy.Bubble, typeof(SegmentClickEventHandler), typeof(UIDotCorner));
    }


    #region The publicly accessible API

    public Brush DotBrush
    {
      get { return (Brush)GetValue(DotBrushProperty); }
      set { SetValue(DotBrushProperty, value); }
    }

    public Brush VertLineBrush
    {
      get { return (Brush)GetValue(VertLineBrushProperty); }
      set { SetValue(VertLineBrushProperty, value); }
    }

    public Brush HorzLineBrush
    {
      get { return (Brush)GetValue(HorzLineBrushProperty); }
      set { SetValue(HorzLineBrushProperty, value); }
    }

    /// <summary>
    /// Fixed at construction; the parameterless constructor gives 0.
    /// </summary>
    public int DotNum
    { get { return dotnum; } }

    public event RoutedEventHandler SegmentClick
    {
      add { AddHandler(SegmentClickEvent, value); }
      remove { RemoveHandler(SegmentClickEvent, value); }
    }

    /// <summary>
    /// Pairs the facing segments of two neighbouring dots; a value other than the four compass
    /// segments comes back unchanged.
    /// </summary>
    public static Segment Opposite(Segment s)
    {
      Segment sopp = s;
      switch (s)
      {
      case Segment.North:
        sopp = Segment.South;
        break;
      case Segment.South:
        sopp = Segment.North;
        break;
      case Segment.East:
        sopp = Segment.West;
        break;
      case Segment.West:
        sopp = Segment.East;
        break;
      }

      return sopp;
    }

    // Method to set a segment
    public void SetSegment(Segment pos, SegmentState state)
    {
      // Starts as TopSegment so an unmatched pos still has a rectangle; its opacity then changes
      // but no state field does.
      Rectangle segment = TopSegment;
      switch (pos)
      {
        case Segment.North:
          segment = TopSegment;
          northSegment = state;
          break;
        case Segment.East:
          segment = RightSegment;
          eastSegment = state;
          break;
        case Segment.South:
          segment = BottomSegment;
          southSegment = state;
          break;
        case Segment.West:
          segment = LeftSegment;
          westSegment = state;
          break;
      }

      // Disabled looks like Off at opacity 0, yet IsSegmentAvailable treats it as taken; Hover
      // shows the segment at 40%.
      switch (state)
      {
        case SegmentState.Off:
          segment.Opacity = 0;
          break;
        case SegmentState.On:
          segment.Opacity = 1;
          break;
        case SegmentState.Hover:
          segment.Opacity = .4;
          break;
        case SegmentState.Disabled:
          segment.Opacity = 0;
          break;
      }
    }

    public void NotifyParent(Rectangle seg, SegmentState state)
    {
      Segment pos;
      // Any rectangle other than top, bottom or right is taken as West, so seg is expected to be
      // one of the four segments.
      if (seg.Equals(TopSegment)) pos = Segment.North;
      else if (seg.Equals(BottomSegment)) pos = Segment.South;
      else if (seg.Equals(RightSegment)) pos = Segment.East;
      else pos = Segment.West;

      // A segment already On or Disabled raises nothing, so clicking or hovering a drawn line
      // sends no event.
      if (IsSegmentAvailable(pos))
      {
        RaiseEvent(new RoutedSegmentArgs(SegmentClickEvent, DotNum, pos, state));
      }
    }

    public bool IsSegmentAvailable(Segment pos)
    {
      SegmentState state = SegmentState.Off;
      switch (pos)
      {
        case Segment.North:
          state = northSegment;
          break;
        case Segment.East:
          state = eastSegment;
          break;
        case Segment.South:
          state = southSegment;
          break;
        case Segment.West:
          state = westSegment;
          break;
      }

      return (state == SegmentState.Off || state == SegmentState.Hover);
    }

    // Method to render a region owner
    public Rectangle SetOwner(Region pos, Owner own)
    {
      Rectangle region;
      string regionname = String.Empty;

      switch (pos)
      {
        case Region.NorthEast:
          northEastRegion = own;
          region = TopRightBack;
          regionname = "styleNERegion";
          break;
        case Region.NorthWest:
          northWestRegion = own;
          region = TopLeftBack;
          regionname = "styleNWRegion";
          break;
        case Region.SouthEast:
          southEastRegion = own;
          region = BottomRightBack;
          regionname = "styleSERegion";
          break;
        default:
          southWestRegion = own;
          region = BottomLeftBack;
          regionname = "styleSWRegion";
          break;
      }
      // The style key is the region's base name plus the player number, e.g. SouthEast with
      // Player2 gives styleSERegion2; any other owner uses the base key. FindResource throws when
      // the key is not found.
      switch (own)
      {
        case Owner.Player1:
          regionname += "1";
          region.SetValue(Rectangle.StyleProperty, this.FindResource(regionname));
          break;
        case Owner.Player2:
          regionname += "2";
          region.SetValue(Rectangle.StyleProperty, this.FindResource(regionname));
          break;
        default:
          region.SetValue(Rectangle.StyleProperty, this.FindResource(regionname));
          break;
      }

      return region;
    }

    // Method to set a moving segment
    public void AnimateSegementOn(Storyboard moveStoryboard, Segment pos)
    {
      Rectangle segment;
      ParallelTimeline dotTrigger;

      // Because this storyboard is a timed combination of animations, there's no
      // reason to parameterize or leak visual representation
      dotTrigger = (ParallelTimeline)TryFindResource("animateDot");

      // Point from board to animation
      Storyboard.SetTarget(dotTrigger, CenterDot);
 
      // Special Hack to allow styles to work, though they should
      DotBrush = DotBrush.Clone();

      // The centre-dot timeline goes in before the direction timeline, and both become children of
      // the caller's storyboard.
      moveStoryboard.Children.Add(dotTrigger);

      switch (pos)
      {
        case Segment.North:
          dotTrigger = (ParallelTimeline)TryFindResource("animateNorth");
          segment = TopSegment;
          // The state turns On while the timeline is only queued, so IsSegmentAvailable refuses
          // this segment at once, before the animation plays.
          northSegment = SegmentState.On;
          break;
        case Segment.East:
          dotTrigger = (ParallelTimeline)TryFindResource("animateEast");
          segment = RightSegment;
          eastSegment = SegmentState.On;
          break;
        case Segment.South:
          dotTrigger = (ParallelTimeline)TryFindResource("animateSouth");
          segment = BottomSegment;
          southSegment = SegmentState.On;
          break;
        default:
          dotTrigger = (ParallelTimeline)TryFindResource("animateWest");
          segment = LeftSegment;
          westSegment = SegmentState.On;
          break;
      }
      
      Storyboard.SetTarget(dotTrigger, segment);

      moveStoryboard.Children.Add(dotTrigger);
    }

    // Method to set a moving region
    public void AnimateSetOwner(Storyboard moveStoryboard, Region pos, Owner own)
    {
      // SetOwner applies the owner's style and records the owner; the rectangle is then set to
      // opacity 0 and stays hidden until the storyboard's timeline acts on it.
      Rectangle region = SetOwner(pos, own);
      region.Opacity = 0;

      ParallelTimeline dotTrigger;
      switch (pos)
      {
        case Region.NorthEast:
          northEastRegion = own;
          dotTrigger = (ParallelTimeline)TryFindResource("animateTopRightBack");
          break;
        case Region.NorthWest:
          northWestRegion = own;
          dotTrigger = (ParallelTimeline)TryFindResource("animateTopLeftBack");
          break;
        case Region.SouthEast:
          southEastRegion = own;
          dotTrigger = (ParallelTimeline)TryFindResource("animateBottomRightBack");
          break;
        default:
          southWestRegion = own;
          dotTrigger = (ParallelTimeline)TryFindResource("animateBottomLeftBack");
          break;
      }
      
      Storyboard.SetTarget(dotTrigger, region);

      // Only a player owner gets its timeline added; with any other owner the region keeps its
      // base style at opacity 0 and nothing in the storyboard targets it.
      switch (own)
      {
        case Owner.Player1:
          moveStoryboard.Children.Add(dotTrigger);
         break;
        case Owner.Player2:
            moveStoryboard.Children.Add(dotTrigger);
          break;
      }
    }

    #endregion

    #region Local implementation
    private static void OnColorChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    { }

    // Mouse tracker
    void OnSegmentClick(object sender, MouseButtonEventArgs e)
    {
      // The cast needs the event's original source to be a Rectangle; any other element throws
      // InvalidCastException.
      Rectangle seg = (Rectangle)e.OriginalSource;
      NotifyParent(seg, SegmentState.On);
    }

    void OnHoverMouse(object sender, MouseEventArgs e)
    {
      Rectangle seg = (Rectangle)e.OriginalSource;
      // Hover and leave pass the same availability check as a click, so a drawn segment raises no
      // hover or leave events.
      NotifyParent(seg, SegmentState.Hover);
    }
    void OnEndHoverMouse(object sender, MouseEventArgs e)
    {
      Rectangle seg = (Rectangle)e.OriginalSource;
      NotifyParent(seg, SegmentState.Off);
    }

    void Reset()
    {
      SetOwner(Region.NorthEast, Owner.None);
      SetOwner(Region.NorthWest, Owner.None);
      SetOwner(Region.SouthEast, Owner.None);
      SetOwner(Region.SouthWest, Owner.None);

      // Disabled segments are left as they are, so Reset keeps them out of play while the others
      // return to Off.
      if (northSegment != SegmentState.Disabled)
      {
        SetSegment(Segment.North, SegmentState.Off);
      }
      if (southSegment != SegmentState.Disabled)
      {
        SetSegment(Segment.South, SegmentState.Off);
      }
      if (eastSegment != SegmentState.Disabled)
      {
        SetSegment(Segment.East, SegmentState.Off);
      }
      if (westSegment != SegmentState.Disabled)
      {
        SetSegment(Segment.West, SegmentState.Off);
      }
    }
    #endregion
  }
}
