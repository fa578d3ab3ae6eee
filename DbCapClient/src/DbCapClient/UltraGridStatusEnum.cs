using DbCapCommon;

namespace DbCapClient
{
    /// <summary>
    /// Cell states of the line data grid, as the int status values of the line items.
    /// </summary>
    public static class UltraGridStatusEnum
    {
        /// <summary>
        /// The cell still needs the user's input (StatusCode.NEEDS_USER_INPUT).
        /// </summary>
        public const int CheckRequired = (int)StatusCode.NEEDS_USER_INPUT;
    }
}
