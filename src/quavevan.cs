/// <summary>
/// The helper anji under the name some scripts use: both names call the same code.
/// </summary>
public class quavevan : anji
{
}
