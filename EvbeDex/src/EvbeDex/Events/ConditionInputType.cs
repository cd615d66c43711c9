namespace EvbeDex.Events
{
    /// <summary>
    /// How the alert screens let a user enter a condition value or an action input. The screens
    /// name the same control in several ways (a one-line text box, a multi-line box, a pick list
    /// filled from the prefill key); each such name is the same value.
    /// </summary>
    public enum ConditionInputType
    {
        String = 0,
        Input = String,
        Text = String,
        StringArea,
        TextArea = StringArea,
        LargeText = StringArea,
        Set,
        Select = Set,
        DdlString = Set,
        Double,
        Number = Double,
        UserLookup,
    }
}
