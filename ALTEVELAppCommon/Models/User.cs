namespace ALTEVEL.App.Common.Models
{
    /// <summary>
    /// The user signed in to the app.
    /// </summary>
    public class User
    {
    }
}
