/*
 * Answers whether a given user is an administrator by passing the user straight to the injected
 * user gateway and returning its result, with no caching or checks of its own.
 */
using telviRo.Domain;
using telviRo.Framework.Cache;
using telviRo.Data.Gateways.Interfaces;

namespace telviRo.Application.Services.Interfaces
{
    partial class AuthorizationService : IAuthorizationService
    {
        private IUserGateway userGateway;
        public AuthorizationService(IUserGateway userGateway)
        {
            this.userGateway = userGateway;
        }

        public bool IsAdmin(User user)
        {
            return userGateway.IsAdminUser(user);
        }
    }
}
