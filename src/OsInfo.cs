/*
 * Exposes the current user's name from Environment.UserName.
 */
using System;

namespace MvaAppNetFrameworkShared.Services
{
    public class OsInfo : IOsInfo
    {
        public string UserName => Environment.UserName;
    }
}
