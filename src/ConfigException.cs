/*
 * Exception type whose constructors are all private, so code outside it cannot create one.
 */
#region Using Directives

using System;

#endregion

namespace PAlpha
{
    internal class ConfigException : Exception
    {
        private ConfigException() { return; }
        private ConfigException(string s) : base(s) { return; }
    }
}
