/*
 * Sends backend requests for a BRARIMEX.MessageType and routes the JSON reply to game systems.
 * Send<T> checks for a login and session, may open a wait window, turns enum arguments into ints
 * and passes the call to _.Service.Call with a callback. The callback closes the same wait window
 * and restarts the game if the reply holds a fault. Otherwise it dispatches known top-level fields
 * through ActionOnObject, DirectMessage and DirectMessageWithNull. It then deserializes the main
 * repository into the message's response type, dispatches it and runs the caller's callback
 * between the player update and the quest and fishery-change updates.
 */
using UnityEngine;
using JS;
using System;
using ModestTree;
using System.Reflection.Emit;



/// <summary>
/// Server actions.
/// </summary>
public class ServerActions
{

    /// <summary>
    /// Sends with no attached data and delivers the response typed as T to action; the returned
    /// future is discarded.
    /// </summary>
    internal void SendAndRespond<T>(BRARIMEX.MessageType msgType, object[] args, bool showWaiting, SendResponse<T> action)
    {
        Send<T>(msgType, args, showWaiting, null, action);
    }

    /// <summary>
    /// Untyped overload: the callback receives the parsed response as object.
    /// </summary>
    public Future<string> Send(BRARIMEX.MessageType msgType, object[] args = null, bool showWaiting = false, object data = null, SendResponse<object> onFinished = null)
    {
        return Send<object>(msgType, args, showWaiting, data, onFinished);
    }

    public Future<string> Send<T>(BRARIMEX.MessageType msgType, object[] args = null, bool showWaiting = false, object data = null, SendResponse<T> onFinished = null, bool newWaitWindow = false)
    {
        // Both a login and a session id are required; otherwise the game restarts and null is
        // returned, so no callback ever runs for this call.
        if (!_.GetSystem<LoginSystem>().IsLoggedIn || _.SessionId == null)
        {
            Debug.LogWarning("Logged out user tried to send a message to backend! " + msgType.GetType() + " -> " + msgType.getUrl());
            _.GetSystem<LoginSystem>().RestartGame();
            return null;
        }
        if (showWaiting)
        {
            // newWaitWindow picks which wait window class opens; the callback closes the matching
            // one, so both choices must stay in step.
            if(newWaitWindow)
            {
                _.WindowsManager.OpenWindow<WaitForServerNew>(false);
            }
            else
            {
                _.WindowsManager.OpenWindow<WaitForServer>(false);
            }
            
        }
        if (args == null)
        {
            // A null args becomes an empty array, so the loop and the service call always get a
            // non-null argument list.
            args = new object[0];
        }
        // enums cause bug in sessionId
        for (int i = 0; i < args.Length; i++)
        {
            var obj = args[i];
            if (obj is Enum)
            {
                // The boxed enum is unboxed to int, which works only for int-backed enums; an enum
                // member with value 3 is sent as 3.
                args[i] = (int)obj;
            }
        }
        // REFRESH_MESSAGES calls are left out of RegisterSomeAction; every other message type is
        // reported to the timer.
        if (msgType != BRARIMEX.MessageType.REFRESH_MESSAGES)
        {
            _.Timer.RegisterSomeAction();
        }
        return _.Service.Call(msgType.getUrl(), msgType.path, (JS.Data json) =>
        {
            if (showWaiting)
            {
                if (newWaitWindow)
                {
                    _.WindowsManager.CloseWindow<WaitForServerNew>();
                }
                else
                {
                    _.WindowsManager.CloseWindow<WaitForServer>();
                }
                
            }
            // A fault reply restarts the game with its faultString and faultCode, and nothing else
            // in that reply is processed.
            if (json.HasProperty("faultCode"))
            {
                int code = json["faultCode"].AsInt32();
                string error = json["faultString"].AsString();
                _.GetSystem<LoginSystem>().RestartGameWithMessage(error, code);
                return;
            }
            if (json.HasProperty("error"))
            {
                _.GetSystem<LoginSystem>().RestartGameWithMessage(null, null);
            }
            // Each of these keys that is present and non-null is dispatched no matter which
            // message was sent.
            ActionOnObject("stage", BRARIMEX.MessageType.GET_STAGE, json);
            ActionOnObject("fishery", BRARIMEX.MessageType.FISHERY_UPDATED, json);
            ActionOnObject("fisheries", BRARIMEX.MessageType.FISHERIES_UPDATED, json);
            ActionOnObject("facepalm", BRARIMEX.MessageType.FACEPALM, json);
            ActionOnObject("shopDTO", BRARIMEX.MessageType.SHOP, json);
            ActionOnObject("promotion", BRARIMEX.MessageType.PROMOTION, json);
            ActionOnObject("oneOnOneMessages", BRARIMEX.MessageType.ONE_ON_ONE_MESSAGE, json);

            if (BRARIMEX.MessageType.REFRESH_MESSAGES == msgType)
            {
                Debug.Log("REFRESH:\n" + json.ToString());
            }

            // Magazines are read only from initial-data and refresh replies; a refresh also
            // updates the main screen's rewarded-ads button when that window is open.
            if (BRARIMEX.MessageType.GET_INITIAL_DATA == msgType || BRARIMEX.MessageType.REFRESH_MESSAGES == msgType)
            {
                ActionOnObject("magazines", BRARIMEX.MessageType.GET_MAGAZINES, json);

                if (BRARIMEX.MessageType.REFRESH_MESSAGES == msgType)
                {
                    MainScreenWindow mainScreenWindow = _.WindowsManager.GetWindow<MainScreenWindow>();
                    if (mainScreenWindow != null)
                    {
                        mainScreenWindow.refreshRewardedAdsButton();
                    }
                }
            }

            // A null offers value is skipped, while treasureBox is forwarded even when null, so
            // the chest system can be handed a null value.
            DirectMessage("offers", json, _.GetSystem<OffersSystem>().ReceiveOffers);

            DirectMessageWithNull("treasureBox", json, _.GetSystem<ChestSystem>().SetChest);
            var hasRepo = json.HasProperty("repository");
            // Types flagged hasRepositoryField must include repository; otherwise an exception
            // with the first 1024 characters of the reply is thrown, after the dispatches above
            // have already run.
            if (msgType.hasRepositoryField && !hasRepo)
            {
                string messageTruncated = (json.ToString().Truncate(1024) + "<messageTruncated>");
                throw new Exception(msgType.path + " must contain repository and it doesn't! " + messageTruncated);
            }
            // With no repository field, the whole reply is deserialized as the response.
            JS.Data repository = hasRepo ? json["repository"] : json;
            object parsed = Serialization.Deserialize(msgType.responseType, repository, msgType.responseType.Name);
            _.MessageDispatcher.DispatchMessage(msgType, parsed, repository, data);

            var type = typeof(T);

            // The player is updated before the callback, so a window it rebuilds sees the new state.
            ActionOnObject("player", BRARIMEX.MessageType.GET_PLAYER_INFO, json);

            if (onFinished != null)
            {
                // T must match msgType.responseType or be a base of it, or this cast throws
                // InvalidCastException.
                onFinished(((T)parsed));
            }

            // Quest and fishery-change updates are dispatched after the callback, so onFinished sees
            // state from before them.
            ActionOnObject("quests", BRARIMEX.MessageType.UPDATE_QUESTS, json, data);
            ActionOnObject("changeFishery", BRARIMEX.MessageType.NEED_TO_CHANGE_FISHERY, json);
            
        }, args);
    }

    /// <summary>
    /// Deserializes json[key] into typeToDispatch's response type and dispatches it with the raw
    /// field and the caller's data; absent or null fields are skipped, and a null result is
    /// dispatched only when forceDispatch is true.
    /// </summary>
    private static void ActionOnObject(string key, BRARIMEX.MessageType typeToDispatch, JS.Data json, object dataFromSend = null, bool forceDispatch = false)
    {
        if (!json.HasProperty(key))
        {
            return;
        }
        JS.Data field = json[key];
        if (field == null)
        {
            return;
        }
        object parsed = Serialization.Deserialize(typeToDispatch.responseType, field, null);
        if (parsed != null || forceDispatch)
        {
            _.MessageDispatcher.DispatchMessage(typeToDispatch, parsed, field, dataFromSend);
        }
    }

    
    /// <summary>
    /// Calls reciveMethod with the raw value only when the key is present and its value is not JSON
    /// null.
    /// </summary>
    private static void DirectMessage(string key, JS.Data data, Action<JS.Data> reciveMethod)
    {
        if (data.HasProperty(key))
        {
            var array = data[key];
            if (!array.IsNull)
            {
                reciveMethod(array);
            }
        }
    }
    
    /// <summary>
    /// Same as DirectMessage, but forwards the value even when it is JSON null.
    /// </summary>
    private static void DirectMessageWithNull(string key, JS.Data data, Action<JS.Data> reciveMethod)
    {
        if (data.HasProperty(key))
        {
            var array = data[key];
            reciveMethod(array);
        }
    }
}
