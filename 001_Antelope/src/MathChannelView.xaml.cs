/*
 * WPF user control; its constructor only builds the visual tree from its markup.
 */
using System.Windows.Controls;

namespace Antelope
{
    public partial class MathChannelView : UserControl
    {
        public MathChannelView()
        {
            InitializeComponent();
        }
    }
}
