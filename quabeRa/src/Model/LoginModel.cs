/*
 * Small shared enums for log type, tools, UI state and questionnaire tag; only Tools has explicit
 * values, and TagUI.Green is an alias of Agreed.
 */
namespace quabeRa.Model
{
    public enum LogType
    {
        None,
        Info,
        Exception
    }

    public enum Tools
    {
       None=0,
       EmergencyResolution=1,
       BuildingLockDown=2,
       ViewImportantdocuments=3
    }

    public enum UIState
    {
        Step1
    }
    public enum TagUI
    {
        Agreed,
        Disagreed,
        Exempted,
        /// <summary>
        /// The questionnaire was agreed: access is open.
        /// </summary>
        Green = Agreed
    }
}
