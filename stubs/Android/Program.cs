// Runs the phone stand-in: launches the app, prints its screen, and takes a person's touches as
// typed lines until the input ends.
using System;
using System.Globalization;
using Xamarin.Forms.Platform.Android;

namespace MinoVel.Droid
{
    public static class Program
    {
        const string Help = "touches: tap TEXT | scroll | refresh | swipe left | swipe right | slide N | rotate | back | show | quit";

        public static void Main()
        {
            var phone = Phone.Launch();
            Console.WriteLine(phone.Screen());
            Console.WriteLine("ready>");
            string line;
            while ((line = Console.ReadLine()?.Trim()) != null && line != "quit")
            {
                var done = Touch(phone, line);
                phone.Settle();
                if (!done) { Console.WriteLine($"(nothing to {line}; {Help})"); }
                Console.WriteLine(phone.Screen());
                Console.WriteLine("ready>");
            }
        }

        static bool Touch(Phone phone, string line)
        {
            var parts = line.Split(new[] { ' ' }, 2);
            var argument = parts.Length > 1 ? parts[1] : "";
            switch (parts[0])
            {
                case "tap": return phone.Tap(argument);
                case "scroll": return phone.ScrollToEnd();
                case "refresh": return phone.PullToRefresh();
                case "swipe": return phone.Swipe(argument == "right" ? -1 : 1);
                case "slide": return double.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) && phone.Slide(value);
                case "rotate": return phone.Rotate();
                case "back": return phone.Back();
                case "show": return true;
                default: return false;
            }
        }
    }
}
