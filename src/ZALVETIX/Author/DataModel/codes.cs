namespace ZALVETIX.Author.DataModel
{
    /// <summary>
    /// Translation keys of the data-model messages, named with nameof.
    /// </summary>
    public enum codes
    {
        OI_WAS_NOT_UPDATED
    }
}
