/*
 * Defines permission flags as distinct powers of two, so several can be combined with bitwise OR
 * into one value and each tested with AND.
 */
namespace DbCapCommon
{
    public static class DbCapConsts
    {
        public enum Perm
        { 
            MODIFY = 0x0001,
            DELETE = 0x0002,
            EDITDOCDAT = 0x0004,
            EDITTPL = 0x0008,
            EDITTPLZONES = 0x0010,
            EDITTPLUSERDATA = 0x0020,
            EDITTPLUSERDATAFORCE = 0x0040,
            EDITTPLPROPS = 0x0080,
            DISPLAYZONES = 0x0100,
            ACCEPT = 0x0200,
            ONHOLD = 0x0400,
            REINSTATE = 0x0800,
            REPROCESS = 0x1000,
            ADMINMANAGE = 0x2000,
            ADMINACCESS = 0x4000,
            SHOWEXPORTEDDOCUMENTS = 0x8000,
            EDITTEMPLATE = 0x10000
        };
    }
}
