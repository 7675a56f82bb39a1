// Stands in for the channel billing SDK: no payment is ever made, so every charge answers unpaid and nothing is restored.
using System;

// SDKManager holds one instance; a test may swap in a subclass of its own.
public class ChannelBilling
{
    public virtual string ChannelId { get { return "local"; } }

    // Asks the channel to charge price for the product; done gets whether it was paid.
    public virtual void Pay(string productId, int price, string orderId, Action<bool> done)
    {
        done(false);
    }

    // done gets the product ids bought before on this account.
    public virtual void Restore(Action<string[]> done)
    {
        done(new string[0]);
    }
}
