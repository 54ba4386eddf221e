// Stand-in for Mono.Android's Android.Telephony.Gsm: the app only names the namespace in a using.
namespace Android.Telephony.Gsm
{
}
