/*
 * Signals a change in Internet connection state, passing the new state as a bool.
 */
namespace telviRo.Framework.Services
{
    public delegate void InternetConnectionStatusEventHandler(object sender, bool isConnectionAlive);
}
