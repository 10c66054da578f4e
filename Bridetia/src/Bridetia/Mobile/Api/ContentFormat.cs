/*
 * Lists content format options; Empty, Text and Clean hold distinct power-of-two values.
 */
namespace Bridetia.Mobile.Api
{
    public enum ContentFormat
    {
        Default,
        Empty = 1,
        Text = 2,
        Clean = 4
    }
}
