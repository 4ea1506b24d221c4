using System.Configuration;
using System.Linq;

namespace Antelope
{
    /// <summary>
    /// Names of the keys that the application configuration file must hold.
    /// </summary>
    public static class AppConfigKeys
    {
        public static class Keys
        {
            public const string companyName = "companyName";
            public const string applicationName = "applicationName";
            public const string siteAdress = "siteAdress";
            public const string firstMailLabel = "firstMailLabel";
            public const string firstMail = "firstMail";
            public const string secondMail = "secondMail";
            public const string aboutImagePath = "aboutImagePath";
            public const string copyright = "copyright";
        }

        /// <summary>
        /// True when every key of Keys is in the configuration file; an empty value counts as
        /// present.
        /// </summary>
        public static bool Validate()
        {
            return typeof(Keys).GetFields().All(key => ConfigurationManager.AppSettings[(string)key.GetValue(null)] != null);
        }
    }
}
