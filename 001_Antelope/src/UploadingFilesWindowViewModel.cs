/*
 * Drives uploading a logged file from a device into a text file. Initialize must run first: it
 * fills the file list by calling GetFileInfo until it returns null, and it registers the progress
 * callback. Choosing a file sets the target file name and the default record count. Upload runs
 * the device transfer on a background task. Progress and the final result are posted back to the
 * dispatcher captured in the constructor, and UploadDone applies the result. The flags Running,
 * UploadFailed, _uploadAllRecs and _uploadCountInvalid drive the can-execute checks of the Upload,
 * Browse, Abort and Close commands.
 */
namespace Antelope
{
    using System;
    using System.Windows;
    using System.Collections.Generic;
    using Wrapper;
    using System.Windows.Threading;
    using System.Windows.Input;

    /// <summary>
    /// ViewModel for UploadingFilesWindow.
    /// </summary>
    public class UploadingFilesWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Default record count for slow devices. A 1000-record file uploads 256 records by
        /// default, while a 100-record file uploads all 100.
        /// </summary>
        private const uint c_uDefaultSlowUploadCount = 256;
        private readonly Window _appWindow;
        private CWUploadingFiles _uploadingFiles;
        /// <summary>
        /// Folder passed to CWUtilFun.GetLogFileName. CreateFileName may replace it with the folder
        /// of the path it gets back.
        /// </summary>
        private string _browsePath = "";
        private string _fullPathFileName;
        private string _savedFilePath;
        private string _fileSavingText = "File will be saved in:";
        private string _fileSavingTextVisibility;
        private bool _running;
        private bool _uploadFailed;
        private string _savedVisibility;
        /// <summary>
        /// Makes ExitUploading act only once.
        /// </summary>
        private bool _exitUploadingDone;
        /// <summary>
        /// Stays null until Initialize finds at least one file. isValidFileIndex dereferences it,
        /// so it must be set first.
        /// </summary>
        private List<FileInfo> _fileInfos;
        private string _title;
        private int _selectedIndex;
        private int _percentDone;
        private string _progressLabel;
        private ICommand _uploadCommand;
        private ICommand _closeCommand;
        private ICommand _browseCommand;
        private ICommand _abortCommand;
        private Dispatcher _currentDispatcher;
        #region log message texts

        private const string logFileTitle = "Upload Log File";
        private const string logFileProgresLabelCollecting = "Collecting logged data from the device...";
        private const string logFileProgresLabelDone = "Collecting logged data from the device... Done.";
        private const string logFileProgresLabelAbortSaved = "File uploading aborted. Data saved.";
        private const string logFileProgresLabelAbortNotSaved = "File uploading aborted. Data not saved.";
        private const string logFileNoLoggedData = "No logged data is available on the device";

        private const string logUploadingFile = "Uploading File";
        private const string logSavePartialFile = "Save partially uploaded file?";
        private const string logCannotSaveFile = "Cannot save log file";
        private const string logCannotCreateFile = "Cannot create a log file. Use Browse to select a different folder.";
        private const string logSaveFileName = "File will be saved in:";
        private const string logWritingToDefaultFolder = "Cannot write to log file. Log file will be created in the default folder: ";
        private const string logBrowseForFolder = ", or browse for any folder.";
        private const string logErrorWritingDefaultLogFile = "Cannot write to log file log file in the default folder. Uploading not done for this file. ";
        private const string logFolderNotExists1 = "Cannot write log file at this location: ";
        private const string logFolderNotExists2 = "\n\nLog file will be created in the default folder.";

        #endregion

        /// <summary>
        /// When _uploadAllRecs is true, 0 is sent as the record count. Otherwise _uploadCount is
        /// sent, and it is blocked by CanUpload while _uploadCountInvalid is set.
        /// </summary>
        private bool _uploadAllRecs;
        private uint _uploadCount;
        private bool _uploadCountInvalid;

        public UploadingFilesWindowViewModel(Window window, CWUploadingFiles uploadingFiles)
        {
            _appWindow = window;
            _uploadingFiles = uploadingFiles;
            // Takes the dispatcher of the constructing thread. The view model must be built on the
            // UI thread so progress updates and UploadDone run there.
            _currentDispatcher = Dispatcher.CurrentDispatcher;

            UploadFailed = false;
            UploadChanged = true;
            Title = logFileTitle; 
        }
        
        public bool Initialize()   // Initialize view
        {
            Running = false;
            UploadChanged = true;
            ProgressLabel = "";
            _savedVisibility = "Hidden";
            // SelectedIndex sets the same field again for each chosen file.
            UploadAllRecs = !Slow;
            try
            {
                // On a communication failure, the method returns false before the list is built,
                // leaving FileInfos unset.
                _uploadingFiles.Initialize();
            }
            catch (WException)
            {
                MsgBox.Show("Communication error\nCannot reach the device", logUploadingFile,
                        MsgBoxButton.OK, MsgBoxImage.Error);
                return false;
            }
            // Get the list of logged files
            int index = 0;
            List<FileInfo> fileInfoList = new List<FileInfo>();
            // Indices are asked for in order from 0. The first null ends the list, so later
            // indices are never requested.
            WFileInfo fileInfo = _uploadingFiles.GetFileInfo(index);
            while (fileInfo != null)
            {
                FileInfo vmFileInfo = new FileInfo();
                vmFileInfo.Index = fileInfo.index.ToString();
                vmFileInfo.Size = fileInfo.size;
                vmFileInfo.Mode = fileInfo.mode;
                vmFileInfo.HeadName = fileInfo.headName;
                vmFileInfo.HeadSerialNumber = fileInfo.headSerialNumber;
                vmFileInfo.TimeStep = fileInfo.timeStep;
                fileInfoList.Add(vmFileInfo);
                fileInfo = _uploadingFiles.GetFileInfo(++index);
            }
            if (fileInfoList.Count > 0)
            {
                FileInfos = new List<FileInfo>(fileInfoList);
                // The progress callback is registered only when at least one file exists.
                _uploadingFiles.RegisterUploading(OnPecentDoneCallback);
                // Setting the index to 0 runs the SelectedIndex setter, which builds the file name
                // and the default record count for the first file.
                SelectedIndex = 0;
                return true;
            }
            else
            {
                MsgBox.Show(logFileNoLoggedData, AppConsts.applicationCaption,
                        MsgBoxButton.OK, MsgBoxImage.Information);
                return false;
            }
        }
        /// <summary>
        /// Called asynchronously during file uploading to report the percent done.
        /// </summary>
        /// <param name="percentDone"></param>
        public void OnPecentDoneCallback(int percentDone)
        {
            // The callback arrives on the upload thread. BeginInvoke queues TreatPercentDone on
            // the UI thread without waiting, so the change notification for PercentDone is raised
            // there.
            _currentDispatcher.BeginInvoke(new InvokeDelegate(TreatPercentDone), percentDone);
        }
        public void TreatPercentDone(int percentDone)
        {
            PercentDone = percentDone;
        }
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
        }
        public List<FileInfo> FileInfos
        {
            get { return _fileInfos; }
            set
            {
                _fileInfos = value;
                OnPropertyChanged("FileInfos");
            }
        }
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                // An out-of-range index, such as -1 for no selection, is stored and announced, but
                // the file name, progress and counts are left as they were.
                if (isValidFileIndex(_selectedIndex))
                {
                    FullPathFileName = CreateFileName();
                    SavedFilePath = "";
                    ProgressLabel = "";
                    PercentDone = 0;
                    SavedVisibility = "Hidden";
                    FileSavingTextVisibility = "Visible";
                    _uploadCountInvalid = false;
                    // For example, on a slow device a 40-record file gets a count of 40 and a
                    // 3000-record file gets 256. On other devices the whole size is used and
                    // "upload all" is on.
                    if (!Slow)
                    {
                        _uploadAllRecs = true;
                        _uploadCount = _fileInfos[_selectedIndex].Size;
                    }
                    else
                    {
                        _uploadAllRecs = false;
                        _uploadCount = Math.Min(_fileInfos[_selectedIndex].Size, c_uDefaultSlowUploadCount);
                    }
                }
                // The count fields were assigned directly rather than through their setters, so
                // their bindings are refreshed here.
                OnPropertyChanged("SelectedIndex");
                OnPropertyChanged("UploadAllRecs");
                OnPropertyChanged("UploadCountStr");
            }
        }
        public string ShortFullPathFileName
        {
            // Computed on every read, which is why the FullPathFileName setter also raises this
            // property's change.
            get { return MiscFunctions.ShortenPathname(FullPathFileName, 80); }
        }
        public string FullPathFileName
        {
            get { return _fullPathFileName; }
            set
            {
                _fullPathFileName = value;
                OnPropertyChanged("FullPathFileName");
                OnPropertyChanged("ShortFullPathFileName");
            }
        }
        public string SavedFilePath
        {
            get { return _savedFilePath; }
            private set
            {
                _savedFilePath = value;
                OnPropertyChanged("SavedFilePath");
            }
        }
        public string FileSavingText
        {
            get { return _fileSavingText; }
            private set
            {
                _fileSavingText = value;
                OnPropertyChanged("FileSavingText");
            }
        }
        public string FileSavingTextVisibility
        {
            get { return _fileSavingTextVisibility; }
            set 
            { 
                _fileSavingTextVisibility = value;
                OnPropertyChanged("FileSavingTextVisibility");
            }
        }
        public int PercentDone
        {
            get { return _percentDone; }
            set { 
                _percentDone = value;
                OnPropertyChanged("PercentDone");
            }
        }
        public string ProgressLabel
        {
            get { return _progressLabel; }
            set 
            { 
                _progressLabel = value;
                OnPropertyChanged("ProgressLabel");
            }
        }
        /// <summary>
        /// Raises no change event. Commands see the new value through the UploadChanged
        /// notification and the command requery.
        /// </summary>
        public bool Running
        {
            get{ return _running; }
            set 
            {
                _running = value;
            }
        }
        public bool UploadFailed
        {
            get { return _uploadFailed; }
            set
            {
                _uploadFailed = value;
                OnPropertyChanged("UploadFailed");
            }
        }
        /// <summary>
        /// Invoke the property CanUpload. The return value will be determined
        /// in the getter of CanUpload.
        /// </summary>
        public bool UploadChanged
        {
            // Has no backing value. Setting it only tells bindings to re-read CanUpload.
            set
            {
                OnPropertyChanged("CanUpload");
            }
        }
        public string SavedVisibility
        {
            get { return _savedVisibility; }
            set
            {
                _savedVisibility = value;
                OnPropertyChanged("SavedVisibility");
            }
        }
        public ICommand UploadCommand
        {
            get
            {
                if (_uploadCommand == null)
                {
                    _uploadCommand = new RelayCommand(
                        param => this.Upload(),
                        param => this.CanUpload       // canExecute is the property defined below
                    );
                }
                return _uploadCommand;
            }
        }
        public void Upload()
        {
            UploadFile();
        }
        public bool CanUpload
        {
            get
            {
                // For example, on a slow device, entering "abc" as the count sets
                // _uploadCountInvalid with all-records off, so Upload is disabled until
                // all-records is checked or a valid count is typed.
                return !Running && !UploadFailed && isValidFileIndex(_selectedIndex) && (_uploadAllRecs || !_uploadCountInvalid);
            }
        }
        public ICommand CloseCommand
        {
            get
            {
                if (_closeCommand == null)
                {
                    // The execute action does nothing. The command exists only for its can-execute
                    // check, which turns Close off while an upload runs.
                    _closeCommand = new RelayCommand(
                        param => { return; },
                        param => this.CanClose()       // canExecute is the method defined below
                    );
                }
                return _closeCommand;
            }
        }
        /// <summary>
        /// From Close button command.
        /// </summary>
        /// <returns></returns>
        private bool CanClose()
        {
            if (Running) return false;
            return true;
        }
        public ICommand BrowseCommand
        {
            get
            {
                if (_browseCommand == null)
                {
                    _browseCommand = new RelayCommand(
                        param => this.Browse(),
                        param => this.CanBrowse()       // canExecute is the method defined below
                    );
                }
                return _browseCommand;
            }
        }

        /// <summary>
        /// Exceptions from the folder dialog are ignored. The progress and saved-file display are
        /// reset whether or not a new folder was chosen.
        /// </summary>
        public void Browse()
        {
            FileSavingTextVisibility = "Hidden";
            try
            {
                BrowseForLogfileFolder();
            }
            catch (Exception)
            {
            }
            SavedFilePath = "";
            ProgressLabel = "";
            PercentDone = 0;
            SavedVisibility = "Hidden";
            FileSavingTextVisibility = "Visible";
        }
        private bool CanBrowse()
        {
            if (Running || _uploadFailed) return false;
            return true;
        }
        public ICommand AbortCommand
        {
            get
            {
                if (_abortCommand == null)
                {
                    _abortCommand = new RelayCommand(
                        param => this.Abort(),
                        param => this.CanAbort()       // canExecute is the method defined below
                    );
                }
                return _abortCommand;
            }
        }
        /// <summary>
        /// From Abort command (button click).
        /// </summary>
        private void Abort()
        {
            // Only asks the device layer to stop. The state clean-up still happens when the upload
            // task finishes and UploadDone runs.
            if (Running) // Safeguard
            {
                _uploadingFiles.AbortUploading();
            }
        }
        /// <summary>
        /// Called when the window is closed through the standard close button at the top right.
        /// This has to end the uploading process before the viewModel is closed. 
        /// </summary>
        public void ExitUploading()
        {
            // If ExitUploading is triggered twice or more there is no need to repeat the call to AbortUploading
            if (_exitUploadingDone) return;
            // The flag is set before the Running check, so later calls return at once even if
            // nothing was running.
            _exitUploadingDone = true;
            // Exit just like Abort command. But we cannot use a Command here b/c GUI is closed.
            if (Running)
            {
                _uploadingFiles.AbortUploading();
            }
        }

        private bool CanAbort()
        {
            if (!Running) return false;
            return true;
        }
        /// <summary>
        /// Setting the index first rebuilds the file name and resets the record count to that
        /// file's default, replacing any count the user typed.
        /// </summary>
        public void Upload(int index)
        {
            SelectedIndex = index;
            Upload();
        }
        private void UploadFile()
        {
            if (isValidFileIndex(_selectedIndex))
            {
                // A missing folder only triggers a warning. CreateFileName is then asked for a
                // path, and that may move _browsePath to another folder.
                if (!System.IO.Directory.Exists(_browsePath))
                {
                    MsgBoxResult res = MsgBox.Show(logFolderNotExists1 + _browsePath + logFolderNotExists2,
                        logUploadingFile, MsgBoxButton.OK, MsgBoxImage.Warning);
                }
                FullPathFileName = CreateFileName();
                // An empty name means CreateFileName failed and has already shown its error, so
                // nothing is uploaded.
                if (FullPathFileName != "")
                {
                    UploadFile(FullPathFileName);
                }
            }
        }
        private void UploadFile(string filePath)
        {
            // The log format is read on the calling thread before the background task starts.
            bool regularFormat = Settings.AppLogSettings.GetPerApplication().LogFormat == LogPerApplicationSettings.LogFormatOption.CompletePerInterval;
            if (isValidFileIndex(_selectedIndex) && filePath != "")
            {
                // The state is switched to running before the task starts. This disables Upload,
                // Browse and Close and enables Abort while the transfer is in flight.
                Running = true;
                UploadChanged = true;
                PercentDone = 0;
                ProgressLabel = logFileProgresLabelCollecting;
                SavedFilePath = "";
                SavedVisibility = "Hidden";
                FileSavingTextVisibility = "Visible";

                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    EnumLoadFileSuccess record;
                    try
                    {
                        // A count of 0 asks for all records.
                        uint numRecs = _uploadAllRecs ? 0 : _uploadCount;
                        // Runs on a worker thread and reads _selectedIndex, _uploadAllRecs and
                        // _uploadCount at that moment.
                        record = _uploadingFiles.UploadFile(filePath, (uint)_selectedIndex, numRecs, regularFormat);
                        // Directory not found. Use default folder.
                        if (record == EnumLoadFileSuccess.FILE_NAME_IS_INVALID)
                        {
                            string defaultPath = GetFileFolder();
                            MsgBoxResult res = MsgBox.Show(logWritingToDefaultFolder + defaultPath + logBrowseForFolder,
                                logUploadingFile, MsgBoxButton.OK, MsgBoxImage.Warning);
                            // On this path, the message box is shown from the worker thread.
                            // FullPathFileName is set to the folder path, and the result still
                            // goes to UploadDone, which resets _browsePath and rebuilds the name.
                            FullPathFileName = defaultPath;
                        }
                    }
                    catch (WException)
                    {
                        // A communication exception becomes READ_ERROR, so UploadDone always
                        // receives a result and Running is always cleared.
                        record = EnumLoadFileSuccess.READ_ERROR;
                    }
                    // Posts the result back to the UI thread, so UploadDone and the property
                    // changes it raises run there.
                    _currentDispatcher.BeginInvoke(new Action(() =>
                        {
                            UploadDone(record);
                        })
                    );
                });
            }
        }
        /// <summary>
        /// Applies one upload result to the window state. Each branch sets the failure flag, the
        /// labels and visibility. Running is cleared only after the switch, for every result.
        /// </summary>
        private void UploadDone(EnumLoadFileSuccess loadFileSuccess)
        {
            switch (loadFileSuccess)
            {
                case EnumLoadFileSuccess.DONE:
                    UploadFailed = false;
                    UploadChanged = true;
                    ProgressLabel = logFileProgresLabelDone;
                    SavedFilePath = FullPathFileName;
                    FileSavingTextVisibility = "Hidden";
                    SavedVisibility = "Visible";
                    // Asks WPF to re-query the can-execute state of all commands so the buttons
                    // match the final state.
                    CommandManager.InvalidateRequerySuggested();
                    break;
                case EnumLoadFileSuccess.ERROR_WRITING_TO_FILE:
                    // UploadFailed blocks Upload and Browse. Selecting another file does not clear
                    // it; only a later DONE, SAVE_PARTIAL_FILE or FILE_NAME_IS_INVALID result
                    // does.
                    UploadFailed = true;
                    UploadChanged = true;
                    ProgressLabel = String.Empty;
                    FileSavingTextVisibility = "Hidden";
                    FullPathFileName = String.Empty;
                    SavedVisibility = "Hidden";
                    break;
                case EnumLoadFileSuccess.SAVE_PARTIAL_FILE:
                    MsgBoxResult result = MsgBox.Show(logSavePartialFile, logUploadingFile,
                        MsgBoxButton.YesNo, MsgBoxImage.Question);
                    // No deletes the partly written file. Yes keeps it and shows the bar at 100%.
                    // Either way, the state below is reset.
                    if (result == MsgBoxResult.No)
                    {
                        PercentDone = 0;
                        ProgressLabel = logFileProgresLabelAbortNotSaved;
                        _uploadingFiles.RemoveUploadedFile();
                    }
                    else if (result == MsgBoxResult.Yes)
                    {
                        PercentDone = 100;
                        ProgressLabel = logFileProgresLabelAbortSaved;
                        SavedFilePath = FullPathFileName;
                        SavedVisibility = "Visible";
                    }
                    FileSavingTextVisibility = "Hidden";
                    UploadFailed = false;
                    UploadChanged = true;
                    break;
                case EnumLoadFileSuccess.READ_ERROR:
					MsgBox.Show("Communication error\nCannot reach the device", logUploadingFile,
                        MsgBoxButton.OK, MsgBoxImage.Error);
                    UploadFailed = true;
                    UploadChanged = true;
                    ProgressLabel = String.Empty;
                    SavedVisibility = "Hidden";
                    FileSavingTextVisibility = "Hidden";
                    FullPathFileName = String.Empty;
                    break;
                case EnumLoadFileSuccess.FILE_NAME_IS_INVALID:
					MsgBox.Show("Communication error\nCannot reach the device", logUploadingFile,
                        MsgBoxButton.OK, MsgBoxImage.Error);
                    UploadFailed = false;
                    UploadChanged = true;
                    ProgressLabel = String.Empty;
                    SavedVisibility = "Hidden";
                    FileSavingTextVisibility = "Visible";
                    // Clears the chosen folder so CreateFileName starts again from an empty folder
                    // argument.
                    _browsePath = "";
                    FullPathFileName = CreateFileName();
                    CommandManager.InvalidateRequerySuggested();
                    break;
                // Any other result value counts as a failure.
                default:
                    FileSavingTextVisibility = "Hidden";
                    UploadFailed = true;
                    UploadChanged = true;
                    break;
            }
            Running = false;
            UploadChanged = true;
        }
        /// <summary>
        /// Builds the log path from the selected file's head serial number, the ".txt" suffix and
        /// _browsePath. If the returned path lies in another folder, _browsePath follows it. An
        /// empty result keeps _browsePath, shows an error and is returned as "".
        /// </summary>
        private string CreateFileName()
        {
            if (isValidFileIndex(_selectedIndex))
            {
                string final = _browsePath;
                string path = CWUtilFun.GetLogFileName(_fileInfos[_selectedIndex].HeadSerialNumber, ".txt", final);
                string folder = path == "" ? _browsePath : System.IO.Path.GetDirectoryName(path);
                // If path folder does not exist, change _browsePath
                if (folder != _browsePath)
                {
                    _browsePath = folder;
                }
                if (path == "")
                {
                    MsgBox.Show(logCannotCreateFile, logUploadingFile, MsgBoxButton.OK, MsgBoxImage.Error);
                }
                return path;
            }
            return "";
        }
        private string GetFileFolder()
        {
            string path = CWUtilFun.GetLogFilesFolderPath();
            return path;
        }

        private void BrowseForLogfileFolder()
        {
            System.Windows.Forms.FolderBrowserDialog dlg =
                new System.Windows.Forms.FolderBrowserDialog();
            // The dialog starts at the default log folder when no folder has been chosen yet,
            // otherwise at the previous choice.
            if (string.IsNullOrEmpty(_browsePath))
            {
                // Suggest the working file location.
                dlg.SelectedPath = GetFileFolder();
            }
            else
            {
                // Suggest the previous attempt.
                dlg.SelectedPath = _browsePath;
            }

            System.Windows.Forms.DialogResult res = dlg.ShowDialog();
            // If the dialog is cancelled, both the folder and the file name stay unchanged.
            if (res == System.Windows.Forms.DialogResult.OK)
            {
                // Update the file path in GUI
                _browsePath = dlg.SelectedPath;
                FullPathFileName = CreateFileName();
            }
        }
        public bool Slow
        {
            get { return _uploadingFiles.Slow; }
        }
        public bool UploadAllRecs
        {
            get { return _uploadAllRecs; }
            set 
            {
                _uploadAllRecs = value;
                OnPropertyChanged("UploadAllRecs");
            }
        }
        /// <summary>
        /// For example, with a 500-record file, "250" is accepted. "0" and "600" throw "Must be
        /// between 1 and 500", and "-5" fails to parse. Without a valid selection the file size is
        /// 0, so every value is rejected. The invalid flag is set before each throw, and
        /// _uploadCount keeps its previous value.
        /// </summary>
        public string UploadCountStr
        {
            get { return _uploadCount.ToString(); }
            set
            {
                uint value1 = 0;
                uint fileSize = 0;
                bool _ok = false;
                if (isValidFileIndex(_selectedIndex))
                {
                    fileSize = _fileInfos[_selectedIndex].Size;
                }
                _ok = uint.TryParse(value, out value1);
                if (!_ok)
                {
                    _uploadCountInvalid = true;
                    throw new ArgumentException("Must be an unsigned number");
                }
                _ok = value1 >= 1 && value1 <= fileSize;
                if (!_ok)
                {
                    _uploadCountInvalid = true;
                    throw new ArgumentException(String.Format("Must be between 1 and {0}", fileSize));
                }
                _uploadCountInvalid = false;
                _uploadCount = value1;
                OnPropertyChanged("UploadCountStr");
            }
        }
        /// <summary>
        /// Requires _fileInfos to be non-null, so it depends on Initialize having found at least
        /// one file.
        /// </summary>
        private bool isValidFileIndex(int index)
        {
            return (index >= 0 && index < _fileInfos.Count);
        }
        /// <summary>
        /// Gives BeginInvoke a typed delegate so the int argument reaches TreatPercentDone.
        /// </summary>
        public delegate void InvokeDelegate(int percentDone);
    }
}
