/*
 * Stages of a call, numbered from one.
 */
namespace RalneRo.Domain.Model
{
    public enum CallStatus
    {
        Calling = 1,
        Connected = 2,
        Closed = 3
    }
}
