using System;

namespace ZALVETIX.Author.Plugin
{
    /// <summary>
    /// A part of the Author's plug-in frame, known by its name.
    /// </summary>
    public interface IPlugin
    {
        String Name { get; }
    }
}
