// Stand-in for the maker's game-server HTTP client (GameHTTP): there is no server, so every request ends in its handler with a network error on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameHTTP
{
    public enum HTTPErrorCode
    {
        Ok = 0,
        NetworkError = -1,
    }

    public enum ErrorPopupType
    {
        None,
        Confirm,
        Restart,
        Reload,
    }

    public class HTTPMessage
    {
        public HTTPErrorCode ErrorCode { get; private set; }

        public HTTPMessage(HTTPErrorCode errorCode)
        {
            ErrorCode = errorCode;
        }
    }

    public class HTTPRequest
    {
        private readonly string _module;
        private readonly string _action;
        private readonly Action<HTTPRequest, HTTPMessage> _handler;
        private readonly Dictionary<string, object> _params = new Dictionary<string, object>();

        // Carried back to the handler untouched (the purchase flow keeps the game's product id here).
        public object userData { get; set; }
        public ErrorPopupType PopupType { get; set; }

        public HTTPRequest(string module, string action, Action<HTTPRequest, HTTPMessage> handler)
        {
            _module = module;
            _action = action;
            _handler = handler;
        }

        public void SetParams(string key, object value)
        {
            _params[key] = value;
        }

        public void RequestStart()
        {
            Debug.Log("HTTPRequest " + _module + "/" + _action + ": no server, ends with a network error");
            NextFrame.Call(() =>
            {
                if (_handler != null)
                    _handler(this, new HTTPMessage(HTTPErrorCode.NetworkError));
            });
        }
    }

    // Runs an action once from the engine's frame loop, as a network reply would arrive.
    internal static class NextFrame
    {
        public static void Call(Action action)
        {
            Action handler = null;
            handler = () =>
            {
                Engine.onFrame -= handler;
                action();
            };
            Engine.onFrame += handler;
        }
    }
}
