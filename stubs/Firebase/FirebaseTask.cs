// Stand-in for the tasks the Firebase Unity SDK returns. The work of a task runs on a later engine frame
// (UnityEngine.Engine.Tick, on the engine thread), so results come back a frame after the call, as from a server.
// Task.ContinueWith would run the game's `task => ...` on the thread pool, beside the single-threaded engine;
// FirebaseTask hides it with a ContinueWith that queues the continuation on EngineScheduler, which runs it on the
// engine thread in the same Tick, right after the task completes. An exception it throws stays in its task, unobserved,
// as in Unity (where the continuation runs on the thread pool); it is shown as a warning. (Only code that holds the
// task as a FirebaseTask gets this; the game's `x.GetValueAsync().ContinueWith(task => ...)` does.)
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Firebase
{
    public class FirebaseTask<T> : Task<T>
    {
        internal FirebaseTask(Func<T> work) : base(work)
        {
            EngineScheduler.Add(this);
        }

        public new Task ContinueWith(Action<Task<T>> continuationAction)
        {
            return ContinueWith(continuationAction, CancellationToken.None, TaskContinuationOptions.None, EngineScheduler.Instance);
        }
    }

    internal sealed class EngineScheduler : TaskScheduler
    {
        internal static readonly EngineScheduler Instance = new EngineScheduler();
        private static readonly List<Task> work = new List<Task>();
        private static readonly Queue<Task> continuations = new Queue<Task>();

        internal static void Add(Task task)
        {
            work.Add(task);
            UnityEngine.Engine.Tick -= OnTick; // exactly one subscription, even after the engine was reset
            UnityEngine.Engine.Tick += OnTick;
        }

        // Runs the work asked for before this frame, then every continuation that became ready.
        private static void OnTick()
        {
            Task[] batch = work.ToArray();
            work.Clear();
            foreach (Task task in batch)
            {
                task.RunSynchronously(Instance);
            }
            while (continuations.Count > 0)
            {
                Task continuation = continuations.Dequeue();
                Instance.TryExecuteTask(continuation);
                if (continuation.IsFaulted)
                {
                    UnityEngine.Debug.LogWarning("Firebase continuation faulted: " + continuation.Exception.InnerException);
                }
            }
        }

        protected override void QueueTask(Task task)
        {
            continuations.Enqueue(task);
        }

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            return !taskWasPreviouslyQueued && TryExecuteTask(task);
        }

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            return continuations.ToArray();
        }
    }
}
