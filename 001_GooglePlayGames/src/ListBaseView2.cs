/*
 * Base screen for a reference-book list. It builds the list resource with a back button, registers
 * that button with the Android back key helper, and runs a short phase flow. After the none phase
 * it plays the in motion and goes idle at the stay label. On back it goes out straight to destroy
 * wait. Subclasses fill the scroll list and extend initialize, which the constructor calls.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.text;
using pumpkin.events;
using pumpkin.geom;

//----------------------------------------------------------------
// リスト基盤画面クラス.
//----------------------------------------------------------------
public class ListBaseView2 : BaseView
{
	// MCの宣言.
	protected MovieClip _baseMc;
	/// <summary>
	/// Not created here; subclasses assign it.
	/// </summary>
	protected ScrollList _scrollList;
	protected ButtonBase _backBtn;
	/// <summary>
	/// Connects the Android back key to _backBtn; release frees it.
	/// </summary>
	private AndroidBackKey _backkey;

	// 公開メソッド.
	//----------------------------------------------------------
	// コンストラクタ.
	//----------------------------------------------------------
	public ListBaseView2() : base()
	{
		// 初期化処理を呼び出す.
		initialize();
	}

	// リソースの開放.
	public override void release()
	{
		// バックキー解除.
		if (_backkey != null)
		{
			_backkey.release();
		}
		_backkey = null;

		// ボタン開放.
		if (_backBtn != null)
		{
			ButtonManager.getInstance().delButton(_backBtn);
			_backBtn = null;
		}

		// ベースMCの登録を解除する.
		if ((_baseMc != null) && (_baseMc.parent != null))
		{
			// _baseMc is cleared only when it was attached; a detached clip keeps its reference.
			_baseMc.parent.removeChild(_baseMc);
			_baseMc = null;
		}
		base.release();
	}

	//---------------------------------------------------------------------------
	// 毎フレーム制御
	//---------------------------------------------------------------------------
	public override bool control()
	{
		return base.control();
	}


	//=============================================
	// メンバ関数群.
	//=============================================

	// ボタンの有効化.
	public virtual void enableButton(bool bEnable)
	{
		if (_backBtn != null) _backBtn.enable(bEnable);
	}

	// 戻るボタンの座標.
	public AsPoint getBackButtonCenterPos()
	{
		// Global position of the button's local origin, plus half its width and height. For
		// example, origin (100, 50) and size 80×40 give (140, 70).
		AsPoint pt = new AsPoint(_backBtn.getMc().localToGlobal(new Vector2(0, 0)));
		pt.x += _backBtn.getMc().width / 2;
		pt.y += _backBtn.getMc().height / 2;

		return pt;
	}

	// 初期化部
	protected virtual void initialize()
	{
		// ベース となるMCの作成
		_baseMc = ResourceManager.getInstance().createResource("ReferenceList",ReferenceBookMain._SWF_FILE_NAME);
		// initialize is called from the base constructor, so a subclass override runs before the
		// subclass constructor body; ListView2 relies on _baseMc being ready by then.
		addChild(_baseMc);

		// ボタンの作成など・・.

		// 戻るボタン作成.
		_backBtn = ButtonManager.getInstance().createButton(_baseMc.getChildByTree("titleBarMc.backBtn"), cbClickBackButton);
		_setZenText((TextField)_baseMc.getChildByTree("titleBarMc.backBtn.textMc.textDt"), MessageManager.getInstance().getMessage(3), string.Empty, false, true);

		// 戻るボタン処理追加.
		_backkey = new AndroidBackKey(this);
		_backkey.addBackKeyButton(_backBtn);
	}


	//---------------------------------------------------------------------------
	// コントローラ＆ステップ

	// 操作受け付け開始.
	protected override void _controlNone()
	{
		// The in phase plays "in", then moves to idle when the "stay" label is reached.
		_step(_PHASE_IN);
	}
	// In.
	protected override void _stepIn()
	{
		ZnUtils.playLabel(_baseMc, "in");
	}
	protected override void _controlIn()
	{
		if (AScomp.currentFrameLabel(_baseMc) == "stay")
		{
			_step(_PHASE_IDLE);
		}
	}
	// Out.
	protected override void _stepOut()
	{
	}
	protected override void _controlOut()
	{
		// Out does no animation and goes straight to the destroy wait.
		_step(_PHASE_DESTROY_WAIT);
	}


	//---------------------------------------------------------------------------
	protected override void _stepDestroy()
	{
		base._stepDestroy();
	}

	//==========================================================================
	// ソート.

	// ScrollListにアイテムの追加.
	protected virtual void addScrollListItem()
	{
	}

	//---------------------------------------------------------------------------
	// クリックした時に呼ばれるコールバック関数
	//---------------------------------------------------------------------------
	// 戻るボタン押下.
	protected virtual void cbClickBackButton(ButtonBase btn, AsPoint ps)
	{
		// ボタンを使用不可にする.
		ProcessMain.getInstance().m_grandmenu.enable(false);
		// The grand menu stays off after leaving.
		_step(_PHASE_OUT);
	}
}
