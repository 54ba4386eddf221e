using System.Threading.Tasks;
using Android.Content;

namespace quabeRa.Fragments
{
    /// <summary>
    /// Called with a reader id and returns its validation result asynchronously.
    /// </summary>
    public delegate Task<OnValidateResponse> OnVailidateHandler(int readerid);
}
