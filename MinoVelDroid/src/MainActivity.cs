/*
 * Launches the Forms app. It sets the layout resources, creates the base activity, initializes
 * Forms and the image, flow list and carousel renderers, then loads the shared App.
 */
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using MinoVel;

namespace MinoVel.Droid
{
    [Activity(Label = "MinoVel", Icon = "@drawable/icon", Theme = "@style/MainTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // These are assigned before base.OnCreate so the base activity has these layouts when
            // it sets up the tabs and toolbar.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);

            Xamarin.Forms.Forms.Init(this, bundle);
            FFImageLoading.Forms.Droid.CachedImageRenderer.Init(true);
            DLToolkit.Forms.Controls.FlowListView.Init();
            CarouselView.FormsPlugin.Android.CarouselViewRenderer.Init();

            LoadApplication(new App());
        }
    }
}
