/*
 * Holds app-wide settings in static members: app name, version and per-platform ids, layout widths
 * worked out once from the screen size, a font family and size kept in
 * Application.Current.Properties, an HTML wrapper for story text, and one shared InternetStatus.
 * Init must run after ScreenWidth and ScreenHeight are set, because it reads them once to set
 * FullWidth, FullWidthList and SmallWidth. Calls after the first do nothing.
 */
using System;

using Xamarin.Forms;
using Bridetia.Mobile.XamarinCommon;
using Bridetia.Mobile.Services;
using Bridetia.Mobile.Interfaces;

namespace Bridetia.Mobile.Services
{
    public static class AppGlobals
    {
        public static string AppName { get; set; }
        public static string AppVersion { get; set; }

        /// <summary>
        /// Any platform other than iOS and Android gets AppIdUWP.
        /// </summary>
        public static string AppId => Device.RuntimePlatform == Device.iOS
                    ? AppIdiOS
                    : Device.RuntimePlatform == Device.Android
                        ? AppIdAndroid
                        : AppIdUWP;
        public static string AppIdiOS {get;set;}

        public static string AppIdAndroid {get;set;}

        public static string AppIdUWP {get;set;}
        public static double FullWidthList { get; set; }
        public static int FullWidthPadding => FullWidth - 2 * Padding;
        public static int FullWidth { get; set; }
        public static int SmallWidth { get; set; }
        private static bool _isInitiated { get; set; }
        /// <summary>
        /// Also runs the platform's IPlatformInitializer and fetches an IFilePathService unless one
        /// was assigned beforehand.
        /// </summary>
        public static void Init( string appName, string appVersion, 
                                 string appIdiOS, string appIdAndroid, string appIdUWP) {
            if (_isInitiated) { return; }
            _isInitiated = true;

            AppName = appName;
            AppVersion = appVersion;
            AppIdiOS = appIdiOS;
            AppIdAndroid = appIdAndroid;
            AppIdUWP = appIdUWP;

            DependencyService.Get<IPlatformInitializer>().Init();

            if (FilePathService == null ) {
                FilePathService = DependencyService.Get<IFilePathService>();
            }

            var screenWidth = ScreenWidth;
            // On a tablet a fixed 272 is taken off the height before the list width is worked out.
            var screenHeight = Device.Idiom == TargetIdiom.Tablet
                    ? ScreenHeight - 272 
                    : ScreenHeight;            
            // A width over ColumnnBreak means two columns. For an 800 by 1000 phone, fullWidth is
            // 800/2-20=380 and the height branch gives 1000/2-20=480. FullWidthList is then 380,
            // SmallWidth 95, and FullWidth min(800, 650)=650.
            var fullWidth = screenWidth > ColumnnBreak
                    ? screenWidth / 2 - 2 * Padding
                    : screenWidth - 2 * Padding;
            var fullWidthList = Math.Min(screenHeight > ColumnnBreak 
                    ? screenHeight / 2 - 2 * Padding
                    : screenHeight - 2 * Padding, fullWidth);
            SmallWidth = (int)(fullWidthList / 4);
            FullWidthList = (int)fullWidthList;
            FullWidth = Math.Min((int)screenWidth, MaxWidth);
            
        }
        /// <summary>
        /// Falls back to sans-serif-condensed when nothing is stored; the setter starts the save
        /// without awaiting it.
        /// </summary>
        public static string FontFamily { 
            get {
                return Application.Current.Properties.ContainsKey("fontfamily")
                    ? Application.Current.Properties["fontfamily"].ToString() 
                    : "sans-serif-condensed";   
            }
            set {
                Application.Current.Properties["fontfamily"] = value;
                Application.Current.SavePropertiesAsync();
            }
        }
        /// <summary>
        /// On iOS the doubled braces come out of string.Format single, so the result is itself a
        /// format string: the CSS braces stay escaped and {0} is left for the body. Other platforms
        /// get a bare {0}, so the content goes in unwrapped.
        /// </summary>
        public static string HtmlTemplate {
            get {
                if (Device.RuntimePlatform == Device.iOS) {
                    return string.Format(@"
                <!DOCTYPE html>
                <html lang='en'>
                    <head>
                        <meta charset='UTF-8'>
                        <style>
                            body {{{{
                                font-size: {0}pt;
                                font-family: 'Helvetica Neue Light', 'HelveticaNeue-Light', 'Helvetica Neue', Calibri, Helvetica, Arial, sans-serif;
                                color:#000000;
                                text-decoration:none;
                            }}}}
                            a, a:visited {{{{                                
                                color:red;
                                text-decoration:none;
                            }}}}
                        </style>
                    </head>
                    <body>
                        {{0}}
                    </body>
                </html>
            ", FontSize);

                    }
                    return "{0}";
            }
        }

        /// <summary>
        /// Parses the stored size from text. With none stored it gives 18 on screens wider than 550
        /// and 14 otherwise, and stores nothing.
        /// </summary>
        public static double FontSizeAndroid {
            get {
            return Application.Current.Properties.ContainsKey("fontsize")
                    ? int.Parse(Application.Current.Properties["fontsize"].ToString())
                    : ScreenWidth > 550 ? 18 : 14;
            }
        }
        /// <summary>
        /// On Android the stored value is parsed from text; elsewhere it is cast to int. A missing
        /// value is set to the 18 or 14 default and saved, and any exception returns that default.
        /// </summary>
        public static int FontSize {
            get {
                var defaultSize = ScreenWidth > 550 ? 18 : 14;
                try
                {
                    if (Device.RuntimePlatform == Device.Android) { 
                        if (Application.Current.Properties.ContainsKey("fontsize")) {
                            return int.Parse(Application.Current.Properties["fontsize"].ToString());
                        } else {
                            Application.Current.Properties["fontsize"] = defaultSize;
                            Application.Current.SavePropertiesAsync();
                            return defaultSize;
                        }
                    } else {
                        if (Application.Current.Properties.ContainsKey("fontsize")) {
                            return (int)Application.Current.Properties["fontsize"];
                        } else {
                            Application.Current.Properties["fontsize"] = defaultSize;
                            Application.Current.SavePropertiesAsync();
                            return defaultSize;
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    return defaultSize;
                }
            }

            // Zero and negative sizes throw; any other size is stored and saved without awaiting.
            set {
                if (value <=0) {
                    throw new ArgumentOutOfRangeException("value");
                }
            
                Application.Current.Properties["fontsize"] = value;
                Application.Current.SavePropertiesAsync();
            }
        }
        public static int Padding { get; set; } = 10;
        /// <summary>
        /// Init uses two columns on screens wider than this.
        /// </summary>
        public static int ColumnnBreak = 551;
        public static int MaxWidth = 650;
        public static double ScreenWidth { get; set; }
        public static double ScreenHeight { get; set; }

        public static double ScreenScaleFactor { get; set; }
        public static IFilePathService FilePathService { get;set; }
        
        public static readonly InternetStatus InternetStatus = new InternetStatus();
	}
}
