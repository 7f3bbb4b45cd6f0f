namespace telviRo.Domain
{
    /// <summary>
    /// The ways the support desk may contact the user, by the id stored with the ticket.
    /// </summary>
    public enum PreferedContactOptions
    {
        Any,
        Email,
        Phone
    }
}
