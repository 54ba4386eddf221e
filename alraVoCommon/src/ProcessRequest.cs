/*
 * Sends calls to one fixed service base URL and turns the replies into ServiceResponse objects:
 * the one-type ProcessRequest sends no real body, and the two-type one sends a request body. Both
 * get a client from Utilities.HttpClientValue and arm an HTTPClientTimeOut, which cancels pending
 * requests after HttpTimeout milliseconds. Both add the non-blank security headers and a Basic
 * Authorization header, then block on each task's Result. A BadRequest reply becomes a
 * TokenInvalid response, and other failures are swallowed, so callers get null.
 */
using Galdarix.Ble.DataContracts;
using System;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading;

namespace alraVo.Common
{
    public class ProcessRequest<ResponseObjectType>
    {
        /// <summary>
        /// Returns the parsed response, a TokenInvalid response for BadRequest, or null when the
        /// send, the status check or the parsing fails.
        /// </summary>
        public static ServiceResponse<ResponseObjectType> Process(Common.SecurityParameters securityParameters, string operation, int timeOut = 10, ClientMethodType MethodType = ClientMethodType.PostAsJsonAsync)
        {
            ServiceResponse<ResponseObjectType> result = null;
                        // Created before the try so that the finally block can dispose it and stop
                        // its timer whatever happens.
                        HTTPClientTimeOut timeout = new HTTPClientTimeOut();
            HttpResponseMessage m = null;
            try
            {
                using (var client = Utilities.HttpClientValue(Constants.isSysdevLocal))
                {
                    // Arms a one-shot cancel after HttpTimeout ms (30000 by default). The
                    // client.Timeout set below also applies, so with the default timeOut of 10 the
                    // 10 s limit ends the call first.
                    timeout.CustomTimeout(client);
                    // Each security header is added only when its value is non-blank; a null
                    // securityParameters adds none of them.
                    if (!string.IsNullOrWhiteSpace(securityParameters?.SecurityToken))
                    {
                        client.DefaultRequestHeaders.Add("SecurityToken", securityParameters.SecurityToken);
                    }

                    if (!string.IsNullOrWhiteSpace(securityParameters?.Nonce))
                    {
                        client.DefaultRequestHeaders.Add("Nonce", securityParameters?.Nonce);
                    }

                    if (!string.IsNullOrWhiteSpace(securityParameters?.DigitalSignature))
                    {
                        client.DefaultRequestHeaders.Add("DigitalSignature", securityParameters.DigitalSignature);
                    }
                    client.DefaultRequestHeaders.Add("Authorization", "Basic <BASIC_AUTH_CREDENTIALS>");
                    // Zero or a negative timeOut leaves the client's own timeout in place, with
                    // only the 30 s timer as the outer limit.
                    if (timeOut > 0)
                    {
                        client.Timeout = TimeSpan.FromSeconds(timeOut);
                    }
                    switch (MethodType)
                    {
                        case ClientMethodType.PostAsJsonAsync:
                            // A blank operation targets the base URL itself; otherwise the
                            // operation is appended, so "Users" gives ".../API/Users". The body is
                            // a null string serialised as JSON.
                            using (var response = client.PostAsJsonAsync(string.IsNullOrWhiteSpace(operation) ? "https://ble.example/BleService/API/" : $"https://ble.example/BleService/API/{operation}", (string)null))
                            {
                                // Result blocks until the reply arrives. A cancellation or network
                                // failure surfaces as an exception that the outer catch swallows,
                                // leaving result null.
                                m = response.Result;
                            }
                            break;
                        case ClientMethodType.GetAsync:
                            using (var response = client.GetAsync(string.IsNullOrWhiteSpace(operation) ? "https://ble.example/BleService/API/" : $"https://ble.example/BleService/API/{operation}"))
                            {
                                m = response.Result;
                            }
                            break;
                        case ClientMethodType.PutAysnc:
                            using (var response = client.PutAsJsonAsync(string.IsNullOrWhiteSpace(operation) ? "https://ble.example/BleService/API/" : $"https://ble.example/BleService/API/{operation}", (string)null))
                            {
                                m = response.Result;
                            }
                            break;
                    }
                    try
                    {
                        // Any non-success status throws here, so error statuses are handled in the
                        // catch below.
                        m.EnsureSuccessStatusCode();
                        if (m.StatusCode == System.Net.HttpStatusCode.BadRequest)
                        {
                            result = new ServiceResponse<ResponseObjectType>
                            {
                                TokenStatus = Galdarix.Ble.DataContracts.TokenStatus.TokenInvalid,
                                Message = "You are not authorized to use the app on this device"
                            };
                        }
                        else
                        {
                            using (var response = m.Content.ReadAsAsync<ServiceResponse<ResponseObjectType>>())
                            {
                                result = response.Result;
                            }
                        }
                    }
                    catch
                    {
                        // Only BadRequest is turned into a TokenInvalid response; any other error
                        // status leaves result null.
                        if (m.StatusCode == System.Net.HttpStatusCode.BadRequest)
                        {
                            result = new ServiceResponse<ResponseObjectType>
                            {
                                TokenStatus = Galdarix.Ble.DataContracts.TokenStatus.TokenInvalid,
                                Message = "You are not authorized to use the app on this device"
                            };
                        }
                    }
                }


                           }
            catch (Exception)
            {

            }
            finally
            {
                // Disposing the timeout stops its timer, so it cannot cancel requests after this
                // method has returned.
                if (timeout != null)
                {
                    timeout.Dispose();
                }
                if (m != null)
                {
                    m.Dispose();
                }
            }
            // Null unless parsing succeeded or the server answered BadRequest.
            return result;
        }
    }

    /// <summary>
    /// Sends one request with a body to the service and returns its parsed response, as
    /// ProcessRequest of one type does for requests without a body.
    /// </summary>
    public class ProcessRequest<RequestObjectType, ResponseObjectType>
    {
        /// <summary>
        /// Sends the body as JSON with the method given (a GET sends no body) and returns the
        /// parsed response. Returns null when the call fails or the server answers with any error
        /// other than BadRequest; a BadRequest becomes a TokenInvalid result.
        /// </summary>
        public static ServiceResponse<ResponseObjectType> Process(RequestObjectType body, Common.SecurityParameters securityParameters, string operation, int timeOut = 10, ClientMethodType MethodType = ClientMethodType.PostAsJsonAsync)
        {
            // GetAsync maps to GET, PutAysnc to PUT and DeleteAsync to DELETE; every other value,
            // including PostAsJsonAsync, sends a POST.
            var method = MethodType == ClientMethodType.GetAsync ? HttpMethod.Get : MethodType == ClientMethodType.PutAysnc ? HttpMethod.Put : MethodType == ClientMethodType.DeleteAsync ? HttpMethod.Delete : HttpMethod.Post;
            // The usings dispose in reverse order: the request first, then the client, then the
            // timeout with its timer.
            using (var timeout = new HTTPClientTimeOut())
            using (var client = Utilities.HttpClientValue(Constants.isSysdevLocal))
            using (var request = new HttpRequestMessage(method, $"https://ble.example/BleService/API/{operation}"))
            {
                try
                {
                    timeout.CustomTimeout(client);
                    // As in the one-type Process, a positive timeOut overrides the client timeout;
                    // the 30 s cancel timer still runs alongside it.
                    if (timeOut > 0)
                    {
                        client.Timeout = TimeSpan.FromSeconds(timeOut);
                    }
                    // Headers go on this request rather than on the client defaults; blank values
                    // are skipped.
                    if (!string.IsNullOrWhiteSpace(securityParameters?.SecurityToken))
                    {
                        request.Headers.Add("SecurityToken", securityParameters.SecurityToken);
                    }
                    if (!string.IsNullOrWhiteSpace(securityParameters?.Nonce))
                    {
                        request.Headers.Add("Nonce", securityParameters.Nonce);
                    }
                    if (!string.IsNullOrWhiteSpace(securityParameters?.DigitalSignature))
                    {
                        request.Headers.Add("DigitalSignature", securityParameters.DigitalSignature);
                    }
                    request.Headers.Add("Authorization", "Basic <BASIC_AUTH_CREDENTIALS>");
                    // GET requests carry no content.
                    if (method != HttpMethod.Get)
                    {
                        // Form data (a report with its image) is sent as it is; anything else as JSON.
                        request.Content = body as HttpContent ?? new ObjectContent<RequestObjectType>(body, new JsonMediaTypeFormatter());
                    }
                    using (var m = client.SendAsync(request).Result)
                    {
                        // BadRequest is checked before EnsureSuccessStatusCode, so it yields a
                        // TokenInvalid response instead of throwing.
                        if (m.StatusCode == System.Net.HttpStatusCode.BadRequest)
                        {
                            return new ServiceResponse<ResponseObjectType>
                            {
                                TokenStatus = Galdarix.Ble.DataContracts.TokenStatus.TokenInvalid,
                                Message = "You are not authorized to use the app on this device"
                            };
                        }
                        // Any other error status throws and ends in the catch below, which returns
                        // null.
                        m.EnsureSuccessStatusCode();
                        return m.Content.ReadAsAsync<ServiceResponse<ResponseObjectType>>().Result;
                    }
                }
                catch (Exception)
                {
                    // Timeouts, cancellations, HTTP errors and parse failures all return null, so
                    // callers cannot tell them apart.
                    return null;
                }
            }
        }

        /// <summary>
        /// Posts the body as JSON and returns the parsed response, as Process does.
        /// </summary>
        public static ServiceResponse<ResponseObjectType> ProcessPost(RequestObjectType body, Common.SecurityParameters securityParameters, string operation, int timeOut = 10, ClientMethodType MethodType = ClientMethodType.PostAsJsonAsync)
        {
            // The MethodType argument is ignored; this always sends a POST.
            return Process(body, securityParameters, operation, timeOut, ClientMethodType.PostAsJsonAsync);
        }
    }

    /// <summary>
    /// Custom http timeout
    /// </summary>
    public class HTTPClientTimeOut : IDisposable
    {
        /// <summary>
        /// Time
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Time out
        /// </summary>
        public static int HttpTimeout = 30000;
        /// <summary>
        /// HTTP client
        /// </summary>
        private HttpClient cli;
        /// <summary>
        /// Kill active request
        /// </summary>
        /// <param name="state">HTTP client</param>
        private void killhttp(object state)
        {
            try
            {
                // The state is the HttpClient passed to CustomTimeout; nothing is cancelled when
                // it is null.
                if (state != null)
                {
                    // Stores the client, so Dispose will dispose it too; cli is set only once the
                    // timer has fired.
                    cli = (HttpClient)state;
                    // Cancels every request still pending on this client, which makes the blocked
                    // Result calls throw.
                    cli.CancelPendingRequests();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Cancel request on custom time out
        /// </summary>
        /// <param name="client"></param>
        public void CustomTimeout(HttpClient client)
        {
            // Due time HttpTimeout and period 0 make the timer fire once. HttpTimeout is static,
            // so changing it affects every later call.
            timer = new Timer(new TimerCallback(killhttp), client, HttpTimeout, 0);
        }

        /// <summary>
        /// Release safe.
        /// </summary>
        public void Dispose()
        {
            // Disposing the timer before it fires means killhttp never runs for this instance.
            if (timer != null)
            {
                timer.Dispose(); timer = null;
            }
            // cli is non-null only if the timer fired, so the client is disposed here only after a
            // timeout cancellation.
            if (cli != null)
            {
                cli.Dispose(); cli = null;
            }
        }

    }
}
