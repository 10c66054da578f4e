/*
 * Plain data for one magazine: its id, name, frequency, width and its issues.
 */
namespace Bridetia.Mobile.Api
{
    public class ApiMagazineRoot
    {
        public int MagazineID
        { get; set; }
        public string MagazineName
        { get; set; }
        public int Frequency
        { get; set; }
        public int Width
        { get; set; }
        public Issue[] Issues
        { get; set; }
    }
}
