// Stand-in for BestHTTP's HTTPRequest, HTTPMethods and OnRequestFinishedDelegate: real HTTP through HttpClient, the callback run on the main thread in a later frame. Also carries the fields the game added to its copy (PAction, IsZlib, Action, ObjAction).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using UnityEngine;

namespace BestHTTP
{
    public enum HTTPMethods
    {
        Get,
        Post
    }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPRequest
    {
        private static HttpClient m_client;
        private static ConcurrentQueue<KeyValuePair<HTTPUpdateDelegator, System.Action>> m_finished = new ConcurrentQueue<KeyValuePair<HTTPUpdateDelegator, System.Action>>();
        private static HTTPUpdateDelegator m_delegator;

        public Uri Uri;
        public HTTPMethods MethodType = HTTPMethods.Get;
        public byte[] RawData;
        public TimeSpan Timeout = TimeSpan.FromSeconds(60);
        public TimeSpan ConnectTimeout = TimeSpan.FromSeconds(20);
        public OnRequestFinishedDelegate Callback;

        // Fields the game added to BestHTTP's request.
        public Action<uint, byte[]> PAction;
        public bool IsZlib;
        public Action<SimpleJSON.JSONNode> Action;
        public Action<object> ObjAction;

        public HTTPRequest(Uri uri)
        {
            Uri = uri;
        }

        // Sends in the background; the callback gets the response, or null when the request failed or timed out.
        public void Send()
        {
            if (m_client == null)
            {
                // Like BestHTTP, no system proxy unless one is set on the request (the game sets none).
                SocketsHttpHandler handler = new SocketsHttpHandler();
                handler.UseProxy = false;
                m_client = new HttpClient(handler);
                m_client.Timeout = System.Threading.Timeout.InfiniteTimeSpan;
            }
            if (m_delegator == null)
            {
                GameObject go = new GameObject("HTTP Update Delegator");
                UnityEngine.Object.DontDestroyOnLoad(go);
                m_delegator = go.AddComponent<HTTPUpdateDelegator>();
            }
            HttpRequestMessage message = new HttpRequestMessage(MethodType == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, Uri);
            if (RawData != null)
            {
                message.Content = new ByteArrayContent(RawData);
            }
            // A request sent before the world was reset (a new run, in tests) answers nobody.
            HTTPUpdateDelegator owner = m_delegator;
            CancellationTokenSource cancel = new CancellationTokenSource(ConnectTimeout + Timeout);
            System.Threading.Tasks.Task.Run(async () =>
            {
                HTTPResponse response = null;
                string error = null;
                try
                {
                    using (HttpResponseMessage answer = await m_client.SendAsync(message, cancel.Token))
                    {
                        byte[] data = await answer.Content.ReadAsByteArrayAsync(cancel.Token);
                        response = new HTTPResponse((int)answer.StatusCode, data);
                    }
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                finally
                {
                    cancel.Dispose();
                }
                m_finished.Enqueue(new KeyValuePair<HTTPUpdateDelegator, System.Action>(owner, () =>
                {
                    if (error != null)
                    {
                        Debug.Log("HTTPRequest " + Uri + " failed: " + error);
                    }
                    if (Callback != null)
                    {
                        Callback(this, response);
                    }
                }));
            });
        }

        // Runs the callbacks of the requests that have finished (main thread).
        internal static void Dispatch()
        {
            KeyValuePair<HTTPUpdateDelegator, System.Action> finished;
            while (m_finished.TryDequeue(out finished))
            {
                if (!ReferenceEquals(finished.Key, m_delegator))
                {
                    continue;
                }
                try
                {
                    finished.Value();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
            }
        }
    }

    // The hidden object whose Update runs the finished requests' callbacks.
    public class HTTPUpdateDelegator : MonoBehaviour
    {
        private void Update()
        {
            HTTPRequest.Dispatch();
        }
    }
}
