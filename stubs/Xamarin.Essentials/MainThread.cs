// Stands in for Xamarin.Essentials.MainThread: runs work on the Xamarin.Forms main thread
// (Device.BeginInvokeOnMainThread), inline when the caller is already on it.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Off the main thread, the async forms queue the work through Device and return a
    /// TaskCompletionSource task that carries its result or exception.
    /// </summary>
    public static class MainThread
    {
        public static bool IsMainThread => !Device.IsInvokeRequired;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
                action();
            else
                Device.BeginInvokeOnMainThread(action);
        }

        public static Task InvokeOnMainThreadAsync(Action action) =>
            InvokeOnMainThreadAsync(async () => { action(); await Task.CompletedTask; return true; });

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask) =>
            InvokeOnMainThreadAsync(async () => { await funcTask(); return true; });

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask)
        {
            if (IsMainThread)
                return funcTask();
            var done = new TaskCompletionSource<T>();
            Device.BeginInvokeOnMainThread(async () =>
            {
                try { done.SetResult(await funcTask()); }
                catch (Exception e) { done.SetException(e); }
            });
            return done.Task;
        }
    }
}
