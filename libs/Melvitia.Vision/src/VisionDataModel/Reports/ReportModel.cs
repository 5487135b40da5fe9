using System;

namespace Melvitia.VisionDataModel.Reports
{
    /// <summary>
    /// The report settings, kept among the user's settings between runs (hence serializable).
    /// </summary>
    [Serializable]
    public class ReportModel
    {
    }
}
