/*
 * Maps CentralDB onto the logger's channel value of the same name.
 */
using Inwentaryzator.LoggerModule;

namespace Inwentaryzator.Common
{
    public enum Channels
    {
        CentralDB = LoggerChannels.CentralDB
    }
}
