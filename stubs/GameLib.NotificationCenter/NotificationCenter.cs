// Stand-in for the maker's in-house notification center (GameLib.NotificationCenter): publish/subscribe by name and owner.
using System.Collections.Generic;

namespace GameLib.NotificationCenter
{
    public delegate void NotificationDelegate(NotificationMessage msg);

    public class NotificationMessage
    {
        public object Source { get; private set; }
        public object UserInfo { get; private set; }

        internal NotificationMessage(object source, object userInfo)
        {
            Source = source;
            UserInfo = userInfo;
        }

        // Messages are made per post and not pooled, so there is no cache to clear.
        public static void Clear()
        {
        }
    }

    public class NotificationCenter
    {
        private class Registration
        {
            public string name;
            public object owner;
            public NotificationDelegate handler;
            public bool removed;
        }

        private static NotificationCenter _default;

        public static NotificationCenter Default
        {
            get
            {
                if (_default == null)
                    _default = new NotificationCenter();
                return _default;
            }
        }

        // In registration order; one owner may register several handlers under one name.
        private readonly List<Registration> _registrations = new List<Registration>();

        public void Register(string name, object owner, NotificationDelegate handler)
        {
            _registrations.Add(new Registration { name = name, owner = owner, handler = handler });
        }

        // A null handler removes every handler the owner registered under that name.
        public void RemoveRegister(string name, object owner, NotificationDelegate handler = null)
        {
            RemoveWhere(r => r.name == name && Equals(r.owner, owner) && (handler == null || Equals(r.handler, handler)));
        }

        // Removes every registration of the owner, whatever its name.
        public void RemoveRegister(object owner)
        {
            RemoveWhere(r => Equals(r.owner, owner));
        }

        // Delivered at once, in registration order, to the handlers registered when the post starts;
        // a handler removed by an earlier one in the same post is skipped. No caller asks for a
        // delayed post, so the last argument changes nothing.
        public void Post(string name, object source = null, object userInfo = null, bool delay = false)
        {
            var targets = _registrations.FindAll(r => r.name == name);
            if (targets.Count == 0)
                return;
            var msg = new NotificationMessage(source, userInfo);
            foreach (var r in targets)
            {
                if (!r.removed)
                    r.handler(msg);
            }
        }

        private void RemoveWhere(System.Predicate<Registration> match)
        {
            _registrations.RemoveAll(r =>
            {
                if (!match(r))
                    return false;
                r.removed = true;
                return true;
            });
        }
    }
}
