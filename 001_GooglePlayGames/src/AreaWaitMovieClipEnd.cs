/*
 * Holds an area event until a clip finishes. The constructor pushes the button state and adds a
 * ButtonWall whose click disables buttons and plays the clip's out label. Control() returns false
 * once the clip reaches end, after popping the button state. m_nextProcessId returns the id passed
 * in.
 */
using pumpkin.display;

public class AreaWaitMovieClipEnd : AreaEventBase {
	private int _nextProcess;

	MovieClip _pWaitMc;

	private ButtonWall _buttonWall;

	public AreaWaitMovieClipEnd( MovieClip waitMc, int nextProcess ) {
		_pWaitMc= waitMc;
		_nextProcess= nextProcess;
		//有効化
		_buttonWall= new ButtonWall( _cbClose, 0 );
		ButtonManager.getInstance().push();
		ButtonManager.getInstance().addButton( _buttonWall, 0 );
		ButtonManager.getInstance().enable( true );
	}

	public override bool Control() {
		//終了したら、抜けれるようになる
		if ( AScomp.currentFrameLabel(_pWaitMc) == "end" ) {
			//Control を抜けたらすぐに戻るボタンが有効になる
			ButtonManager.getInstance().pop();
			return false;
		}

		return true;
	}

	public override int m_nextProcessId {
		get { return _nextProcess; }
	}

	// デストラクタ
	public override void Release()
	{
		_pWaitMc= null;

		base.Release();
	}

	//クローズ処理
	void _cbClose( ButtonBase button, AsPoint pt )
	{
		ButtonManager.getInstance().enable( false );
		//閉じる
		ZnUtils.playLabel( _pWaitMc, "out" );
	}
}
