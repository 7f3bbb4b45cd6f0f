using telviRo.Domain;

namespace telviRo.Application.Services.Interfaces
{
    /// <summary>
    /// Decides what a logged in user may do.
    /// </summary>
    public interface IAuthorizationService
    {
        /// <summary>
        /// Whether the user is an admin.
        /// </summary>
        bool IsAdmin(User user);
    }
}
