/*
 * Contract for starting the server, reloading its project and closing projects.
 */
using Brimeto.Vce.Core;
using Brimeto.Vce.Core.Components;

namespace Brimeto.Data.Common
{
    public interface IVclServer
    {
        bool Initialize();
        void CloseAll();
        bool RefreshProject();
    }
}
