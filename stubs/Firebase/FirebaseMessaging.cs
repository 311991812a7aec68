// Stands in for Firebase Cloud Messaging (Firebase.Messaging): the token and message events and topic subscription
// that Boot uses. It raises nothing by itself; a test raises a push message with RaiseMessageReceived.
using System;

namespace Firebase.Messaging
{
    public class FirebaseNotification
    {
        public string Body { get; set; }
    }

    public class FirebaseMessage
    {
        public string From { get; set; }
        public FirebaseNotification Notification { get; set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage message)
        {
            Message = message;
        }

        public FirebaseMessage Message { get; private set; }
    }

    public class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; private set; }
    }

    public static class FirebaseMessaging
    {
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public static void Subscribe(string topic)
        {
        }

        // for tests: deliver a push message (sent to topic `from`, with notification text `body`) to the listeners
        public static void RaiseMessageReceived(string from, string body)
        {
            FirebaseMessage message = new FirebaseMessage { From = from, Notification = new FirebaseNotification { Body = body } };
            if (MessageReceived != null)
            {
                MessageReceived(null, new MessageReceivedEventArgs(message));
            }
        }
    }
}
