/*
 * Hosts the game as the launcher activity: it sets full-screen window flags, initializes
 * Xamarin.Forms, creates a FroggyGame, shows the view the game registers as a service and starts
 * it. Afterwards it puts that view into sticky immersive mode and registers HockeyApp metrics,
 * while crash reporting is registered on every resume.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Froggy.Android
{
    /// <summary>
    /// Listing these configuration changes keeps Android from recreating the activity, and with it
    /// the game, when the device turns between the two landscape orientations or the keyboard
    /// changes.
    /// </summary>
    [Activity(
        Label = "@string/ApplicationName",
        MainLauncher = true,
        Icon = "@drawable/icon",
        Theme = "@style/Theme.Splash",
        AlwaysRetainTaskState = false,
        LaunchMode = LaunchMode.SingleInstance,
        ScreenOrientation = ScreenOrientation.SensorLandscape,
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
    public class FroggyGameActivity : Microsoft.Xna.Framework.AndroidGameActivity
    {
        private const string HockeyAppId = "YOUR_HOCKEYAPP_APP_ID";

        protected override void OnCreate(Bundle bundle)
        {
            Window.AddFlags(WindowManagerFlags.TranslucentNavigation);
            Window.AddFlags(WindowManagerFlags.Fullscreen);
            base.OnCreate(bundle);
            // Must come before new FroggyGame, whose constructor resolves ILocalize through the
            // Forms DependencyService.
            Xamarin.Forms.Forms.Init(this, bundle);
            Immersive = true;
            var game = new FroggyGame();
            var view = (View)game.Services.GetService(typeof(View));
            SetContentView(view);
            game.Run();

            var uiOptions = (int)Window.DecorView.SystemUiVisibility;
            uiOptions |= (int)SystemUiFlags.Fullscreen;
            uiOptions |= (int)SystemUiFlags.LayoutHideNavigation;
            uiOptions |= (int)SystemUiFlags.HideNavigation;
            uiOptions |= (int)SystemUiFlags.ImmersiveSticky;
            uiOptions |= (int)SystemUiFlags.LayoutStable;
            // The current decor-view flags plus the full-screen and immersive flags are applied to
            // the game view, not to the decor view.
            view.SystemUiVisibility = (StatusBarVisibility)uiOptions;
            HockeyApp.Android.Metrics.MetricsManager.Register(this.Application, HockeyAppId);
        }

        protected void MakeFullscreen()
        {
            var uiOptions = (int)this.Window.DecorView.SystemUiVisibility;
            uiOptions |= (int)SystemUiFlags.Fullscreen;
            uiOptions |= (int)SystemUiFlags.LayoutHideNavigation;
            uiOptions |= (int)SystemUiFlags.HideNavigation;
            uiOptions |= (int)SystemUiFlags.LayoutStable;
            uiOptions |= (int)SystemUiFlags.ImmersiveSticky;
            this.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Runs on each resume, so crash reporting is registered every time the activity
            // returns to the foreground.
            HockeyApp.Android.CrashManager.Register(this, HockeyAppId);
        }
    }
}
