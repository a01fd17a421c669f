// Stand-in for Prism's parameter collections (Prism.Common, Prism.Navigation, NavigationParameters, DialogParameters).
using System.Collections;
using System.Collections.Generic;

namespace Prism.Common
{
    public interface IParameters
    {
        void Add(string key, object value);
        bool ContainsKey(string key);
        T GetValue<T>(string key);
    }

    public abstract class ParametersBase : IParameters, IEnumerable<KeyValuePair<string, object>>
    {
        private readonly Dictionary<string, object> _entries = new Dictionary<string, object>();

        /// <summary>
        /// A repeated key replaces its value here. Prism's parameters keep every value added, and
        /// GetValue gives the first of them.
        /// </summary>
        public void Add(string key, object value) => _entries[key] = value;
        public bool ContainsKey(string key) => _entries.ContainsKey(key);
        public T GetValue<T>(string key) => _entries.TryGetValue(key, out var v) ? (T)v : default;

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Prism.Navigation
{
    public interface INavigationParameters : Common.IParameters { }
}

namespace Prism.Regions
{
    public class NavigationParameters : Common.ParametersBase, Navigation.INavigationParameters { }
}

namespace Prism.Services.Dialogs
{
    public interface IDialogParameters : Common.IParameters { }
    public class DialogParameters : Common.ParametersBase, IDialogParameters { }
}
