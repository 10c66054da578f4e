/*
 * Display model whose Content setter also signals ContentHtml. ContentHtml wraps the content,
 * passed through FixHtml, in the app's HTML template.
 */
using Newtonsoft.Json;
using Bridetia.Mobile.Helpers;
using Bridetia.Mobile.Interfaces;
using Bridetia.Mobile.Services;
using System;
using Bridetia.Mobile.XamarinCommon;

namespace Bridetia.Mobile.Models.Display
{
    public class DisplayBaseWithContent : DisplayBase, IStoryWithContent
    {
        public DisplayBaseWithContent() : base("", "")
        {
        }

        string _content;

        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                SetProperty(ref _content, value);
                // ContentHtml is computed from _content and has no setter of its own, so bindings
                // refresh it only because of this extra notification.
                OnPropertyChanged(nameof(ContentHtml));
            }
        }

        public string ContentHtml
        {
            get
            {
                try
                {
                    return string.Format(AppGlobals.HtmlTemplate, StringsHelper.FixHtml(_content));
                }
                catch (Exception)
                {
                }

                // Reached only when FixHtml or string.Format threw. It returns the raw content,
                // which may itself be null.
                return _content;
            }
        }
    }
}
