// Stand-in for Mono.Android's Android.Speech.Tts: the text-to-speech engine, which the app names
// only in "using static".
namespace Android.Speech.Tts
{
    /// <summary>
    /// Speaks text (android.speech.tts.TextToSpeech).
    /// </summary>
    public partial class TextToSpeech : Java.Lang.Object
    {
    }
}
