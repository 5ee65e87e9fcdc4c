// Stand-in for PCLAppConfig (not served by any registry): only the members the project calls.
using System.Collections.Generic;

namespace PCLAppConfig.Infrastructure
{
    public class Setting
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// The settings in file order; the string indexer gives null for a missing key.
    /// </summary>
    public class NameValueCollection<T> : List<T> where T : Setting
    {
        public string this[string key] => Find(s => s.Key == key)?.Value;
    }
}
