using Newtonsoft.Json;
using System.IO;

namespace ClientWPF.Base
{
    public static class BasePersistedJson
    {
        /// <summary>
        /// Reads "&lt;type name&gt;.json" beside the exe, or gives a new T when there is none.
        /// </summary>
        public static T LoadJsonObject<T>() where T : new()
        {
            string path = Path.Combine(BaseValues.ExecutablePath, typeof(T).Name + ".json");
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : new T();
        }
    }
}
