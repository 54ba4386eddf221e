using alraVo.Common;

namespace quabeRa.Helper
{
    /// <summary>
    /// Questionnaire module ids of the server (alraVo.Common.ModuleId).
    /// </summary>
    public enum DefaultModule
    {
        /// <summary>Opt-in questionnaire access.</summary>
        QuestionnaireAccessVisitor = (int)ModuleId.OptInQuestionnaireAccess,
        /// <summary>Opt-out employee questionnaire.</summary>
        Employee = (int)ModuleId.OptOutEmployeeQuestionnaire,
        /// <summary>Opt-out visitor questionnaire.</summary>
        Visitor = (int)ModuleId.OptOutVisitorQuestionnaire
    }
}
