namespace Framework.Common.Tasks
{
    /// <summary>
    /// A task, action or behavior starts Running and ends Complete or Failed.
    /// </summary>
    public enum TaskState
    {
        Running,
        Complete,
        Failed
    }
}
