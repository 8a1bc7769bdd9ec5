using UnityEngine;

enum TaskType
{
    KILL_ZOMBIE,
    COVER_TIME,
}

public class Task
{
    private TaskType type;
    //how many zombie do you need to kill .
    private float condition;
}
