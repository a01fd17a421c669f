using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PAClientShared
{
    public partial class SharedSettingManager
    {
        /// <summary>
        /// Cloud name of the circle's settings file (empty ID) or of a topic's.
        /// </summary>
        public static string GetSharedSettingsFileName(string channelIdOrEmpty)
        {
            return channelIdOrEmpty.IsNullEmpty() ? "CircleSettings.json" : string.Format("TopicSettings-{0}.json", channelIdOrEmpty);
        }
    }

    public partial class PaConverters
    {
        public static string GetLocalSysFilePathStatic(string cloudName, string appFolder)
        {
            return Path.Combine(appFolder, cloudName);
        }

        public static string GetTestFileFullPath(string cloudName, string appFolder)
        {
            return Path.Combine(appFolder, "Test", cloudName);
        }
    }

    public partial class FileMapManager
    {
        public static string GetTestFileName(string id)
        {
            return string.Format("TestFile-{0}.json", id);
        }
    }

    public partial class NotificationHubSharedDb
    {
        public static string GetMasterProfileNTFFileName(string masterProfileID)
        {
            return string.Format("NTF-MPF-{0}.json", masterProfileID);
        }
    }

    /// <summary>
    /// A temp file name in the app folder; the file is deleted on Dispose.
    /// </summary>
    public class CircleTempfile : IDisposable
    {
        public string FilePath { get; private set; }

        public CircleTempfile(string appFolder)
        {
            Directory.CreateDirectory(appFolder);
            FilePath = Path.Combine(appFolder, Guid.NewGuid().ToString("N") + ".tmp");
        }

        public void Dispose()
        {
            Paths.SafeDelete(FilePath);
        }
    }

    /// <summary>
    /// Leaves out members whose names start with "t_" (transient values that are never saved).
    /// </summary>
    public class SkipTransientPropertiesContractResolver : DefaultContractResolver
    {
        public static readonly SkipTransientPropertiesContractResolver Instance = new SkipTransientPropertiesContractResolver();

        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            return base.CreateProperties(type, memberSerialization).Where(p => !p.PropertyName.StartsWith("t_")).ToList();
        }
    }

    /// <summary>
    /// Puts back into a new JSON the members of the downloaded JSON that the new one lacks (those a
    /// client's schema does not know), at any depth. Array elements are matched by their primary key.
    /// Listed members (whose content is data, not schema) and names starting with a listed prefix are left as they are.
    /// </summary>
    public class JsonFutureSchemaSupport
    {
        readonly List<string> m_except;
        readonly List<Tuple<string, string>> m_arrayKeys;
        readonly List<string> m_exceptPrefixes;

        public JsonFutureSchemaSupport(List<string> exceptMemberNames, List<Tuple<string, string>> arrayNameArrayPrimaryKeyMemberNames, List<string> exceptPrefixes)
        {
            m_except = exceptMemberNames;
            m_arrayKeys = arrayNameArrayPrimaryKeyMemberNames;
            m_exceptPrefixes = exceptPrefixes;
        }

        public bool RestoreJsonBitsWeDontKnowAbout(string downloadedJson, string newJson, out object merged)
        {
            JObject cur = JObject.Parse(newJson);
            merged = cur;
            return Restore(JObject.Parse(downloadedJson), cur);
        }

        bool Restore(JObject old, JObject cur)
        {
            bool changed = false;
            foreach (JProperty p in old.Properties())
            {
                if (m_except.Contains(p.Name) || m_exceptPrefixes.Any(x => p.Name.StartsWith(x))) continue;
                JToken c = cur[p.Name];
                if (c == null)
                {
                    cur[p.Name] = p.Value.DeepClone();
                    changed = true;
                }
                else if (p.Value is JObject o && c is JObject n)
                {
                    changed |= Restore(o, n);
                }
                else if (p.Value is JArray oa && c is JArray na)
                {
                    string key = m_arrayKeys.Where(t => t.Item1 == p.Name).Select(t => t.Item2).FirstOrDefault();
                    if (key == null) continue;
                    foreach (JObject ne in na.OfType<JObject>())
                    {
                        JObject oe = oa.OfType<JObject>().FirstOrDefault(e => e[key] != null && JToken.DeepEquals(e[key], ne[key]));
                        if (oe != null) changed |= Restore(oe, ne);
                    }
                }
            }
            return changed;
        }
    }
}
