namespace LandaNia.Core.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    public partial class CommonTooltip :UserControl
    {
        /// <summary>
        /// The is tooltip closed property
        /// </summary>
        public static readonly DependencyProperty IsTooltipClosedProperty =
            DependencyProperty.Register("IsTooltipClosed", typeof(bool), typeof(CommonTooltip), new PropertyMetadata(true));

        /// <summary>
        /// The is tooltip opened property
        /// </summary>
        public static readonly DependencyProperty IsTooltipOpenedProperty =
            DependencyProperty.Register("IsTooltipOpened", typeof(bool), typeof(CommonTooltip), new PropertyMetadata(false));

        /// <summary>
        /// The display tooltip property
        /// </summary>
        public static readonly DependencyProperty DisplayTooltipProperty =
            DependencyProperty.Register("DisplayTooltip", typeof(string), typeof(CommonTooltip), new PropertyMetadata(null));

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonTooltip" /> class.
        /// </summary>
        public CommonTooltip()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is tooltip closed].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is tooltip closed]; otherwise, <c>false</c>.
        /// </value>
        public bool IsTooltipClosed
        {
            get => (bool)this.GetValue(IsTooltipClosedProperty);

            set => this.SetValue(IsTooltipClosedProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is tooltip opened].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is tooltip opened]; otherwise, <c>false</c>.
        /// </value>
        public bool IsTooltipOpened
        {
            get => (bool)this.GetValue(IsTooltipOpenedProperty);

            set => this.SetValue(IsTooltipOpenedProperty, value);
        }

        /// <summary>
        /// Gets or sets the display tooltip.
        /// </summary>
        /// <value>
        /// The display tooltip.
        /// </value>
        public string DisplayTooltip
        {
            get => (string)this.GetValue(DisplayTooltipProperty);

            set => this.SetValue(DisplayTooltipProperty, value); 
        }


        /// <summary>
        /// Called when [display tooltip].
        /// </summary>
        public void OnDisplayTooltip()
        {
            // Resets to the closed state with zero height first, so a call made while a hint is
            // still showing restarts it from the beginning.
            this.Init();

            // Both flags stay false during the fade-in: the hint is neither fully closed nor fully
            // opened yet.
            this.IsTooltipClosed = false;
            this.IsTooltipOpened = false;

            // Height stays 0 during the 0.2 s fade-in and only becomes 35 once it completes.
            if (this.Resources["open"] is Storyboard open)
            {
                open.Begin(this);
            }

            // Stops any fade-out still running from an earlier hint, so it cannot collapse the new
            // one.
            if (this.Resources["close"] is Storyboard close)
            {
                close.Stop(this);
            }
        }

        /// <summary>
        /// Handles the Completed event of the OpenDoubleAnimation control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OpenDoubleAnimation_Completed(object sender, EventArgs e)
        {
            // The close storyboard waits 2 s (BeginTime) and then fades out over 0.2 s, so a hint
            // is visible for about 2.4 s in total.
            this.Height = 35;

            this.IsTooltipClosed = false;
            this.IsTooltipOpened = true;

            // Begun controllable, so the Stop in OnDisplayTooltip can end it.
            if (this.Resources["close"] is Storyboard close)
            {
                close.Begin(this, true);
            }
        }

        /// <summary>
        /// Handles the Completed event of the CloseDoubleAnimation control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CloseDoubleAnimation_Completed(object sender, EventArgs e)
        {
            // Zero height means the hidden hint takes up no layout space.
            this.Height = 0;

            this.IsTooltipClosed = true;
            this.IsTooltipOpened = false;
        }

        /// <summary>
        /// Inits this instance.
        /// </summary>
        public void Init()
        {
            this.IsTooltipClosed = true;
            this.IsTooltipOpened = false;

            this.Height = 0;
        }
    }
}
