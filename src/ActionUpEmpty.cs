/// <summary>
/// The upper body left to the whole-body state.
/// </summary>
public class ActionUpEmpty : BaseAction
{
}
