/// <summary>
/// Declares no members, so an instance carries no state or behaviour.
/// </summary>
public class SpriteManager
{
}
