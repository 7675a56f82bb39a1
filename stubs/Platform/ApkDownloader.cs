// Stands in for the new-version download SDK: with no network here, a download ends at once having received nothing.
using System;

public static class ApkDownloader
{
    // progress gets the total and received byte counts, done the path the package was saved to.
    public static void Start(string savePath, Action<long, long> progress, Action<string> done)
    {
        progress(0, 0);
        done(savePath);
    }
}
