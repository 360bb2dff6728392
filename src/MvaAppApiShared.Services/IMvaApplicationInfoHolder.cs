using MvaAppApiShared.Info;
using System.Collections.Generic;

namespace MvaAppApiShared.Services
{
    /// <summary>
    /// The apps the caller knows; the library's caller hands it in.
    /// </summary>
    public interface IMvaApplicationInfoHolder
    {
        IEnumerable<IMvaAppInfo> MvaAppInfos { get; }
    }
}
