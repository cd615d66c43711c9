/*
 * Defines a login back end as a set of operations that each take the same ILoginProviderInputs
 * object. Capability checks and the username lookup return bools, while registration, login,
 * logout, data retrieval, initialization and password reset return an ILoginProviderResult.
 */
using BridaNix.HelperClasses;

namespace BridaNix.MRS.HelperClasses.Providers
{
    public interface ILoginProvider
    {
        bool CanRegister(ILoginProviderInputs inputs);
        bool CanRememberMe(ILoginProviderInputs inputs);
        bool CanResetPassword(ILoginProviderInputs inputs);

        bool CanRetrievePassword(ILoginProviderInputs inputs);

        // Registration
        bool UsernameExists(ILoginProviderInputs inputs);
        /// <summary>
        /// Unlike UsernameExists just above, registration returns a full result object rather than
        /// a bool.
        /// </summary>
        ILoginProviderResult RegisterNewUser(ILoginProviderInputs inputs);

        // Login
        ILoginProviderResult Login(ILoginProviderInputs inputs);
        ILoginProviderResult Logout(ILoginProviderInputs inputs);

        // Data
        ILoginProviderResult GetInitializationVariables(ILoginProviderInputs inputs);
        ILoginProviderResult GetRegistrationVariables(ILoginProviderInputs inputs);
        ILoginProviderResult GetLoginVariables(ILoginProviderInputs inputs);
        ILoginProviderResult GetAccountInfo(ILoginProviderInputs inputs);

        ILoginProviderResult Initialize(ILoginProviderInputs inputs);
        ILoginProviderResult ResetPassword(ILoginProviderInputs inputs);
    }
}
