namespace Fenrelor.App.Models
{
    /// <summary>
    /// A push notification that reached the app.
    /// </summary>
    public class PushNotification
    {
    }
}
