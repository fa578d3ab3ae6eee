namespace DbCapCommon
{
    /// <summary>
    /// Where an anchor's data is read from; the server sends it as a raw int.
    /// </summary>
    public enum AnchorLocation
    {
        none = 0
    }

    /// <summary>
    /// Positions of the fields in the anchor data array the server sends (read by Anchor.SetData).
    /// </summary>
    public enum AnchorParams
    {
        name = 0,
        value,
        dsplyname,
        left,
        top,
        width,
        height,
        icptleft,
        icpttop,
        icptwidth,
        icptheight,
        datalocation,
        catagory
    }

    /// <summary>
    /// Anchor categories as the int Anchor.Catagory holds them; 0 and 3 are the document's primary
    /// and secondary identification.
    /// </summary>
    public static class AnchorCatagoryEnum
    {
        public const int ACCEPTABLE_ANCHOR_TAG = 1;
        public const int ACCEPTABLE_ANCHOR_PSEUDO = 2;
    }

    public static class Constants
    {
        public enum DocLineLevel
        {
            DBC_DOCLINELEVEL_TRUE = 1
        }
    }

    /// <summary>
    /// Validation status of a document, tag or line cell; the worse status has the higher value,
    /// except NEEDS_USER_INPUT, which is looked at first.
    /// </summary>
    public enum StatusCode
    {
        APPEARS_OKAY = 0,
        VALIDATION_WARNING = 1,
        VALIDATION_ERROR = 2,
        NEEDS_USER_INPUT = 3
    }

    /// <summary>
    /// Status of the primary identifier candidate, in the same values as StatusCode.
    /// </summary>
    public enum UniqueCandidateStatusType
    {
        warning = 1,
        error = 2
    }
}
