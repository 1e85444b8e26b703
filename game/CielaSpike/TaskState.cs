/*
 * Names five task states: Init, Running, Done, Cancelled and Error.
 */
namespace CielaSpike
{
    public enum TaskState
    {
        Init, Running, Done, Cancelled, Error
    }
}
