using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace LastVersionUA
{
    /// <summary>
    /// Static helpers that run work on the UI thread, calling it directly when the caller is
    /// already on that thread.
    /// </summary>
    public class MainThreadManager
    {
        /// <summary>
        /// Виконати дію в головному потоці синхронно (з блокуванням)
        /// </summary>
        /// <param name="action">Дія для виконання</param>
        public static void InvokeInMainThread(Action action)
        {
            // On the UI thread the action runs inline, because queuing it and then blocking on
            // Wait would hold the very thread that must run it.
            if (MainThread.IsMainThread)
            {
                action?.Invoke();
            }
            else
            {
                // Blocks the calling thread until the UI thread finishes the action, and any
                // exception comes back wrapped in an AggregateException.
                MainThread.InvokeOnMainThreadAsync(() => action?.Invoke()).Wait();
            }
        }

        /// <summary>
        /// Виконати асинхронну функцію в головному потоці з очікуванням результату
        /// </summary>
        /// <typeparam name="T">Тип повернутого значення</typeparam>
        /// <param name="action">Асинхронна функція для виконання</param>
        /// <returns>Результат виконання функції</returns>
        public static async Task<T> InvokeInMainThread<T>(Func<Task<T>> action)
        {
            if (MainThread.IsMainThread)
            {
                return await action?.Invoke();
            }
            else
            {
                // The Func<Task<T>> overload awaits the inner task, so the caller gets the
                // function's result rather than a nested task.
                return await MainThread.InvokeOnMainThreadAsync(async () => await action?.Invoke());
            }
        }

        /// <summary>
        /// Виконати асинхронну функцію в головному потоці (неблокуючий виклик)
        /// </summary>
        /// <param name="action">Асинхронна функція для виконання</param>
        public static void BeginInvokeOnMainThread(Func<Task> action)
        {
            // The caller gets no Task back, so it cannot wait for the work or see its outcome.
            MainThread.BeginInvokeOnMainThread(async () => await action?.Invoke());
        }

        /// <summary>
        /// Асинхронно виконати дію в головному потоці
        /// </summary>
        /// <param name="action">Дія для виконання</param>
        /// <returns>Task для очікування</returns>
        public static async Task InvokeInMainThread(Func<Task> action)
        {
            if (MainThread.IsMainThread)
            {
                await action?.Invoke();
            }
            else
            {
                await MainThread.InvokeOnMainThreadAsync(async () => await action?.Invoke());
            }
        }
    }
}
