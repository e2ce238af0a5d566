using System;

namespace Sellerix.Common
{
    /// <summary>
    /// Integer time stamps for the models' Created columns.
    /// </summary>
    public static class CustomDate
    {
        /// <summary>
        /// The current UTC time in whole seconds since the Unix epoch.
        /// </summary>
        public static int Now
        {
            get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }
    }
}
