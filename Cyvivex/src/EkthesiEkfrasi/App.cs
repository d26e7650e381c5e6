using System;
using Xamarin.Forms;
using Pellavan.Resources;
using Pellavan.Sylemex;
using Pellavan.Sylemex.Models;
using Pellavan.Sylemex.Views;
using Plugin.FirebasePushNotification;

namespace EkthesiEkfrasi
{
    public class App : Application
    {
        public App()
        {
            PCLResources.Shared.Initialize(typeof(App), "EkthesiEkfrasi.Resources");

            CrossFirebasePushNotification.Current.OnNotificationReceived += OnNotification;
            CrossFirebasePushNotification.Current.OnNotificationOpened += OnNotification;

            // The pages draw their own header, so the navigation bar stays hidden.
            var navigationPage = new NavigationPage(new HomePage());
            NavigationPage.SetHasNavigationBar(navigationPage.RootPage, false);
            navigationPage.Pushed += (sender, e) => NavigationPage.SetHasNavigationBar(e.Page, false);
            MainPage = navigationPage;
        }

        /// <summary>
        /// A push notification's data carries id, title and body; it is dated when received.
        /// </summary>
        static void OnNotification(object sender, FirebasePushNotificationDataEventArgs e)
        {
            MessagesManager.Shared.AddMessage(new MessageModel
            {
                Id = Convert.ToInt32(e.Data["id"]),
                Title = e.Data["title"] as string,
                Body = e.Data["body"] as string,
                DateCreated = DateTime.Now
            });
        }
    }
}
