/*
 * Plain id and name pair for a story category.
 */
namespace Bridetia.Mobile.Api
{
    public class Category
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
