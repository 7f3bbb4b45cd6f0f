namespace CensusTractResponse
{
    /// <summary>
    /// One address the lookup matched. Nothing reads the reply, so it keeps no members.
    /// </summary>
    public class Addressmatch
    {
    }
}
