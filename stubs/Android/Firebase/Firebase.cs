// Stand-in for Xamarin.Firebase.Common/Iid/Messaging: app initialisation, the device's instance id
// token (made once per data folder and kept in it, as Firebase keeps it per install) and the
// messaging service that push messages are delivered to (the host console builds them with
// RemoteMessage.Builder and calls the app's service).
using System;
using System.Collections.Generic;
using System.IO;
using Android.StandIn;

namespace Firebase
{
    /// <summary>
    /// The Firebase app.
    /// </summary>
    public partial class FirebaseApp : Java.Lang.Object
    {
        private static FirebaseApp instance;

        private FirebaseApp()
        {
        }

        /// <summary>
        /// Initialises the default app (once) and returns it.
        /// </summary>
        public static FirebaseApp InitializeApp(Android.Content.Context context)
        {
            return instance ?? (instance = new FirebaseApp());
        }
    }
}

namespace Firebase.Iid
{
    /// <summary>
    /// The app instance's id and push token.
    /// </summary>
    public partial class FirebaseInstanceId : Java.Lang.Object
    {
        private static readonly FirebaseInstanceId instance = new FirebaseInstanceId();

        private FirebaseInstanceId()
        {
        }

        /// <summary>
        /// The instance id of the default app.
        /// </summary>
        public static FirebaseInstanceId Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The push token of this install (made on first use).
        /// </summary>
        public string Token
        {
            get
            {
                lock (instance)
                {
                    var path = Path.Combine(HostState.DataDir, "firebase", "token");
                    if (!File.Exists(path))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        File.WriteAllText(path, Guid.NewGuid().ToString("N"));
                    }

                    return File.ReadAllText(path);
                }
            }
        }

        /// <summary>
        /// The push token for the sender <paramref name="authorizedEntity"/> and
        /// <paramref name="scope"/> (this install's token).
        /// </summary>
        public string GetToken(string authorizedEntity, string scope)
        {
            return Token;
        }
    }

    /// <summary>
    /// Base of the service told when the token changes.
    /// </summary>
    public partial class FirebaseInstanceIdService : Android.App.Service
    {
        /// <summary>
        /// Called when the token changes.
        /// </summary>
        public virtual void OnTokenRefresh()
        {
        }
    }
}

namespace Firebase.Messaging
{
    /// <summary>
    /// A push message.
    /// </summary>
    public sealed partial class RemoteMessage : Java.Lang.Object
    {
        private RemoteMessage(IDictionary<string, string> data)
        {
            Data = data;
        }

        /// <summary>
        /// The message's data (key/value pairs).
        /// </summary>
        public IDictionary<string, string> Data { get; }

        /// <summary>
        /// Builds a message.
        /// </summary>
        public sealed partial class Builder : Java.Lang.Object
        {
            private readonly Dictionary<string, string> data = new Dictionary<string, string>();

            /// <summary>
            /// A message to <paramref name="to"/>.
            /// </summary>
            public Builder(string to)
            {
            }

            /// <summary>
            /// Adds a data pair.
            /// </summary>
            public Builder AddData(string key, string value)
            {
                data[key] = value;
                return this;
            }

            /// <summary>
            /// The message.
            /// </summary>
            public RemoteMessage Build()
            {
                return new RemoteMessage(new Dictionary<string, string>(data));
            }
        }
    }

    /// <summary>
    /// Base of the service that receives push messages.
    /// </summary>
    public partial class FirebaseMessagingService : Android.App.Service
    {
        /// <summary>
        /// Called for each push message.
        /// </summary>
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        /// <summary>
        /// Called when the push token changes.
        /// </summary>
        public virtual void OnNewToken(string token)
        {
        }
    }
}
