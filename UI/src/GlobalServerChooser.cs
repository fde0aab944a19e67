/*
 * A loading task that steps a coroutine-style enumerator once per Execute call. It reports Running
 * while the enumerator advances and Succeeded when the enumerator ends or is missing.
 */
using System.Collections;

using Core.SceneLoader.TaskManager;
using UnityEngine;
using UnityEngine.Networking;

public class GlobalServerChooser : BaseTask
{
    private IEnumerator _request;

    private string url = "/check?ver={0}&os={1}";

    public override void Enter()
    {
        base.Enter();

        this._request = this.LoadData();
    }

    public override TaskExecuteResult Execute()
    {
        if (this._request == null)
        {
            return TaskExecuteResultType.Succeded;
        }

        // LoadData yields once, so the first Execute returns Running and the second returns
        // Succeeded.
        if (!this._request.MoveNext())
        {
            return TaskExecuteResultType.Succeded;
        }

        return TaskExecuteResultType.Running;
    }

    private IEnumerator LoadData()
    {
        yield return null;
    }
}
