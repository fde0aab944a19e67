/*
 * Exposes the messenger to the rest of the client by wrapping a MessengerAttacher and a
 * ClientMessagesStore that is built over it. Init hands the user to both and listens for
 * successful attaches, which copy BannedTill and publish OnAttachedToServer. Update only advances
 * the attacher's retry timer. A reattach publishes OnReattachToServer, detaches, waits one second
 * on the application's coroutine manager, and attaches again. Receiving a nonzero contact id also
 * starts an attach.
 */
using System;
using System.Collections;
using Client.Wrappers.Messenger;
using Core;
using PelteLix.UnityCore.CoroutineSystem;
using SA.Messenger.Client;
using SA.Shared.Logic.Modules.UserLogic;

public sealed class ClientMessenger : Client.Wrappers.ClientBase
{
    private const int ReattachTimeDelay = 1;

    public ClientMessenger(EventManager eventManager)
    {
        Attacher = new MessengerAttacher(eventManager);
        Store = new ClientMessagesStore(Attacher);
    }

    /// <summary>
    /// True only while the attacher's status is Success. Waiting, Failed and Detached all read as
    /// unavailable.
    /// </summary>
    public bool Available => Attacher.Status == AttachProcessStatus.Success;

    public IMessenger Transport => Attacher.Transport;

    public MessengerAttacher Attacher { get; }

    public ClientMessagesStore Store { get; }

    public override void Init(User user, bool newRegistration)
    {
        base.Init(user, newRegistration);

        Attacher.Init(user);
        Attacher.OnTransportAttached.Subscribe(AttachToServerHandler);

        Store.Init(user);
    }

    public override void Update()
    {
        if (Attacher != null)
        {
            Attacher.Update();
        }
    }

    public override void Uninit()
    {
        // Unsubscribes before detaching, so this detach cannot trigger the attach handler.
        Attacher.OnTransportAttached.Del(AttachToServerHandler);
        DetachFromServer();
    }

    public void AttachToServer()
    {
        Attacher.AttachMessenger();
    }
    public void OnUserContactIdReceivedHandler(long contactId)
    {
        User.ContactId = contactId;

        // Any nonzero id starts an attach, including a negative one. Zero is only stored.
        if (User.ContactId != 0)
        {
            AttachToServer();
        }

        uLogger.Log("Received contact id " + User.ContactId);
    }

    public void OnReattachMessengerHandler()
    {
        // Without an application instance or coroutine manager, the reattach request is silently
        // dropped.
        var instance = MainApplication.Instance;
        if (instance == null)
        {
            return;
        }

        CoroutineManager coroutineManager = instance.CoroutineManager;
        if (coroutineManager == null)
        {
            return;
        }

        coroutineManager.StartCoroutine(this, ReattachToServer());
    }

    private IEnumerator ReattachToServer()
    {
        // Listeners hear about the reattach before the transport's detach event fires.
        OnReattachToServer.Publish();
        uLogger.Log("Dettaching messenger.", uLogLevel.Warning, "ClientServer");
        DetachFromServer();

        uLogger.Log($"Attaching messenger in {ReattachTimeDelay} seconds", uLogLevel.Warning, "ClientServer");
        // The one-second gap separates the detach from the new attach request.
        yield return new CoroutineSystemWaitForSeconds(ReattachTimeDelay);

        AttachToServer();
    }

    private void DetachFromServer()
    {
        Attacher.DetachMessenger();
    }

    public DateTime BannedTill;
    public EventTrigger OnAttachedToServer = new EventTrigger();
    public EventTrigger OnReattachToServer = new EventTrigger();

    private void AttachToServerHandler(IMessenger transport)
    {
        // Copied from the new transport on every successful attach, before OnAttachedToServer is
        // published.
        BannedTill = transport.BannedTill;
        OnAttachedToServer.Publish();
    }
}
