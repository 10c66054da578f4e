/*
 * Defines the minimal story shape: an integer Id and a publication date.
 */
using System;

namespace Bridetia.Mobile.Interfaces
{
    public interface IStory
    {
        int Id { get; set; }
        DateTime DatePublished { get; set; }
    }
}
