/*
 * Shows a captured screen image loaded from a file path and records which output the user picks.
 * The caller passes in a settings object holding the image path. Each of the two commands only
 * writes its option into that same object, so the creator, which keeps the reference, sees the
 * choice.
 */
namespace Antelope
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;

    public class CaptureScreenSettings
    {
        public string filePath;
        public CaptureOption option;
    }

    public class CaptureScreenWindowViewModel : ViewModelBase
    {
        private CaptureScreenSettings _settings;
        private BitmapImage _picture;
        private ICommand _saveToImageCommand;
        private ICommand _printCommand;
        private bool _useDefaultPrinter = true;
        
        /// <summary>
        /// With CacheOption set to OnLoad, the whole image is decoded into memory at EndInit. After
        /// that, the bitmap does not depend on the source file.
        /// </summary>
        public System.Windows.Media.ImageSource BitmapFromUri(Uri source)
        {
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource = source;
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.EndInit();
            return bitmap;
        }
        public BitmapImage ScreenImage { get { return _picture; } }
        public ICommand SaveToImageCommand { get { return _saveToImageCommand; } }
        public ICommand PrintCommand { get { return _printCommand; } }
        public bool UseDefaultPrinter 
        { 
            get { return _useDefaultPrinter; }
            set
            {
                _useDefaultPrinter = value;
                OnPropertyChanged("UseDefaultPrinter");
            }
        }
        public CaptureScreenWindowViewModel(CaptureScreenSettings settings)
        {
            _settings = settings;
            // If the path is not a valid URI or the image fails to load, the exception is ignored
            // and ScreenImage stays null.
            try
            {
                _picture = (BitmapImage)BitmapFromUri(new Uri(_settings.filePath));
            }
            catch { }
            // Neither command has a can-execute predicate, and neither closes the window; they
            // only overwrite settings.option, so the last click wins.
            _saveToImageCommand = new RelayCommand(param =>
            {
                _settings.option = CaptureOption.SaveToImage;
            });
            _printCommand = new RelayCommand(param =>
            {
                _settings.option = CaptureOption.Print;
            });
        }
    } // Class
} // Namespace
