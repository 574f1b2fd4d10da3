/*
 * Two navigation layouts to choose from: flyout menu or tabs.
 */
namespace DallaZa.Models
{
    public enum NavigationStyle
    {
        Flyout,
        Tabs
    }
}
