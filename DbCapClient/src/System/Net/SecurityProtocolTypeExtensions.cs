#region


#endregion

namespace System.Net
{
    /// <summary>
    ///     Extension class for additional security algorithms from .NET 4.
    /// </summary>
    public static class SecurityProtocolTypeExtensions
    {
        public const SecurityProtocolType Tls12 = SecurityProtocolType.Tls12;
		public const SecurityProtocolType Tls11 = SecurityProtocolType.Tls11;
        /// <summary>
        /// Zero is the enum value with no flags set, used to name the system default.
        /// </summary>
        public const SecurityProtocolType SystemDefault = 0x0;
    }
}
