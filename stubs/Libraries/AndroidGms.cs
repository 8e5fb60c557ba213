// Stand-in for the Android Google Play services bridge type Com.Google.Android.Gms.Common.Api.Status (a result's status).
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }
}
