namespace Bridetia.Mobile.XamarinCommon
{
    /// <summary>
    /// Alert sent through MessagingCenter as "message"; the visible page shows it.
    /// </summary>
    public class MessagingCenterAlert
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string Cancel { get; set; }
    }
}
