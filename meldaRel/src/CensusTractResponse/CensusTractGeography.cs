namespace CensusTractResponse
{
    /// <summary>
    /// The census tract an address lies in. Nothing reads the reply, so it keeps no members.
    /// </summary>
    public class CensusTract
    {
    }
}
