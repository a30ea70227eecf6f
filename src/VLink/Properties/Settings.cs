/*
 * Keeps two user-scoped strings, the company name and the licence code, in the .NET settings store
 * through one shared instance. Each property reads and writes the base indexer under its own name,
 * with an empty default.
 */
namespace VLink.Properties
{
    /// <summary>
    /// User settings of the registration (Register form): company name and licence code.
    /// </summary>
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that access from several threads is serialised.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string Company
        {
            get { return (string)this["Company"]; }
            set { this["Company"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string LicenseStr
        {
            get { return (string)this["LicenseStr"]; }
            set { this["LicenseStr"] = value; }
        }
    }
}
