using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace Comfort.Net.Dispatching
{
    /// <summary>
    /// Диспетчеризация сетевой активности в Unity.
    /// </summary>
    public sealed class DispatchingScheduler4Unity : IDispatchingScheduler
    {
        /// <summary>
        /// Действие, которое будет запущено шедуллером, при необходимости совершить чтение из сетевых сокетов. Если не установлено, то метод <see cref="TryReceive"/> ни к чему не приведет.
        /// </summary>
        public Action ReceiveAction { get; set; }
        private bool _receiveRequested = false;

        private Action _pingAction;
        /// <summary>
        /// Действие, которое будет запущено шедуллером, при необходимости отправить запрос на обновления пинга. Если не установлено, то шедулер не будет производить обновление пинга.
        /// </summary>
        public Action PingAction { set => _pingAction = value; }

        private readonly Queue<Action> _queue = new Queue<Action>();
        private DateTime _pingTimerStart;

        /// <summary>
        /// Инициализирует новый экземпляр класса Comfort.Net.Dispatching.DispatchingScheduler4Unity.
        /// </summary>
        /// <param name="monoBehaviour">MonoBehaviour, определяющий жизненый цикл шедуллера.</param>
        public DispatchingScheduler4Unity(MonoBehaviour monoBehaviour)
        {
            // The coroutine lives only as long as the MonoBehaviour: it stops when that object is
            // destroyed or its GameObject is deactivated.
            monoBehaviour.StartCoroutine(DispatchCoroutine());
        }

        /// <summary>
        /// Устанавливает настройки Comfort.Net.Dispatching.ISchedulerSettings.
        /// </summary>
        /// <param name="settings">Настройки Comfort.Net.Dispatching.ISchedulerSettings.</param>
        public void SetSettings(ISchedulerSettings settings)
        {

        }
        /// <summary>
        /// Назначает действие для выполнения в шедуллере.
        /// </summary>
        /// <param name="action">Действие, которое требуется выполнить в шедуллере.</param>
        public void ScheduleExecution(Action action)
        {
            if (action == null) return;
            lock (_queue)
            {
                _queue.Enqueue(action);
            }
            // Every scheduled action also requests a receive pass in the same frame and restarts
            // the ping timer.
            TryReceive();
        }

        /// <summary>
        /// Инициирует выполнение действия, назначенного в свойстве Comfort.Net.Dispatching.DispatchingScheduler4Unity.ReceiveAction.
        /// </summary>
        public void TryReceive()
        {
            _receiveRequested = true;
            // Also restarts the ping timer, so pings go out only after more than a second with no
            // receive request.
            _pingTimerStart = DateTime.UtcNow;
        }

        private IEnumerator DispatchCoroutine()
        {
            while (true)
            {
                // actions
                int count;
                lock (_queue)
                {
                    // Only actions queued before this pass run now. Actions added by them wait for
                    // the next frame.
                    count = _queue.Count;
                }
                while (count > 0)
                {
                    Action action;
                    lock (_queue)
                    {
                        action = _queue.Dequeue();
                    }
                    action();
                    count--;
                }

                //receive
                while (_receiveRequested)
                {
                    // Cleared before the call, so a TryReceive made during the receive action runs
                    // another pass in this frame.
                    _receiveRequested = false;
                    var receive = ReceiveAction;
                    if (receive != null)
                        receive();
                }

                if (_pingAction != null)
                {
                    var now = DateTime.UtcNow;
                    // Example: with the last receive request at 10.0 s and no further activity, a
                    // ping fires on the first frame after 11.0 s, then about once a second.
                    if ((now - _pingTimerStart).TotalMilliseconds > 1000)
                    {
                        _pingTimerStart = now;
                        _pingAction();
                    }
                }

                // Yields one frame, so all of this runs once per Unity frame on the main thread.
                yield return null;
            }
        }
    }
}
