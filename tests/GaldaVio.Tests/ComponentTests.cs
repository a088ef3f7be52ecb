using System;
using Xunit;

/// <summary>
/// The display components the page loader creates by key and fills by attribute name, and the session's
/// view of the server context (ProxyContext from ContextFactory over the GettextTranslator).
/// </summary>
public class ComponentTests
{
    [Theory]
    [InlineData("viewItem", "ViewSettings2", "pageSize", "12")]
    [InlineData("numberItem", "NumericTextField", "text", "21.5 °C")]
    [InlineData("textItem", "TextStyle", "titleText", "Kitchen")]
    [InlineData("themeItem", "ThemeOptions", "alpha", "128")]
    [InlineData("dateItem", "DateTimeInput", "currentValue", "2026-12-10T14:19:15.0000000Z")]
    [InlineData("reportItem", "ReportSettings", "primaryCount", "3")]
    public void TheFactoryMakesEachComponentByItsKeyAndItsAttributesAreSetByName(string key, string type, string attribute, string text)
    {
        DomOperationDefaults component = ComponentFactory.Instance.CreateComponent(key);

        Assert.Equal(type, component.GetType().Name);
        component.FindItem(attribute).SetDisplayText(text);
        Assert.Equal(text, component.FindItem(attribute).GetDisplayText());
        Assert.Null(ComponentFactory.Instance.CreateComponent("switch"));
    }

    [Fact]
    public void TheSessionTranslatesIntoTheClientsLanguageAndFallsBackToEnglish()
    {
        DomPage german = new DomPage("de-DE", "en;q=0.5");
        Assert.Equal("de", german.Proxy.GetCatalog().CultureInfo.Name);
        Assert.Equal("Aktualisieren", german.Proxy.GetCatalog().GetString("Refresh"));
        Assert.Equal("30 Minuten", german.Proxy.GetCatalog().GetString("{0} minutes", 30));
        Assert.Equal(3, german.Proxy.GetRetries());
        Assert.Equal(3600, german.Proxy.GetThrottleSeconds());

        DomPage french = new DomPage("fr-FR");
        Assert.Equal("en", french.Proxy.GetCatalog().CultureInfo.Name);
        Assert.Equal("Refresh", french.Proxy.GetCatalog().GetString("Refresh"));
    }
}
