namespace Antelope
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for Throbber.xaml
    /// </summary>
    public partial class Throbber : System.Windows.Controls.Control
    {
        /// <summary>
        /// Initializes a new instance of the Throbber class.
        /// </summary>
        public Throbber()
        {
            // Loads the empty Control declared in Throbber.xaml; its look comes only from a style
            // or template applied elsewhere.
            this.InitializeComponent();
        }
    }
}
