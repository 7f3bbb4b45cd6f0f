namespace CensusTractResponse
{
    /// <summary>
    /// The 2010 census block an address lies in. Nothing reads the reply, so it keeps no members.
    /// </summary>
    public class _2010CensusBlocks
    {
    }
}
