using CommunityToolkit.Mvvm.Messaging.Messages;

namespace DallaZa
{
    /// <summary>
    /// Sent by the dashboard tiles; the value is the menu number (the same numbers as MenuItemType)
    /// that AppShell turns into a route.
    /// </summary>
    public class NavigateMenuMessage : ValueChangedMessage<int>
    {
        public NavigateMenuMessage(int value) : base(value)
        {
        }
    }
}
