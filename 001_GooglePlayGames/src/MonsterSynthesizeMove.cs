/*
 * Moves one icon from a start point to an end point given in global coordinates, over a fixed
 * number of control() calls. Each control() converts the point to the icon's layer with
 * globalToLayer. After frame + 1 calls it drops the icon, and _isEnd then reports true.
 */
using UnityEngine;

public class MonsterSynthesizeMove {

	protected MonsterIconProf _monster;	// 演出に使って大丈夫なアイコン
	// スタートと目標位置は、自分を基準に管理する（外部から取得したアイコンの位置から自動的に移動する）
	private AsPoint _posStart;			// 開始座標
	private AsPoint _posMove;			// 移動先
	private int _count = 0;				// タイマー
	private int _frame = 0;				// 時間

	// 外部から読み込んだモンスターの位置計算
	public MonsterSynthesizeMove(MonsterIconProf monster, AsPoint start, AsPoint end, int frame)
	{
		_monster = monster;
		_posStart = start;
		_posMove = end;
		_frame = frame;
		// The start point is assigned as given here, while control() and resetPosition() convert
		// it with globalToLayer.
		_monster.m_pos = _posStart;
	}

	public MonsterIconProf m_monster{
		get{
			return _monster;
		}
	}

	// 削除
	public void release()
	{

	}

	// 戻す
	public void resetPosition()
	{
		// Puts the icon back at the converted start point and runs its control() so the position
		// takes effect.
		_monster.m_pos = _monster.globalToLayer(_posStart);
		_monster.control();
	}

	// 動作終了
	public bool _isEnd()
	{
		return (_monster == null);
	}

	// コントロール
	public void control()
	{
		if(_monster != null)
		{
			// Counts calls to control(), not frame progress. With frame 30, the icon is dropped on
			// the 31st call.
			_count++;
			AsPoint pos = new AsPoint();
			pos.x = Interpolate.GetF(0, _frame, _posStart.x, _posMove.x, 0.0f, _count);
			pos.y = Interpolate.GetF(0, _frame, _posStart.y, _posMove.y, 0.0f, _count);
			_monster.m_pos = _monster.globalToLayer(pos);
			if(_count == _frame + 1){
				_monster = null;
			}
		}
	}
}
