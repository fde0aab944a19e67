/*
 * Polls a status address over HTTP while running and turns repeated failures into a connection
 * error. Begin arms polling and resets the failure count. Update starts a request coroutine each
 * time TimeoutCheck seconds accumulate. Each request shows or hides a connection notice and
 * records the last-known state, which the static IsHaveInternet reads from the most recently
 * awakened instance.
 */
using Core;
using Core.ErrorHandling;
using PelteLix.UnityCore.CoroutineSystem;
using QUATELOR.Notifications;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class NetworkOnlineChecker : MonoBehaviour
{
    public string ResourceAddress = "http://game-status.example/";
    public float TimeoutCheck = 5f;
    public int TriesCountBeforeError = 2;

    private int _currentTries = 0;
    private float _time = 0;
    private bool _isStopped = true;
    private bool _isLastCheckHaveInternet = true;
    private static NetworkOnlineChecker instance;

    public void Begin()
    {
        _currentTries = 0;
        _isStopped = false;
    }

    public void Stop()
    {
        _isStopped = true;
    }

    private void Awake()
    {
        DontDestroyOnLoad(this);
        instance = this;
    }

    private void Update()
    {
        if (!CanCheck)
        {
            return;
        }

        // Time accumulates only while CanCheck holds, and a new request starts every interval
        // whether or not the previous one has finished.
        if (_time > TimeoutCheck)
        {
            MainApplication.Instance.CoroutineManager.StartCoroutine(this, TryConnection());
            _time = 0;
        }

        _time += Time.deltaTime;
    }

   

    private bool CanCheck => !_isStopped && MainApplication.Instance?.CoroutineManager != null;

    private IEnumerator TryConnection()
    {
        using (UnityWebRequest request = UnityWebRequest.Get(ResourceAddress))
        {
            yield return request.Send();
            if (request.responseCode == 200)
            {
                _currentTries = 0;
                MainApplication.Instance.NotificationSystem.HideNotification(NotificationType.ConnectionProblem);
                // Only a success that follows a failure reloads through the preloader, so one
                // recovery triggers one reload.
                if (!_isLastCheckHaveInternet)
                {
                    MainApplication.Instance.PreloaderManager.Reload();
                }

                _isLastCheckHaveInternet = true;
            }
            else
            {
                // With TriesCountBeforeError = 2, the first two failures only show the notice
                // (counter 0, then 1). The third failure (counter 2) stops polling and reports
                // NoInternet, and polling resumes only after Begin is called.
                if (_currentTries >= TriesCountBeforeError)
                {
                    _isStopped = true;
                    ConnectionFailedException.ReportError(ConnectionErrorType.NoInternet);
                }
                else
                {
                    MainApplication.Instance.NotificationSystem.ShowNotification(NotificationType.ConnectionProblem, false);
                }

                _isLastCheckHaveInternet = false;
                _currentTries++;
            }
        }
    }

    public static bool IsHaveInternet
    {
        get
        {
            // Before any instance has awakened, the answer is false.
            if (instance == null)
            {
                return false;
            }

            return instance._isLastCheckHaveInternet;
        }
    }
}
