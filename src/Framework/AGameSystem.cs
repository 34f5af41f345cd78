using UnityEngine;

/// <summary>
/// Base of every game system. The MessageDispatcher keeps one instance of each subclass on the
/// systems object and calls the handlers marked with SubscribeTo on it.
/// </summary>
public abstract class AGameSystem : MonoBehaviour
{
    /// <summary>
    /// Runs once, only for systems that the dispatcher adds itself (not for ones placed in the
    /// scene).
    /// </summary>
    public virtual void Initialize()
    {
    }

    /// <summary>
    /// Runs on every system when the game restarts after a log out.
    /// </summary>
    public virtual void Restart()
    {
    }

    /// <summary>
    /// Runs about once a second, driven by the TimerUpdater.
    /// </summary>
    public virtual void SlowUpdate()
    {
    }

    public T GetSystem<T>() where T : AGameSystem
    {
        return _.GetSystem<T>();
    }

    public string GetLockit(string key)
    {
        return _.GetSystem<LockitSystem>().GetLockit(key);
    }

    public Future<string> Send(BRARIMEX.MessageType msgType, object[] args = null, bool showWaiting = false, object data = null)
    {
        return _.Endpoints.Send(msgType, args, showWaiting, data);
    }

    protected WindowsManager WindowsManager { get { return _.WindowsManager; } }
    protected Initializer Initializer { get { return _.Initializer; } }
    protected BRARIMEX.Platform Platform { get { return _.Platform; } }
    protected TimerUpdater Timer { get { return _.Timer; } }
    protected GameModel Model { get { return _.Model; } }
    protected Service Service { get { return _.Service; } }
    protected BuildData BuildParams { get { return _.BuildParams; } }
}
