using telviRo.Domain;

namespace telviRo.Application.Services.Interfaces
{
    /// <summary>
    /// Checks a user's password at login.
    /// </summary>
    public interface IAuthenticationService
    {
        /// <summary>
        /// True when the password, encrypted as the stored one is, equals the user's password.
        /// </summary>
        bool Validate(User user, string password);
    }
}
