using System.Windows.Forms;

namespace DebugTerminal
{
    /// <summary>
    /// A short description of the terminal: sending commands, scripts and the local '@' words.
    /// </summary>
    public partial class frmHelp : Form
    {
        public frmHelp()
        {
            InitializeComponent();
        }
    }
}
