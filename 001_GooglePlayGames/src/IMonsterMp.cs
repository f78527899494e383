/// <summary>
/// Narrower contract reporting only the alive state and current and maximum MP.
/// </summary>
public interface IMonsterMp {
	bool getAlive();

	int getMpNow();

	int getMpMax();
}
