/*
 * Lists four direction values: import, export, table and changing.
 */
namespace Vision.Web.Integration.SAPConnector.SAPClasses.VOs {
    public enum Direction {
        IMPORT, EXPORT, TABLE, CHANGING
    }
}
