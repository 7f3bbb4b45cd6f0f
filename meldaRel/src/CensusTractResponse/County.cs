namespace CensusTractResponse
{
    /// <summary>
    /// The county an address lies in. Nothing reads the reply, so it keeps no members.
    /// </summary>
    public class County
    {
    }
}
