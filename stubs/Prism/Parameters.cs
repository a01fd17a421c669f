// Stand-in for Prism's parameter collections (Prism.Common, Prism.Navigation, NavigationParameters, DialogParameters).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Prism.Common
{
    public interface IParameters
    {
        void Add(string key, object value);
        bool ContainsKey(string key);
        T GetValue<T>(string key);
        bool TryGetValue<T>(string key, out T value);
    }

    public abstract class ParametersBase : IParameters, IEnumerable<KeyValuePair<string, object>>
    {
        private readonly Dictionary<string, object> _entries = new Dictionary<string, object>();

        public void Add(string key, object value) => _entries[key] = value;
        public bool ContainsKey(string key) => _entries.ContainsKey(key);
        public T GetValue<T>(string key) => TryGetValue(key, out T value) ? value : default;

        public bool TryGetValue<T>(string key, out T value)
        {
            var found = _entries.TryGetValue(key, out var v);
            value = !found ? default : v is T t ? t : (T)Convert.ChangeType(v, typeof(T));
            return found;
        }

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
