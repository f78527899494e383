/*
 * Turns a list of button clips into an exclusive choice. Each clip becomes a ButtonBase whose
 * click goes to _cbClickBtn, which finds its index and calls setSelectedIdx. The chosen button
 * shows its checkIconMc and has control turned off, while the others hide the icon and keep
 * control. The group starts at index 0 without calling back.
 */
using System.Collections;

using pumpkin.display;

/// <summary>
/// ラジオボタン機能.
/// ・ボタン基本機能込み.
/// ・ボタンコールは乗っ取ります.
/// </summary>
public class RadioButton {
	public delegate void CallbackFunc(RadioButton rb, int preIdx, int aftIdx);

	protected ButtonManager _btnMgr;			//ボタンマネージャ
	protected ArrayList _aBtn;					//[ButtonBase]ボタン.
	protected CallbackFunc _cbChange;			//切り替え時コールバック.
	protected int _selectedIdx;					//選択しているインデックス.

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="aBtnMc">ボタンMC</param>
	/// <param name="cbChange">変更コールバック.</param>
	public RadioButton(ArrayList aBtnMc, CallbackFunc cbChange = null, ButtonManager btnMgr = null) {
		_cbChange = cbChange;

		// With no manager given, the buttons go to the global ButtonManager instance.
		_btnMgr = (btnMgr != null) ? btnMgr : ButtonManager.getInstance();

		//ボタン生成.
		_aBtn = new ArrayList();
		foreach(MovieClip mc in aBtnMc) {
			ButtonBase btn = new ButtonBase(mc, _cbClickBtn);
			_btnMgr.addButton(btn);
			_aBtn.Add(btn);

			_setBtnCheck(btn, false);
		}
		// This indexes the list, so aBtnMc must hold at least one clip.
		setSelectedIdx(0, false);
	}

	/// <summary>
	/// 解放.
	/// </summary>
	public void release() {
		// After one call _btnMgr is null, so calling release again does nothing.
		if(_btnMgr != null) {
			if(_aBtn != null) {
				foreach(ButtonBase btn in _aBtn) {
					_btnMgr.delButton(btn, true);
				}
				_aBtn = null;
			}
			_btnMgr = null;
		}
	}

	/// <summary>
	/// 選択しているインデックス.
	/// </summary>
	public int m_selectedIdx {
		get { return _selectedIdx; }
	}

	/// <summary>
	/// ボタン数
	/// </summary>
	public int m_numBtn {
		get { return _aBtn.Count; }
	}

	/// <summary>
	/// 設定
	/// </summary>
	/// <param name="idx">選択インデックス</param>
	/// <param name="bCallCbChange">変更コールバックを呼ぶ場合はtrue</param>
	public void setSelectedIdx(int idx, bool bCallCbChange) {
		int preIdx = _selectedIdx;
		// idx is not range-checked; it must lie between 0 and m_numBtn − 1.
		_setBtnCheck(_aBtn[_selectedIdx] as ButtonBase, false);
		_selectedIdx = idx;
		_setBtnCheck(_aBtn[_selectedIdx] as ButtonBase, true);

		if(bCallCbChange) {
			int aftIdx = _selectedIdx;
			// The callback fires only on a real change. For example, moving from 1 to 3 reports
			// (1, 3), while reselecting 3 reports nothing.
			if(preIdx != aftIdx && _cbChange != null) {
				_cbChange(this, preIdx, aftIdx);
			}
		}
	}

	/// <summary>
	/// ボタンリスト取得
	/// </summary>
	public ArrayList m_aBtn {
		get { return _aBtn; }
	}

	//===========================================================================
	//内部.
	//===========================================================================

	/// <summary>
	/// ボタンを押した.
	/// </summary>
	protected void _cbClickBtn(ButtonBase btn, AsPoint pos) {
		// A clicked button that is no longer in the list gives −1 and is ignored.
		int idx = AScomp.indexOf(_aBtn, btn);
		if(idx >= 0) {
			setSelectedIdx(idx, true);
		}
	}

	/// <summary>
	/// ボタンのチェック設定.
	/// </summary>
	protected void _setBtnCheck(ButtonBase btn, bool bCheck) {
		if(btn != null) {
			btn.movie.getChildByName("checkIconMc").visible = bCheck;
			btn.setControl(!bCheck);
		}
	}
}
