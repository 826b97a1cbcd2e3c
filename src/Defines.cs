/// <summary>
/// Holds the module name that Utils.Trace2 passes to every trace.
/// </summary>
internal struct Defines
{
    public const string ModuleName = "AA2";
}
