using System;

namespace Fenrelor.App.Helpers
{
    /// <summary>
    /// Opens the browser or the map app.
    /// </summary>
    public interface IIntentHelper
    {
        void CallBrower(object sender, EventArgs args);

        void CallMap(object sender, EventArgs args);
    }
}
