/*
 * Has no members; an instance carries no data.
 */
namespace Galdarix.Ble.DataContracts.Response
{
    public class SetQuestionnaireResponse
    {
    }
}
