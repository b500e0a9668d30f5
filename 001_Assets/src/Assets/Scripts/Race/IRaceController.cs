/// <summary>
/// What drives a racer's race (kept by ARacerMotor).
/// </summary>
interface IRaceController
{
}
