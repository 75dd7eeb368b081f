/*
 * Sets MainPage as the root page and keeps shared static settings: two server base URLs and the
 * name of the site being browsed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ClotureSolbetixForms
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MainPage = new MainPage();
        }



        protected override void OnStart()
        {
            
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }

    }

    public static class AppGlobals
    {
        /// <summary>
        /// Set by MainPage before each browser page opens; left empty for buttons that have a fixed
        /// URL.
        /// </summary>
        public static string Name { get; set; }
        public static string AppInfoServer { get; set; } = "https://appinfo.example";
        public static string ScriptsServer { get; set; } = "https://scripts.example";
    }
}
