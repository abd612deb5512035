/// <summary>
/// 사용자 위치 조회(인증서버 "TrackingLocations").
/// </summary>
public class TrackingLocationsASCommand : AuthServerCommand
{
    public TrackingLocationsASCommand()
        : base("TrackingLocations")
    {
    }

    /// <summary>
    /// The request adds nothing to the base content; the reply is read as
    /// TrackingLocationsASResponse.
    /// </summary>
    protected override AuthServerResponse CreateResponse()
    {
        return new TrackingLocationsASResponse();
    }
}
