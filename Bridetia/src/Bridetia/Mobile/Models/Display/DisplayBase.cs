/*
 * Holds the fields shared by display models built from stories, on top of the view model base:
 * identity, publish date, text, link, two image sizes and an optional banner.
 */
using FFImageLoading.Forms;
using Bridetia.Mobile.Interfaces;
using Bridetia.Mobile.Models;
using Bridetia.Mobile.XamarinCommon;
using System;

namespace Bridetia.Mobile.Models.Display
{
    public class DisplayBase : BaseViewModel, IStoryWithBanner
    {
        #region Properties

        public int Id { get; set; }
        public DateTime DatePublished { get; set; }
        public string Description { get; set; }

        public string CanonicalUrl { get; set; }

        public DisplayImage BigImage { get; set; }
        public DisplayImage SmallImage { get; set; }

        public Banner Banner { get; set; }

        #endregion Properties

        /// <summary>
        /// Both titles default to empty strings, so mappers can create display objects without
        /// passing any arguments.
        /// </summary>
        public DisplayBase(string viewTitle = "", string viewTrackingName = "") : base(viewTitle, viewTrackingName)
        {
        }
    }
}
