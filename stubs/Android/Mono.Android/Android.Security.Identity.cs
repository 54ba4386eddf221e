// Stand-in for Mono.Android's Android.Security.Identity (identity credentials): the app only names
// the namespace in a using.
namespace Android.Security.Identity
{
}
