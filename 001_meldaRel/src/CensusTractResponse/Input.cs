namespace CensusTractResponse
{
    /// <summary>
    /// The request as the lookup understood it.
    /// </summary>
    public class Input
    {
        public Benchmark benchmark { get; set; }
        public Vintage vintage { get; set; }
        public Standardaddress address { get; set; }
    }
}
