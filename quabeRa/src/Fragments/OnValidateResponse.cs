namespace quabeRa.Fragments
{
    /// <summary>
    /// Class for on validate response
    /// </summary>
    public class OnValidateResponse
    {
        /// <summary>
        /// Response
        /// </summary>
        public bool IsSuccess { get; set; }
        /// <summary>
        /// Message
        /// </summary>
        public string Message { get; set; }
    }
}
