namespace RalneRo.Domain.Model
{
    /// <summary>
    /// Values start at 1, so the default zero matches no call type.
    /// </summary>
    public enum CallType
    {
        Incoming = 1,
        Outgoing = 2,
        Missed = 3,
        PickedUpByGroup = 4,
        /// <summary>Every type: a filter of the call history, never a call's own type.</summary>
        All = 5
    }
}
