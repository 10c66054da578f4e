/*
 * Sets the MvvmHelpers Title and keeps the analytics screen name. Both are fixed at construction
 * and default to empty.
 */
namespace Bridetia.Mobile.XamarinCommon
{
    public class BaseViewModel : MvvmHelpers.BaseViewModel
    {
        public BaseViewModel(string viewTitle = "", string viewTrackingName = "")
        {
            Title = viewTitle;
            ViewTrackingName = viewTrackingName;
        }

        /// <summary>
        /// Screen name sent to analytics.
        /// </summary>
        public string ViewTrackingName { get; }
    }
}
