/*
 * Holds a refresh token together with its expiry time.
 */
using System;

namespace AssetManagement.Core.Models.Users
{
    public class UserTokenModel
    {
        public string RefreshToken { get; set; }

        public DateTime RefreshTokenExpirey { get; set; }
    }
}
