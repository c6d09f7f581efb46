/// <summary>
/// Pairs a success flag with a result text string.
/// </summary>
public class SimpleResult
{
	public bool		is_success;
	public string	result_text;
}
