/*
 * Runs code as another Windows account: it logs on with a domain, user name and password,
 * duplicates the token and impersonates it on the calling thread until EndImpersonate or Dispose
 * undoes it. Logon tokens are cached in a static dictionary keyed by "Domain\User", so later
 * requests for the same account skip the logon. A second static map records the identity name each
 * key resolved to. The thread's current impersonated name is kept in a named thread data slot,
 * which lets BeginImpersonate return early when the thread already runs as the requested account.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;

namespace BridaNix.Data
{
    public class Impersonation : IDisposable
    {
        #region Public Variables

        /// <summary>
        /// Incremented on every BeginImpersonate call, including early returns and failures, and
        /// never decremented in this class.
        /// </summary>
        public static volatile int ActiveCount = 0;
        /// <summary>
        /// Set by a successful Impersonate call and cleared by EndImpersonate; IsImpersonating
        /// reports whether it is non-null.
        /// </summary>
        public WindowsImpersonationContext impersonationContext;

        #endregion

        #region Construction / Destruction

        public Impersonation(string Domain, string Username, string Password)
        {
            BeginImpersonate(Domain, Username, Password);
        }

        public Impersonation(string DomainAndUsername, string Password)
        {
            // Splitting on '/' or '\\' turns "CORP\\alice" into "CORP" and "alice"; input with no
            // separator yields one element, and indexing [1] then throws.
            var DomainAndUser = DomainAndUsername.Split(new char[] { '/', '\\' });
            BeginImpersonate(DomainAndUser[0], DomainAndUser[1], Password);
        }

        /// <summary>
        /// Creates an instance without impersonating, so BeginImpersonate must be called
        /// afterwards.
        /// </summary>
        public Impersonation() { }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only a call with disposing true reverts impersonation; with false the instance is just
        /// marked disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    EndImpersonate();
                }
            }
            disposed = true;
        }

        #endregion

        #region Public Functions

        public bool BeginImpersonate(string DomainAndUsername, string Password)
        {
            var DomainAndUser = DomainAndUsername.Split(new char[] { '/', '\\' });
            return BeginImpersonate(DomainAndUser[0], DomainAndUser[1], Password);
        }

        public bool BeginImpersonate(string Domain, string Username, string Password)
        {
            ActiveCount++;
            var credentialString = "";
            var cachedCredentialSuccess = false;
            // For each thread, the named slot holds the identity name set after the last
            // successful impersonation, and EndImpersonate resets it to an empty string.
            LocalDataStoreSlot previousImpersonation = Thread.GetNamedDataSlot("currentImpersonation");
            string previousCredentials = (string)Thread.GetData(previousImpersonation);
            string desiredCredentials = Domain + "\\" + Username;

            //Check to see if we are already using the correct impersonation credentials
            if (previousCredentials != null)
            {
                // domainmap translates the "Domain\User" key into the name Windows reported for
                // it, because the slot stores that reported name rather than the key.
                lock (dictionaryLock) cachedCredentialSuccess = domainmap.TryGetValue(desiredCredentials, out credentialString);

                if (previousCredentials != null && previousCredentials == credentialString)
                    return true;    //Already using the same credentials, so return out as we don't have to do anything
            }

            IntPtr hNewToken;

            //Attempt to setup proper impersonation credentials
            bool haveCachedToken;
            // A cached logon token is reused for the same key, so the password only matters on the
            // first request for each key in this process.
            lock (dictionaryLock) haveCachedToken = tokenDictionary.TryGetValue(desiredCredentials, out hNewToken);
            if (haveCachedToken)
            {
                //Use the cached credentials in hope that reuse will work
                if (DuplicateToken(hNewToken, 2, ref tokenDuplicate) != 0)
                {
                    // The duplicate, not the cached token, backs the identity, so EndImpersonate
                    // can close it while the cached token stays open for later calls.
                    tempWindowsIdentity = new WindowsIdentity(tokenDuplicate);
                    impersonationContext = tempWindowsIdentity.Impersonate();
                    lock (dictionaryLock) domainmap[desiredCredentials] = tempWindowsIdentity.Name;   //Save the name to our map for cached lookups

                    if (impersonationContext != null)
                    {
                        Thread.SetData(previousImpersonation, tempWindowsIdentity.Name);  //Store the credentials that the context should be.
                    }

                    return (impersonationContext != null);
                }
            }
            else
            {
                //This is a "new" credential, so we need to do a fresh login and try to impersonate
                if (LogonUser(Username, Domain, Password, LOGON32_LOGON_INTERACTIVE, LOGON32_PROVIDER_DEFAULT, ref token) != 0)
                {
                    //Cache the token into the dictionary for future reuse (since this is the first time we've seen this user account)
                    lock (dictionaryLock) tokenDictionary[desiredCredentials] = token;
                    // The raw logon token is cached before duplication, so it stays cached even
                    // when DuplicateToken fails here.
                    if (DuplicateToken(token, 2, ref tokenDuplicate) != 0)
                    {
                        tempWindowsIdentity = new WindowsIdentity(tokenDuplicate);
                        impersonationContext = tempWindowsIdentity.Impersonate();
                        lock (dictionaryLock) domainmap[desiredCredentials] = tempWindowsIdentity.Name;   //Save the name to our map for cached lookups

                        if (impersonationContext != null)
                        {
                            Thread.SetData(previousImpersonation, tempWindowsIdentity.Name);  //Store the credentials that the context should be.
                        }

                        return (impersonationContext != null);
                    }
                }
            }

            // Reached when the logon or the duplication fails; this call leaves
            // impersonationContext unchanged.
            return false;
        }

        public void EndImpersonate()
        {
            if (impersonationContext != null)
            {
                LocalDataStoreSlot previousImpersonation = Thread.GetNamedDataSlot("currentImpersonation");
                // Clearing the slot first means a later BeginImpersonate on this thread will not
                // take the early return for the old identity.
                Thread.SetData(previousImpersonation, "");  //Clear out whatever was in our impersonation credential storage slot
                impersonationContext.Undo();
                impersonationContext.Dispose();
                impersonationContext = null;
            }

            // Only the duplicate handle is closed; the logon token remains in the static cache.
            if (tokenDuplicate != System.IntPtr.Zero)
            {
                CloseHandle(tokenDuplicate);
                tokenDuplicate = System.IntPtr.Zero;
            }
        }
        #endregion

        #region Private Variables

        public readonly static int LOGON32_LOGON_INTERACTIVE = 2;
        public readonly static int LOGON32_PROVIDER_DEFAULT = 0;

        public bool IsImpersonating { get { return (impersonationContext != null); } }

        IntPtr tokenDuplicate = IntPtr.Zero;
        IntPtr token = IntPtr.Zero;
        private bool disposed = false;
        /// <summary>
        /// Shared across all instances and threads and keyed by "Domain\User"; entries are added
        /// but never removed in this class, and every access goes through dictionaryLock.
        /// </summary>
        private static Dictionary<string, IntPtr> tokenDictionary = new Dictionary<string, IntPtr>();
        private static Dictionary<string, string> domainmap = new Dictionary<string, string>();
        private static readonly object dictionaryLock = new object();
        private WindowsIdentity tempWindowsIdentity;

        #endregion

        #region External Logon / Close

        [DllImport("advapi32.dll", CharSet = CharSet.Auto)]
        public static extern int LogonUser(String lpszUserName, String lpszDomain, String lpszPassword, int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int DuplicateToken(System.IntPtr hToken, int impersonationLevel, ref System.IntPtr hNewToken);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public extern static bool CloseHandle(System.IntPtr handle);
        #endregion
    }
}
