namespace CensusTractResponse
{
    /// <summary>
    /// The 2010 census block an address lies in.
    /// </summary>
    public class _2010CensusBlocks
    {
        public string GEOID { get; set; }
        public string NAME { get; set; }
        public string BASENAME { get; set; }
        public string STATE { get; set; }
        public string COUNTY { get; set; }
        public string TRACT { get; set; }
        public string BLOCK { get; set; }
    }
}
