using System.Collections.Specialized;

namespace Bridetia.Mobile.XamarinCommon
{
    public class ObservableRangeCollection<T> : MvvmHelpers.ObservableRangeCollection<T>
    {
        /// <summary>
        /// Tells bound views that the whole collection changed.
        /// </summary>
        public void Refresh()
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
