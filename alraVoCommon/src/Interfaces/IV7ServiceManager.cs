/*
 * Declares a single V7 call that fetches checked-in buildings using a raw string security token.
 */
using Galdarix.Ble.DataContracts;
using Galdarix.Ble.DataContracts.Response;

namespace alraVo.Common.Interfaces
{
    public interface IV7ServiceManager
    {
        ServiceResponse<CheckedInBuildingsResponse> CheckedInBuildings(string securityToken);
    }
}
