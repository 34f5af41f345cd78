using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// The transport to the game's servers. Requests run off the main thread, one after another;
/// their callbacks are queued and run on the main thread by TryProcessQueue, once a frame. A game
/// message or portal call is a JSON POST {"method", "sid", "params"}; the plain helpers send a
/// form or a query.
/// </summary>
public class Service
{
    private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

    private readonly ConcurrentQueue<Action> replies = new ConcurrentQueue<Action>();

    /// <summary>
    /// The callback gets the parsed reply. The returned future is the error channel: it finishes
    /// with the error when the call fails, and then the callback is not called.
    /// </summary>
    public Future<string> Call(string url, string path, Action<JS.Data> callback, params object[] args)
    {
        Future<string> errors = new Future<string>();
        Dictionary<string, object> body = new Dictionary<string, object>
        {
            { "method", path },
            { "sid", _.SessionId },
            { "params", args ?? new object[0] }
        };
        HttpContent content = new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json");
        Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = content }, text =>
        {
            JS.Data json = JS.JSON.parse(text);
            if (json == null)
            {
                errors.finish("Empty reply from " + path);
                return;
            }
            callback(json);
        }, error => errors.finish(error));
        return errors;
    }

    /// <summary>
    /// onOk gets the reply text, or null when the request failed; the returned future finishes
    /// with the error in that case.
    /// </summary>
    public Future<string> callHttpPost(string url, Action<string> onOk, WWWForm form = null)
    {
        Future<string> errors = new Future<string>();
        Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = (form ?? new WWWForm()).ToHttpContent() }, onOk, error =>
        {
            onOk(null);
            errors.finish(error);
        });
        return errors;
    }

    public Future<string> callHttpGet(string url, Action<string> onOk, Dictionary<string, string> parameters)
    {
        StringBuilder query = new StringBuilder(url);
        if (parameters != null)
        {
            foreach (KeyValuePair<string, string> p in parameters)
            {
                query.Append(query.ToString().Contains("?") ? "&" : "?");
                query.Append(Uri.EscapeDataString(p.Key)).Append('=').Append(Uri.EscapeDataString(p.Value ?? ""));
            }
        }
        Future<string> errors = new Future<string>();
        Send(new HttpRequestMessage(HttpMethod.Get, query.ToString()), onOk, error =>
        {
            onOk(null);
            errors.finish(error);
        });
        return errors;
    }

    /// <summary>
    /// Runs the callbacks of the replies that have arrived, in arrival order. One failing callback
    /// is logged and does not hold up the others.
    /// </summary>
    public void TryProcessQueue(float time)
    {
        Action reply;
        while (replies.TryDequeue(out reply))
        {
            try
            {
                reply();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>
    /// Requests go out one at a time, in the order they were made, as over one connection: the
    /// server sees them, and their callbacks run, in that order.
    /// </summary>
    private void Send(HttpRequestMessage request, Action<string> onOk, Action<string> onError)
    {
        EngineLoop.RequestSent();
        lock (replies)
        {
            previous = previous.ContinueWith(done => SendNow(request, onOk, onError)).Unwrap();
        }
    }

    private Task previous = Task.CompletedTask;

    private async Task SendNow(HttpRequestMessage request, Action<string> onOk, Action<string> onError)
    {
        string text = null;
        string error = null;
        try
        {
            using (HttpResponseMessage response = await http.SendAsync(request).ConfigureAwait(false))
            {
                text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    error = "HTTP " + (int) response.StatusCode + " from " + request.RequestUri;
                }
            }
        }
        catch (Exception e)
        {
            error = e.Message + " (" + request.RequestUri + ")";
        }
        if (error != null)
        {
            replies.Enqueue(() =>
            {
                Debug.LogWarning("Request failed: " + error);
                onError(error);
            });
        }
        else
        {
            replies.Enqueue(() => onOk(text));
        }
        EngineLoop.RequestAnswered();
    }
}
