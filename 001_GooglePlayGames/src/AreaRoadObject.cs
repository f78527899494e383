/*
 * Manages one route drawn between camps on the area map. The constructor decides from the camp
 * profiles whether the route starts visible, and shows either the route object or its "_erasure"
 * counterpart. open collects the route's camp icons and enters PHASE_EXEC. There control, called
 * every frame, fades the route in over the erase object and moves m_dispTopPoint from camp to
 * camp. Once both finish, the phase drops through PHASE_END back to PHASE_NONE, while setOpened
 * shows the route without animation.
 */
using System;
using System.Collections;
using UnityEngine;
//----------------------------------------------------------------------
// @ エリアマップ　ルート表示オブジェクト
//----------------------------------------------------------------------
public class AreaRoadObject
{
	protected const int PHASE_NONE = 0;
	protected const int PHASE_EXEC = 1;
	protected const int PHASE_OUT = 2;
	protected const int PHASE_END = 3;
	protected int _phase;

	private bool _bOpen;
	private AreaRoadProfile _profile;
	private Vector3 _movePos;
	private ArrayList _aCamp;
	private int _moveIdx;
	private Vector3 _prevPos;
	private Vector3 _nextPos;
	private int _count;
	/// <summary>
	/// Frames per camp-to-camp leg, taken from ASutil.Calc15FrameRateTo(15).
	/// </summary>
	protected static readonly int _COUNT_MOVE_FRAME = ASutil.Calc15FrameRateTo(15);
	private bool _bAlphaIn;
	private float _alpha;
	private string _objectName;
	private bool _bEraseObject;
	private string _objectNameErase;

	//----------------------------------------------------------------------
	// @brief	コンストラクタ
	//----------------------------------------------------------------------
	public AreaRoadObject(AreaRoadProfile profile, ArrayList aProfileCamp)
	{
		// The current process must be an AreaMap; the route object is looked up under its moveMc
		// child.
		string parentObjectName = (ProcessMain.getInstance().m_currentProcess as AreaMap).m_areaNamePath + ".moveMc";
		_profile = profile;
		_objectName = parentObjectName + "." + _profile.m_name;
		_objectNameErase = MapManager.GetInstance().FindMapObject(_profile.m_name + "_erasure", parentObjectName);
		// _bEraseObject is false when FindMapObject returns an empty name, and every erase-object
		// call below is then skipped.
		_bEraseObject = (_objectNameErase != string.Empty);
		_bOpen = true;
		// The route starts open unless a camp on it has condition 0, or one of that camp's
		// connections to another camp on this route has condition 0. With route camps [3,5], camp
		// 3 at condition 1 but its connection to 5 at condition 0, the route starts closed;
		// connections to camps off the route are ignored.
		foreach (AreaCampProfile aCampPrv in aProfileCamp)
		{
			if (AScomp.indexOf(_profile.m_aCampId, aCampPrv.m_id) != -1)
			{
				if (aCampPrv.m_condition == 0)
				{
					_bOpen = false;
					break;
				}

				foreach (AreaCampConnectProfile conPrv in aCampPrv.m_aConnect)
				{
					if (AScomp.indexOf(_profile.m_aCampId, conPrv.m_id) != -1)
					{
						if (conPrv.m_condition == 0)
						{
							_bOpen = false;
							// This break leaves only the connection loop; the check after that
							// loop stops the camp loop.
							break;
						}
					}
				}
			}

			if (!_bOpen)
				break;
		}
		_open(_bOpen);
		_step(PHASE_NONE);
	}

	// メンバ変数
	public bool m_bOpen
	{
		get
		{
			return _bOpen;
		}
	}

	public int m_id
	{
		get
		{
			return (_profile.m_id);
		}
	}

	public Vector3 m_dispTopPoint
	{
		get
		{
			return (_movePos);
		}
	}

	public bool m_bMoveAnime
	{
		get
		{
			return (_phase == PHASE_EXEC);
		}
	}

	public bool m_bAnime
	{
		get
		{
			return (_phase != PHASE_NONE);
		}
	}

	/// <summary>
	/// Null until open has run.
	/// </summary>
	public ArrayList m_aOpenCamp
	{
		get
		{
			return (_aCamp);
		}
	}

	public string m_name
	{
		get
		{
			return _profile.m_name;
		}
	}

	//----------------------------------------------------------------------
	// @brief	開放
	//----------------------------------------------------------------------
	public void release()
	{
	}

	//----------------------------------------------------------------------
	// @brief	オープン
	//----------------------------------------------------------------------
	public void open(ArrayList aIcon, int baseId = -1)
	{
		// 新しく開いたキャンプを配列に登録する
		_aCamp = new ArrayList();
		// Camps are collected in the profile's id order, which sets the order the marker visits
		// them; ids with no matching icon of type 0 are skipped, and the first match per id wins.
		foreach (int campId in _profile.m_aCampId)
		{
			foreach (AreaIconBase icon in aIcon)
			{
				if (icon.m_iconType == 0)
				{
					AreaCamp camp = icon as AreaCamp;
					if (campId == camp.m_profile.m_id)
					{
						_aCamp.Add(camp);
						break;
					}
				}
			}
		}

		// Hidden first so _stepExec can fade it in from alpha 0.
		_open(false);
		_step(PHASE_EXEC);
	}

	//----------------------------------------------------------------------
	// @brief	ステップ処理
	//----------------------------------------------------------------------
	protected void _step(int phase)
	{
		// Hooks run only when the phase changes, so requesting the current phase again does
		// nothing.
		if (_phase != phase)
		{
			_phase = phase;
			switch (phase)
			{
			case PHASE_EXEC:
				_stepExec();
				break;
			case PHASE_OUT:
				_stepOut();
				break;
			case PHASE_END:
				_stepEnd();
				break;
			}
		}
	}

	//----------------------------------------------------------------------
	// @brief	処理
	//----------------------------------------------------------------------
	public void control()
	{
		// Called every frame; PHASE_NONE and PHASE_END need no work.
		switch (_phase)
		{
		case PHASE_EXEC:
			_controlExec();
			break;
		case PHASE_OUT:
			_controlOut();
			break;
		}
	}

	//----------------------------------------------------------------------
	// @brief	処理開始
	//----------------------------------------------------------------------
	protected void _stepExec()
	{
		_alpha = 0f;
		_bAlphaIn = true;
		_open(true);
		if (_bEraseObject)
		{
			// The erase object is shown again so the route can crossfade from it.
			MapManager.GetInstance().SetMapObjectVisible(_objectNameErase, true);
		}
		_setObjectAlpha();

		_moveIdx = 0;
		// _aCamp needs at least two camps here; the first leg runs from camp 0 to camp 1, and
		// _moveIdx then names the leg's target.
		_prevPos = (_aCamp[_moveIdx] as AreaCamp).m_orgPoint;
		_moveIdx++;
		_nextPos = (_aCamp[_moveIdx] as AreaCamp).m_orgPoint;
		_movePos = new Vector3(_prevPos.x, _prevPos.y, _prevPos.z);
		_count = _COUNT_MOVE_FRAME;
	}

	//----------------------------------------------------------------------
	// @brief	処理
	//----------------------------------------------------------------------
	protected void _controlExec()
	{
		if (_bAlphaIn)
		{
			// Alpha rises by 1/75 per progress frame, so the fade takes 75 calls when
			// GetProgressFrame returns 1, then clamps at 1.
			_alpha += (1.0f / 75.0f) * ASutil.GetProgressFrame();
			if (_alpha >= 1f)
			{
				_alpha = 1f;
				_bAlphaIn = false;
			}
			_setObjectAlpha();
		}

		// Legs continue while _moveIdx <= Count. With 3 camps the targets are indices 1, 2 and
		// then 3, where no next camp exists, so _nextPos stays at camp 2 and the marker holds
		// there for one more leg; at 4 the movement is over.
		if (_moveIdx <= _aCamp.Count)
		{
			_count -= ASutil.GetProgressFrame();
			// The remaining frames go to Interpolate.GetF over the range _COUNT_MOVE_FRAME to 0,
			// with prev and next as the endpoints.
			_movePos.x = Interpolate.GetF(_COUNT_MOVE_FRAME, 0, _prevPos.x, _nextPos.x, 0f, _count);
			_movePos.y = Interpolate.GetF(_COUNT_MOVE_FRAME, 0, _prevPos.y, _nextPos.y, 0f, _count);
			_movePos.z = Interpolate.GetF(_COUNT_MOVE_FRAME, 0, _prevPos.z, _nextPos.z, 0f, _count);
			if (_count <= 0)
			{
				_moveIdx++;
				_count = _COUNT_MOVE_FRAME;
				_prevPos = _nextPos;
				if (_moveIdx < _aCamp.Count)
				{
					AreaCamp camp = _aCamp[_moveIdx] as AreaCamp;
					_nextPos = camp.m_orgPoint;
				}
			}
		}
		else if (!_bAlphaIn)
		{
			// The phase ends only when both movement and fade are done.
			_step(PHASE_END);
		}
	}

	// バーツのアルファ設定
	protected void _setObjectAlpha()
	{
		MapManager.GetInstance().SetMapObjectAlpha(_objectName, _alpha);
		if (_bEraseObject)
		{
			// Crossfade: the erase object takes the complement, so route alpha 0.3 leaves it at
			// 0.7.
			MapManager.GetInstance().SetMapObjectAlpha(_objectNameErase, (1f - _alpha));
		}
	}

	//----------------------------------------------------------------------
	// @brief	処理開始
	//----------------------------------------------------------------------
	protected void _stepOut()
	{
	}

	//----------------------------------------------------------------------
	// @brief	処理
	//----------------------------------------------------------------------
	protected void _controlOut()
	{
	}

	//----------------------------------------------------------------------
	// @brief	処理終り
	//----------------------------------------------------------------------
	protected void _stepEnd()
	{
		// PHASE_END passes straight to PHASE_NONE, so m_bAnime turns false within the same control
		// call.
		_step(PHASE_NONE);
	}

	//----------------------------------------------------------------------
	// @brief	IDを持っているか
	//----------------------------------------------------------------------
	public bool isID(int id)
	{
		// True when the id is in the route's camp list.
		return (AScomp.indexOf(_profile.m_aCampId, id) == -1) ? false : true;
	}

	//----------------------------------------------------------------------
	// @brief	経路を持っているか
	//----------------------------------------------------------------------
	public bool isRoute(int id1, int id2)
	{
		bool bRt = false;
		// Both ids must be on the route; their order does not matter.
		if (AScomp.indexOf(_profile.m_aCampId, id1) != -1)
		{
			if (AScomp.indexOf(_profile.m_aCampId, id2) != -1)
			{
				bRt = true;
			}
		}
		return bRt;
	}

	//----------------------------------------------------------------------
	// @brief	開いている状態に設定する
	//----------------------------------------------------------------------
	public void setOpened()
	{
		// Shows the route at once, without the fade or movement.
		_bOpen = true;
		_open(_bOpen);
	}

	//----------------------------------------------------------------------
	// @brief	アニメ中のあいこん
	//----------------------------------------------------------------------
	public AreaCamp m_animeMoveIcon
	{
		get
		{
			// Returns the camp the current leg started from; during the final holding leg that is
			// the last camp, and afterwards null. _aCamp must already be set.
			if (_moveIdx <= _aCamp.Count)
			{
				return _aCamp[_moveIdx - 1] as AreaCamp;
			}
			else
			{
				return null;
			}
		}
	}

	//----------------------------------------------------------------------
	// @brief	UI用ラベル取得
	//----------------------------------------------------------------------
	public ArrayList m_aLabelList
	{
		get
		{
			// A new empty list on every read.
			ArrayList labelList = new ArrayList();
			return labelList;
		}
	}

	//----------------------------------------------------------------------
	// @brief	バーツのオープン
	//----------------------------------------------------------------------
	private void _open(bool bOpen)
	{
		_bOpen = bOpen;
		MapManager.GetInstance().SetMapObjectVisible(_objectName, _bOpen);
		if (_bEraseObject)
		{
			// The erase object always gets the opposite visibility of the route.
			MapManager.GetInstance().SetMapObjectVisible(_objectNameErase, !_bOpen);
		}
	}
}
