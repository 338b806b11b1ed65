/*
 * Concurrent queue capped at Size items: calls to this Enqueue drop the oldest items once the cap
 * is exceeded.
 */
using System.Collections.Concurrent;

namespace ZendeBex.CommonTools
{
    public class FixedSizedConcurrentQueue<T> : ConcurrentQueue<T>
    {
        private readonly object _syncObject = new object();

        public uint Size { get; }

        public FixedSizedConcurrentQueue(uint size)
        {
            Size = size;
        }

        public new void Enqueue(T obj)
        {
            base.Enqueue(obj);

            lock (_syncObject)
            {
                // With Size 3, the fourth enqueue removes the first item.
                while (Count > Size)
                {
                    TryDequeue(out _);
                }
            }
        }
    }
}
