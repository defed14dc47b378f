/*
 * An empty settings class with only a parameterless constructor; it holds no state.
 */
using BriroTro.Common.Security;

namespace BriroTro.Common.eSellerate.Model
{
    public class LocalMachineSettings
    {
        public LocalMachineSettings(){}
    }
}
