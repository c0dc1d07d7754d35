/*
 * Keeps application settings in a dictionary backed by a registry key under the current user. The
 * constructor seeds a default dump path and then loads each value of the key, so stored values
 * override the default. On load, values are typed as int, bool or the raw object. Reads come from
 * the dictionary alone, and writes go to the registry and the dictionary together.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Linq;
using LinkedService.Mobile;
using SolroLin.Mobile;

namespace SolroLin.Mobile
{
    public class Configuration : global::LinkedService.Mobile.IConfiguration
    {
        private string _RegistryKeyName = "Software\\SolroLin for Windows Mobile";
        private Dictionary<string, object> _cache;


        public Configuration()
        {
            _cache = new Dictionary<string, object>();
            // This is set before LoadCache so that a stored DumpPath overrides it; the constructor
            // does not write this default to the registry.
            _cache["DumpPath"] = ".\\Application Data\\SolroLin for Windows Mobile";
            LoadCache();
        }       

        private string GetValueFromRegistry(string tag)
        {
            string result = String.Empty;

            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(_RegistryKeyName);
                if (null != key)
                    result = (string)key.GetValue(tag);
            }
            catch
            {
            }

            return result;
        }

        private object SetValueInRegistry(string tag, object value)
        {
         
            try
            {
                RegistryKey key = Registry.CurrentUser.CreateSubKey(_RegistryKeyName);
                if (null != key)
                {
                    key.SetValue(tag, value);
                    key.Close();
                }
            }
            catch { }            

            // A null value is cached as an empty string, so GetItem does not find null. The cache
            // is updated even when the registry write failed, because the catch swallows the
            // error.
            if (value == null) return string.Empty;
            return value;
        }

        #region IConfiguration Members
     
        private void LoadCache()
        {
            // CreateSubKey makes the key when it is absent, so a first run loads nothing and keeps
            // only the default.
            RegistryKey key = Registry.CurrentUser.CreateSubKey(_RegistryKeyName);
            if (null != key)
            {
                string[] valueNames = key.GetValueNames();

                foreach (string valueName in valueNames)
                { 
                    var value= key.GetValue(valueName);
                    int intOutValue = 0;

                    // Text such as "50" becomes the int 50, and "True" or "False" becomes a bool,
                    // so GetItem<int> and GetItem<bool> can cast values that were stored as text.
                    if (value.ToString().TryParse(out intOutValue))
                    {
                        _cache[valueName] =  intOutValue;
                    }
                    else if ((value.ToString().CompareTo("True") == 0) ||
                              (value.ToString().CompareTo("False") == 0))
                    {
                        _cache[valueName] = ("True".CompareTo(value.ToString()) == 0) ? true : false;
                    }
                    else
                    {
                        _cache[valueName] = value;
                    }
                }                
                key.Close();
            }
        }

        public string[] ContainedItems
        {
            get { return _cache.Keys.ToArray(); }
        }

        /// <summary>
        /// An absent name is stored with the default, both in the cache and the registry, then
        /// returned; a string is read back as text, else the cast throws if the cached type differs
        /// from T.
        /// </summary>
        public T GetItem<T>(string name, T def)
        {
            if (!_cache.ContainsKey(name))
                SetItem(name, def);

            // Text of digits alone is loaded as an int, so a string is read back through ToString.
            if (typeof(T) == typeof(string))
                return (T)(object)_cache[name].ToString();
            return (T)_cache[name];
        }

        public T GetItem<T>(string name)
        {
            return GetItem(name, default(T));
        }

        public void SetItem<T>(string name, T item)
        {
            _cache[name] = SetValueInRegistry(name, item);
        }

        #endregion
    }
}
