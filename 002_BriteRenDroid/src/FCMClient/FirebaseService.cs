using System;
using Android.Content;
using Android.App;
using Android.Support.V4.App;
using Android.Media;
using Firebase.Messaging;
using BriteRen.Common.Resources;
using BriteRen.Droid;

namespace FCMClient
{
    // You should specify the intent filter actions your FirebaseMessagingService is capable of handling.
    // This is the equivalent of adding
    //   <intent-filter>
    //     <action android:name="com.google.firebase.MESSAGING_EVENT" />
    //   </intent-filter>
    // tags to the service in Android Manifest
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class FirebaseService : FirebaseMessagingService
    {
        // Runs for each data message delivered by Firebase; a message without a "message" key is
        // logged and dropped with no notification shown.
        public override void OnMessageReceived(RemoteMessage remoteMessage)
        {
            string msg = null;
            try
            {
                // The indexer throws when the key is absent, which is what routes such messages to
                // the catch below.
                msg = remoteMessage.Data["message"];
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
                return;
            }
            ShowTheMessage(this, msg);
        }

        void ShowTheMessage(Context context, string msg)
        {
            // Notification manager is system service
            NotificationManager notificationManager =
                (NotificationManager)context.GetSystemService(Context.NotificationService);


            // From Android 8 support channels
            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
                // Re-creating a channel with the same id is harmless, so this runs on every
                // message; the id must match the one passed to the builder.
                NotificationChannel channel = new NotificationChannel("channel_id", StringResources.MainChannel, NotificationImportance.High);
                notificationManager.CreateNotificationChannel(channel);
            }

            // Tapping the notification restarts the app from the splash screen, and the extra asks
            // it to open the guns screen.
            Intent intent = new Intent(context, typeof(SplashScreen));
            intent.PutExtra("OpenGuns", true);
            // ClearTask discards any existing task so the app starts fresh rather than resuming on
            // top of an old screen.
            intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            // PendingIntent for notification intent if user click notification
            PendingIntent resultPendingIntent = PendingIntent.GetActivity(context, 10000, intent, PendingIntentFlags.UpdateCurrent);
            // Notification sound
            var defaultSoundUri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);


            // Notification Builder
            NotificationCompat.Builder builder = new NotificationCompat.Builder(context, "channel_id")
                .SetSmallIcon(Resource.Drawable.ic_support)
                .SetContentTitle(StringResources.AppName)
                .SetAutoCancel(true)
                .SetSound(defaultSoundUri)
                .SetPriority((int)NotificationPriority.High) // Heads-up
                .SetContentText(msg)
                .SetContentIntent(resultPendingIntent);

            // A fixed id means each new message replaces the previous notification instead of
            // stacking.
            notificationManager.Notify(11000, builder.Build());
        }
    }
}
