/// <summary>
/// Holds one directed route, from a previous id to a next id, and its se id; isRoute matches only
/// that exact direction.
/// </summary>
class AreaMoveFieldSe
{
	int _prevId;
	int	_nextId;
	int	_seId;

	public AreaMoveFieldSe(int prevId, int nextId, int se)
	{
		_prevId = prevId;
		_nextId = nextId;
		_seId = se;
	}

	public bool isRoute(int prevId, int nextId)
	{
		return (prevId == _prevId && nextId == _nextId);
	}

	public int getSe()
	{
		return _seId;
	}
}
