namespace Antelope
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for CaptureScreenWindow.xaml
    /// </summary>
    public partial class CaptureScreenWindow : Window
    {
        public CaptureScreenWindow()
        {
            InitializeComponent();
        }
    }
}
