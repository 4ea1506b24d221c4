using System.Windows.Controls;

namespace Antelope
{
    /// <summary>
    /// The page of the heads open in a main window.
    /// </summary>
    public partial class LiveChannelWindowView : UserControl
    {
        public LiveChannelWindowView()
        {
            InitializeComponent();
        }
    }
}
