/*
 * Plain data classes with public get/set properties and no logic, nested to hold the response of
 * an address lookup: Response carries the submitted address parts, the available and selected
 * benchmarks and vintages, and a Result with the input and its address matches.
 */
namespace CensusTractResponse
{
    #region Basic Classes
    public class Response
    {
        public string zip { get; set; }
        /// <summary>
        /// Holds the echoed input and the array of address matches; it stays null until something
        /// assigns it.
        /// </summary>
        public Result result { get; set; }
        public Benchmark1[] benchmarks { get; set; }
        public Vintage1[] vintages { get; set; }
        public string street { get; set; }
        public string state { get; set; }
        public Standardaddress standardAddress { get; set; }
        /// <summary>
        /// The selected vintage and benchmark are plain strings, separate from the arrays, so
        /// matching them to an entry is left to the caller.
        /// </summary>
        public string selectedVintage { get; set; }
        public string selectedBenchmark { get; set; }
        public string city { get; set; }
    }

    public class Result
    {
        public Input input { get; set; }
        public Addressmatch[] addressMatches { get; set; }
    }

    public class Benchmark
    {
        public bool isDefault { get; set; }
        public string benchmarkName { get; set; }
        public string benchmarkDescription { get; set; }
        public string id { get; set; }
    }

    public class Vintage
    {
        public bool isDefault { get; set; }
        public string vintageName { get; set; }
        public string vintageDescription { get; set; }
        public string id { get; set; }
    }

    public class Geographies
    {
        public County[] Counties { get; set; }
        public CensusTract[] CensusTracts { get; set; }
        /// <summary>
        /// A C# identifier cannot start with a digit, so this property carries a leading
        /// underscore, the same as its type name.
        /// </summary>
        public _2010CensusBlocks[] _2010CensusBlocks { get; set; }
        public State[] States { get; set; }
    }

    public class Coordinates
    {
        /// <summary>
        /// Single precision keeps about seven significant digits, so a longitude such as
        /// -123.456789 is held only to about four decimal places.
        /// </summary>
        public float x { get; set; }
        public float y { get; set; }
    }

    public class Tigerline
    {
        public string tigerLineId { get; set; }
        public string side { get; set; }
    }

    /// <summary>
    /// Has the same members as Benchmark; the benchmarks array in Response is typed with this
    /// class.
    /// </summary>
    public class Benchmark1
    {
        /// <summary>
        /// A bool that is never assigned keeps its default of false.
        /// </summary>
        public bool isDefault { get; set; }
        public string benchmarkName { get; set; }
        public string benchmarkDescription { get; set; }
        public string id { get; set; }
    }

    /// <summary>
    /// Has the same members as Vintage; the vintages array in Response is typed with this class.
    /// </summary>
    public class Vintage1
    {
        public bool isDefault { get; set; }
        public string vintageName { get; set; }
        public string vintageDescription { get; set; }
        public string id { get; set; }
    }


#endregion

}
