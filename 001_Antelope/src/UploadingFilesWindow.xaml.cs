namespace Antelope
{
    using System.ComponentModel;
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

        /// <summary>
        /// Every way of closing ends a running upload before the view model goes.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            UploadingFilesWindowViewModel vm = this.DataContext as UploadingFilesWindowViewModel;
            vm.ExitUploading();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
