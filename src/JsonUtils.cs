using UnityEngine;

namespace Rooster
{
    /// <summary>
    /// Reads JSON data
    /// </summary>
    public static class JsonUtils
    {
        /// <summary>
        /// Parses the text file of that name in Resources
        /// </summary>
        public static T ParserDataFromTxtFile<T>(string name)
        {
            return JsonUtility.FromJson<T>(Resources.Load<TextAsset>(name).text);
        }
    }
}
