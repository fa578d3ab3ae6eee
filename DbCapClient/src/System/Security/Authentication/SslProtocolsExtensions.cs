#region


#endregion

namespace System.Security.Authentication
{
    /// <summary>
    ///     Extension class for additional protocols from .NET 4.
    /// </summary>
    public static class SslProtocolsExtensions
    {
        public const SslProtocols Tls12 = SslProtocols.Tls12;
        public const SslProtocols Tls11 = SslProtocols.Tls11;
    }
}
