/*
 * Holds module numbers for the questionnaire opt-out and opt-in settings.
 */
namespace alraVo.Common
{
    public enum ModuleId
    {
        OptOutVisitorQuestionnaire = 74,
        OptOutEmployeeQuestionnaire = 75,
        OptInQuestionnaireAccess = 77
    }
}
