/*
 * Caps a concurrent queue. Enqueue here removes the oldest item once Count exceeds maxQueueSize.
 * Because it hides the base Enqueue rather than overriding it, calls made through a
 * ConcurrentQueue<T> reference skip the cap.
 */
using System;
using System.Collections.Concurrent;

[Serializable]
public class FixedSizedQueue<T> : ConcurrentQueue<T>
{
    private readonly int maxQueueSize;

    public FixedSizedQueue(int maxQueueSize)
    {
        this.maxQueueSize = maxQueueSize;
    }

    public new void Enqueue(T item)
    {
        base.Enqueue(item);
        if (base.Count > maxQueueSize)
        {
            T removed;
            base.TryDequeue(out removed);
        }
    }
}
