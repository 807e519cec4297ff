/// <summary>
/// The failed end of a level whose hostage was killed (save-people and guard levels); see
/// EndModeFail.
/// </summary>
public class EndModeF1 : EndModeFail<EndModeF1>
{
}
