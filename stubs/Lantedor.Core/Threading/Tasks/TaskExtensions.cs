// Stand-in for the base library's Lantedor.Threading.Tasks task extensions; the maker's base libraries are not shipped.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Threading.Tasks
{
    public static class TaskExtensions
    {
        /// <summary>Waits for the task, or throws OperationCanceledException when the token is cancelled first.</summary>
        public static async Task<T> WithCancellation<T>(this Task<T> task, CancellationToken cancellationToken)
        {
            var cancelled = new TaskCompletionSource<bool>();
            using (cancellationToken.Register(() => cancelled.TrySetResult(true)))
            {
                if (await Task.WhenAny(task, cancelled.Task).ConfigureAwait(false) != task)
                {
                    throw new OperationCanceledException(cancellationToken);
                }
            }

            return await task.ConfigureAwait(false);
        }

        /// <summary>Waits for the task, or throws OperationCanceledException when the token is cancelled first.</summary>
        public static async Task WithCancellation(this Task task, CancellationToken cancellationToken)
        {
            await WithCancellation(task.ContinueWith(t => { t.GetAwaiter().GetResult(); return true; }, TaskScheduler.Default), cancellationToken).ConfigureAwait(false);
        }
    }
}
