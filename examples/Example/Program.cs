/*
 * Runs the login operation end to end in one process. It fills the library's static configuration
 * and logger, then installs a transport delegate that plays the server. For each command-line name
 * it prints the signed request data and sends the login. The transport deserializes the body,
 * answers with a token or an error, and feeds the serialized answer straight back to the
 * operation, so every callback runs inside SendRequest. After the loop, a level-up event is built
 * locally and read back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Sellerix.Logger;
using Sellerix.Protocol;
using Sellerix.Protocol.Http.Enums;
using Sellerix.Protocol.Http.Events;
using Sellerix.Protocol.Http.Helpers;
using Sellerix.Protocol.Http.Interfaces;
using Sellerix.Protocol.Http.Operations;
using Sellerix.Protocol.Http.RequestAndResponse;
using Sellerix.Types.Interfaces;

// Signs and sends a login for each name on the command line, then makes one pushed event.
Sellerix.Protocol.Http.InternalLog.Init(new ConsoleLog());
// GetRequestData throws InvalidOperationException while this is null, as RequestTests shows. It
// supplies the app id, version, key and server URL that requests are built from.
BaseHttpOperation.Configurations = new Configurations();
var login = new LoginOperation();
var session = new Session();

// The server's part, in-process: nothing goes over a network.
BaseHttpOperation.RequestAction = (operation, bytes, sessionPersistence, callbacks) =>
{
    // Rebuilds the request headers from the received bytes and hands them back as response
    // headers. This operation requires no response headers.
    Dictionary<string, string> headers = operation.GetHeaders(sessionPersistence, bytes, operation.GetCanonicalUrl);
    var request = Serializer.Deserialize<LoginRequest>(bytes);
    // A null or empty name takes the error branch. No changed DTO is sent, so the pre- and
    // post-process handlers are skipped and only the fail callback prints. Its code is 32667, the
    // value the tests see for InvalidRequestModel.
    var response = string.IsNullOrEmpty(request.Name)
        ? new CustomHttpOperationResponse(operation.Code, (short)HttpErrorCode.InvalidRequestModel, null) { DebugMessage = "Name is empty" }
        : new CustomHttpOperationResponse(operation.Code, new LoginResponse { Token = "token-" + request.Name }, new PlayerDTO { Name = request.Name, Level = 1 });
    // Runs the response sequence before SendRequest returns, in this order: pre-process, the
    // response callback, post-process, then the success callback.
    operation.OnOperationResponse(Serializer.Serialize(response), sessionPersistence, headers, callbacks);
    return true;
};

// With no arguments nothing is sent and only the event line prints.
foreach (string name in args)
{
    var request = new LoginRequest { Name = name };
    // Builds the URL, headers and body without sending. The URL ends in user/login/1, from the
    // controller, route and operation code.
    RequestData data = login.GetRequestData(request, session);
    Console.WriteLine($"URL: {data.Url}");
    foreach (var header in data.Headers) Console.WriteLine($"  {header.Key}: {header.Value}");
    Console.WriteLine($"Body: {Encoding.UTF8.GetString(data.DataBytes)}");
    // Serializes the request again and hands it to RequestAction with the three callbacks bundled
    // together.
    login.SendRequest(request, session,
        response => Console.WriteLine($"Response: {response.Token}"),
        (code, message) => Console.WriteLine($"Fail: {code} {message}"),
        () => Console.WriteLine("Success"));
}

// Builds event data locally with code 2, the response at one parameter key and the player at the
// other; RequestAction is not involved.
var eventData = new LevelUpEvent().ProcessResponse<CustomHttpEventData>(new LoginResponse { Token = "token-alice" }, new PlayerDTO { Name = "alice", Level = 2 });
Console.WriteLine($"Event {eventData.Code}: {eventData.GetResponseFromParameters<LoginResponse>().Token}, " +
                  $"{eventData.GetChangedFromParameters<PlayerDTO>().Name} level {eventData.GetChangedFromParameters<PlayerDTO>().Level}");

/// <summary>
/// Values are converted to byte: Login goes into the URL and is matched against the response, and
/// LevelUp becomes the event's Code.
/// </summary>
enum ActionCode : byte { Login = 1, LevelUp = 2 }

class LoginRequest : BaseHttpRequest { public string Name { get; set; } }

class LoginResponse : BaseHttpResponse { public string Token { get; set; } }

class PlayerDTO : IBaseDTO
{
    public string Name { get; set; }
    public int Level { get; set; }
}

class ConsoleLog : ILog
{
    public void Log(LogLevel level, string message) => Console.WriteLine($"[{level}] {message}");
}

class Configurations : IConfigurationsPersistence
{
    public string AppId => "example";
    public string AppVersion => "1.0";
    public string AppKey => "example-key";
    public string ContentEncoding => "identity";
    public string ContentType => Constants.ContentType;
    public string Environment => "local";
    public string GetServerUrl(string environment) => "http://localhost:5000/";
}

class Session : ISessionPersistence
{
    public void GetRequestRequiredHeaderValues(HashSet<string> requestRequiredHeader, Dictionary<string, string> headerValues)
    {
        // Adds the value only when the operation lists X-SESSION-ID as required. A required header
        // nobody fills is left out with a logged warning.
        if (requestRequiredHeader.Contains("X-SESSION-ID")) headerValues.Add("X-SESSION-ID", "session-1");
    }
}

class LoginOperation : BaseHttpOperation<LoginRequest, LoginResponse, ActionCode, HttpErrorCode, Session, PlayerDTO>
{
    public LoginOperation()
    {
        // Both handlers receive the player DTO from the response and are skipped when it is null.
        OnPreProcessHandler = dto => Console.WriteLine($"Pre-process: {dto.Name} level {dto.Level}");
        OnPostProcessHandler = dto => Console.WriteLine($"Post-process: {dto.Name} level {dto.Level}");
    }

    protected override ActionCode OperationCode => ActionCode.Login;
    public override HttpMethodType HttpMethod => HttpMethodType.Post;
    protected override string ControllerName => "user";
    protected override string RouteName => "login";
    public override bool IsConcurred => false;
    public override bool IsAsync => false;

    /// <summary>
    /// X-SESSION-ID comes from Session, AuthorizationApp from the signing step and the rest from
    /// Configurations.
    /// </summary>
    protected override IEnumerable<string> RequiredRequestHeadersEnumerable => new[]
    {
        Constants.HeaderX_APP_ID, Constants.HeaderX_APP_V, Constants.HeaderContentType, Constants.HeaderAuthorizationApp, "X-SESSION-ID"
    };

    protected override IEnumerable<string> RequiredResponseHeadersEnumerable => new string[0];
}

class LevelUpEvent : BaseHttpEvent<LoginResponse, ActionCode, PlayerDTO>
{
    protected override ActionCode EventCode => ActionCode.LevelUp;
}
