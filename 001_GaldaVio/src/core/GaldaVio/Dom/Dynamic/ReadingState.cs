using System;
using System.Collections.Generic;
using GaldaVio.Dom.Dynamic;

/// <summary>
/// The state of a logged-in sub-session: it shows the user's pages (client info, events, polls, reload,
/// logout).
/// </summary>
internal sealed class ReadingState : DynamicRequestHandlerBase
{
    public override ServerResponse HandleGet(ClientSession session, IDictionary<string, string> parameters)
    {
        throw new NotImplementedException();
    }

    public override ServerResponse HandlePost(ClientSession session, IDictionary<string, object> parameters)
    {
        throw new NotImplementedException();
    }

    public override ServerResponse HandlePut(ClientSession session, IDictionary<string, string> parameters)
    {
        throw new NotImplementedException();
    }

    public override ServerResponse HandlePatch(ClientSession session, IDictionary<string, object> parameters)
    {
        throw new NotImplementedException();
    }

    public override ServerResponse HandleDelete(ClientSession session, IDictionary<string, object> parameters)
    {
        throw new NotImplementedException();
    }
}
