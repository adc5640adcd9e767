/*
 * Holds the check-item configuration file name, read by CheckResultCounter.
 */
namespace Belrovik.UI.Utils
{
    public class ConfigFileNameManager
    {
        public static string m_strChkItemConfigName = "CheckItem.xml";
         public ConfigFileNameManager()
        {
        }
    }
}
