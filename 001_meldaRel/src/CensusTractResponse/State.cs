namespace CensusTractResponse
{
    /// <summary>
    /// The state an address lies in.
    /// </summary>
    public class State
    {
        public string GEOID { get; set; }
        public string NAME { get; set; }
        public string BASENAME { get; set; }
        public string STATE { get; set; }
        public string STUSAB { get; set; }
    }
}
