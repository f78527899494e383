/// <summary>
/// Single-method sink that receives a text string through log.
/// </summary>
public interface Logger
{
	void log(string text);
}
