/*
 * Drives a TaskManager by hand through tasks that log each Enter call, so the order tasks start
 * in, when a run stops and when it counts as finished can be read off the log, the Status and the
 * events. Each test calls Run once, then sets task results and calls Update so the manager sees
 * them. StepTask results are set from outside. AsyncTask reports Async until its Done flag is
 * raised. Blocker holds the run until the task types it lists are through.
 */
using System;
using System.Collections.Generic;
using Core.SceneLoader.TaskManager;
using Xunit;

namespace Tests.Client
{
    public class TaskManagerTests
    {
        /// <summary>
        /// A task whose result the test sets with Set. Its Enter appends "enter " plus its name to
        /// a log shared by every task in a test, which is how the tests see the start order.
        /// </summary>
        private class StepTask : BaseTaskWithResult
        {
            private readonly List<string> _log;
            private readonly string _name;

            public StepTask(string name, List<string> log)
            {
                _name = name;
                _log = log;
            }

            /// <summary>
            /// Overridden for the same reason as on Blocker below, so that no default timeout is
            /// read.
            /// </summary>
            protected override float ExecutionTimeout { get { return 0f; } }

            public override void Enter()
            {
                base.Enter();
                _log.Add("enter " + _name);
            }

            public void Set(TaskExecuteResult result)
            {
                Result = result;
            }
        }

        /// <summary>
        /// While Done is false, Execute returns Async, which lets the manager go on to the next
        /// task while this one keeps running. Once Done is set, the next poll returns Succeded.
        /// </summary>
        private class AsyncTask : StepTask
        {
            public bool Done;

            public AsyncTask(List<string> log) : base("async", log)
            {
            }

            public override TaskExecuteResult Execute()
            {
                return Done ? TaskExecuteResultType.Succeded : TaskExecuteResultType.Async;
            }
        }

        // Without a running MainApplication the default timeout has no settings to read.
        private class Blocker : BlockerTask
        {
            public Blocker(List<Type> types) : base(types)
            {
            }

            protected override float ExecutionTimeout { get { return 0f; } }
        }

        [Fact]
        public void RunsInOrderAndAFailureStopsTheRunWithItsError()
        {
            var log = new List<string>();
            var a = new StepTask("a", log);
            var b = new StepTask("b", log);
            var c = new StepTask("c", log);
            var manager = new TaskManager(new List<BaseTask> { a, b, c }, 3);
            TaskManager.TaskFinishedEventArgs failure = null;
            var allFinished = false;
            manager.AllTasksFinished += () => allFinished = true;
            // Runs for every finished task, but only a Failed result is kept and interrupts the
            // manager.
            manager.TaskFinished += args =>
            {
                // As PreloaderManager does: a failure interrupts the run.
                if (args.Result.Type == TaskExecuteResultType.Failed)
                {
                    failure = args;
                    manager.Interrupt();
                }
            };

            // Run enters only the first task, and a StepTask with no result set keeps the manager
            // waiting on it.
            manager.Run(0f);
            Assert.Equal(new[] { "enter a" }, log);

            a.Set(TaskExecuteResult.Succeded);
            // The manager moves forward only inside Update: this call sees a's success and enters
            // b.
            manager.Update();
            Assert.Equal(new[] { "enter a", "enter b" }, log);

            b.Set(new TaskExecuteResult(TaskExecuteResultType.Failed, "no connection"));
            // The first Update reports b's failure, and through the handler the manager is
            // interrupted. The second shows that nothing more is entered after the interrupt.
            manager.Update();
            manager.Update();

            Assert.NotNull(failure);
            Assert.Same(b, failure.Task);
            Assert.Equal("no connection", failure.Result.Message);
            Assert.Equal(TaskPerformingStatus.Interrupted, manager.Status);
            Assert.DoesNotContain("enter c", log);
            // An interrupted run never raises AllTasksFinished.
            Assert.False(allFinished);
        }

        [Fact]
        public void AnAsyncTaskRunsBesideTheNextUntilABlockerWaitsForIt()
        {
            var log = new List<string>();
            var async = new AsyncTask(log);
            var next = new StepTask("next", log);
            var blocker = new Blocker(new List<Type> { typeof(AsyncTask) });
            var manager = new TaskManager(new List<BaseTask> { async, next, blocker }, 3);
            var allFinished = false;
            manager.AllTasksFinished += () => allFinished = true;

            // Run enters async, and because it answers Async, next is entered too. The blocker is
            // then reached and waits for AsyncTask.
            manager.Run(0f);
            // "next" was entered while the async task still runs; the blocker holds the run.
            Assert.Equal(new[] { "enter async", "enter next" }, log);
            next.Set(TaskExecuteResult.Succeded);
            // next succeeds, but the blocker still waits on AsyncTask, so the run stays Running
            // with no AllTasksFinished.
            manager.Update();
            Assert.False(allFinished);
            Assert.Equal(TaskPerformingStatus.Running, manager.Status);

            async.Done = true;
            // One Update lets the async task report success, and the next lets the blocker pass.
            // Only then is the run Finished, with progress at 100.
            manager.Update();
            manager.Update();
            Assert.True(allFinished);
            Assert.Equal(TaskPerformingStatus.Finished, manager.Status);
            Assert.Equal(100f, manager.CurrentProgress);
        }
    }
}
