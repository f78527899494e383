/// <summary>
/// Loads a resource file through ResourceManager, and when loading finishes builds an XMLNode from
/// it, exposed as m_xml, then calls the end callback once. The callback is cleared before it runs,
/// so a load started inside it keeps its own callback. release unloads the same path.
/// </summary>
public class XmlLoader
{
	public delegate void CallbackFunc(XmlLoader loader);

	protected string _filePath;

	protected CallbackFunc _cbEndLoad;

	protected XMLNode _xml;

	public XMLNode m_xml
	{
		get
		{
			return _xml;
		}
	}

	public void release()
	{
		ResourceManager.getInstance().unload(_filePath);
	}

	public void load(string filePath, CallbackFunc cbEndLoad)
	{
		_cbEndLoad = cbEndLoad;
		_filePath = filePath;
		ResourceManager.getInstance().load(_filePath, _cbLoaded);
	}

	private void _cbLoaded(ResourceManager.IResourceLoader loader)
	{
		_xml = ResourceManager.getInstance().createXml(_filePath);
		if (_cbEndLoad != null)
		{
			CallbackFunc cbEndLoad = _cbEndLoad;
			_cbEndLoad = null;
			cbEndLoad(this);
		}
	}
}
