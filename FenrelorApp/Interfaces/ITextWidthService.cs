using Xamarin.Forms;

namespace Fenrelor.App.Interfaces
{
    /// <summary>
    /// Measures the width of a label's text.
    /// </summary>
    public interface ITextWidthService
    {
        double CalculateWidth(Label label);
    }
}
