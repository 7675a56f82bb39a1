// Stands in for the SIM card lookup: no phone number is known here, so the province is empty.
using System;

public static class PhoneSdk
{
    public static void GetProvince(Action<string> done)
    {
        done(string.Empty);
    }
}
