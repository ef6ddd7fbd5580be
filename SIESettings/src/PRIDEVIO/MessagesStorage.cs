using System.Collections.Generic;

namespace PRIDEVIO
{
    /// <summary>
    /// Messages one thread leaves for another, by key: the update check sets "UPDATER" to its
    /// outcome and the About page reads it. A key never set reads as null.
    /// </summary>
    public sealed class MessagesStorage
    {
        public static readonly MessagesStorage Instance = new MessagesStorage();

        private readonly Dictionary<string, string> messages = new Dictionary<string, string>();

        private MessagesStorage()
        {
        }

        public void SetMessage(string key, string value)
        {
            lock (messages)
                messages[key] = value;
        }

        public string GetMessage(string key)
        {
            string value;
            lock (messages)
                return messages.TryGetValue(key, out value) ? value : null;
        }
    }
}
