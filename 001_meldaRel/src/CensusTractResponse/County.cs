namespace CensusTractResponse
{
    /// <summary>
    /// The county an address lies in.
    /// </summary>
    public class County
    {
        public string GEOID { get; set; }
        public string NAME { get; set; }
        public string BASENAME { get; set; }
        public string STATE { get; set; }
        public string COUNTY { get; set; }
    }
}
