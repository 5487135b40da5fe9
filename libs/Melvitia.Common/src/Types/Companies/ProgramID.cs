namespace Melvitia.Types.Companies
{
    /// <summary>
    /// The program that made a file or record; it is written into the files it saves.
    /// </summary>
    public enum ProgramID
    {
        Unknown,
        Turtle
    }
}
