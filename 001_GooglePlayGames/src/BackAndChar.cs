/*
 * Holds one background clip and one character clip under a shared base sprite and fades them in or
 * out together as a single layer. setBack and setChar load clips from ResourceManager into
 * separate child layers, so the character always draws above the background. startFadeIn or
 * startFadeOut records a frame count and an optional callback and enters a phase; control must
 * then be called once per frame to advance alpha until that phase ends. The base sprite is
 * attached to the parent only when a fade starts and detached when a fade-out finishes, and a mask
 * from getMaskFilePath is applied to the character layer when a fade-in starts and none exists
 * yet.
 */
using System.Collections;


/// <summary>
/// BackAndCharの処理。
/// 
/// BackAndCharは画像とキャラ画像のセットである。
/// フェードイン・フェードアウトと表示しっぱなしの状態をもつ。
/// 
/// BackAndCharを２つ用意して、今の画像から次の画像へのクロスフェード処理をしたりする。
/// </summary>
public class BackAndChar
{
	/// <summary>
	/// Position and frame label that setChar falls back to when its pos or label argument is null.
	/// </summary>
	public const float DEFAULT_CHAR_X = 512f;
	public const float DEFAULT_CHAR_Y = 288f;
	public const string DEFAULT_CHAR_LABEL = "normal";
	
	/// <summary>
	/// Position shared by the background clip and the mask, so the mask lines up with the
	/// background.
	/// </summary>
	protected const float _BACK_X = 512f;
	protected const float _BACK_Y = 235f;
	
	// _phase:
	protected const int _PHASE_NONE     = 0;
	/// <summary>
	/// NONE is idle and off-screen (m_bEnd); FADE_IN and FADE_OUT are the only phases in which
	/// control changes alpha and in which startFadeIn/startFadeOut are ignored; STAY keeps the
	/// layer as the fade-in left it.
	/// </summary>
	protected const int _PHASE_FADE_IN  = 1;
	protected const int _PHASE_STAY     = 2;
	protected const int _PHASE_FADE_OUT = 3;
	

	/// <summary>
	/// Container the base sprite is added to whenever a fade starts.
	/// </summary>
	protected pumpkin.display.DisplayObjectContainer _parent;	// 親

	protected pumpkin.display.Sprite _sprBase;		// ベース
	protected pumpkin.display.Sprite _parentBack;	// 背景画像の親
	protected pumpkin.display.Sprite _parentChar;	// キャラ画像の親
	/// <summary>
	/// Created by _createMcMask and set as the mask of the character layer only; the background
	/// layer is not masked.
	/// </summary>
	protected pumpkin.display.MovieClip _mcMask;	// バックとキャラのマスク
	
	// 要素：
	protected pumpkin.display.MovieClip _mcBack;	// 背景画像
	protected pumpkin.display.MovieClip _mcChar;	// キャラ画像

	// 状態：
	protected int _phase;		// フェーズ。
	/// <summary>
	/// _frame counts control calls since the current fade began; _fadeFrame is the fade length
	/// measured in those calls.
	/// </summary>
	protected int _frame;		// カウンタ。
	protected int _fadeFrame;	// カウンタ。
	
	// コールバック：
	protected ZnCallback.DefaultCallback _cbEndFade;	// フェードの終了でよばれるコールバック。
	
	
	//------------------------------------------------------------
	// コンストラクタ。
	//------------------------------------------------------------
	public BackAndChar(pumpkin.display.DisplayObjectContainer parent)
	{
		_parent = parent;
		
		// ベース：
		AsPoint pt = new AsPoint(parent.globalToLocal(new AsPoint(0,0).v));
		_sprBase = new pumpkin.display.Sprite();
		_sprBase.x = pt.x;
		_sprBase.y = pt.y;
		
		// The background layer is added before the character layer, so characters draw on top of
		// it.
		_parentBack = new pumpkin.display.Sprite();
		_parentChar = new pumpkin.display.Sprite();
		
		_sprBase.addChild(_parentBack);
		_sprBase.addChild(_parentChar);
		
		// 状態：
		_phase = _PHASE_NONE;
	}
	
	//------------------------------------------------------------
	// 解放処理。
	//------------------------------------------------------------
	public void release()
	{
		// The mask is released first because its release also clears it from the character layer
		// via setMask(null).
		_releaseMcMask();
		_releaseMcBack();
		_releaseMcChar();
		
		// 画面から削除。
		if (_sprBase.parent != null)
		{
			_sprBase.parent.removeChild(_sprBase);
		}
	}
	
	//------------------------------------------------------------
	// マスクのファイルパスを返す。
	//------------------------------------------------------------
	static public string getMaskFilePath()
	{
		return ("Event/EventBG_Mask.swf");
	}
	
	//------------------------------------------------------------
	// 事前にロードしておくファイルパスの配列を返す。
	//------------------------------------------------------------
	static public System.Collections.ArrayList getRegistFileNameArray()
	{
		// Only the mask file is listed; background and character files are passed in later through
		// setBack and setChar.
		return (
			new System.Collections.ArrayList()
				{
					 getMaskFilePath()
				}
		);	
	}
	
	
	//------------------------------------------------------------
	// プロパティ：
	//------------------------------------------------------------
	public bool m_bEnd {
		// True both before any fade has started and after a fade-out completes; a finished fade-in
		// leaves the phase at STAY, so this stays false.
		get { return (_phase == _PHASE_NONE); }
	}
	public bool m_bExecFade {
		get { return (_phase == _PHASE_FADE_IN || _phase == _PHASE_FADE_OUT); }
	}
	
	//------------------------------------------------------------
	// 処理。
	//------------------------------------------------------------
	public void control()
	{
		// Call once per frame; in NONE nothing happens and STAY does no work.
		switch (_phase)
		{
			case _PHASE_FADE_IN:
				_controlFadeIn();
				break;
			case _PHASE_STAY:
				_controlStay();
				break;
			case _PHASE_FADE_OUT:
				_controlFadeOut();
				break;
		}
	}
	
	//------------------------------------------------------------
	// 背景画像設定。
	//------------------------------------------------------------
	public void setBack(string filePath)
	{
		// Any previous background is removed first, so at most one background clip exists at a
		// time.
		_releaseMcBack();
				
		_mcBack = ResourceManager.getInstance().createResource("EventBG", filePath);
		_parentBack.addChild(_mcBack);
		
		_mcBack.x = _BACK_X;
		_mcBack.y = _BACK_Y;
	}
	
	//------------------------------------------------------------
	// キャラ画像設定。
	//------------------------------------------------------------
	public void setChar(string filePath, AsPoint pos=null, string label=null, bool bFlipX=false)
	{
		_releaseMcChar();
		
		// Position, label and flip are reapplied on every call, so a new character never inherits
		// the previous clip's settings; for example setChar(path) places it at (512, 288) on label
		// "normal".
		_mcChar = ResourceManager.getInstance().createResource("EventChr", filePath);
		_parentChar.addChild(_mcChar);
		
		setCharPos((pos != null) ? pos : new AsPoint(DEFAULT_CHAR_X, DEFAULT_CHAR_Y));
		setCharLabel((label != null) ? label : DEFAULT_CHAR_LABEL);
		setCharFlipX(bFlipX);
	}
	
	//------------------------------------------------------------
	// キャラ画像の位置を変更する。
	//------------------------------------------------------------
	public void setCharPos(AsPoint pos)
	{
		// This and the other character setters do nothing until setChar has created a clip.
		if (_mcChar == null) { return; }
		_mcChar.x = pos.x;
		_mcChar.y = pos.y;
	}
	
	//------------------------------------------------------------
	// キャラ画像のラベルを取得。
	//------------------------------------------------------------
	public string getCharLabel()
	{
		if (_mcChar != null)
		{
			return (_mcChar.currentLabel);
		}
		// With no character loaded, an empty string is returned instead of null.
		return (string.Empty);
	}
	
	//------------------------------------------------------------
	// キャラ画像のラベルを変更。
	//------------------------------------------------------------
	public void setCharLabel(string label)
	{
		if (_mcChar == null) { return; }
		ZnUtils.StopLabel(_mcChar, label);
	}
	
	//------------------------------------------------------------
	// キャラ画像をflipXするか。
	//------------------------------------------------------------
	public void setCharFlipX(bool bFlipX)
	{
		if (_mcChar == null) { return; }
		// A negative horizontal scale mirrors the clip about its registration point; this
		// overwrites any other scaleX value.
		_mcChar.scaleX = bFlipX ? -1f : 1f;
	}
	
	//------------------------------------------------------------
	// フェードインを始める。
	//------------------------------------------------------------
	public void startFadeIn(int frame, ZnCallback.DefaultCallback cbEndFade=null)
	{
		// A request made during a running fade is dropped entirely, including its callback; from
		// NONE or STAY the fade-in restarts from alpha 0.
		if (m_bExecFade) { return; }
		
		// The mask is created only here, so a fade-out started without an earlier fade-in runs
		// without a mask.
		_createMcMask();
		
		_fadeFrame = frame;
		_cbEndFade = cbEndFade;
		_setPhase(_PHASE_FADE_IN);
	}
	
	//------------------------------------------------------------
	// フェードアウトを始める。
	//------------------------------------------------------------
	public void startFadeOut(int frame, ZnCallback.DefaultCallback cbEndFade=null)
	{
		// From NONE or STAY the fade-out starts at alpha 1 and the base is attached, even if
		// nothing was visible before.
		if (m_bExecFade) { return; }
		
		_fadeFrame = frame;
		_cbEndFade = cbEndFade;
		_setPhase(_PHASE_FADE_OUT);
	}
	
	
	//------------------------------------------------------------
	// マスクを作成する。
	//------------------------------------------------------------
	protected void _createMcMask()
	{
		if (_mcMask == null)
		{
			// Guarded so repeated fade-ins reuse one mask clip; the clip is added under the base
			// and set as the character layer's mask.
			_mcMask = ResourceManager.getInstance().createResource("Mask", getMaskFilePath());
			_mcMask.x = _BACK_X;
			_mcMask.y = _BACK_Y;
			_sprBase.addChild(_mcMask);
			_parentChar.setMask(_mcMask);
		}
	}
	
	//------------------------------------------------------------
	// マスクを解放する。
	//------------------------------------------------------------
	protected void _releaseMcMask()
	{
		if (_mcMask != null)
		{
			// The mask reference is cleared from the character layer before the clip leaves the
			// display tree.
			_parentChar.setMask(null);
			_mcMask.parent.removeChild(_mcMask);
			_mcMask = null;
		}
	}
	
	//------------------------------------------------------------
	// 背景のムービーを解放する。
	//------------------------------------------------------------
	protected void _releaseMcBack()
	{
		if (_mcBack != null)
		{
			_mcBack.parent.removeChild(_mcBack);
			_mcBack = null;
		}
	}
	
	//------------------------------------------------------------
	// キャラのムービーを解放する。
	//------------------------------------------------------------
	protected void _releaseMcChar()
	{
		if (_mcChar != null)
		{
			_mcChar.parent.removeChild(_mcChar);
			_mcChar = null;
		}
	}
	
	
	//------------------------------------------------------------
	// フェーズ処理。
	//------------------------------------------------------------
	public void _setPhase(int nextPhase)
	{
		// Entry actions run only on an actual change, so setting the current phase again does not
		// reset _frame or alpha; NONE has no entry action.
		if (_phase != nextPhase)
		{
			_phase = nextPhase;

			switch (_phase)
			{
				case _PHASE_FADE_IN:
					_changeFadeIn();
					break;
				case _PHASE_STAY:
					_changeStay();
					break;
				case _PHASE_FADE_OUT:
					_changeFadeOut();
					break;
			}
		}
	}
	
	//------------------------------------------------------------
	// フェードイン開始。
	//------------------------------------------------------------
	protected void _changeFadeIn()
	{
		// The base appears only once a fade-in starts; with alpha 0 and _frame 0, the first
		// control call works on frame 1.
		_parent.addChild(_sprBase);
		_sprBase.alpha = 0f;
		_frame = 0;
	}
	
	//------------------------------------------------------------
	// フェードイン処理。
	//------------------------------------------------------------
	protected void _controlFadeIn()
	{
		_frame++;
		// Alpha comes from Interpolate.GetF over the range 0.._fadeFrame for values 0 to 1 at the
		// current frame. With frame 30, the 30th control call reaches _frame == 30 and ends the
		// fade; a frame of 0 or less ends it on the first call.
		_sprBase.alpha = Interpolate.GetF(0, _fadeFrame, 0f, 1f, 0f, _frame);
		// フェードイン終了。
		if (_frame >= _fadeFrame)
		{
			// The phase moves to STAY before the callback, so the callback sees m_bExecFade false
			// and may start a fade-out at once.
			_setPhase(_PHASE_STAY);
			
			_callEndFadeCallback();
		}
	}
	
	//------------------------------------------------------------
	// フェード終了時のコールバック呼び出し。
	//------------------------------------------------------------
	protected void _callEndFadeCallback()
	{
		// コールバックをよぶ。
		if (_cbEndFade != null)
		{
			// The callback is cleared before it runs, so a new fade started inside it keeps its
			// own callback instead of having it wiped afterwards.
			ZnCallback.DefaultCallback cb = _cbEndFade;
			_cbEndFade = null;
			cb();
		}
	}
	
	//------------------------------------------------------------
	// 留まる状態開始。（フェードイン・アウトなし。）
	//------------------------------------------------------------
	protected void _changeStay()
	{
		// 特になし。
	}
	
	//------------------------------------------------------------
	// 留まる状態処理。
	//------------------------------------------------------------
	protected void _controlStay()
	{
		// 特になし。
	}
	
	//------------------------------------------------------------
	// フェードアウト開始。
	//------------------------------------------------------------
	protected void _changeFadeOut()
	{
		// The base is attached here as well, so a fade-out started from NONE still shows the layer
		// before fading it.
		_parent.addChild(_sprBase);
		_sprBase.alpha = 1f;
		_frame = 0;
	}
	
	//------------------------------------------------------------
	// フェードアウト処理。
	//------------------------------------------------------------
	protected void _controlFadeOut()
	{
		_frame++;
		_sprBase.alpha = Interpolate.GetF(0, _fadeFrame, 1f, 0f, 0f, _frame);
		// フェードアウト終了。
		if (_frame >= _fadeFrame)
		{
			// The base is detached and the phase set to NONE before the callback, so the callback
			// sees m_bEnd true and may start a new fade-in on this object.
			if (_sprBase.parent != null)
			{
				_sprBase.parent.removeChild(_sprBase);
			}
			
			_setPhase(_PHASE_NONE);
			
			_callEndFadeCallback();
		}
	}
}
