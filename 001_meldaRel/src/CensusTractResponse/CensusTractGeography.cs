namespace CensusTractResponse
{
    /// <summary>
    /// The census tract an address lies in; BASENAME is the tract number as written (e.g. 4001.01).
    /// </summary>
    public class CensusTract
    {
        public string GEOID { get; set; }
        public string NAME { get; set; }
        public string BASENAME { get; set; }
        public string STATE { get; set; }
        public string COUNTY { get; set; }
        public string TRACT { get; set; }
    }
}
