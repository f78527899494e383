/*
 * Shows a skip button clip that moves in and out through InStayOutClip. The button is enabled only
 * once the in animation finishes, and a press sets m_bSkip and disables it. close() disables the
 * button and plays the out animation, after which m_bEnd is true and release() can remove the
 * button and the clip.
 */
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.swf;

public class ExpeditionSkip
{
	private MovieClip _mc;
	private InStayOutClip _isoMain;					// イン・スタイ・アウト制御
	private ButtonBase _btnSkip;					// スキップボタン
	private bool _bSkip;
	private bool _bEnd;
	
	public ExpeditionSkip(DisplayObjectContainer parent)
	{
		_mc = ResourceManager.getInstance().createResource( "EffectSkipBtnMc", "Expedition/UI_Expedition.swf" );
		parent.addChild(_mc);
		
		//ボタン制御の生成
		_btnSkip = new ButtonBase( _mc.getChildByName("skipBtn"), _cbBtnClick, null, null, null);
		// Kept disabled so that presses during the in animation are ignored.
		_btnSkip.enable(false);
		
		//ボタン管理に追加
		ButtonManager.getInstance().addButton( _btnSkip, 0, false );
		
		//ボタン初期化
		TextControl.setIdText( _mc.getChildByTree("skipBtn.textMc.textDt"), 1455, false, true);
		
		//インスタイアウト制御
		_isoMain = new InStayOutClip( _mc, false );
		_isoMain.startIn( _cbOpen, false);
	}
	
	//	スキップ入力
	public bool m_bSkip {
		get {
			return _bSkip;
		}
	}
	//	終了した
	public bool m_bEnd {
		get {
			return _bEnd;
		}
	}
	/// <summary>
	/// SWFの解放
	/// </summary>
	public void release()
	{
		if( _btnSkip != null ){
			ButtonManager.getInstance().delButton( _btnSkip, true );
		}
		_btnSkip = null;
		if( _isoMain != null ){
			_isoMain.release();
		}
		_isoMain = null;
		if( _mc != null && _mc.parent != null ){
			_mc.parent.removeChild(_mc);
		}
		_mc = null;
	}
	
	public void close()
	{
		_btnSkip.enable(false);
		// _cbClose sets m_bEnd once the out animation completes.
		_isoMain.startOut( _cbClose, false );
	}
	
	//InStayOutの開き、閉じるを伝える
	private void _cbOpen(InStayOutClip iso)
	{
		_btnSkip.enable(true);
	}
	private void _cbClose(InStayOutClip iso)
	{
		_bEnd = true;
	}
	
	
	//ボタンが押されたときのコールバック
	private void _cbBtnClick(ButtonBase btn, AsPoint pos)
	{
		// The button is disabled right after the first press, so later taps change nothing.
		_bSkip = true;
		
		_btnSkip.enable(false);
	}
}
