using System;
using System.Security.Principal;

namespace EvbeDex.Data
{
    /// <summary>
    /// Scope around data-layer work. A web request may run as the Windows user it impersonates;
    /// database logins with Windows authentication and data files must use the site's own
    /// account instead. Opening the scope on such a thread reverts it to the process account and
    /// disposing it restores the impersonation. A nested scope finds the thread reverted already
    /// and changes nothing, and so does a scope on a thread that impersonates nobody, which is
    /// every thread outside Windows.
    /// </summary>
    public class DataLayerImpersonate : IDisposable
    {
        private WindowsImpersonationContext context;

        public DataLayerImpersonate()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT && WindowsIdentity.GetCurrent(true) != null)
                context = WindowsIdentity.Impersonate(IntPtr.Zero);
        }

        public void Dispose()
        {
            if (context != null)
            {
                context.Undo();
                context = null;
            }
        }
    }
}
