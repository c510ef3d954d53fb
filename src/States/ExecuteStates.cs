/*
 * Outcome of a run: Completed when the target returned, Error when it threw.
 */
namespace Worker.States
{
    public enum ExecuteStates
    {
        Completed,
        Error,
    }
}
