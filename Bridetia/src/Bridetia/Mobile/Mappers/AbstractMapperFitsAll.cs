/*
 * Converts story records between three shapes: the API model, the cache row stored locally, and a
 * display model chosen by a subclass. ToStore turns the image list into a JSON string for the
 * cache, and ToApi turns it back. Subclasses build display objects from either source, turning a
 * cache row into an API object first. Every conversion catches exceptions, reports them and
 * returns null instead of throwing.
 */
using Bridetia.Mobile.Api;
using Bridetia.Mobile.Models.Display;
using Bridetia.Mobile.XamarinCommon;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Bridetia.Mobile.Models;
using Bridetia.Mobile.Interfaces;

namespace Bridetia.Mobile.Mappers
{
    public abstract class AbstractMapperFitsAll<TDisplay> : AbstractMapperWithImages, IMapper<ApiFitsAllStory, CacheFitsAllStories, TDisplay> where TDisplay : DisplayBase
    {
        public CacheFitsAllStories ToStore(ApiFitsAllStory item)
        {
            try
            {
                // Fields are copied one to one. Only Images changes shape, becoming a JSON string
                // so the cache row holds plain values.
                return new CacheFitsAllStories
                {
                    Id = item.Id,
                    Content = item.Content,
                    AuthorName = item.AuthorName,
                    CanonicalUrl = item.CanonicalUrl,
                    DatePublished = item.DatePublished,
                    Description = item.Description,
                    Name = item.Name,
                    Title = item.Title,
                    YoutubeUrl = item.YoutubeUrl,
                    Images = JsonConvert.SerializeObject(item.Images)
                };
            }
            catch (Exception ex)
            {
                // A failure, such as a null item, yields null, so callers must check the result
                // before storing it.
                ExceptionHelper.Report(ex, "ToStore");
                return null;
            }
        }

        /// <summary>
        /// Protected so only subclasses use it, as the bridge from a cache row to the API shape
        /// their ToDisplay already handles.
        /// </summary>
        protected ApiFitsAllStory ToApi(CacheFitsAllStories item)
        {
            try
            {
                return new ApiFitsAllStory
                {
                    Id = item.Id,
                    Content = item.Content,
                    AuthorName = item.AuthorName,
                    CanonicalUrl = item.CanonicalUrl,
                    DatePublished = item.DatePublished,
                    Description = item.Description,
                    Name = item.Name,
                    Title = item.Title,
                    YoutubeUrl = item.YoutubeUrl,
                    Images = JsonConvert.DeserializeObject<List<Image>>(item.Images)
                };
            }
            catch (Exception ex)
            {
                ExceptionHelper.Report(ex, "ToApi");
                return null;
            }
        }

        public AbstractMapperFitsAll(DisplayImageSize bigImageSize, DisplayImageSize smallImageSize) : base(bigImageSize, smallImageSize)
        {
        }

        public abstract TDisplay ToDisplay(ApiFitsAllStory item);
        public abstract TDisplay ToDisplay(CacheFitsAllStories item);
    }
}
