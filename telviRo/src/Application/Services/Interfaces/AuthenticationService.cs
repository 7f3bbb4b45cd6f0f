/*
 * Checks a password by encrypting it with tripleDES, Base64-encoding the result and comparing that
 * string with the user's stored password.
 */
using System;
using telviRo.Domain;
using telviRo.Data.Repositories;
using MDTComm;
using telviRo.Data.Gateways.Interfaces;

namespace telviRo.Application.Services.Interfaces
{
    class AuthenticationService : IAuthenticationService
    {
      

        public bool Validate(User user, string password)
        {
            var myCrypto = new tripleDES();
            password = Convert.ToBase64String(myCrypto.Encrypt(password, false));
            return user.Password == password;
        }
    }
}
