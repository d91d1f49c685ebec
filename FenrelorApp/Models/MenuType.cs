namespace Fenrelor.App.Models
{
    /// <summary>
    /// The pages the menu leads to.
    /// </summary>
    public enum MenuType
    {
        Home
    }
}
