namespace Melvitia.Turtle.Main.Models.Managers.MelvitiaCloudManager
{
    /// <summary>
    /// The result of confirming to the cloud that a sent configuration was written to its device.
    /// </summary>
    public class ConfirmConfigurationModel : CloudResultModel
    {
    }
}
