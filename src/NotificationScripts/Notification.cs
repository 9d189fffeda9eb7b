/*
 * Message passed through the notification system, holding a sender and an optional data payload.
 * Both are set only in a constructor and exposed read-only.
 */
namespace NotificationScripts {
    public class Notification {
        public Notification(object p_sender, object data) {
            _data = data;
            _sender = p_sender;
        }

        public Notification(object p_sender) {
            _sender = p_sender;
        }

        public object Sender {
            get { return _sender; }
        }

        public object Data {
            get { return _data; }
        }

        /// <summary>
        /// Builds a new instance with null sender and data on every access rather than returning a
        /// shared one.
        /// </summary>
        public static Notification Empty {
            get { return new Notification(null, null); }
        }

        readonly object _sender;
        object _data;
    }
}
