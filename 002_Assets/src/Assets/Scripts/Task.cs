using UnityEngine;

public class Task
{
    /// <summary>
    /// Pairs a task type with its numeric target.
    /// </summary>
    private TaskType type;
    //how many zombie do you need to kill .
    private float condition;
}
