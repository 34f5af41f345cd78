/*
 * Tracks the player's matchmaking and active room for blackjack and duels. EnterQueue starts a
 * SearchActivity, which opens the EnemySearch popup and polls the backend every tick until
 * matched; only one search runs at a time, held in searchActivity. Pushed RoomStatusDTO messages
 * update isInQueue and can clear the stage. StageDTO messages are merged into lastStage, which
 * switches MainScreenMode and is passed to onStage listeners. isInRoom only means a stage is held.
 * ClearStage, which also runs on logout, drops the stage and returns the main screen to default
 * mode.
 */
using System;
using System.Collections;
using BRARIMEX;
using UnityEngine;

public class RoomSystem : AGameSystem
{
    public enum RoomType
    {
        blackJack,
        duel,
    }

    /// <summary>
    /// Last blackjack event id requested. It is -1 until a non-negative id is passed.
    /// </summary>
    int lastQueueId;
    public bool isInRoom
    {
        get { return lastStage != null; }
    }

    public bool isInQueue = false;
    public bool lastCheckDone = false;

    StageDTO lastStage;
    public StageDTO LastStage
    {
        get { return lastStage; }
    }

    public event Action<StageDTO> onStage;

    SearchActivity searchActivity;

    public void Start()
    {
        LoginSystem.onLogout += ClearStage;
        lastQueueId = -1;
    }

    /// <summary>
    /// A negative id reuses the last one: after GetEventWithRooms(blackJack, 5), a call with no id
    /// sends 5 again. Only blackJack sends a request.
    /// </summary>
    public void GetEventWithRooms(RoomType type, int id = -1)
    {
        if (id < 0)
            id = lastQueueId;

        lastQueueId = id;

        switch (type)
        {
            case RoomType.blackJack:
                @_.Endpoints.Send(MessageType.GET_BLACKJACK_EVENT, new object[] { id });
                break;
            default:
                Debug.LogWarning("There's no room type " + type + "  sorry :)");
                break;
        }
    }

    /// <summary>
    /// id is used only for blackjack; a duel search ignores it.
    /// </summary>
    public void EnterQueue(RoomType type, string id = null)
    {
        switch (type)
        {
            case RoomType.blackJack:
                new BlackJackSearchActivity(id).Init(this);
                break;
            case RoomType.duel:
                new DuelSearchActivity().Init(this);
                break;
            default:
                Debug.LogWarning("There's no room type " + type + "  sorry :)");
                break;
        }
    }

    public void LeaveQueue()
    {
        if (searchActivity != null)
            searchActivity.Stop();
    }

    public void ForfeitRoom(RoomType type)
    {
        // Does nothing unless a stage is held. The blackjack branch also needs lastStage.blackjack
        // to read the template id.
        if (!isInRoom)
            return;

        switch (type)
        {
            case RoomType.blackJack:
                @_.Endpoints.Send(MessageType.LEAVE_BLACKJACK_ROOM, new object[] { lastStage.blackjack.template.id }, true);
                break;
            case RoomType.duel:
                @_.Endpoints.Send(MessageType.FORFEIT_DUEL, new object[0], true);
                break;
            default:
                Debug.LogError("Can't forfeit from room of type: '" + type + "'.");
                break;
        }
    }

    [SubscribeTo(typeof (RoomStatusDTO))]
    public void OnRoomStatusDTO(MessageType mt, RoomStatusDTO msg, JS.Data json, object obj)
    {
        // idle marks the player as queued. ready and ongoing end queueing, reset lastCheckDone and
        // return to the main screen. finished and removed only end queueing. Unknown statuses are
        // just logged.
        if (msg != null && msg.status!=null)
        {
            switch (msg.status)
            {
                case "idle":
                    isInQueue = true;
                    break;
                case "ready":
                case "ongoing":
                    isInQueue = false;
                    lastCheckDone = false;
                    @_.WindowsManager.GoToMainScreen();
                    break;

                case "finished":
                case "removed":
                    isInQueue = false;
                    break;
                default:
                    Debug.LogWarning("Unknown status: " + msg.status);
                    break;
            }
        }
        if (msg != null)
        {
            // cleanup clears the stage whatever status was handled above.
            if (msg.cleanup)
                ClearStage();
        }
        else
        {
            Debug.LogWarning("Got an empty RoomStatusDTO from backend");
        }
    }

    [SubscribeTo(typeof (StageDTO))]
    public void OnStageDTO(MessageType mt, StageDTO msg, JS.Data json, object obj)
    {
        // Stages that arrive while no main screen window exists are dropped, not kept for later.
        if (@_.WindowsManager.GetWindow<MainScreenWindow>() == null)
            return;

        // If either part has zero or negative duration, the whole message is discarded before
        // merging.
        if (msg.blackjack != null && msg.blackjack.duration <= 0)
            return;
        if (msg.duel != null && msg.duel.duration <= 0)
            return;

        // The first stage is kept as it is, and later ones are merged into it, so lastStage builds
        // up from partial updates.
        if (lastStage == null)
            lastStage = msg;
        else
            lastStage.Merge(msg);

        // Blackjack wins when both parts are present. Duel mode is chosen only while its status
        // orders before ENDED, and only that branch refreshes the mode's data.
        if (lastStage.blackjack!=null && lastStage.blackjack.mode == "blackjack")
        {
            MainScreenMode.blackJackMode.InitMode(false);
        }
        else if (lastStage.duel != null && lastStage.duel.mode == "duel" && lastStage.duel.Status < DuelStatusDTO.Status.ENDED)
        {
            MainScreenMode.duelMode.InitMode(false);
            MainScreenMode.current.UpdateData();
        }
        // Listeners get the merged stage, not the incoming message.
        if (onStage != null)
            onStage(lastStage);
    }

    public void ClearStage()
    {
        // Cleared before listeners run, so they see isInRoom as false and are passed null.
        lastStage = null;
        MainScreenMode.defaultMode.InitMode(false);
        if (onStage != null)
            onStage(null);
        isInQueue = lastCheckDone = false;
        lastStage = null;
    }

    public void CheckBlackjackRoom(string id, SendResponse<RoomStatusDTO> onStatus = null)
    {
        @_.Endpoints.Send(MessageType.CHECK_BLACKJACK_ROOM, new object[] { id }, true, null, onStatus);
    }

    public void CheckDuel(SendResponse<RoomStatusDTO> onStatus = null)
    {
        @_.Endpoints.Send(MessageType.CHECK_DUEL, null, true, null, onStatus);
    }

    
    /// <summary>
    /// Base for one running search. Init registers it on the system, opens the popup and starts
    /// Coroutine on the RoomSystem, because this class is not a MonoBehaviour. A successful
    /// Coroutine ends with Finish. Stop, wired to the popup's forfeit, also runs OnStop to leave
    /// the queue.
    /// </summary>
    abstract class SearchActivity
    {
        protected RoomSystem system;
        Coroutine coroutine;
        protected EnemySearch popUp;

        public void Init(RoomSystem system)
        {
            this.system = system;
            // If a search of the same kind is already running, that search is kept and this one is
            // dropped. A search of the other kind is stopped, which sends its leave request,
            // before this one takes over.
            if (system.searchActivity != null)
            {
                if (GetType() != system.searchActivity.GetType())
                {
                    system.searchActivity.Stop();
                }
                else
                {
                    return;
                }
            }
            system.searchActivity = this;
            popUp = @_.WindowsManager.OpenWindow<EnemySearch>();
            // Stop becomes the popup's forfeit callback, so pressing back cancels the search.
            popUp.Init(type, Stop);
            coroutine = system.StartCoroutine(Coroutine());
        }

        public void Stop()
        {
            system.isInQueue = false;
            // Polling ends before the popup closes and before OnStop sends the leave request.
            system.StopCoroutine(coroutine);
            Finish();
            OnStop();
        }

        /// <summary>
        /// Closes the popup and frees the slot without sending a leave request. The coroutines use
        /// it when a match is found.
        /// </summary>
        public void Finish()
        {
            @_.WindowsManager.CloseWindow(popUp);
            system.searchActivity = null;
        }

        protected abstract RoomType type { get; }
        protected abstract void OnStop();
        protected abstract IEnumerator Coroutine();
    }

    class DuelSearchActivity : SearchActivity
    {
        protected override RoomType type { get { return RoomType.duel; } }

        protected override IEnumerator Coroutine()
        {
            // Any open duel window is closed first; OnStop reopens one if the search is cancelled.
            DuelWindow duelWindow = @_.WindowsManager.GetWindow<DuelWindow>();
            if (duelWindow != null)
                @_.WindowsManager.CloseWindow(duelWindow);

            DuelQueueStatusDTO status = null;
            do
            {
                // The first request goes out at once. Later ones wait the tick time, which comes
                // from the blackjack room setting.
                if (status != null)
                    yield return new WaitForSeconds(@_.Model.InitSettings.mobile_blackjack_room_tick_time);

                status = null;
                @_.Endpoints.Send<DuelQueueStatusDTO>(MessageType.CHECK_QUEUE, null, true, null, s => status = s);
                // Waits until the response callback sets status before checking it.
                yield return new WaitWhile(() => status == null);

                // In the Waiting state the forfeit button is hidden. Polling goes on until the
                // status is Ready.
                if (status.status == DuelQueueStatus.Waiting)
                    popUp.HideForfeitButton();
            } while (status.status != DuelQueueStatus.Ready);
            Finish();
        }

        protected override void OnStop()
        {
            @_.Endpoints.Send(MessageType.LEAVE_QUEUE);
            DuelWindow.OpenDuelWindow();
        }
    }

    class BlackJackSearchActivity : SearchActivity
    {
        private readonly string id;
        protected override RoomType type { get { return RoomType.blackJack; } }

        public BlackJackSearchActivity(string id)
        {
            this.id = id;
        }

        protected override IEnumerator Coroutine()
        {
            RoomStatusDTO status = null;
            do
            {
                if (status != null)
                    yield return new WaitForSeconds(@_.Model.InitSettings.mobile_blackjack_room_tick_time);

                status = null;
                // Polls this room's status until it is no longer "idle".
                system.CheckBlackjackRoom(id, s => status = s);
                yield return new WaitWhile(() => status == null);
            } while (status.status == "idle");
            Finish();
        }

        protected override void OnStop()
        {
            // Leaves the queue of the room id this search was created with.
            @_.Endpoints.Send(MessageType.LEAVE_BLACKJACK_QUEUE, new object[] { id });
        }
    }
}
