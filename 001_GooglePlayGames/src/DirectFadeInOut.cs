/*
 * Tints every monster except the one whose uniqId is passed in, using fade-in and fade-out lengths
 * set in the constructor. start adds that id to the ignore list, and fadeEnd starts the fade-out.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;


/**
 * フェードイン・アウト演出クラス.
 */
internal class DirectFadeInOut : DirectBaseFade {
	// アニメキャンセル管理.
	protected int _uniqId;
	
	/** コンストラクタ. */
	public DirectFadeInOut( CreatureManager creatureManager, int ignoreMonsteruniqId, int frame ) : base( creatureManager ) {
		//アニメキャンセル.
		_uniqId = ignoreMonsteruniqId;
		
		_inoutFrame = frame;
		_waitFrame = frame;
		
		//一時停止.
		//(念のため一時停止、一時解除をアニメキャンセルと統一しておく.)
		_bPause = false;
	}
	
	/** 開始 */
	public override void start() {
		base.start();
		
		// The id is added after base.start, before the first control call applies the tint.
		_aIgnoreId.Add( _uniqId );
	}
	
	//フェード終了開始イベントはextendクラスで直接設定.
	/** フェード終了開始 */
	public void fadeEnd() {
		_startFadeOut();
	}
}
