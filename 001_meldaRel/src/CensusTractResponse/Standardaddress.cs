namespace CensusTractResponse
{
    /// <summary>
    /// An address split into its parts.
    /// </summary>
    public class Standardaddress
    {
        public string street { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string zip { get; set; }
    }
}
