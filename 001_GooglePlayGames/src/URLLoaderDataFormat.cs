/// <summary>
/// Named string constants for loader data formats: binary, text and variables.
/// </summary>
public class URLLoaderDataFormat
{
	public const string BINARY = "binary";
	public const string TEXT = "text";
	public const string VARIABLES = "stringiables";

}
