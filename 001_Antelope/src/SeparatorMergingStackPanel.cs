/*
 * Lays out children in a single row or column like a StackPanel, but hides Separators that would
 * look redundant. Both MeasureOverride and ArrangeOverride build one Measurement per child in
 * child order and pass the array to rationalizeSeparators, which sets a hidden separator's size to
 * zero. Arrange reads the DesiredSize left by the last Measure and reruns the same marking, so
 * both passes hide the same separators.
 */
namespace Antelope
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// A StackPanel that merges and discards redundant Separators.
    /// </summary>
    class SeparatorMergingStackPanel : StackPanel
    {
        /// <summary>
        /// One entry per child, at the same index as in InternalChildren; a zero desiredSize means
        /// the child gets no room along the stacking axis.
        /// </summary>
        private struct Measurement
        {
            public Size desiredSize;  // Measured desired size.
            public bool isSeparator;  // True if the child is a Separator.
        }

        // Mark measured children for discard or merge.
        private void rationalizeSeparators(Measurement[] measurements)
        {
            // The start value -1 acts as an invisible separator before the first child, so any
            // separators that come before the first visible content are hidden.
            int? lastAppearedSeparator = -1;
            for (int i = 0; i != measurements.Length; ++i) {
                // When no visible content has appeared since the last kept separator, this
                // separator is zeroed, so only the first separator of a run is kept. For example,
                // [Sep, A, Sep, Sep, B, Sep] ends up showing only A, Sep, B.
                if (lastAppearedSeparator.HasValue && measurements[i].isSeparator) {
                    // Remove preceeding separators
                    measurements[i].desiredSize = new Size();
                } else if (measurements[i].desiredSize != new Size()) {
                    // Children that already have zero size, such as collapsed ones, skip this
                    // branch, so they neither end a run of separators nor start one.
                    if (measurements[i].isSeparator) {
                        // Last appeared is now a Separator
                        lastAppearedSeparator = i;
                    } else {
                        // Last appeared is normal content
                        lastAppearedSeparator = null;
                    }
                }
            }

            // The -1 check stops a list that has no visible children from indexing -1.
            if (lastAppearedSeparator.HasValue && lastAppearedSeparator.Value != -1) {
                // Remove trailing separator.
                measurements[lastAppearedSeparator.Value].desiredSize = new Size();
            }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            Size layoutSlotSize = constraint;
            bool isHorizontal = this.Orientation == Orientation.Horizontal;
            if (isHorizontal) {
                // The stacking axis is unbounded so that each child reports its natural length
                // along it.
                layoutSlotSize.Width = double.PositiveInfinity;
            } else {
                layoutSlotSize.Height = double.PositiveInfinity;
            }

            // Measure all visible children (including separators).
            var desiredSizes = this.InternalChildren.Cast<UIElement>()
                                        .Select(c =>
                                        {
                                            c.Measure(layoutSlotSize);
                                            return new Measurement
                                            {
                                                desiredSize = c.DesiredSize,
                                                isSeparator = c is Separator,
                                            };
                                        }).ToArray();

            // Merge and remove redundant separators.
            rationalizeSeparators(desiredSizes);

            // Pass results to the base class.
            if (isHorizontal) {
                // The result adds widths along a horizontal stack and takes the tallest height;
                // the vertical case swaps the two.
                return desiredSizes.Aggregate(new Size(0, 0),
                                              (s, m) => new Size(s.Width + m.desiredSize.Width,
                                                                          Math.Max(s.Height, m.desiredSize.Height)));
            } else {
                return desiredSizes.Aggregate(new Size(0, 0),
                                              (s, m) => new Size(Math.Max(s.Width, m.desiredSize.Width),
                                                                          s.Height + m.desiredSize.Height));
            }

        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            var elements = InternalChildren;
            bool isHorizontal = this.Orientation == Orientation.Horizontal;

            // Measure all visible children (including separators).
            var desiredSizes = (from UIElement c in elements
                                select new Measurement
                                {
                                    // DesiredSize is not measured again here, so this marks the
                                    // same separators that the last Measure marked.
                                    desiredSize = c.DesiredSize,
                                    isSeparator = c is Separator,
                                }).ToArray();

            // Merge and remove redundant separators.
            rationalizeSeparators(desiredSizes);

            // Layout children
            double start = 0;
            for (int i = 0; i != elements.Count; ++i) {
                UIElement child = elements[i];
                Size desiredSize = desiredSizes[i].desiredSize;

                Rect childBounds;
                if (isHorizontal) {
                    // A zeroed child gets zero width but still the full cross size, and it takes
                    // no space in the row.
                    childBounds = new Rect(start, 0, desiredSize.Width,
                                       Math.Max(arrangeSize.Height, desiredSize.Height));
                    child.Arrange(childBounds);
                    start = childBounds.Right;
                } else {
                    childBounds = new Rect(0, start, Math.Max(arrangeSize.Width, desiredSize.Width),
                                                 desiredSize.Height);
                    child.Arrange(childBounds);
                    start = childBounds.Bottom;
                }
            }
            // This returns the offered size whatever the total length of the children.
            return arrangeSize;
        }
    }
}
