using System;
using Caldafen.PCSDK;

// Starts the SDK, waits for the init callback, prints the player and the access token, stops.
var param = new Base.CaldafenPCInitializeParam { environment = "live", gameId = "EXAMPLE_GAME", applicationKey = "example-app-key" };
Base.CallbackResult? init = null;
Base.Base_Initialize(param, result => init = result);
while (init == null)
{
    Base.Base_RunCallback();
}
Console.WriteLine($"initialize: {init.Value.result}");

var user = new Base.CaldafenPCUser();
Console.WriteLine($"user: {Base.Base_GetUser(ref user)} {user}");

string token = string.Empty;
Console.WriteLine($"access token: {Base.Base_GetAccessToken(ref token, 256)} {token}");

Console.WriteLine($"uninitialize: {Base.Base_UnInitialize()}");
