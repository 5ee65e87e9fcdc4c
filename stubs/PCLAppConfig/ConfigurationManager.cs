// Stand-in for PCLAppConfig (not served by any registry): only the members the project calls.
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PCLAppConfig.Infrastructure;

namespace PCLAppConfig
{
    public static class ConfigurationManager
    {
        public static NameValueCollection<Setting> AppSettings { get; private set; } = new NameValueCollection<Setting>();

        /// <summary>
        /// Reads every &lt;add key=".." value=".."/&gt; under &lt;appSettings&gt;.
        /// </summary>
        public static void Initialise(Stream configStream)
        {
            var settings = new NameValueCollection<Setting>();
            var appSettings = XDocument.Load(configStream).Descendants("appSettings").Elements("add");
            settings.AddRange(appSettings.Select(a => new Setting { Key = (string)a.Attribute("key"), Value = (string)a.Attribute("value") }));
            AppSettings = settings;
        }
    }
}
