/// <summary>
/// Reports whether a monster is alive, plus its current and maximum HP and MP.
/// </summary>
public interface IMonsterHp
{
	bool getAlive();

	int getHpNow();

	int getHpMax();

	int getMpNow();

	int getMpMax();
}
