/*
 * Pairs a value with how long it stays valid and offers static builders, one of which takes a
 * tuple. It also declares an accessor that fetches such a pair asynchronously.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces.Cloud
{
    public readonly struct ExpiringItem<TValue>
    {
        public readonly TValue Item;
        /// <summary>
        /// A relative span of validity, not an absolute expiry time.
        /// </summary>
        public readonly TimeSpan Duration;

        public ExpiringItem(TValue item, TimeSpan duration)
        {
            Item = item;
            Duration = duration;
        }

        /// <summary>
        /// Enables positional deconstruction, for example var (value, ttl) = item;.
        /// </summary>
        public void Deconstruct(out TValue item, out TimeSpan duration)
        {
            item = Item;
            duration = Duration;
        }
    }

    public static class ExpiringItem
    {
        public static ExpiringItem<TValue> Build<TValue>(TValue item, TimeSpan duration)
            => new ExpiringItem<TValue>(item, duration);
        
        /// <summary>
        /// Lets a method that returns a (value, duration) tuple be wrapped directly, without
        /// unpacking the tuple first.
        /// </summary>
        public static ExpiringItem<TValue> Build<TValue>((TValue item, TimeSpan duration) valueTuple) 
            => new ExpiringItem<TValue>(valueTuple.item, valueTuple.duration);
    }

    public interface IExpiringItemAccessor<TValue>
    {
        Task<ExpiringItem<TValue>> Access(CancellationToken ct = default);
    }
}
