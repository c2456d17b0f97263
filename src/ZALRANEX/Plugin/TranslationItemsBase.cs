using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace ZALRANEX.Plugin
{
    /// <summary>
    /// Keeps the texts by key and language; the derived classes read them from their sources.
    /// An unknown key gives the key itself as its text.
    /// </summary>
    public abstract class TranslationItemsBase : ITranslationItems
    {
        private readonly Dictionary<string, TranslationItem> _items = new Dictionary<string, TranslationItem>();

        protected ISettings Settings { get; private set; }

        protected TranslationItemsBase(ISettings settings)
        {
            Settings = settings;
        }

        protected TranslationItemsBase(ISettings settings, string file)
            : this(settings)
        {
            Load(file);
        }

        public abstract void Load(string file);
        public abstract void Load(Stream s);

        public ITranslationItem this[string key]
        {
            get
            {
                lock (_items)
                {
                    TranslationItem item;
                    return _items.TryGetValue(key, out item) ? item : new TranslationItem(key);
                }
            }
        }

        /// <summary>
        /// Adds or replaces the text of key in language and returns the key's item.
        /// </summary>
        protected ITranslationItem GetItem(string language, string key, string value)
        {
            lock (_items)
            {
                TranslationItem item;
                if (!_items.TryGetValue(key, out item))
                    _items[key] = item = new TranslationItem(key);
                item.Values[language] = value;
                return item;
            }
        }

        public void Merge(ITranslationItems items)
        {
            var other = items as TranslationItemsBase;
            if (other == null || other == this)
                return;
            lock (other._items)
            {
                foreach (var item in other._items.Values)
                    foreach (var v in item.Values)
                        GetItem(v.Key, item.Key, v.Value);
            }
        }

        private class TranslationItem : ITranslationItem
        {
            public readonly string Key;
            public readonly Dictionary<string, string> Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            public TranslationItem(string key)
            {
                Key = key;
            }

            /// <summary>
            /// The culture's full name first ("it-IT"), then its language ("it"), then English,
            /// then any language the key has.
            /// </summary>
            public string CurrentValue
            {
                get
                {
                    var culture = CultureInfo.CurrentCulture;
                    string s;
                    if (Values.TryGetValue(culture.Name, out s) || Values.TryGetValue(culture.TwoLetterISOLanguageName, out s) || Values.TryGetValue("en", out s))
                        return s;
                    foreach (var v in Values.Values)
                        return v;
                    return Key;
                }
            }
        }
    }
}
