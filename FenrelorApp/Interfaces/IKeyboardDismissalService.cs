namespace Fenrelor.App.Interfaces
{
    /// <summary>
    /// Hides the soft keyboard.
    /// </summary>
    public interface IKeyboardDismissalService
    {
        void DismissKeyboard();
    }
}
