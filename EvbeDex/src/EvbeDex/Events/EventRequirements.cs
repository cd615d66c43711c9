namespace EvbeDex.Events
{
    /// <summary>
    /// What an event, condition or action needs before the alert screens offer it. The screens
    /// name the system-administrator and below-system levels in several ways; each such name is
    /// the same value.
    /// </summary>
    public enum EventRequirements
    {
        None = 0,
        Agent,
        Visitor,
        SysAdmin,
        SystemAdmin = SysAdmin,
        SystemAdminSystemLevel = SysAdmin,
        ClientLevel,
        Domain = ClientLevel,
        NoSystemLevel = ClientLevel,
    }
}
