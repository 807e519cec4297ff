namespace Base.Debug
{
    /// <summary>
    /// The logger under the name some files import (`using Debugger = Base.Debug.Debugger;`);
    /// it is the global Debugger.
    /// </summary>
    public class Debugger : global::Debugger
    {
    }
}
