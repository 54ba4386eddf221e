// Stand-in for Google Play services' Android.Gms.Extensions (task await helpers): the app only
// names the namespace in a using.
namespace Android.Gms.Extensions
{
}
