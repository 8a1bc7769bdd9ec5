/*
 * Keeps a ring buffer of recent (value, frame time) samples. Each update stores the newest sample
 * and recomputes a time-weighted average over the newest samples until smoothTime is covered or
 * the buffer runs out.
 */
using UnityEngine;

/// <summary>
/// 平滑队列：保存最近的(值,时间)，smoothValue为最近smoothTime秒内按时间加权的平均值，realValue为最新值
/// </summary>
public class FloatQueue
{
    public float smoothValue;
    public float realValue;

    private float[] valueList;
    private float[] timeList;
    private int head = -1;
    private int count;
    private float smoothTime;

    public FloatQueue(int capacity, float _smoothTime)
    {
        valueList = new float[capacity];
        timeList = new float[capacity];
        smoothTime = _smoothTime;
    }

    public void setSmoothTime(float _smoothTime)
    {
        smoothTime = _smoothTime;
    }

    public void reset()
    {
        head = -1;
        count = 0;
        smoothValue = 0;
        realValue = 0;
    }

    public void update(float value, float deltaTime)
    {
        // head starts at -1, so the first sample goes to slot 0; once the buffer is full, the
        // oldest slot is overwritten.
        head = (head + 1) % valueList.Length;
        valueList[head] = value;
        timeList[head] = deltaTime;
        if (count < valueList.Length)
        {
            count++;
        }
        realValue = value;

        float sum = 0;
        float time = 0;
        // The loop walks from newest to oldest, and the sample that crosses smoothTime is included
        // whole. Example: smoothTime 0.1 with samples 4 and 2, each lasting 0.05 s, gives 0.3 /
        // 0.1 = 3.
        for (int i = 0; i < count && time < smoothTime; i++)
        {
            int index = (head - i + valueList.Length) % valueList.Length;
            sum += valueList[index] * timeList[index];
            time += timeList[index];
        }
        // If every stored frame time is 0, the newest value is used.
        smoothValue = time > 0 ? sum / time : value;
    }

    /// <summary>
    /// 用一个值填满队列
    /// </summary>
    public void setSmoothVaule(float value)
    {
        // Only slots 0 to count - 1 are filled before the first wrap, so this overwrites exactly
        // the stored samples. After reset it writes nothing.
        for (int i = 0; i < count; i++)
        {
            valueList[i] = value;
        }
        smoothValue = value;
        realValue = value;
    }
}
