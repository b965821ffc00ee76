namespace LandaNia.Core.Controls
{
    using System.Collections;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// DropDownButton class
    /// </summary>
    public partial class DropDownButton : UserControl
    {
        /// <summary>
        /// The icon width property
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty =
            DependencyProperty.Register("IconWidth", typeof(double), typeof(DropDownButton), new PropertyMetadata(35.0));

        /// <summary>
        /// The icon height property
        /// </summary>
        public static readonly DependencyProperty IconHeightProperty =
            DependencyProperty.Register("IconHeight", typeof(double), typeof(DropDownButton), new PropertyMetadata(35.0));

        /// <summary>
        /// The svg icon resource property
        /// </summary>
        public static readonly DependencyProperty SvgIconResourceProperty =
           DependencyProperty.Register("SvgIconResource", typeof(string), typeof(DropDownButton), new PropertyMetadata(null));

        /// <summary>
        /// The items source property
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
          DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(DropDownButton), new PropertyMetadata(null));

        /// <summary>
        /// The selected item property
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
          DependencyProperty.Register("SelectedItem", typeof(object), typeof(DropDownButton), new PropertyMetadata(null));

        /// <summary>
        /// The is drop down open property
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty =
            DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(DropDownButton), new PropertyMetadata(false));

        #region Public Property

        /// <summary>
        /// Gets or sets the width of the icon.
        /// </summary>
        /// <value>
        /// The width of the icon.
        /// </value>
        public double IconWidth
        {
            // Defaults to 35.0 device-independent units, as does IconHeight.
            get => (double)this.GetValue(IconWidthProperty);

            set => this.SetValue(IconWidthProperty, value);
        }

        /// <summary>
        /// Gets or sets the height of the icon.
        /// </summary>
        /// <value>
        /// The height of the icon.
        /// </value>
        public double IconHeight
        {
            get => (double)this.GetValue(IconHeightProperty);

            set => this.SetValue(IconHeightProperty, value);
        }

        /// <summary>
        /// Gets or sets the item source.
        /// </summary>
        /// <value>
        /// The item source.
        /// </value>
        public IEnumerable ItemsSource
        {
            // Passed straight to the inner combo box. While it is null or empty,
            // AddSvgIconResource does nothing.
            get => (IEnumerable)this.GetValue(ItemsSourceProperty);

            set => this.SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// Gets or sets the svg icon resource.
        /// </summary>
        /// <value>
        /// The svg icon resource.
        /// </value>
        public string SvgIconResource
        {
            get => (string)this.GetValue(SvgIconResourceProperty);

            set => this.SetValue(SvgIconResourceProperty, value);
        }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>
        /// The selected item.
        /// </value>
        public object SelectedItem
        {
            // Bound two-way to the inner combo box, so a pick there updates this property and
            // setting it selects the matching item.
            get => this.GetValue(SelectedItemProperty);

            set => this.SetValue(SelectedItemProperty, value);
        }

        /// <summary>
        /// Gets a value indicating whether this instance is drop down open.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is drop down open; otherwise, <c>false</c>.
        /// </value>
        public bool IsDropDownOpen => (bool)this.GetValue(IsDropDownOpenProperty);

        #endregion // Public Properties
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DropDownButton" /> class.
        /// </summary>
        public DropDownButton()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Merges icon resources into the combo box so its items can resolve their icon keys. Call
        /// this after the items are filled: with null input or an empty list it returns without
        /// merging. Each call appends another dictionary and never replaces an earlier one.
        /// </summary>
        public void AddSvgIconResource(ResourceDictionary resource)
        {
            if (resource == null)
            {
                return;
            }

            if (this.cbo == null)
            {
                return;
            }

            if (this.cbo.Items == null)
            {
                return;
            }

            // An empty list is skipped rather than merged now, so a call made too early has to be
            // repeated.
            if (this.cbo.Items.Count == 0)
            {
                return;
            }

            // When keys clash, WPF takes the value from the dictionary added last.
            this.cbo.Resources.MergedDictionaries.Add(resource);
        }
        #endregion // Constructor



    }
}
