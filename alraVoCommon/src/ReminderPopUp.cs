/*
 * Holds the delay choices of a reminder popup, numbered 0 to 2.
 */
namespace alraVo.Common
{
    public enum ReminderPopUp
    {
        OneHour = 0,
        Tomorrow = 1,
        NextWeek = 2
    }
}
