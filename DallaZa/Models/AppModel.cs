/*
 * Declares an empty model class, of which App holds one shared instance.
 */
namespace DallaZa.Models
{
    public class AppModel
    {
    }
}
