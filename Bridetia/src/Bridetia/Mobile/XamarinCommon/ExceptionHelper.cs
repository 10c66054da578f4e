using System;

namespace Bridetia.Mobile.XamarinCommon
{
    /// <summary>
    /// Reports a caught error with the place it was caught in.
    /// </summary>
    public static class ExceptionHelper
    {
        public static void Report(Exception e, string where)
        {
            Console.WriteLine($"{where}: {e}");
        }
    }
}
