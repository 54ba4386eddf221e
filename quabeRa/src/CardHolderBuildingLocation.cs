/// <summary>
/// Pairs a building id with a float array of latitude/longitude results.
/// </summary>
public class CardHolderBuildingLocation
{
    public int BuildingId { get; set; }
    public float[] LatLongResult { get; set; }
}
