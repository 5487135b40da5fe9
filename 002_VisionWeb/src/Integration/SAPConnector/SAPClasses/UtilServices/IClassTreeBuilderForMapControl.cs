/*
 * Defines a single Build call that turns builder parameters into an SAPStructure.
 */
using Vision.Web.Integration.SAPConnector.SAPClasses.VOs;


namespace Vision.Web.Integration.SAPConnector.SAPClasses.UtilServices {
    public interface IClassTreeBuilderForMapControl
    {
        SAPStructure Build(ClassTreeBuilderParameters parameters);
    }
}
