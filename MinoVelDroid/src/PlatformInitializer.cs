/*
 * Registered as the Forms dependency for IPlatformInitializer, Init fills the shared AppGlobals
 * with a file path service, the screen width and height in device-independent units, and the
 * display density, all read from the application context's display metrics.
 */
using Android.App;
using Android.Content.Res;
using Bridetia.Mobile.Interfaces;
using Bridetia.Mobile.Services;

[assembly: Xamarin.Forms.Dependency(typeof(MinoVel.Droid.PlatformInitializer))]

namespace MinoVel.Droid
{
    public class PlatformInitializer : IPlatformInitializer
    {
        public void Init()
        {
            AppGlobals.FilePathService = new FilePathService();

            Resources resources = Application.Context.Resources;
            // Pixels divided by density give device-independent units, for example 1080 px at 3.0
            // gives 360.
            AppGlobals.ScreenWidth = (double)resources.DisplayMetrics.WidthPixels / resources.DisplayMetrics.Density;
            AppGlobals.ScreenHeight = (double)resources.DisplayMetrics.HeightPixels / resources.DisplayMetrics.Density;
            // The raw density, so a dp width times this factor gives pixels again, for example 360
            // times 3.0 gives 1080.
            AppGlobals.ScreenScaleFactor = resources.DisplayMetrics.Density;
        }
    }
}
