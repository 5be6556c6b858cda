// Stand-in for the device-locale plugin (Localization.SystemLanguage): the current culture as "ll_CC".
using System.Globalization;

namespace Localization
{
    public static class SystemLanguage
    {
        // Java's Locale.toString() form: "en_US" for en-US, "zh_CN" for zh-Hans-CN, "fr" for a neutral
        // culture, "" for the invariant culture.
        public static string Current()
        {
            string[] parts = CultureInfo.CurrentCulture.Name.Split('-');
            string region = parts.Length > 1 && (parts[parts.Length - 1].Length == 2 || parts[parts.Length - 1].Length == 3)
                ? parts[parts.Length - 1] : null;
            return region == null ? parts[0] : parts[0] + "_" + region;
        }
    }
}
