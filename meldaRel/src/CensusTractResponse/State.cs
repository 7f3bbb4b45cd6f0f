namespace CensusTractResponse
{
    /// <summary>
    /// The state an address lies in. Nothing reads the reply, so it keeps no members.
    /// </summary>
    public class State
    {
    }
}
