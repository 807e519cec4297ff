/// <summary>
/// The failed end of a level whose assassination target escaped (dark-kill levels); see
/// EndModeFail.
/// </summary>
public class EndModeF2 : EndModeFail<EndModeF2>
{
}
