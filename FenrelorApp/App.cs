using Autofac;
using Xamarin.Forms;
using ALTEVEL.App.Common.Interfaces;
using ALTEVEL.App.Common.Models;
using Fenrelor.App.Interfaces;
using Fenrelor.App.Modules.Shared.Views;
using Fenrelor.App.Resources;
using Fenrelor.App.Services;

namespace Fenrelor.App
{
    /// <summary>
    /// The shared app. Its page on screen is a HomePage whose detail is a NavigationPage.
    /// </summary>
    public class App : Application
    {
        /// <summary>
        /// Built once, on first use of the class, so every instance shares the same services.
        /// </summary>
        public static IContainer IoCContainer { get; } = BuildContainer();

        /// <summary>
        /// The signed-in user, or null while nobody is signed in.
        /// </summary>
        public static User LoggedInUser { get; set; }

        public App()
        {
            MainPage = new HomePage();
        }

        /// <summary>
        /// True when the app on screen has a modal page or an inner page to go back from. It reads
        /// Application.Current, so any instance answers for the app that is loaded.
        /// </summary>
        public bool DoBack
        {
            get
            {
                var navigation = ((Current.MainPage as HomePage)?.Detail ?? Current.MainPage).Navigation;
                return navigation.ModalStack.Count > 0 || navigation.NavigationStack.Count > 1;
            }
        }

        /// <summary>
        /// True when there is nothing left to go back to, so a back press would leave the app.
        /// </summary>
        public bool IsLastPage => !DoBack;

        /// <summary>
        /// Returns the app's string resource of that name in the current UI culture.
        /// </summary>
        public string GetResource(string name) => Text.ResourceManager.GetString(name, Text.Culture);

        private static IContainer BuildContainer()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<PushNotificationRegistrationService>().As<IPushNotificationRegistrationService>().SingleInstance();
            // One instance serves both the subscribers of ActionTriggered and the callers of
            // TriggerAction.
            builder.RegisterType<PushNotificationActionService>().As<IPushNotificationActionService>().As<INotificationActionService>().SingleInstance();
            builder.RegisterType<SettingsService>().As<ISettingsService>().SingleInstance();
            builder.RegisterType<EventTrackerService>().As<IEventTrackerService>().SingleInstance();
            builder.RegisterType<BreadcrumbService>().As<IBreadcrumbService>().SingleInstance();
            return builder.Build();
        }
    }
}
