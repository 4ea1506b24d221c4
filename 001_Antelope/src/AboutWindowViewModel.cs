/*
 * Supplies the About window's bindable text and link actions. Everything except the name/version
 * and driver strings comes from the application's config settings. The site address and the two
 * mail addresses are read once, when the view model is created. OpenLinkCommand takes a numeric
 * link id from the view and opens the matching target.
 */
namespace Antelope
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Configuration;
    using System.Diagnostics;
    using Wrapper;
    
    /// <summary>
    /// Carries the two caller-supplied strings the About window shows; the view model reads them on
    /// every property get rather than copying them.
    /// </summary>
    internal class AboutDialogInfo
    {
        public string NameAndVersion { get; set; }
        public string Drivers { get; set; }
    }

    internal class AboutWindowViewModel : ViewModelBase
    {
        private AboutDialogInfo _info;
        private ICommand _openLinkCommand;
        /// <summary>
        /// These four values are read from app settings once, when the view model is constructed.
        /// OpenLink and the getters below return these stored copies, not fresh reads.
        /// </summary>
        private string _siteAddress = ConfigurationManager.AppSettings[AppConfigKeys.Keys.siteAdress];
        private string _firstMailLabel = ConfigurationManager.AppSettings[AppConfigKeys.Keys.firstMailLabel];
        private string _firstMail = ConfigurationManager.AppSettings[AppConfigKeys.Keys.firstMail];
        private string _secondMail = ConfigurationManager.AppSettings[AppConfigKeys.Keys.secondMail];

        public AboutWindowViewModel(AboutDialogInfo info)
        {
            _info = info;
            // The command has no can-execute predicate, so it is always enabled. The bound
            // parameter is passed straight to OpenLink.
            _openLinkCommand = new RelayCommand(
                    param => this.OpenLink(param), null);
        }

        public string AppNameAndVersion { get { return _info.NameAndVersion; } }
        public string AboutImagePath { get { return ConfigurationManager.AppSettings[AppConfigKeys.Keys.aboutImagePath]; } }
        public string DriversInfo { get { return _info.Drivers; } }
        public ICommand OpenLinkCommand { get { return _openLinkCommand; } }

        /// <summary>
        /// Maps link id 1 to the site address, 2 to the first mail address and 3 to the second,
        /// prefixing "mailto:" for the mail ones. Any other id does nothing. Any exception from
        /// converting the id or launching the target is swallowed, so a failed click has no visible
        /// effect.
        /// </summary>
        private void OpenLink(object linkId)
        {
            try
            {
                const string mailto = "mailto:";
                // Convert.ToInt32 accepts the parameter as a boxed number or a numeric string, so
                // both "2" and 2 select the first mail address.
                int id = Convert.ToInt32(linkId);
                if (id == 1)
                {
                    Process.Start(_siteAddress);
                }
                else if (id == 2)
                {
                    Process.Start(mailto + _firstMail);
                }
                else if (id == 3)
                {
                    Process.Start(mailto + _secondMail);
                }
            }
            catch { }
        }
        public string SiteAddress
        {
            get { return _siteAddress; }
        }
        public string FirstMailLabel
        {
            get { return _firstMailLabel; }
        }
        public string FirstMail
        {
            get { return _firstMail; }
        }
        /// <summary>
        /// Lets the view hide the second contact line when its setting is null or empty.
        /// </summary>
        public bool HasSecondMail
        {
            get 
            { 
                return !string.IsNullOrEmpty(_secondMail); 
            }
        }
        public string SecondMail
        {
            get { return _secondMail; }
        }
        public string About
        {
            get 
            {
                string label =
                    "About " + ConfigurationManager.AppSettings[AppConfigKeys.Keys.applicationName];
                return label;
            }
        }
        public string Copyright
        {
            get { return ConfigurationManager.AppSettings[AppConfigKeys.Keys.copyright]; }
        }
    }
}
