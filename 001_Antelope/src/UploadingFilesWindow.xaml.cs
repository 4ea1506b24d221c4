namespace Antelope
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for UploadingFilesWindow.xaml
    /// </summary>
    public partial class UploadingFilesWindow : Window
    {
        public UploadingFilesWindow()
        {
            InitializeComponent();
        }
    }
}
