/*
 * Holds the fixed text of a daily screening survey: a header, three statements, agree and disagree
 * buttons, and a heading and body for each response. Every member is a literal, and the class has
 * no logic.
 */
namespace alraVo.Common
{
    public static class QuestionnaireLabelText
    {
        public const string QuestionnaireHeaderText = "Daily Screening Survey";
        public const string AgreeButtonText = "Agree";
        public const string DisagreeButtonText = "Disagree";
        public const string AgreeResponseHeader = "Agreed Response Header";
        public const string DisagreeResponseHeader = "Response to Questionnaire";
        public const string ReposnseOKButtonText = "OK";


        public const string AgreeResponseText = "Based on your response, you may come into the office today.";
        /// <summary>
        /// The three literal parts are folded into one constant at compile time, and each
        /// "\r\n\r\n" leaves a blank line between the sentences.
        /// </summary>
        public const string DisagreeResponseText = "Based on your response, please stay home today, and seek medical care if necessary.\r\n\r\n" +
                                                "Your credential will not work to access your office space today.\r\n\r\n"
                                                    +                               "You may re-take the screening questions tomorrow to see if you can come into the office at that time.";
        public const string Header = "In order to keep our office safe, please review the following statements:";

        /// <summary>
        /// A static array, not a const, so its elements can be replaced at run time. Each entry
        /// carries its own "1. "-style number, so reordering or inserting a statement means
        /// renumbering the text by hand. Questions.Length is 3.
        /// </summary>
        public static string[] Questions = new string[] {
                                                "1. You have not nor has anyone in my residence, come into close contact (within 6 feet) with someone who has a suspected or confirmed Covid-19 diagnosis in the past 14 days either at home or on a jobsite, etc." ,
                                                "2. You have not had a fever (greater than 100.4 F) OR symptoms of lower respiratory illness such as cough, sore throat, shortness of breath, or difficulty breathing in the past 14 days." ,
                                                "3. You am not currently experiencing a fever (greater than 100.4 F) OR symptoms of lower respiratory illness such as cough, sore throat, shortness of breath, or difficulty breathing." };

    }
}
