/*
 * Loads and saves one circle's SettingsModel as indented JSON, one file per circle ID.
 * SetCurrentHost must come first: it switches the ID and reloads, discarding any unsaved changes
 * in memory.
 */
using ClientWPF.Models;
using Newtonsoft.Json;
using PAClientShared;
using System.IO;

namespace ClientWPF.DataStore
{
    /// <summary>
    /// The notification settings of the current circle, kept in the AppSpace folder.
    /// </summary>
    public class SettingsDataStore
    {
        private string _appID;

        public SettingsModel SettingsModel { get; private set; } = new SettingsModel();

        /// <summary>
        /// Concatenating a null _appID adds nothing, so before SetCurrentHost the name carries no
        /// circle ID.
        /// </summary>
        private string FileName => Path.Combine(PrivAppConfig.BaseFolder, "AppSpace", "Settings" + _appID + ".json");

        public void SetCurrentHost(PrivAppHost host)
        {
            _appID = host.AppID;
            LoadDataStore();
        }

        public void LoadDataStore()
        {
            // A missing file gives default settings; only SaveDataStore writes the file.
            SettingsModel = System.IO.File.Exists(FileName) ? JsonConvert.DeserializeObject<SettingsModel>(System.IO.File.ReadAllText(FileName)) : new SettingsModel();
        }

        public void SaveDataStore()
        {
            Paths.EnsureFolderExistsForFile(FileName);
            System.IO.File.WriteAllText(FileName, JsonConvert.SerializeObject(SettingsModel, Formatting.Indented));
        }
    }
}
