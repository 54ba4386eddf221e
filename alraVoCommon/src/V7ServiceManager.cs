/*
 * Wraps a REST service in blocking static calls. Each method builds its own HttpClient with a
 * per-call timeout, a fixed request-token header and the caller's security token, then issues a
 * GET or a JSON PUT and throws if the status is not a success code. Three calls return the
 * service's typed envelope as received. The other four read the envelope with an untyped payload
 * and rebuild it, copying the success flag, message and token status and turning the JSON into
 * Hub, Module, HubStatus or ModuleStatus objects. Calls are independent of each other and need no
 * particular order.
 */
using AldaTra.Entities;
using AldaTra.Entities.Enum;
using AldaTra.Entities.Request;
using AldaTra.Entities.Response;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace alraVo.Common
{ 
    public static class V7ServiceManager
    {
        /// <summary>
        /// Every endpoint path is appended to this by plain string concatenation, so it must keep
        /// its trailing slash.
        /// </summary>
        private const string V7Url = "https://portal.example/V7/api/";

        /// <summary>
        /// Sent unchanged in the RequestToken header of every call, next to the per-user
        /// SecurityToken the caller passes in.
        /// </summary>
        private const string RequestToken = "<REQUEST_TOKEN>";

        public static object CommonHelper { get; private set; }

        /// <summary>
        /// GET CheckedInBuildings; the JSON body is deserialized straight into the typed envelope
        /// with no post-processing.
        /// </summary>
        public static ServiceResponse<CheckedInBuildingsResponse> CheckedInBuildings(string securityToken)
        {
            using (var client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromSeconds(100);
                client.DefaultRequestHeaders.Add("RequestToken", RequestToken);
                client.DefaultRequestHeaders.Add("SecurityToken", securityToken);
                // Blocks the calling thread on .Result, so a timeout or network failure surfaces
                // as an AggregateException wrapping the inner exception.
                var response = client.GetAsync(V7Url + "CheckedInBuildings").Result;
                // Any non-2xx status throws here, so callers only get an envelope back for
                // service-level outcomes, which are reported through IsSuccess and Message.
                response.EnsureSuccessStatusCode();
                response.Content.ReadAsStringAsync();
                var textResult = response.Content.ReadAsAsync<ServiceResponse<CheckedInBuildingsResponse>>().Result;
                return textResult;
            }
        }

        /// <summary>
        /// GET Locations/{mapId} with a 500-second timeout, the longest in this class. The payload
        /// is read untyped so that each location can be rebuilt as its concrete hardware class.
        /// </summary>
        public static ServiceResponse<LocationsResponse> GetRecentLocationsFromServer(int mapId, string securityToken)
        { 
            // Declared outside the using block so the envelope outlives the client's disposal and
            // can be parsed afterwards.
            ServiceResponse<dynamic> objectresult = null;
            using (var client = new HttpClient())
            {                
                client.Timeout = TimeSpan.FromSeconds(500);
                client.DefaultRequestHeaders.Add("RequestToken", RequestToken);
                client.DefaultRequestHeaders.Add("SecurityToken", securityToken);
                var response = client.GetAsync(V7Url + "Locations/" + mapId).Result;
                response.EnsureSuccessStatusCode();
                response.Content.ReadAsStringAsync();
                objectresult = response.Content.ReadAsAsync<ServiceResponse<dynamic>>().Result;                
            }
            // Only the status fields are copied here; Data stays null unless the service reported
            // success.
            var result = new ServiceResponse<LocationsResponse>();
            result.IsSuccess = objectresult.IsSuccess;
            result.Message = objectresult.Message;
            result.TokenStatus = objectresult.TokenStatus;
            result.Data = null;
            List<Location> listLocations = null;
            if (objectresult.IsSuccess)
            {
                result.Data = new LocationsResponse();
                listLocations = new List<Location>();
                // If the payload is null, a successful response still carries an empty Locations
                // list rather than null.
                JObject generalResponse = objectresult.Data;
                if (generalResponse != null)
                {
                    foreach (JToken location in generalResponse["Locations"])
                    {
                        // Get the data
                        var currentLocation = location.ToObject(typeof(Location)) as Location;
                        if (currentLocation != null)  // location are both types Hubs and Modules. Using the HarwareType as descriminator
                        {
                            // Each token is deserialized twice: first as a base Location only to
                            // read HardwareType, then again as Hub or Module so the subclass
                            // fields are filled. A token of any other type is left out, so tokens
                            // typed Hub, Module and something else give a two-item list.
                            if (currentLocation.HardwareType == HardwareType.Hub)
                            {
                                currentLocation = location.ToObject(typeof(Hub)) as Hub;
                                listLocations.Add(currentLocation);

                            }
                            else if (currentLocation.HardwareType == HardwareType.Module)
                            {
                                currentLocation = location.ToObject(typeof(Module)) as Module;
                                listLocations.Add(currentLocation);
                            }
                        }
                    }
                }
                result.Data.Locations = listLocations;
            }

            // Return our results!
            return result;
        }

        /// <summary>
        /// GET FloorPlans/{BuildingID}/{CompanyID}; for example, building 12 and company 3 request
        /// FloorPlans/12/3.
        /// </summary>
        public static ServiceResponse<FloorPlansResponse> FloorPlansList(string securityToken, int BuildingID, int CompanyID)
        {
            using (var client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromSeconds(100);
                client.DefaultRequestHeaders.Add("RequestToken", RequestToken);
                client.DefaultRequestHeaders.Add("SecurityToken", securityToken);
                var response = client.GetAsync(V7Url + "FloorPlans/" + BuildingID.ToString() + "/" + CompanyID.ToString()).Result;
                response.EnsureSuccessStatusCode();
                response.Content.ReadAsStringAsync();
                var textResult = response.Content.ReadAsAsync< ServiceResponse<FloorPlansResponse>>().Result;
                return textResult;
            }
        }

        /// <summary>
        /// PUT of the request as JSON to UpdateLocationConfig/{LocationId}. The single Location
        /// returned is rebuilt as a Hub or Module the same way as the list in
        /// GetRecentLocationsFromServer.
        /// </summary>
        public static ServiceResponse<UpdateLocationConfigResponse> UpdateLocationConfig(string securityToken, UpdateLocationConfigRequest request, int LocationId)
        {
            ServiceResponse<dynamic> objectresult = null;
            using (var client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromSeconds(100);
                client.DefaultRequestHeaders.Add("RequestToken", RequestToken);
                client.DefaultRequestHeaders.Add("SecurityToken", securityToken);
                var response = client.PutAsJsonAsync<UpdateLocationConfigRequest>(V7Url + "UpdateLocationConfig/" + LocationId.ToString(),request).Result;
                response.EnsureSuccessStatusCode();
                response.Content.ReadAsStringAsync();
                objectresult = response.Content.ReadAsAsync<ServiceResponse<dynamic>>().Result;

                // Same envelope rebuild as in GetRecentLocationsFromServer, but done before the
                // client is disposed.
                var result = new ServiceResponse<UpdateLocationConfigResponse>();
                result.IsSuccess = objectresult.IsSuccess;
                result.Message = objectresult.Message;
                result.TokenStatus = objectresult.TokenStatus;
                result.Data = null;
                Location hubResult = null;
                if (objectresult.IsSuccess)
                {
                    result.Data = new UpdateLocationConfigResponse();
                    // Placeholder so that a success with a null payload yields an empty Location
                    // rather than null.
                    hubResult = new Location();

                    JObject generalResponse = objectresult.Data;
                    if (generalResponse != null)
                    {
                        // If this conversion gives null, null is what ends up in the response. A
                        // location of neither hardware type is kept as a plain Location.
                        hubResult = generalResponse["Location"].ToObject(typeof(Location)) as Location;
                        if (hubResult != null)
                        {
                            Location dHubResult = hubResult as Location;
                            if (dHubResult.HardwareType == AldaTra.Entities.Enum.HardwareType.Hub)
                            {
                                hubResult = generalResponse["Location"].ToObject(typeof(Hub)) as Hub;
                            }
                            else if (dHubResult.HardwareType == AldaTra.Entities.Enum.HardwareType.Module)
                            {
                                hubResult = generalResponse["Location"].ToObject(typeof(Module)) as Module;
                            }
                        }
                    }                    
                    
                    result.Data.Location = hubResult;
                }                
                return result;
            }
        }

        /// <summary>
        /// PUT of the request as JSON to UpdateLocationUUID/{HotspotId}, returning the typed
        /// envelope as received.
        /// </summary>
        public static ServiceResponse<UpdateLocationUUIDResponse> UpdateLocationOperation(string securityToken, UpdateLocationUUIDRequest request, int HotspotId)
        {
            using (var client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromSeconds(100);
                client.DefaultRequestHeaders.Add("RequestToken", RequestToken);
                client.DefaultRequestHeaders.Add("SecurityToken", securityToken);
                var response = client.PutAsJsonAsync<UpdateLocationUUIDRequest>(V7Url + "UpdateLocationUUID/" + HotspotId.ToString(),request).Result;
                response.EnsureSuccessStatusCode();
                response.Content.ReadAsStringAsync();
                var textResult = response.Content.ReadAsAsync<ServiceResponse<UpdateLocationUUIDResponse>>().Result;
                return textResult;
            }
        }

        /// <summary>
        /// GET LocationStatus/{HardwareID}; the base address and the raw envelope are also written
        /// to the console.
        /// </summary>
        public static ServiceResponse<LocationStatusResponse> GetLocationHardwareStatus(string securityToken, int HardwareID)
        {
            ServiceResponse<dynamic> objectresult = null;
            using (var client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromSeconds(100);
                client.DefaultRequestHeaders.Add("RequestToken", RequestToken);
                client.DefaultRequestHeaders.Add("SecurityToken", securityToken);
                Console.WriteLine(V7Url);
                var response = client.GetAsync(V7Url + "LocationStatus/" + HardwareID.ToString()).Result;
                response.EnsureSuccessStatusCode();
                response.Content.ReadAsStringAsync();
                objectresult = response.Content.ReadAsAsync<ServiceResponse<dynamic>>().Result;
                Console.WriteLine(objectresult);
            }

            // Data is created only on success, and it stays an empty LocationStatusResponse when
            // the payload is null.
            var result = new ServiceResponse<LocationStatusResponse>();
            result.IsSuccess = objectresult.IsSuccess;
            result.Message = objectresult.Message;
            result.TokenStatus = objectresult.TokenStatus;
            result.Data = null;            
            List<MonitoredPoint> monitoredPointsList = new List<MonitoredPoint>();
            List<FunctionButton> functionButtonList=new List<FunctionButton>();
             
            if(objectresult.IsSuccess)
            {
                result.Data = new LocationStatusResponse();
                JObject generalResponse = objectresult.Data;
                if (generalResponse != null)
                {
                    // The MonitoredPoints and FunctionButtons arrays are read from this
                    // sub-object, while the status object itself is deserialized from the whole
                    // payload.
                    JToken Results = generalResponse["LocationStatus"];
                      
                    // The concrete status class depends only on the requested id: 1 gives
                    // HubStatus, and any other value, such as 7, gives ModuleStatus.
                    if (HardwareID == 1)
                    {
                       HubStatus hubResults = null;

                        hubResults = generalResponse.ToObject(typeof(AldaTra.Entities.HubStatus)) as AldaTra.Entities.HubStatus;
                        // Entries that convert to null are skipped, so the list can be shorter
                        // than the JSON array.
                        foreach (JToken point in Results["MonitoredPoints"])
                        {
                            MonitoredPoint tmp = point.ToObject(typeof(MonitoredPoint)) as MonitoredPoint;
                            if (tmp != null)
                            {
                                monitoredPointsList.Add(tmp);
                                // Add it to the list 
                            }
                        }

                        foreach (JToken button in Results["FunctionButtons"])
                        {
                            FunctionButton tmp = button.ToObject(typeof(FunctionButton)) as FunctionButton;
                            if (tmp != null)
                            {
                                functionButtonList.Add(tmp);
                                // Add it to the list 
                            }
                        }
                        // Overwrites whatever the whole-payload deserialization put in these two
                        // properties with the lists built from LocationStatus.
                        hubResults.MonitoredPoints = monitoredPointsList;                         
                        hubResults.FunctionButtons = functionButtonList;                         
                        result.Data.LocationStatus = hubResults;

                    }
                    else
                    {
                        // Same steps as the hub branch, producing a ModuleStatus instead.
                        ModuleStatus ModuleResults = null;
                        ModuleResults = generalResponse.ToObject(typeof(AldaTra.Entities.ModuleStatus)) as AldaTra.Entities.ModuleStatus;
                        foreach (JToken point in Results["MonitoredPoints"])
                        {
                            MonitoredPoint tmp = point.ToObject(typeof(MonitoredPoint)) as MonitoredPoint;
                            if (tmp != null)
                            {
                                monitoredPointsList.Add(tmp);
                                // Add it to the list 
                            }
                        }

                        foreach (JToken button in Results["FunctionButtons"])
                        {
                            FunctionButton tmp = button.ToObject(typeof(FunctionButton)) as FunctionButton;
                            if (tmp != null)
                            {
                                functionButtonList.Add(tmp);
                                // Add it to the list 
                            }
                        }

                        ModuleResults.MonitoredPoints = monitoredPointsList;                         
                        ModuleResults.FunctionButtons = functionButtonList;                         
                        result.Data.LocationStatus = ModuleResults;
                    }                        

                }
            }
            
            return result;
        }

        /// <summary>
        /// PUT of the request as JSON to UpdateLocationOperation/{locationId} with a 150-second
        /// timeout. The reply is parsed the same way as in GetLocationHardwareStatus, with
        /// locationId taking the place of the hardware id.
        /// </summary>
        public static ServiceResponse<UpdateLocationOperationResponse> UpdateLocationOperationHarware(string securityToken, UpdateLocationOperationRequest request, int locationId)
        {
            ServiceResponse<dynamic> objectresult = null;
            using (var client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromSeconds(150);
                client.DefaultRequestHeaders.Add("RequestToken", RequestToken);
                client.DefaultRequestHeaders.Add("SecurityToken", securityToken);
                var response = client.PutAsJsonAsync<UpdateLocationOperationRequest>(V7Url + "UpdateLocationOperation/" + locationId.ToString(),request).Result;
                response.EnsureSuccessStatusCode();
                objectresult = response.Content.ReadAsAsync<ServiceResponse<dynamic>>().Result;


                var result = new ServiceResponse<UpdateLocationOperationResponse>();
                result.IsSuccess = objectresult.IsSuccess;
                result.Message = objectresult.Message;
                result.TokenStatus = objectresult.TokenStatus;
                result.Data = null;
                List<MonitoredPoint> monitoredPointsList = new List<MonitoredPoint>();
                List<FunctionButton> functionButtonList = new List<FunctionButton>();
                if (objectresult.IsSuccess)
                {
                    result.Data = new UpdateLocationOperationResponse();
                    JObject generalResponse = objectresult.Data;
                    if (generalResponse != null)
                    {
                        JToken Results = generalResponse["LocationStatus"];

                        // An id of 1 selects HubStatus; every other id, such as 42, selects
                        // ModuleStatus.
                        if (locationId == 1)
                        {
                            HubStatus hubResults = null;
                            hubResults = generalResponse.ToObject(typeof(AldaTra.Entities.HubStatus)) as AldaTra.Entities.HubStatus;
                            foreach (JToken point in Results["MonitoredPoints"])
                            {
                                MonitoredPoint tmp = point.ToObject(typeof(MonitoredPoint)) as MonitoredPoint;
                                if (tmp != null)
                                {
                                    monitoredPointsList.Add(tmp);
                                    // Add it to the list 
                                }
                            }

                            foreach (JToken button in Results["FunctionButtons"])
                            {
                                FunctionButton tmp = button.ToObject(typeof(FunctionButton)) as FunctionButton;
                                if (tmp != null)
                                {
                                    functionButtonList.Add(tmp);
                                    // Add it to the list 
                                }
                            }
                            // Replaces the lists that came from the whole payload with the ones
                            // gathered from LocationStatus.
                            hubResults.MonitoredPoints = monitoredPointsList;                             
                            hubResults.FunctionButtons = functionButtonList;                             
                            result.Data.LocationStatus = hubResults;

                        }
                        else
                        {
                            ModuleStatus ModuleResults = null;
                            ModuleResults = generalResponse.ToObject(typeof(AldaTra.Entities.ModuleStatus)) as AldaTra.Entities.ModuleStatus;
                            foreach (JToken point in Results["MonitoredPoints"])
                            {
                                MonitoredPoint tmp = point.ToObject(typeof(MonitoredPoint)) as MonitoredPoint;
                                if (tmp != null)
                                {
                                    monitoredPointsList.Add(tmp);
                                    // Add it to the list 
                                }
                            }

                            foreach (JToken button in Results["FunctionButtons"])
                            {
                                FunctionButton tmp = button.ToObject(typeof(FunctionButton)) as FunctionButton;
                                if (tmp != null)
                                {
                                    functionButtonList.Add(tmp);
                                    // Add it to the list 
                                }
                            }
                            ModuleResults.MonitoredPoints = monitoredPointsList;                             
                            ModuleResults.FunctionButtons = functionButtonList;                             
                            result.Data.LocationStatus = ModuleResults;
                        }
                    }
                }

                // Data is null when IsSuccess is false, and it is an empty
                // UpdateLocationOperationResponse when success came with a null payload.
                return result;
            }
        }

    }
}
