namespace CensusTractResponse
{
    /// <summary>
    /// The request as the lookup understood it. Nothing reads the reply, so it keeps no members.
    /// </summary>
    public class Input
    {
    }
}
