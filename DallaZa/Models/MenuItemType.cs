/*
 * Menu destinations with fixed integer values, from Dashboard at 0 to Logout at 8.
 */
namespace DallaZa.Models
{
    public enum MenuItemType
    {
        Dashboard = 0,
        FixedReadings = 1,
        RandomReadings = 2,
        QuarterlyReadings = 3,
        TMVReadings = 4,
        FlushingLogs = 5,
        Sync = 6,
        About = 7,
        Logout = 8
    }    
}
