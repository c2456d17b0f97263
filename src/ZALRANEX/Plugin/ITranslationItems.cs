using System.IO;

namespace ZALRANEX.Plugin
{
    /// <summary>
    /// One translated text, in every language loaded for its key.
    /// </summary>
    public interface ITranslationItem
    {
        /// <summary>
        /// The text in the current culture's language.
        /// </summary>
        string CurrentValue { get; }
    }

    /// <summary>
    /// The translation table: T["KEY"].CurrentValue.
    /// </summary>
    public interface ITranslationItems
    {
        ITranslationItem this[string key] { get; }
        void Load(string file);
        void Load(Stream s);
        void Merge(ITranslationItems items);
    }
}
