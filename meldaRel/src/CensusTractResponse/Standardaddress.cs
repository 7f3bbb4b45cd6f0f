namespace CensusTractResponse
{
    /// <summary>
    /// An address split into its parts. Nothing reads the reply, so it keeps no members.
    /// </summary>
    public class Standardaddress
    {
    }
}
