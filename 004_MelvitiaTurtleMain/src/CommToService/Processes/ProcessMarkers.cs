namespace Melvitia.Turtle.Main.CommToService.Processes
{
    /// <summary>Marks a process that reads the device's configuration.</summary>
    public interface IReadConfProcess
    {
    }

    /// <summary>Marks a process that downloads the device's records.</summary>
    public interface IRecordProcess
    {
    }

    /// <summary>Marks a process that pings the device and reads its state.</summary>
    public interface IPingProcess
    {
    }

    /// <summary>Marks a process whose operation reads the configuration.</summary>
    public interface IProcessWithReadConfiguratioOp
    {
    }
}
