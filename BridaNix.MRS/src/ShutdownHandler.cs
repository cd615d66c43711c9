using System.Web.Hosting;

namespace BridaNix.MRS
{
    /// <summary>
    /// Implements a listener to detect IIS recycles / shut downs (low memory, etc.)
    /// </summary>
    public class ShutdownHandler : IRegisteredObject
    {
        /// <summary>
        /// On a graceful stop the application shutdown runs first, then the object unregisters. On
        /// an immediate stop it only unregisters. In both cases unregistering tells the host it
        /// need not wait for this object.
        /// </summary>
        public void Stop(bool immediate)
        {
            if (immediate)
            {
                HostingEnvironment.UnregisterObject(this);
            }
            else
            {
                Global.ApplicationShutdown();
                HostingEnvironment.UnregisterObject(this);
            }
        }
    }
}
