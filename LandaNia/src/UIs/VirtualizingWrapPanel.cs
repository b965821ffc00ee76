/*
 * Measures every child at one fixed cell size, then places child i at column i mod columns and row
 * i div columns, where the column count is how many whole cells fit the width. Measure and arrange
 * work out the column count the same way, so the height MeasureOverride reports matches where
 * ArrangeOverride puts the children.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace LandaNia.UIs
{
    /// <summary>
    /// Lays its children out left to right in cells of ChildWidth by ChildHeight, starting a new
    /// row when the next cell does not fit the width, as the thumbnail list's items panel.
    /// </summary>
    public class VirtualizingWrapPanel : Panel
    {
        /// <summary>
        /// AffectsMeasure makes a new cell size run MeasureOverride again.
        /// </summary>
        public static readonly DependencyProperty ChildWidthProperty =
            DependencyProperty.Register("ChildWidth", typeof(double), typeof(VirtualizingWrapPanel),
                new FrameworkPropertyMetadata(190.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty ChildHeightProperty =
            DependencyProperty.Register("ChildHeight", typeof(double), typeof(VirtualizingWrapPanel),
                new FrameworkPropertyMetadata(150.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public double ChildWidth
        {
            get { return (double)GetValue(ChildWidthProperty); }
            set { SetValue(ChildWidthProperty, value); }
        }

        public double ChildHeight
        {
            get { return (double)GetValue(ChildHeightProperty); }
            set { SetValue(ChildHeightProperty, value); }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            var childSize = new Size(ChildWidth, ChildHeight);
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(childSize);
            }
            int columns = GetColumns(availableSize.Width);
            // Rows round up: 7 children in 3 columns give (7 + 2) / 3 = 3 rows.
            int rows = (InternalChildren.Count + columns - 1) / columns;
            // With unbounded width every child sits in one row, so the desired width is all their
            // cells side by side.
            double width = double.IsInfinity(availableSize.Width) ? columns * ChildWidth : availableSize.Width;
            return new Size(width, rows * ChildHeight);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            int columns = GetColumns(finalSize.Width);
            for (int i = 0; i < InternalChildren.Count; i++)
            {
                // With 4 columns and the default 190 by 150 cell, child 5 lands at (190, 150).
                InternalChildren[i].Arrange(new Rect(i % columns * ChildWidth, i / columns * ChildHeight, ChildWidth, ChildHeight));
            }
            return finalSize;
        }

        private int GetColumns(double width)
        {
            if (double.IsInfinity(width) || ChildWidth <= 0)
            {
                // Never less than one column, so the divisions and modulo above never divide by
                // zero, even with no children.
                return Math.Max(InternalChildren.Count, 1);
            }
            return Math.Max((int)(width / ChildWidth), 1);
        }
    }
}
