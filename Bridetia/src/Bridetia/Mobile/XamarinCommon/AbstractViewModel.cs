/*
 * Adds what every screen shares on top of BaseViewModel. One part is a command that opens a string
 * URL through CrossShareService. The other is the view width, which the view pushes in through
 * OnResize.
 */
using System.Windows.Input;
using Bridetia.Mobile.Services;
using Xamarin.Forms;

namespace Bridetia.Mobile.XamarinCommon
{
    /// <summary>
    /// Screen model with the browser command and the current view width.
    /// </summary>
    public abstract class AbstractViewModel : BaseViewModel
    {
        protected AbstractViewModel(string viewTitle, string viewTrackingName) : base(viewTitle, viewTrackingName)
        {
            OpenUrlCommand = new Command<string>(CrossShareService.OpenBrowser);
        }

        public ICommand OpenUrlCommand { get; }

        double _currentViewWidth;

        public double CurrentViewWidth
        {
            get { return _currentViewWidth; }
            set { SetProperty(ref _currentViewWidth, value); }
        }

        /// <summary>
        /// Subclasses that override this must call the base, or CurrentViewWidth stops following
        /// the view.
        /// </summary>
        public virtual void OnResize(double width, double height)
        {
            CurrentViewWidth = width;
        }
    }
}
