/*
 * A blog post is shown exactly like a news item and adds no members of its own.
 */
namespace Bridetia.Mobile.Models.Display
{
    public class DisplayBlogPost : DisplayNews
    {
    }
}
