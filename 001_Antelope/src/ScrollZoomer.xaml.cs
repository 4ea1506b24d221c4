/*
 * A WPF range selector: FullRange is the whole span and ViewportRange is the selected window
 * inside it. Dragging the max, min or position thumb, or running a routed command, computes a new
 * ViewportRange. Writing ViewportRange fires its change callback, which runs updateSizes, and
 * updateSizes turns the ranges into star GridLengths in Resources under PageIncSize,
 * PositionThumbSize and PageDecSize. Direction-named commands are looked up in adjustMap by
 * Orientation first. OnApplyTemplate must run before any drag, because the drag handlers read
 * _thumb and _track.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Antelope
{
	public partial class ScrollZoomer : Control
	{
		/// <summary>
		/// A closed interval. Minimum equal to Maximum is valid, as in the default (0,0). The
		/// property validators below reject a Range whose Maximum is below its Minimum, so WPF
		/// throws ArgumentException when one is set.
		/// </summary>
		public struct Range
		{
			/// <summary>
			/// Chaining to this() zero-initialises the struct, so the auto-property setters may be
			/// called in the constructor body.
			/// </summary>
			public Range(double minimum, double maximum)
				: this()
			{
				Minimum = minimum; Maximum = maximum;
			}

			public double Minimum { get; private set; }
			public double Maximum { get; private set; }
			public bool IsValid { get { return Maximum >= Minimum; } }
		}

		// Commands.
		public static RoutedCommand PageDecCommand = new RoutedCommand();
		public static RoutedCommand PageIncCommand = new RoutedCommand();
		public static RoutedCommand LineDecCommand = new RoutedCommand();
		public static RoutedCommand LineIncCommand = new RoutedCommand();
		/// <summary>
		/// These four commands and the four above mean the same thing under every orientation. They
		/// are bound straight to the proportional helpers and never consult adjustMap.
		/// </summary>
		public static RoutedCommand DecViewportMaxCommand = new RoutedCommand();
		public static RoutedCommand IncViewportMaxCommand = new RoutedCommand();
		public static RoutedCommand DecViewportMinCommand = new RoutedCommand();
		public static RoutedCommand IncViewportMinCommand = new RoutedCommand();
		/// <summary>
		/// The direction-named commands from here on have no fixed effect: adjust resolves them
		/// through adjustMap by the current Orientation. A pairing missing from the map does
		/// nothing, for example PageLeftCommand under BottomToTop.
		/// </summary>
		public static RoutedCommand PageDownCommand = new RoutedCommand();
		public static RoutedCommand PageUpCommand = new RoutedCommand();
		public static RoutedCommand PageLeftCommand = new RoutedCommand();
		public static RoutedCommand PageRightCommand = new RoutedCommand();
		public static RoutedCommand LineDownCommand = new RoutedCommand();
		public static RoutedCommand LineUpCommand = new RoutedCommand();
		public static RoutedCommand LineLeftCommand = new RoutedCommand();
		public static RoutedCommand LineRightCommand = new RoutedCommand();
		public static RoutedCommand ViewportTopDownCommand = new RoutedCommand();
		public static RoutedCommand ViewportTopUpCommand = new RoutedCommand();
		public static RoutedCommand ViewportBottomDownCommand = new RoutedCommand();
		public static RoutedCommand ViewportBottomUpCommand = new RoutedCommand();
		public static RoutedCommand ViewportRightLeftwardCommand = new RoutedCommand();
		public static RoutedCommand ViewportRightRightwardCommand = new RoutedCommand();
		public static RoutedCommand ViewportLeftLeftwardCommand = new RoutedCommand();
		public static RoutedCommand ViewportLeftRightwardCommand = new RoutedCommand();

		/// <summary>
		/// Maps (orientation, command) to (shift, min, max) proportions, which go to the
		/// three-argument adjustViewport; every entry has exactly one nonzero component. The signs
		/// follow where Minimum sits on screen. Under TopToBottom the minimum is at the top, so
		/// ViewportTopDown raises the minimum by 5% of the width (0, 0.05, 0). Under BottomToTop
		/// the top is the maximum, so the same command lowers the maximum (0, 0, -0.05).
		/// </summary>
		private static readonly Dictionary<Tuple<ScrollZoomerOrientation, RoutedCommand>, Tuple<double, double, double>> adjustMap =
		new Dictionary<Tuple<ScrollZoomerOrientation, RoutedCommand>, Tuple<double, double, double>>
		{
			{ Tuple.Create(ScrollZoomerOrientation.BottomToTop, PageDownCommand),
				Tuple.Create(-1.0, 0.0, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.BottomToTop, PageUpCommand),
				Tuple.Create(1.0, 0.0, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.BottomToTop, LineDownCommand),
				Tuple.Create(-0.1, 0.0, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.BottomToTop, LineUpCommand),
				Tuple.Create(0.1, 0.0, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.BottomToTop, ViewportTopDownCommand),
				Tuple.Create(0.0, 0.0, -0.05)
			},
			{ Tuple.Create(ScrollZoomerOrientation.BottomToTop, ViewportTopUpCommand),
				Tuple.Create(0.0, 0.0, 0.05)
			},
			{ Tuple.Create(ScrollZoomerOrientation.BottomToTop, ViewportBottomDownCommand),
				Tuple.Create(0.0, -0.05, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.BottomToTop, ViewportBottomUpCommand),
				Tuple.Create(0.0, 0.05, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.TopToBottom, PageDownCommand),
				Tuple.Create(1.0, 0.0, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.TopToBottom, PageUpCommand),
				Tuple.Create(-1.0, 0.0, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.TopToBottom, LineDownCommand),
				Tuple.Create(0.1, 0.0, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.TopToBottom, LineUpCommand),
				Tuple.Create(-0.1, 0.0, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.TopToBottom, ViewportTopDownCommand),
				Tuple.Create(0.0, 0.05, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.TopToBottom, ViewportTopUpCommand),
				Tuple.Create(0.0, -0.05, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.TopToBottom, ViewportBottomDownCommand),
				Tuple.Create(0.0, 0.0, 0.05)
			},
			{ Tuple.Create(ScrollZoomerOrientation.TopToBottom, ViewportBottomUpCommand),
				Tuple.Create(0.0, 0.0, -0.05)
			},
			{ Tuple.Create(ScrollZoomerOrientation.LeftToRight, PageLeftCommand),
				Tuple.Create(-1.0, 0.0, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.LeftToRight, PageRightCommand),
				Tuple.Create(1.0, 0.0, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.LeftToRight, LineLeftCommand),
				Tuple.Create(-0.1, 0.0, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.LeftToRight, LineRightCommand),
				Tuple.Create(0.1, 0.0, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.LeftToRight, ViewportRightLeftwardCommand),
				Tuple.Create(0.0, 0.0, -0.05)
			},
			{ Tuple.Create(ScrollZoomerOrientation.LeftToRight, ViewportRightRightwardCommand),
				Tuple.Create(0.0, 0.0, 0.05)
			},
			{ Tuple.Create(ScrollZoomerOrientation.LeftToRight, ViewportLeftLeftwardCommand),
				Tuple.Create(0.0, -0.05, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.LeftToRight, ViewportLeftRightwardCommand),
				Tuple.Create(0.0, 0.05, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.RightToLeft, PageLeftCommand),
				Tuple.Create(1.0, 0.0, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.RightToLeft, PageRightCommand),
				Tuple.Create(-1.0, 0.0, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.RightToLeft, LineLeftCommand),
				Tuple.Create(0.1, 0.0, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.RightToLeft, LineRightCommand),
				Tuple.Create(-0.1, 0.0, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.RightToLeft, ViewportRightLeftwardCommand),
				Tuple.Create(0.0, 0.05, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.RightToLeft, ViewportRightRightwardCommand),
				Tuple.Create(0.0, -0.05, 0.0)
			},
			{ Tuple.Create(ScrollZoomerOrientation.RightToLeft, ViewportLeftLeftwardCommand),
				Tuple.Create(0.0, 0.0, 0.05)
			},
			{ Tuple.Create(ScrollZoomerOrientation.RightToLeft, ViewportLeftRightwardCommand),
				Tuple.Create(0.0, 0.0, -0.05)
			}
		};

		/// <summary>
		/// Both stay null until OnApplyTemplate finds PART_Thumb and PART_Track. The
		/// physicalPosition helpers and the drag handlers dereference them and divide by the
		/// track's actual size.
		/// </summary>
		private FrameworkElement _thumb;
		private FrameworkElement _track;

		/// <summary>
		/// Page commands shift by the whole viewport width, line commands by a tenth of it, and
		/// edge commands move one end by 5% of the width.
		/// </summary>
		public ScrollZoomer()
		{
			InitializeComponent();
			CommandBindings.Add(new CommandBinding(PageDecCommand, (s, e) => adjustViewport(-1.0)));
			CommandBindings.Add(new CommandBinding(PageIncCommand, (s, e) => adjustViewport(1.0)));
			CommandBindings.Add(new CommandBinding(LineDecCommand, (s, e) => adjustViewport(-0.1)));
			CommandBindings.Add(new CommandBinding(LineIncCommand, (s, e) => adjustViewport(0.1)));
			CommandBindings.Add(new CommandBinding(DecViewportMaxCommand, (s, e) => adjustViewportMax(-0.05)));
			CommandBindings.Add(new CommandBinding(IncViewportMaxCommand, (s, e) => adjustViewportMax(0.05)));
			CommandBindings.Add(new CommandBinding(DecViewportMinCommand, (s, e) => adjustViewportMin(-0.05)));
			CommandBindings.Add(new CommandBinding(IncViewportMinCommand, (s, e) => adjustViewportMin(0.05)));
			CommandBindings.Add(new CommandBinding(PageDownCommand, (s, e) => adjust(PageDownCommand)));
			CommandBindings.Add(new CommandBinding(PageUpCommand, (s, e) => adjust(PageUpCommand)));
			CommandBindings.Add(new CommandBinding(PageLeftCommand, (s, e) => adjust(PageLeftCommand)));
			CommandBindings.Add(new CommandBinding(PageRightCommand, (s, e) => adjust(PageRightCommand)));
			CommandBindings.Add(new CommandBinding(LineDownCommand, (s, e) => adjust(LineDownCommand)));
			CommandBindings.Add(new CommandBinding(LineUpCommand, (s, e) => adjust(LineUpCommand)));
			CommandBindings.Add(new CommandBinding(LineLeftCommand, (s, e) => adjust(LineLeftCommand)));
			CommandBindings.Add(new CommandBinding(LineRightCommand, (s, e) => adjust(LineRightCommand)));
			CommandBindings.Add(new CommandBinding(ViewportTopDownCommand, (s, e) => adjust(ViewportTopDownCommand)));
			CommandBindings.Add(new CommandBinding(ViewportTopUpCommand, (s, e) => adjust(ViewportTopUpCommand)));
			CommandBindings.Add(new CommandBinding(ViewportBottomDownCommand, (s, e) => adjust(ViewportBottomDownCommand)));
			CommandBindings.Add(new CommandBinding(ViewportBottomUpCommand, (s, e) => adjust(ViewportBottomUpCommand)));
			CommandBindings.Add(new CommandBinding(ViewportRightLeftwardCommand, (s, e) => adjust(ViewportRightLeftwardCommand)));
			CommandBindings.Add(new CommandBinding(ViewportRightRightwardCommand, (s, e) => adjust(ViewportRightRightwardCommand)));
			CommandBindings.Add(new CommandBinding(ViewportLeftLeftwardCommand, (s, e) => adjust(ViewportLeftLeftwardCommand)));
			CommandBindings.Add(new CommandBinding(ViewportLeftRightwardCommand, (s, e) => adjust(ViewportLeftRightwardCommand)));
		}

		/// <summary>
		/// A thumb part that is missing or is not a Thumb is simply not hooked. _thumb and _track
		/// may likewise end up null if their parts are missing.
		/// </summary>
		public override void OnApplyTemplate()
		{
			{ var thumb = Template.FindName("PART_MaxThumb", this) as Thumb;
				if (thumb != null) thumb.DragDelta += onMaxThumbDragDelta; }
			{ var thumb = Template.FindName("PART_MinThumb", this) as Thumb;
				if (thumb != null) thumb.DragDelta += onMinThumbDragDelta; }
			{ var thumb = Template.FindName("PART_PositionThumb", this) as Thumb;
				if (thumb != null) thumb.DragDelta += onPositionThumbDragDelta; }

			_thumb = Template.FindName("PART_Thumb", this) as FrameworkElement;
			_track = Template.FindName("PART_Track", this) as FrameworkElement;
		}

		/// <summary>
		/// Taking keyboard focus on any press makes the control the focused element, so
		/// keyboard-routed commands start from it and reach its CommandBindings.
		/// </summary>
		protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
		{
			Keyboard.Focus(this);
		}

		/// <summary>
		/// A (Orientation, command) pair absent from adjustMap is ignored silently.
		/// </summary>
		private void adjust(RoutedCommand command)
		{
			Tuple<double, double, double> adjust;
            if (adjustMap.TryGetValue(Tuple.Create(Orientation, command), out adjust))
            {
                adjustViewport(adjust.Item1, adjust.Item2, adjust.Item3);
            }
		}

		// Orientation.
		public ScrollZoomerOrientation Orientation
		{
			get { return (ScrollZoomerOrientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}
		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register("Orientation", typeof(ScrollZoomerOrientation), typeof(ScrollZoomer), new PropertyMetadata(ScrollZoomerOrientation.BottomToTop));

		// FullRange.
		public Range FullRange
		{
			get { return (Range)GetValue(FullRangeProperty); }
			set { SetValue(FullRangeProperty, value); }
		}
		/// <summary>
		/// Changing the full range recomputes the track proportions. A value with Maximum below
		/// Minimum fails validation and is never stored.
		/// </summary>
		public static readonly DependencyProperty FullRangeProperty =
			DependencyProperty.Register("FullRange", typeof(Range), typeof(ScrollZoomer), new PropertyMetadata(new Range(0.0, 0.0),
				(d, e) => ((ScrollZoomer)d).updateSizes()),
				v => ((Range)v).IsValid);

		// ViewportRange.
		public Range ViewportRange
		{
			get { return (Range)GetValue(ViewportRangeProperty); }
			set { SetValue(ViewportRangeProperty, value); }
		}
		/// <summary>
		/// Two-way by default, so viewport changes made by drags and commands flow back to a bound
		/// source. The value is not coerced into FullRange; updateSizes clamps it only for display.
		/// </summary>
		public static readonly DependencyProperty ViewportRangeProperty =
			DependencyProperty.Register("ViewportRange", typeof(Range), typeof(ScrollZoomer),
				new FrameworkPropertyMetadata(new Range(0.0, 0.0), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
					(d, e) => ((ScrollZoomer)d).updateSizes()),
					v => ((Range)v).IsValid);

		// MinimumViewportSize.
		public double MinimumViewportSize
		{
			get { return (double)GetValue(MinimumViewportSizeProperty); }
			set { SetValue(MinimumViewportSizeProperty, value); }
		}
		/// <summary>
		/// Must be zero or more. It has no change callback, so changing it alters only later drags
		/// and edge adjustments and leaves the current viewport alone.
		/// </summary>
		public static readonly DependencyProperty MinimumViewportSizeProperty =
			DependencyProperty.Register("MinimumViewportSize", typeof(double), typeof(ScrollZoomer), new PropertyMetadata(0.0),
				v => (double)v >= 0.0);

		/// <summary>
		/// Clamps the viewport to the full range and splits the track into three star-sized parts.
		/// For example, full 0..100 with viewport 20..50 gives PageInc 0.5*, thumb 0.3* and PageDec
		/// 0.2*. A viewport lying wholly outside the range clamps to zero thumb size.
		/// </summary>
		private void updateSizes()
		{
			var range = FullRange;
			var viewport = ViewportRange;

			double maximum = range.Maximum;
			double minimum = range.Minimum;
			double viewportMaximum = limit(viewport.Maximum, minimum, maximum);
			double viewportMinimum = limit(viewport.Minimum, minimum, maximum);

			double rangeSize = maximum - minimum;
			// An empty full range would divide by zero below, so the thumb takes the whole track
			// instead.
			if (rangeSize == 0)
			{
				Resources["PageIncSize"] = new GridLength(0.0, GridUnitType.Star);
				Resources["PositionThumbSize"] = new GridLength(1.0, GridUnitType.Star);
				Resources["PageDecSize"] = new GridLength(0.0, GridUnitType.Star);
				return;
			}

			Resources["PageIncSize"] = new GridLength((maximum - viewportMaximum) / rangeSize, GridUnitType.Star);
			Resources["PositionThumbSize"] = new GridLength((viewportMaximum - viewportMinimum) / rangeSize, GridUnitType.Star);
			Resources["PageDecSize"] = new GridLength((viewportMinimum - minimum) / rangeSize, GridUnitType.Star);
		}

		/// <summary>
		/// These helpers give the thumb edge named in each method, moved by the drag delta, in
		/// _track coordinates. The Bottom and Right variants add the thumb's actual height or width
		/// to reach the far edge.
		/// </summary>
		private double physicalPositionTop(DragDeltaEventArgs e)
		{
			return _thumb.TranslatePoint(new Point(0.0, e.VerticalChange), _track).Y;
		}

		private double physicalPositionBottom(DragDeltaEventArgs e)
		{
			return _thumb.TranslatePoint(new Point(0.0, _thumb.ActualHeight + e.VerticalChange), _track).Y;
		}

		private double physicalPositionLeft(DragDeltaEventArgs e)
		{
			return _thumb.TranslatePoint(new Point(e.HorizontalChange, 0.0), _track).X;
		}

		private double physicalPositionRight(DragDeltaEventArgs e)
		{
			return _thumb.TranslatePoint(new Point(_thumb.ActualWidth + e.HorizontalChange, 0.0), _track).X;
		}

		/// <summary>
		/// Maps the dragged edge from pixels back to a value. The screen end that holds Maximum
		/// depends on Orientation. For BottomToTop with full 0..100 and a track 200 px high, a top
		/// edge at y=50 gives 100 - 50/200*100 = 75. The result is kept between viewportMinimum +
		/// MinimumViewportSize and maximum, and the minimum stays fixed.
		/// </summary>
		private void onMaxThumbDragDelta(object sender, DragDeltaEventArgs e)
		{
			var range = FullRange;
			double maximum = range.Maximum;
			double minimum = range.Minimum;
			var viewport = ViewportRange;
			double viewportMinimum = viewport.Minimum;

			double max;
			switch (Orientation)
			{
				case ScrollZoomerOrientation.BottomToTop: max = maximum - physicalPositionTop(e)/_track.ActualHeight*(maximum - minimum); break;
				case ScrollZoomerOrientation.TopToBottom: max = minimum + physicalPositionBottom(e)/_track.ActualHeight*(maximum - minimum); break;
				case ScrollZoomerOrientation.RightToLeft: max = maximum - physicalPositionLeft(e)/_track.ActualWidth*(maximum - minimum); break;
				default: max = minimum + physicalPositionRight(e)/_track.ActualWidth*(maximum - minimum); break;
			}
			ViewportRange = new Range(viewportMinimum, limit(max, viewportMinimum + MinimumViewportSize, maximum));
		}

		/// <summary>
		/// Mirrors the max handler but reads the thumb's opposite edge: under BottomToTop the
		/// bottom edge gives the minimum. The result is clamped between the full minimum and
		/// viewportMaximum - MinimumViewportSize, and the maximum stays fixed.
		/// </summary>
		private void onMinThumbDragDelta(object sender, DragDeltaEventArgs e)
		{
			var range = FullRange;
			double maximum = range.Maximum;
			double minimum = range.Minimum;
			var viewport = ViewportRange;
			double viewportMaximum = viewport.Maximum;

			double min;
			switch (Orientation)
			{
				case ScrollZoomerOrientation.BottomToTop: min = maximum - physicalPositionBottom(e)/_track.ActualHeight*(maximum - minimum); break;
				case ScrollZoomerOrientation.TopToBottom: min = minimum + physicalPositionTop(e)/_track.ActualHeight*(maximum - minimum); break;
				case ScrollZoomerOrientation.RightToLeft: min = maximum - physicalPositionRight(e)/_track.ActualWidth*(maximum - minimum); break;
				default: min = minimum + physicalPositionLeft(e)/_track.ActualWidth*(maximum - minimum); break;
			}
			ViewportRange = new Range(limit(min, minimum, viewportMaximum - MinimumViewportSize), viewportMaximum);
		}

		/// <summary>
		/// Moves the whole window without resizing it, using the width of the viewport's part
		/// inside the full range. The new maximum is found as in the max handler and clamped so the
		/// window fits. For example, full 0..100 and viewport 20..50 give a width of 30; a computed
		/// max of 95 stays 95, so min is 65, while 10 clamps to 30, so min is 0.
		/// </summary>
		private void onPositionThumbDragDelta(object sender, DragDeltaEventArgs e)
		{
			var range = FullRange;
			double maximum = range.Maximum;
			double minimum = range.Minimum;
			var viewport = ViewportRange;
			double viewportSize = Math.Min(viewport.Maximum, maximum) - Math.Max(viewport.Minimum, minimum);

			double maxValue;

			switch (Orientation)
			{
				case ScrollZoomerOrientation.BottomToTop: maxValue = maximum - physicalPositionTop(e)/_track.ActualHeight*(maximum - minimum); break;
				case ScrollZoomerOrientation.TopToBottom: maxValue = minimum + physicalPositionBottom(e)/_track.ActualHeight*(maximum - minimum); break;
				case ScrollZoomerOrientation.RightToLeft: maxValue = maximum - physicalPositionLeft(e)/_track.ActualWidth*(maximum - minimum); break;
				default: maxValue = minimum + physicalPositionRight(e)/_track.ActualWidth*(maximum - minimum); break;
			}
			
			double max = limit(maxValue, minimum + viewportSize, maximum);
			double min = max - viewportSize;
			ViewportRange = new Range(min, max);
		}

		/// <summary>
		/// The max bound is applied last, so it wins when the bounds cross: limit(5, 10, 8) returns
		/// 8.
		/// </summary>
		private static double limit(double value, double min, double max)
		{
			return Math.Min(Math.Max(value, min), max);
		}

		/// <summary>
		/// Shifts the window by proportion times its width within the full range, keeping the
		/// width. Full 0..100 and viewport 20..50 with proportion 1 give 50 + 30 = 80, so the
		/// result is 50..80. The same step again gives 110, clamped to 100, so the result is
		/// 70..100.
		/// </summary>
		private void adjustViewport(double proportion)
		{
			var range = FullRange;
			var viewport = ViewportRange;

			double rangeSize = Math.Min(viewport.Maximum, range.Maximum) - Math.Max(viewport.Minimum, range.Minimum);
			var max = limit(viewport.Maximum + rangeSize*proportion, range.Minimum + rangeSize, range.Maximum); 
			var min = max - rangeSize;
			ViewportRange = new Range(min, max);
		}

		/// <summary>
		/// The step is a proportion of the current, unclipped viewport width. For example, 20..50
		/// with +0.05 moves the maximum to 51.5. The new maximum is never below Minimum +
		/// MinimumViewportSize or above the full maximum.
		/// </summary>
		private void adjustViewportMax(double proportion)
		{
			var range = FullRange;
			var viewport = ViewportRange;

			double rangeSize = (viewport.Maximum - viewport.Minimum) * proportion;
			ViewportRange = new Range(viewport.Minimum, limit(viewport.Maximum + rangeSize, viewport.Minimum + MinimumViewportSize, range.Maximum));
		}

		/// <summary>
		/// Mirror of adjustViewportMax for the lower end. The minimum is kept between the full
		/// minimum and Maximum - MinimumViewportSize.
		/// </summary>
		private void adjustViewportMin(double proportion)
		{
			var range = FullRange;
			var viewport = ViewportRange;

			double rangeSize = (viewport.Maximum - viewport.Minimum) * proportion;
			ViewportRange = new Range(limit(viewport.Minimum + rangeSize, range.Minimum, viewport.Maximum - MinimumViewportSize), viewport.Maximum);
		}

		/// <summary>
		/// Zero components are skipped. Any that apply run in the order shift, then minimum, then
		/// maximum, and each step reads the ViewportRange written by the one before.
		/// </summary>
		private void adjustViewport(double adjustProportion, double adjustMinProportion, double adjustMaxProportion)
		{
			if (adjustProportion != 0.0) adjustViewport(adjustProportion);
			if (adjustMinProportion != 0.0) adjustViewportMin(adjustMinProportion);
			if (adjustMaxProportion != 0.0) adjustViewportMax(adjustMaxProportion);
		}
	}
}
