namespace ZALRANEX.Plugin
{
    /// <summary>
    /// A settings object read from a configuration pallet on the server.
    /// </summary>
    public interface IConfigurationPalletObject
    {
    }
}
