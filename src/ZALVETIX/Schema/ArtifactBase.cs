namespace ZALVETIX.Schema
{
    /// <summary>
    /// Base of the documents (pallets and units) the Author edits.
    /// </summary>
    public class ArtifactBase
    {
    }
}
