using System.Linq;

/// <summary>
/// Makes the view of a new session on the server's global context.
/// </summary>
internal sealed class ContextFactory : IContextFactory
{
    public ProxyContext CreateView(ISessionContext context)
    {
        ProxyContext proxy = new ProxyContext();
        proxy.SetTarget(context);
        proxy.SetDocumentLoader(new SchemaConfigLoader(proxy));
        proxy.SetControlFactory(new ControlFactory(proxy));
        proxy.SetDescriptorReader(new ConfigLoader(proxy));
        IRecordProperties policy = context.GetRecordSets().Values.First();
        proxy.SetPolicy(policy);
        proxy.SetResolver(policy.GetTranslator());
        proxy.SetFilter(new FilterSet(new ResourceResolver(policy.GetTranslator())));
        proxy.SetRetries(context.GetAppConfiguration().GetRetryAttempts());
        proxy.SetThrottleSeconds(context.GetAppConfiguration().GetExpiryMinutes() * 60);
        return proxy;
    }
}
