using System;
using Xamarin.Forms;

namespace Fenrelor.App.Interfaces
{
    /// <summary>
    /// Shows a view in a popover next to an anchor view.
    /// </summary>
    public interface IPopoverService
    {
        void Show(View anchor, View view, EventHandler onClosed = null, Point? androidOffset = null);

        void Dismiss();
    }
}
