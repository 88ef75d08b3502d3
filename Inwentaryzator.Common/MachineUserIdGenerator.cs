using System;
using SolmeRix.CryptoModule;

namespace Inwentaryzator.Common
{
    /// <summary>
    /// An id of this machine and user.
    /// </summary>
    public class MachineUserIdGenerator
    {
        public string Id { get; } = MD5core.countHash(Environment.MachineName + "\\" + Environment.UserName);
    }
}
