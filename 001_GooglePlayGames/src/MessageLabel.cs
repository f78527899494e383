/// <summary>
/// A message string paired with a label, both possibly null.
/// </summary>
public class MessageLabel
{
	public string m_message;

	public string m_label;

	public MessageLabel(string message = null, string label = null)
	{
		m_message = message;
		m_label = label;
	}

	public MessageLabel clone()
	{
		return new MessageLabel(m_message, m_label);
	}
}
