// Stand-in for Google Analytics V4 for Unity (the hit builders): each keeps the values set on it.
using System.Collections.Generic;
public class AppViewHitBuilder
{
    public string ScreenName { get; private set; }

    public AppViewHitBuilder SetScreenName(string screenName)
    {
        ScreenName = screenName;
        return this;
    }
}

/// <summary>
/// No check here that the category and action are set, unlike the plugin, whose event builder
/// refuses to build a hit without them.
/// </summary>
public class EventHitBuilder
{
    public string EventCategory { get; private set; }
    public string EventAction { get; private set; }
    public string EventLabel { get; private set; }
    public long EventValue { get; private set; }

    public EventHitBuilder SetEventCategory(string eventCategory)
    {
        EventCategory = eventCategory;
        return this;
    }

    public EventHitBuilder SetEventAction(string eventAction)
    {
        EventAction = eventAction;
        return this;
    }

    public EventHitBuilder SetEventLabel(string eventLabel)
    {
        EventLabel = eventLabel;
        return this;
    }

    public EventHitBuilder SetEventValue(long eventValue)
    {
        EventValue = eventValue;
        return this;
    }

    /// <summary>
    /// Only the event builder keeps custom dimensions and metrics in this stub, while in the plugin
    /// every hit builder can set them.
    /// </summary>
    public Dictionary<int, string> CustomDimensions { get; } = new Dictionary<int, string>();
    public Dictionary<int, string> CustomMetrics { get; } = new Dictionary<int, string>();

    public EventHitBuilder SetCustomDimension(int index, string value)
    {
        CustomDimensions[index] = value;
        return this;
    }

    public EventHitBuilder SetCustomMetric(int index, string value)
    {
        CustomMetrics[index] = value;
        return this;
    }
}

public class TransactionHitBuilder
{
    public string TransactionID { get; private set; }
    public string Affiliation { get; private set; }
    public double Revenue { get; private set; }
    public double Tax { get; private set; }
    public double Shipping { get; private set; }
    public string CurrencyCode { get; private set; }

    public TransactionHitBuilder SetTransactionID(string transactionID)
    {
        TransactionID = transactionID;
        return this;
    }

    public TransactionHitBuilder SetAffiliation(string affiliation)
    {
        Affiliation = affiliation;
        return this;
    }

    public TransactionHitBuilder SetRevenue(double revenue)
    {
        Revenue = revenue;
        return this;
    }

    public TransactionHitBuilder SetTax(double tax)
    {
        Tax = tax;
        return this;
    }

    public TransactionHitBuilder SetShipping(double shipping)
    {
        Shipping = shipping;
        return this;
    }

    public TransactionHitBuilder SetCurrencyCode(string currencyCode)
    {
        CurrencyCode = currencyCode;
        return this;
    }
}

public class ItemHitBuilder
{
    public string TransactionID { get; private set; }
    public string Name { get; private set; }
    public string SKU { get; private set; }
    public string Category { get; private set; }
    public double Price { get; private set; }
    public long Quantity { get; private set; }
    public string CurrencyCode { get; private set; }

    public ItemHitBuilder SetTransactionID(string transactionID)
    {
        TransactionID = transactionID;
        return this;
    }

    public ItemHitBuilder SetName(string name)
    {
        Name = name;
        return this;
    }

    public ItemHitBuilder SetSKU(string sku)
    {
        SKU = sku;
        return this;
    }

    public ItemHitBuilder SetCategory(string category)
    {
        Category = category;
        return this;
    }

    public ItemHitBuilder SetPrice(double price)
    {
        Price = price;
        return this;
    }

    public ItemHitBuilder SetQuantity(long quantity)
    {
        Quantity = quantity;
        return this;
    }

    public ItemHitBuilder SetCurrencyCode(string currencyCode)
    {
        CurrencyCode = currencyCode;
        return this;
    }
}

public class ExceptionHitBuilder
{
    public string ExceptionDescription { get; private set; }
    public bool Fatal { get; private set; }

    public ExceptionHitBuilder SetExceptionDescription(string exceptionDescription)
    {
        ExceptionDescription = exceptionDescription;
        return this;
    }

    public ExceptionHitBuilder SetFatal(bool fatal)
    {
        Fatal = fatal;
        return this;
    }
}

public class SocialHitBuilder
{
    public string SocialNetwork { get; private set; }
    public string SocialAction { get; private set; }
    public string SocialTarget { get; private set; }

    public SocialHitBuilder SetSocialNetwork(string socialNetwork)
    {
        SocialNetwork = socialNetwork;
        return this;
    }

    public SocialHitBuilder SetSocialAction(string socialAction)
    {
        SocialAction = socialAction;
        return this;
    }

    public SocialHitBuilder SetSocialTarget(string socialTarget)
    {
        SocialTarget = socialTarget;
        return this;
    }
}

public class TimingHitBuilder
{
    public string TimingCategory { get; private set; }
    public long TimingInterval { get; private set; }
    public string TimingName { get; private set; }
    public string TimingLabel { get; private set; }

    public TimingHitBuilder SetTimingCategory(string timingCategory)
    {
        TimingCategory = timingCategory;
        return this;
    }

    public TimingHitBuilder SetTimingInterval(long timingInterval)
    {
        TimingInterval = timingInterval;
        return this;
    }

    public TimingHitBuilder SetTimingName(string timingName)
    {
        TimingName = timingName;
        return this;
    }

    public TimingHitBuilder SetTimingLabel(string timingLabel)
    {
        TimingLabel = timingLabel;
        return this;
    }
}
