namespace CensusTractResponse
{
    /// <summary>
    /// One address the lookup matched, with the areas it lies in.
    /// </summary>
    public class Addressmatch
    {
        public string matchedAddress { get; set; }
        public Coordinates coordinates { get; set; }
        public Tigerline tigerLine { get; set; }
        public Geographies geographies { get; set; }
    }
}
