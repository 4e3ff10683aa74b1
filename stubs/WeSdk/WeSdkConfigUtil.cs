// Stand-in for WeSdk's config utility (WeSdk.Api), written for this project from its callers: the channel comes from env WESDK_CHANNEL.
using System;

namespace WeSdk.Api
{
    public static class WeSdkConfigUtil
    {
        /// <summary>
        /// Env WESDK_CHANNEL, read at each call; "" when unset.
        /// </summary>
        public static string GetChannel()
        {
            return Environment.GetEnvironmentVariable("WESDK_CHANNEL") ?? "";
        }
    }
}
