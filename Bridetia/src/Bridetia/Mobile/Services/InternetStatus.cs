/*
 * Tracks whether the app is online under one lock used by every member, and raises
 * OnlineStatusChange on each change.
 */
using System;
using Xamarin.Forms;
using Bridetia.Mobile.XamarinCommon;

namespace Bridetia.Mobile.Services
{
    public class InternetStatus
    {
        private object _onlineStatusLocker = new object();
        private bool _isOnline = true;
        private DateTime _lastCheck = DateTime.MinValue;
        public event EventHandler<bool> OnlineStatusChange;
        /// <summary>
        /// Acts only on a change from online to offline. It records the time and raises the event
        /// while holding the lock. Outside the lock it sends a MessagingCenter alert, unless
        /// message is null or empty.
        /// </summary>
        public void GoOffline(string message = "Can't access Internet, please, try again in few minutes.")
        {
            lock(_onlineStatusLocker) {
                if (!_isOnline) { return; }
                _isOnline = false;
                _lastCheck = DateTime.Now;
                RiseOnlineStatusChange(_isOnline);
            }
            if (string.IsNullOrEmpty(message)) { return; }
            MessagingCenter.Send(new MessagingCenterAlert {
                Title = "Error",
                Message = message,
                Cancel = "OK"
            }, "message");
        }
        public void GoOnline()
        {
            lock(_onlineStatusLocker) {
                if (_isOnline) { return; }
                _isOnline = true;
                _lastCheck = DateTime.MinValue;
                RiseOnlineStatusChange(_isOnline);
            }
        }
        /// <summary>
        /// While offline, allows a new try once 30 seconds have passed since going offline;
        /// GoOnline clears this.
        /// </summary>
        public bool CanAccessInternet()
        {
            lock(_onlineStatusLocker) {
                if (!_isOnline)
                {
                    return (DateTime.Now - _lastCheck).TotalSeconds > 30;
                }
                return true;
            }
        }

        public bool IsOffline() {
            lock(_onlineStatusLocker) {
                return !_isOnline;
            }
        }
        private void RiseOnlineStatusChange(bool status)
        {
            OnlineStatusChange?.Invoke(this, status);
        }
    }
}
