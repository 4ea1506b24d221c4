/*
 * WPF user control whose code-behind only loads the layout defined in its markup.
 */
using System.Windows.Controls;

namespace Antelope
{
    public partial class LargeNumericView : UserControl
    {
        public LargeNumericView()
        {
            InitializeComponent();
        }
    }
}
