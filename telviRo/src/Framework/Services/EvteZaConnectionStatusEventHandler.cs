namespace telviRo.Framework.Services
{
    /// <summary>
    /// isConnectionAlive carries the new state: true when the EvteZa connection is up.
    /// </summary>
    public delegate void EvteZaConnectionStatusEventHandler(object sender, bool isConnectionAlive);
}
