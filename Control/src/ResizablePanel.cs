/*
 * Implements a ContentControl that carries selection and resizability flags plus a resize-area
 * size. Setting the size writes a matching Thickness and GridLength as separate dependency
 * properties that markup can bind to. The ID and canvas position are plain CLR properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace Control.Controls
{
    public class ResizablePanel : ContentControl
    {
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(ResizablePanel), new PropertyMetadata(false));
        public static readonly DependencyProperty IsResizableProperty =
            DependencyProperty.Register("IsResizable", typeof(bool), typeof(ResizablePanel), new PropertyMetadata(true));
        /// <summary>
        /// This callback keeps the derived properties in step however the size is set, including by
        /// style or binding. The default 3.0 fires no callback, so the derived defaults,
        /// Thickness(3) and GridLength(3), are registered to match it. A negative size makes the
        /// GridLength constructor throw.
        /// </summary>
        public static readonly DependencyProperty ResizeAreaSizeProperty =
            DependencyProperty.Register("ResizeAreaSize", typeof(double), typeof(ResizablePanel), new PropertyMetadata(3.0, (d, e) =>
            {
                d.SetValue(ResizeAreaBorderSizeProperty, new Thickness((double)e.NewValue));
                d.SetValue(ResizeGridLengthProperty, new GridLength((double)e.NewValue));
            }));
        public static readonly DependencyProperty ResizeAreaBorderSizeProperty =
            DependencyProperty.Register("ResizeAreaBorderSize", typeof(Thickness), typeof(ResizablePanel), new PropertyMetadata(new Thickness(3)));
        public static readonly DependencyProperty ResizeGridLengthProperty =
            DependencyProperty.Register("ResizeGridLength", typeof(GridLength), typeof(ResizablePanel), new PropertyMetadata(new GridLength(3.0)));

        /// <summary>
        /// These are plain auto-properties. Setting them raises no property change, so bindings to
        /// them do not refresh.
        /// </summary>
        public int ID { get; set; }
        public double LeftInCanvas { get; set; }
        public double TopInCanvas { get; set; }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public bool IsResizable
        {
            get { return (bool)GetValue(IsResizableProperty); }
            set { SetValue(IsResizableProperty, value); }
        }

        /// <summary>
        /// The border thickness and grid length are derived from this size so the resize area stays
        /// uniform, e.g. 3 gives Thickness(3) and GridLength(3), also when markup, a style or a
        /// binding sets it.
        /// </summary>
        public double ResizeAreaSize
        {
            get { return (double)GetValue(ResizeAreaSizeProperty); }
            set
            {
                SetValue(ResizeAreaSizeProperty, value);
                this.SetValue(ResizeAreaBorderSizeProperty, new Thickness(value));
                this.SetValue(ResizeGridLengthProperty, new GridLength(value));
            }
        }

        public Thickness ResizeAreaBorderSize
        {
            get { return (Thickness)GetValue(ResizeAreaBorderSizeProperty); }
            set { SetValue(ResizeAreaBorderSizeProperty, value); }
        }

        public GridLength ResizeGridLength
        {
            get { return (GridLength)GetValue(ResizeGridLengthProperty); }
            set { SetValue(ResizeGridLengthProperty, value); }
        }

        public ResizablePanel()
        {
        }
    }
}
