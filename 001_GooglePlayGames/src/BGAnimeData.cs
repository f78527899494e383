/// <summary>
/// Holds animation background entries. Each addData call keeps only the first element of aData,
/// ignores the passed index, resets index and width to zero and returns 0.
/// </summary>
public class BGAnimeData : BGParamData
{
    public BGAnimeData(int type) : base(type)
    { }

    public override float addData(System.Collections.ArrayList aData, float index)
    {
        _aSlice.Add(aData[0]);
        _index = 0;
        _width = 0.0f;
        return _index;
    }
}
