namespace Melvitia.Turtle.Main.Models.Managers.MelvitiaCloudManager
{
    /// <summary>
    /// The result of a sign-in to the cloud.
    /// </summary>
    public class LoginResultModel : CloudResultModel
    {
    }
}
