namespace tasker
{
    /// <summary>
    /// The steps that a task runs
    /// </summary>
    public class MethodLibary
    {
    }
}
